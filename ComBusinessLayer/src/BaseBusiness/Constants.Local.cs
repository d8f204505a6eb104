/*
 * The part of Constants that the local business layer reads and no copy of Constants declares:
 * parameter codes, queue (RabbitMQ) keys, voice file names and table names. Nothing in the tree
 * tells their values, so each is its own name (table names in the lower case of the local tables);
 * TRUE is the "1" that the parameter flags hold (ParameterManager defaults a flag to "0").
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static partial class Constants
    {
        public static string TRUE = "1";
        // the hand-over detail rows' cash type: GetMiddlePrintInfo prints it before types 2 to 8
        public const int ITYPE_XJ = 1;
        public static string ALIPAY_PAY = "ALIPAY_PAY";
        public static string ALIPAY_VOICE = "ALIPAY_VOICE";
        public static string BarcodDisPlayHeader = "BarcodDisPlayHeader";
        public static string CANCEL_ORDER_WAV_NAME = "CANCEL_ORDER_WAV_NAME";
        public static string CHARREG_PATH = "CHARREG_PATH";
        public static string DISH_DISCOUNT = "DISH_DISCOUNT";
        public static string ELM_REFUND_WAV_NAME = "ELM_REFUND_WAV_NAME";
        public static string ELM_REMIND_WAV_NAME = "ELM_REMIND_WAV_NAME";
        public static string LeShuaBanZhiTiaoShengChan = "LeShuaBanZhiTiaoShengChan";
        public static string LeShuaBanZiDingZhi = "LeShuaBanZiDingZhi";
        public static string LeShuaBianZiDingZhi = "LeShuaBianZiDingZhi";
        public static string LeShuaBianZiZhiTiaoShengChan = "LeShuaBianZiZhiTiaoShengChan";
        public static string LeShuaZhiTiaoShengChan = "LeShuaZhiTiaoShengChan";
        public static string MT_REFUND_WAV_NAME = "MT_REFUND_WAV_NAME";
        public static string MT_REMIND_WAV_NAME = "MT_REMIND_WAV_NAME";
        public static string MYGAppsecret = "MYGAppsecret";
        public static string MYGHash = "MYGHash";
        public static string MYGWXTransactionIdPreStr = "MYGWXTransactionIdPreStr";
        public static string NEW_ELM_WAV_NAME = "NEW_ELM_WAV_NAME";
        public static string NEW_MT_WAV_NAME = "NEW_MT_WAV_NAME";
        public static string NEW_ORDER_WAV_NAME = "NEW_ORDER_WAV_NAME";
        public static string NOTE_PAY = "NOTE_PAY";
        public static string NOTICE_PATH = "NOTICE_PATH";
        public static string OPENTABLEBILLNO_MARK = "OPENTABLEBILLNO_MARK";
        public static string PAY_DISCOUNT = "PAY_DISCOUNT";
        public static string PAY_FAIL_WAV_NAME = "PAY_FAIL_WAV_NAME";
        public static string PAY_OK_WAV_NAME = "PAY_OK_WAV_NAME";
        public static string PAY_SECONDARYSCREEN_DEFPICURL = "PAY_SECONDARYSCREEN_DEFPICURL";
        public static string PAY_SECONDARYSCREEN_LOGOURL = "PAY_SECONDARYSCREEN_LOGOURL";
        public static string PAY_UnionPlan = "PAY_UnionPlan";
        public static string PLAY_STR = "PLAY_STR";
        public static string PLAY_YUAN = "PLAY_YUAN";
        public static string PayBackBrandPayUrl = "PayBackBrandPayUrl";
        public static string PrintOrderSort = "PrintOrderSort";
        public static string PrintOrderSortType = "PrintOrderSortType";
        public static string REFUND_FAIL_WAV_NAME = "REFUND_FAIL_WAV_NAME";
        public static string REFUND_OK_WAV_NAME = "REFUND_OK_WAV_NAME";
        public static string REMIND_ORDER_WAV_NAME = "REMIND_ORDER_WAV_NAME";
        public static string RIDER_CANCEL_WAV_NAME = "RIDER_CANCEL_WAV_NAME";
        public static string RIDER_RECV_WAV_NAME = "RIDER_RECV_WAV_NAME";
        public static string RabbitClearCDIFlag = "RabbitClearCDIFlag";
        public static string RabbitClearDataFlag = "RabbitClearDataFlag";
        public static string RabbitClearProductProCouponFlag = "RabbitClearProductProCouponFlag";
        public static string RabbitClearProductProDiscountFlag = "RabbitClearProductProDiscountFlag";
        public static string RabbitClearProductProFlag = "RabbitClearProductProFlag";
        public static string RabbitClearProductProPromotionFlag = "RabbitClearProductProPromotionFlag";
        public static string RabbitDelMemberDataFlag = "RabbitDelMemberDataFlag";
        public static string SCAN_PAY_WAV_NAME = "SCAN_PAY_WAV_NAME";
        public static string SYS_AUTOPAY = "SYS_AUTOPAY";
        public static string SYS_AUTOPAYTIME = "SYS_AUTOPAYTIME";
        public static string SYS_AUTO_MEALFINISH = "SYS_AUTO_MEALFINISH";
        public static string SYS_AUTO_MEALFINISHTIME = "SYS_AUTO_MEALFINISHTIME";
        public static string TakeOutTable = "TakeOutTable";
        public static string Takeout_DisAgreeRefund_URI = "Takeout_DisAgreeRefund_URI";
        public static string UNIONPAY_PAY = "UNIONPAY_PAY";
        public static string UNIONPAY_VOICE = "UNIONPAY_VOICE";
        public static string UberTable = "UberTable";
        public static string VIP_PAY_MODEL = "VIP_PAY_MODEL";
        public static string VIP_PAY_OK_WAV_NAME = "VIP_PAY_OK_WAV_NAME";
        public static string VIP_VOICE = "VIP_VOICE";
        public static string VOICE_NAME = "VOICE_NAME";
        public static string WAV_FILE_NAME = "WAV_FILE_NAME";
        public static string WAV_PATH = "WAV_PATH";
        public static string WECHAT_PAY = "WECHAT_PAY";
        public static string WECHAT_PAY_PWD_WAV_NAME = "WECHAT_PAY_PWD_WAV_NAME";
        public static string WECHAT_VOICE = "WECHAT_VOICE";
        public const string BANK_PROFIT = "bank_profit";
        public const string EMPLOYEE = "employee";
        public const string T_BI_CASH_BARTER = "t_bi_cash_barter";
        public const string T_BI_CASH_COUPON_PRODUCT = "t_bi_cash_coupon_product";
        public const string T_BI_CASH_PRODUCT_PRO = "t_bi_cash_product_pro";
        public const string T_BI_CASH_PROMOTION_PRODUCT = "t_bi_cash_promotion_product";
        public const string T_BI_CASH_TAKE_OUT_PLATFORM = "t_bi_cash_take_out_platform";
        public const string T_BI_CASH_UP_COUPON = "t_bi_cash_up_coupon";
        public const string T_BI_PARAMETER = "t_bi_parameter";
        public const string T_BI_PRICECATEGORY = "t_bi_pricecategory";
        public const string T_BI_PRODUCT_PRICECATEGORY_REF = "t_bi_product_pricecategory_ref";
    }
}
