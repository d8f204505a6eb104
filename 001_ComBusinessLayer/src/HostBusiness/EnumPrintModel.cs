/*
 * The ticket type that TableMasterTmpBusiness hands to PrnModelBusiness.PrintAllTicketInfo for a
 * member voucher: 15, the type TableMasterTmpBusiness.2 passes at the same place. Missing from the
 * first commit; written from its caller.
 */
namespace ComBusinessLayer.HostBusiness
{
    public enum EnumPrintModel
    {
        会员卷 = 15
    }
}
