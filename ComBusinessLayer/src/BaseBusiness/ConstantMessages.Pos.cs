/*
 * The texts the POS screen shows and no copy of ConstantMessages declares: the snack suspend
 * button's label (suspend, or take back one of the {0} suspended orders when the order is empty),
 * and the warnings of printing, weighing and calling dishes on the order.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static partial class ConstantMessages
    {
        public static string NotExistSaleMsg = "没有点菜明细!";
        public static string NoDishBySnack = "挂单";
        public static string NoDishBySnackRegister = "取单({0})";
        public static string NeedReopenTablePosSale = "该单据已保存，请重新开台后再操作!";
        public static string ProductInfoLose = "菜品信息丢失!";
        public static string CantReWeightProduct = "该菜品不能重新称重!";
        public static string ServiceCallOrg = "该套餐已叫起，不能再叫起或取消叫起!";
        public static string CallFoodAfterHangFood = "请先挂起菜品再叫起!";
        public static string CallFood = "叫起成功!";
        public static string CancelCallFood = "取消叫起成功!";
    }
}
