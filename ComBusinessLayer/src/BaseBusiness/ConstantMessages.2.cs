/*
 * Supplies the fixed Chinese prompt, confirmation and warning texts for cashiers as public static
 * string fields of one static class, read by name with no instance. A few texts carry a {0}
 * placeholder that a caller fills through string.Format before display. The fields are neither
 * const nor readonly, so they are shared across the whole process, and any assignment changes the
 * text for every later reader.
 */
namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Being static, the class cannot be instantiated or inherited, and its field initializers run
    /// once before the first field is read.
    /// </summary>
    public static class ConstantMessages
    {

        public static string OfflineExecutionWaning = "离线操作提示";

        public static string FreeTableWarning = "桌台为空闲状态不允许操作";

        public static string NotToBeClearTableWarning = "桌台租用未付账不允许操作";

        public static string ToBeClearTableWarning = "桌台租用已付账没有清台不允许操作";

        public static string SelectTableWarning = "请选择桌台";

        public static string LockedTableWarning = "桌台被锁定不能操作";

        public static string EmptyNewDetailWarning = "售卖明细不能为空！";


        public static string OrderDetailWarning = "离线操作提示";


        public static string SaveSuccessfully = "保存成功";

        public static string NoRecordInfo = "没有查询到记录！";


        public static string MemberLostSuccessfully = "会员挂失成功";

        public static string OperSuccessfully = "操作成功";


        public static string UpLoadSuccessfully = "上传成功";

        public static string DownLoadSuccessfully= "下载成功";

        /// <summary>
        /// The text gives the lower quantity bound as strictly greater than 0, so 0 itself is
        /// outside it.
        /// </summary>
        public static string InvalidQtyWarning = "请输入有效数量，有效数量为大于0。";

        /// <summary>
        /// Paired with the previous text, this gives the upper bound as strictly less than 100, so
        /// the full stated range is 1 to 99 for whole numbers.
        /// </summary>
        public static string MaxNumberWarning = "请输入有效数量，有效数量为小于100。";

        /// <summary>
        /// {0} receives the product name; string.Format(GoodsNoDiscount, "A") yields the bracketed
        /// text naming A. A null argument formats as an empty string, leaving the name blank.
        /// </summary>
        public static string GoodsNoDiscount = "(商品:{0}没有允许打折,折扣将无效!)";

        public static string PresentProdNoDiscount = "(赠菜没有允许打折,折扣将无效！)";

        public static string RefundModelWechatWarning = "微信条码模式进行退款未执行微信原路退回";


        #region 支付处理信息

        /// <summary>
        /// The text gives the accepted payment range as 0 up to the amount receivable.
        /// </summary>
        public static string PaymentReOverFlowWarning = "支付金额不正确，支付金额范围为0--应收金额,请重新输入支付金额。";

        public static string SalePaywayZeroCountWarning = "此单已支付一半或已被别的收银员支付。";

        public static string PaymentDiscountWarning = "折扣不正确，折扣范围为0%-100%,请重新输入折扣。";

        #region 支付宝信息
        public static string AliPayCodeErrorWarning = "支付宝条码错误。";

        public static string AliPayCodeInputFirst = "请输入支付宝条码,然后键入回车键";

        public static string AliPayingWarning = "正在支付宝支付中。";

        public static string AliPayTimeOutWarning = "支付宝支付超时。";
        #endregion

        public static string PayFlatError = "支付异常。";

        public static string PaySuccessfully = "支付成功";

        public static string SysLogTypeOnlinePay = "在线支付请求";
        public static string SelectPaywayFirst = "请从列表里面选择付款方式。";
        public static string InputMemberCardFrist = "请录入会员卡号。";
        public static string NoFindMemberCard = "没有找到该会员卡。";
        public static string MemberStatusInvalid = "会员不是正常状态不能消费。";
        public static string MemberValidWarning = "已经是会员，不需要补录新的。";
        public static string SureToPayByMemberCard = "确定使用会员卡支付?";
        public static string SureToRefundByMemberCard = "确定退款到会员卡上?";
        /// <summary>
        /// The text tells the cashier that a short member balance turns the sale into a mixed
        /// payment.
        /// </summary>
        public static string MemberNowMoneyNotEnoughWarning = "会员卡余额不足自动变为混合支付。";
        public static string MemberRefundNotAddMoneyWarning = "会员退款不允许增加会员余额";
        public static string MemberCardFavourPayWarning = "会员卡优惠支付只允许选择第一种会员卡支付方式支付";
        public static string NotCanPayByMemberCard = "没有足够的会员金额支付。";
        public static string MachVipMoneyCloseWarning = "余额变动失败请关闭窗口重试";
        public static string MachVipChargeCloseWarning = "NB接口充值失败请关闭窗口重试";
        public static string MemberNowMoneyNotEnough = "会员卡余额不足";
        public static string MemberSearchFirstWarning = "请先查询要操作的会员资料。";
        public static string MemberHasLosted = "会员卡已经挂失处于冻结状态了。";
        public static string MemberHasIssued = "该卡号已经被其他会员发行过了，请重新录入卡号发行该会员。";
        public static string MemberHasVoided = "会员已经是注销状态了。";
        public static string MemberHasNotIssued = "会员还没有发行卡号不能做该操作";
        public static string MemberBirthBiggerThanToday= "会员生日不能大于今天。";
        public static string RefundCannotUseAliPay = "支付宝原路退回范围【交易成功一个月以上未付款】";
        public static string NewPasswordDiffWaring = "两次输入的密码不一样请重新输入密码。";

        public static string OldPasswordError = "原密码不正确请重新输入。";

        public static string NewPasswordEqualOldPass = "原密码和新密码相同请重新输入新密码。";

        /// <summary>
        /// The text names the 是 (Yes) and 否 (No) buttons, so the dialog that shows it needs to
        /// offer those two choices.
        /// </summary>
        public static string ConfirmChangePassword = "确认要变更密码吗？点【是】表示确认变更密码；点【否】取消密码变更。";

        #endregion


        public static string DueinamtLessZeroCannotFavourable = "应收金额小于等于0元时不能有优惠。";

        public static string RetreatFavourPayWarning = "已支付金额大于0部分退会只能退回会员卡余额，不允许退支付金额！";

        /// <summary>
        /// {0} receives the product name and is placed directly before the rest of the text, with
        /// no separator.
        /// </summary>
        public static string ProductPromptMsg = "{0}商品估清,改为手工处理！";

        /// <summary>
        /// {0} receives the product name and is shown inside the 【】 brackets.
        /// </summary>
        public static string ProductBannedSaleMsg = "您订的商品【{0}】已被管理员设定为禁售，请联系管理员，将不能进行售卖！";

        public static string NotCanPayCodeInfo = "微信条码和支付宝条码条码不能扣率支付和提示信息";

        public static string WXMemberCodeAutoPay = "微信条码模式下请按微信付款码仅支持微信消费！";


        #region 重量秤开票料理行退款

        public static string WeightEditRefundNumsWarning = "数量不是变化的不在退款范围";

        public static string InvalidFavourable = "请输入有效的优惠！";

        #endregion
    }
}
