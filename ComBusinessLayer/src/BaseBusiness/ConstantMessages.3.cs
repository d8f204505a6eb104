/*
 * Holds the Chinese message texts that a point-of-sale client shows to users. They cover table
 * handling, payment checks (member cards, Alipay, discounts), member-card status, password changes
 * and fast-food discounts. Each member is a public static string field, so callers read it
 * straight from the class with no instance and no set-up order. Because the fields are not const,
 * their values are read at run time and could be reassigned.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static class ConstantMessages
    {
        /// <summary>
        /// Shown when an operation needs a network connection and the client is offline.
        /// </summary>
        public static string OfflineExecutionWaning = "断网状态下无法执行此操作";

        #region 对话框提示
        public static string FreeTableWarning = "将要释放桌台吗？";
        /// <summary>
        /// Used when dishes are still unserved; the next field is the confirmation shown when
        /// clearing is allowed.
        /// </summary>
        public static string NotToBeClearTableWarning = "有未上菜品，不可清台！";
        public static string ToBeClearTableWarning = "确认要清台吗？";
        public static string SelectTableWarning = "请选择桌台！";
        public static string LockedTableWarning = "桌台已经锁定！";
        public static string EmptyNewDetailWarning = "暂无新加产品明细！";
        public static string OrderDetailWarning = "请选择你要操作的订单明细！";
        public static string SaveSuccessfully = "保存成功！";
        public static string NoRecordInfo = "没有交班记录！";
        public static string MemberLostSuccessfully = "挂失成功！";
        public static string OperSuccessfully = "操作成功！";
        public static string UpLoadSuccessfully = "上传成功！";
        public static string DownLoadSuccessfully = "下载成功！";
        /// <summary>
        /// The stated rule is zero or more, so a check that shows this text should accept 0.
        /// </summary>
        public static string InvalidQtyWarning = "不是有效的数量，必须>=0！";
        /// <summary>
        /// The limit given to the user is 9999 inclusive.
        /// </summary>
        public static string MaxNumberWarning = "不是有效的数字，请输入小于等于9999的数字！";
        public static string GoodsNoDiscount = "非折扣商品或不允许折扣！";
        public static string PresentProdNoDiscount = "赠送商品不能折扣！";
        public static string RefundModelWechatWarning = "只有类型为相应退款模式才能操作！";

        /// <summary>
        /// Change given back must not be negative.
        /// </summary>
        public static string PaymentReOverFlowWarning = "找零溢出：找零额必须≥0！";
        /// <summary>
        /// A payway with a zero discount rate may only be cash.
        /// </summary>
        public static string SalePaywayZeroCountWarning = "零扣率支付方式只能为现金！";

        /// <summary>
        /// 折扣支付不能使用 开放式卡支付
        /// </summary>
        public static string PaymentDiscountWarning = "折扣支付不允许使用开放式卡支付！";
        public static string AliPayCodeErrorWarning =  "支付宝编码不正确！";
        public static string AliPayCodeInputFirst =  "请先输入支付宝编码！";
        public static string AliPayingWarning = "支付宝支付正在等待扫码支付！";
        public static string AliPayTimeOutWarning = "支付超时：不允许找零！";

        public static string PayFlatError = "支付失败，请重新支付！";
        public static string PaySuccessfully = "支付成功！";
        public static string SysLogTypeOnlinePay = "在线支付";
        public static string SelectPaywayFirst = "请选择支付方式！";
 
        public static string InputMemberCardFrist = "请先输入会员卡号！";
        public static string NoFindMemberCard = "无此会员卡！";

        #region 会员卡
        /// <summary>
        /// Ends with a full-width colon, so it reads as a prefix for a following detail such as a
        /// status or an amount. The same holds for the fields at 54, 55, 61 and 64 to 67.
        /// </summary>
        public static string MemberStatusInvalid = "会员卡状态无效：";

        public static string MemberValidWarning = "会员卡已过有效期！";
        /// <summary>
        /// Composite format string: {0} takes the payer text and {1} the amount in yuan. For
        /// example, string.Format with "A" and 12.5 gives "您将使用A 支付 12.5 元".
        /// </summary>
        public static string SureToPayByMemberCard = "您将使用{0} 支付 {1} 元";
        /// <summary>
        /// Takes the same two placeholders as the payment text above, for a refund.
        /// </summary>
        public static string SureToRefundByMemberCard = "您将给{0} 退款 {1} 元";
        public static string MemberNowMoneyNotEnoughWarning = "会员卡余额不足：";
        public static string MemberRefundNotAddMoneyWarning = "退款金额不能大于已消费金额：";
        public static string MemberCardFavourPayWarning = "该卡不允许优惠支付！";
        public static string NotCanPayByMemberCard = "该卡不能用于支付！";

        /// <summary>
        /// {0} takes the card balance; the two \r\n pairs leave a blank line before the advice to
        /// re-enter the amount.
        /// </summary>
        public static string MachVipMoneyCloseWarning = "您的卡内余额余额：{0}元。\r\n\r\n请注意：比当前金额低或等于充值时请重新输入相应金额后再进行充值";
        public static string MachVipChargeCloseWarning = "请输入正确的金额！";
        public static string MemberNowMoneyNotEnough = "会员卡余额不足，单笔交易限额：";

        public static string MemberSearchFirstWarning = "请先搜索会员信息！";
        public static string MemberHasLosted = "会员卡已挂失：";
        public static string MemberHasIssued = "会员卡已发行：";
        public static string MemberHasVoided = "会员卡已作废：";
        public static string MemberHasNotIssued = "会员卡未激活：";

        public static string MemberBirthBiggerThanToday = "会员生日不能大于今天日期！";
        public static string RefundCannotUseAliPay = "退款不能使用支付宝支付方式！";
        public static string NewPasswordDiffWaring = "两次密码不一致！";
        public static string OldPasswordError = "原密码输入错误！";
        public static string NewPasswordEqualOldPass = "新密码不能与原密码相同！";
        public static string ConfirmChangePassword = "您确定要修改密码吗？";


        #endregion

        #region 快餐

        /// <summary>
        /// The amount due after discount must be above 0 before a favourable payment is allowed.
        /// </summary>
        public static string DueinamtLessZeroCannotFavourable = "折扣后金额应>0，不可优惠！";
        public static string RetreatFavourPayWarning = "退款不允许使用优惠支付！";
        #endregion

        /// <summary>
        /// 不能折扣的菜品
        /// </summary>
        public static string ProductPromptMsg = "不能折扣的菜品";
        /// <summary>
        /// 禁售的店内商品
        /// </summary>
        public static string ProductBannedSaleMsg = "禁售的店内商品";

        /// <summary>
        /// Shown for a scanned payment code that cannot be used to pay by member card.
        /// </summary>
        public static string NotCanPayCodeInfo = "不能支付会员卡的对方付款码";
        public static string WXMemberCodeAutoPay = "会员卡快捷支付";
        #endregion
    }
}
