/*
 * The part of Constants that the table deposit screen (TableDepositViewModel) reads and no built copy
 * of Constants declares. The texts are those the screen's other copy writes out in place, and those the
 * older copy of Constants gives as the values of PAY_CASH, PAY_ALIPAY, PAY_WECHAT and PAY_VIP (会员).
 * TabIndexValue is a table id that gets no open-table ticket when a reservation opens its table; the
 * reservation screen's other copy writes it as "0"; TabIndexValueTogo is the other id the same rule skips in
 * PosManageViewModel.12.2 ("9999", the take-away table whose slip carries name, phone and address in
 * PrnModelBusiness). DATA and MACHNO are the keys of the voice-call queue message: ReceiveMethod reads its
 * body under "Data", and the voice-call screen's other copy reads the machine number as "machno".
 * The paging and "all" tile names of the reservation ordering screen are the texts the POS screens
 * (PosManageViewModel.13, AIPosCorrectViewModel) write in place for the same tiles.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static partial class Constants
    {
        public static string PAY_CASH_CHINESE = "现金";
        public static string PAY_ALIPAY_CHINESE = "支付宝";
        public static string PAY_WECHAT_CHINESE = "微信";
        public static string PAY_MEMBER = PAY_VIP;
        public static string PAY_MEMBER_CHINESE = "会员";
        public static string DEPOSIT_PAY_NAME = "订金录入支付方式：";
        public static string TabIndexValue = "0";
        public static string TabIndexValueTogo = "9999";
        public static string DATA = "Data";
        public static string MACHNO = "machno";
        public static string UpPageName = "上一页";
        public static string DownPageName = "下一页";
        public static string AllPageFlag = "全部";
        public static string AllProductTypePageFlag = "全部";
    }
}
