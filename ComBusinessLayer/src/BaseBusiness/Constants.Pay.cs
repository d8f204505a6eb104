/*
 * The part of Constants that the payment screen's key handler (PayManageView) reads and no copy of
 * Constants declares. Written from that caller: an Enter that ends a typed or scanned amount is
 * refused above MaxNumber, or when the text holds anything but digits and a decimal point.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static partial class Constants
    {
        public static string Message_Amt_MaxNumber = "金额超出最大值" + MaxNumber;
        public static string ConversionFactorPattern_2 = "[^0-9.]";
        public static string Message_Input_ERROR = "，请输入数字金额";
        // table deposit screen (TableDepositViewModel): the coupon payway's (PAY_FAVOURABLE) name in the
        // deposit list, and the payid of the "other" tile that opens the overflow picker (no payway carries it)
        public static string PAY_COUPON_CHINESE = "优惠券";
        public static string DEPOSIT_PAY_OTHER = "OTHER";
    }
}
