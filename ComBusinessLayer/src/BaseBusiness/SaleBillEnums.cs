/*
 * Values of the sale bill's fields as the order list writes and tests them; the numbers are the
 * ones the order list's other copy (OrderListViewModel.3) and t_sale_masterDto's billtype note use.
 * Written from their callers, with only the members they use.
 */
namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>t_sale_master.billflag</summary>
    public enum EnumBillFlag
    {
        Normal = 0,
        PartReturn = 1,
        AllReturn = 2
    }

    /// <summary>t_sale_master.billtype: 1 正常销售单; 6 and 5 the take-out platforms' bills as TakeOutBusiness and
    /// the take-out screen save them (takeout 1 gives 6, 2 gives 5), which the order list's other copy refuses to refund</summary>
    public enum EnumBillType
    {
        Normal = 1,
        Takeout = 6,
        Present = 5
    }

    /// <summary>t_sale_master.opertype of a bill saved by a return (反结)</summary>
    public enum EnumBillOperType
    {
        Goback = 3
    }

    /// <summary>t_sale_payway.paystatus</summary>
    public enum EnumPayStatus
    {
        Back = 2
    }

    /// <summary>Client type of a payment line (clienttype "2") and the store's miniverflag</summary>
    public enum EnumPOSType
    {
        Mini = 1,
        PC = 2,
        Recipt = 2
    }

    /// <summary>t_sale_detail.presentflag of a returned line</summary>
    public enum EnumProPresent
    {
        Present = 2
    }

    /// <summary>prnretflag: first print or reprint</summary>
    public enum PrintFlagLabel
    {
        First = 0,
        RePrt = 1
    }

    /// <summary>PrnModelBusiness.PrintAllTicketInfo's ticket type: 2 is the checkout slip (结账单)</summary>
    public enum EnumTicketType
    {
        Checkout = 2,
        // table: the pre-checkout bill (预结取单) and the kitchen reprint (随餐订单) of TableManageViewModel,
        // the numbers its other copy (TableManageViewModel.9) passes for TempPrint and the reprint
        临时账单 = 1,
        厨打重打印 = 8
    }

    /// <summary>PrnModelBusiness.PrintAllTicketInfo's ticket types of the reservation (留单) slips:
    /// 12 prints the reservation with its memo, 13 the kitchen slip (走单)</summary>
    public enum PrnUsageChooseModel
    {
        打印模版 = 12,
        预订单打印 = 13
    }
}
