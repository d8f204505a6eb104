/*
 * The ticket type that TableMasterTmpBusiness hands to PrnModelBusiness.PrintAllTicketInfo for a
 * member voucher: 15, the type TableMasterTmpBusiness.2 passes at the same place. Written from its
 * caller. PrintService's kitchen printers with printstyle 0 print one ticket a dish (按菜打印; 1 and 2
 * are by category and whole bill).
 */
namespace ComBusinessLayer.HostBusiness
{
    public enum EnumPrintModel
    {
        按菜打印 = 0,
        会员卷 = 15
    }
}
