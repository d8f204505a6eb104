/*
 * Texts the order list and the hand-over screen show and no copy of Constants / ConstantMessages
 * declares. Each is the text that the screen's other copy (OrderListViewModel.3,
 * HandOverManageViewModel.3) shows at the same check.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static partial class Constants
    {
        public static string OrderRevocable = "预结账的单或的单不允许反结！";
        public static string OrderReverseSuccess = "反结账成功,可进行下一操作";
        public static string AllReturnNotForthPrintBill = "该订单交易不支持退款";
        public static string NoSalesRetailAmount = "该订单交易不支持退款";
        public static string FavoriteOrderDishes = "反结账失败：";

        // The order list's refusals that neither its other copies nor any resource word: written from the
        // check each stands at (OrderListViewModel.ReverseOrder, ReprintOrder), in the wording of .3's refusals.
        public static string HandOverNoOperation = "交班后的单不允许反结！";
        public static string DropDownHint = "电话下单的单不允许反结！";
        public static string CollectHint = "电话自提的单不允许反结！";
        public static string VipNoReserve = "没有桌台信息的单不允许反结！";
        public static string NoRepeatableBilling = "请先选择要重打的单！";
    }

    public static partial class ConstantMessages
    {
        public static string HandOverNoDataExecutionWaning = "无数据无法交班，请先查询数据后交班";
        public static string ConfirmBillWaning = "交接班会关闭整个系统，是否确认交班?";
        public static string ConfirmButtonContent = "交接班";
    }
}
