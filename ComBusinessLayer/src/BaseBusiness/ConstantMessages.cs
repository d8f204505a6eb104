/*
 * Holds the fixed Chinese prompt, warning and confirmation texts that the point-of-sale screens
 * show, each as a public static string on one static class. Callers read a text by field name and
 * pass it to whatever dialog or status display they use; no logic here decides when a text
 * applies. The initializers run before the class is first used. The fields are neither const nor
 * readonly, so an assignment anywhere in the process changes the text for every later reader.
 */
namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// A static class cannot be instantiated or inherited, so each text is reached only as
    /// ConstantMessages plus the field name.
    /// </summary>
    public static partial class ConstantMessages
    {
        public static string OfflineExecutionWaning = "断网无法执行!";
        public static string LANVOVEXPayNoConfig = "LANVOVEXPayNoConfig";  //nothing in the tree tells these two texts: their own names
        public static string RefundSuccessfullyAndPayAccount = "RefundSuccessfullyAndPayAccount";    
        /// <summary>
        /// Each table warning refuses an action in one table state: free, not awaiting clearing
        /// (only for the clear action), awaiting clearing, or bill already requested.
        /// </summary>
        public static string FreeTableWarning = "空闲状态桌位不可操作!";
        public static string NotToBeClearTableWarning = "非待清台桌位不可清台!";
        public static string ToBeClearTableWarning = "待清台桌位不可操作!";
        public static string PrePaidTableWarning = "埋单桌位不可操作!";
        public static string SelectTableWarning = "未选择桌位无法执行!";
        public static string LockedTableWarning = "桌位已被锁定!";
        public static string EmptyNewDetailWarning = "空的点菜项,不能继续添加!";
        /// <summary>
        /// Once an order has succeeded, this text refuses both adding and returning dishes.
        /// </summary>
        public static string OrderDetailWarning = "订单已成功,无法新增或退菜!";
        public static string SelectProductWarning = "未选择产品无法执行!";
        /// <summary>
        /// The texts from here to the download message report success rather than refusal, except
        /// the no-data notice among them.
        /// </summary>
        public static string SaveSuccessfully ="数据保存成功!";
        public static string NoRecordInfo="没有数据!";
        public static string MemberLostSuccessfully = "圆通会员挂失成功";
        public static string OperSuccessfully = "操作成功!";
        public static string UpLoadSuccessfully = "资料上传成功!";
        public static string DownLoadSuccessfully = "资料下载成功!";
        /// <summary>
        /// The two invalid-input texts separate the collected amount from the returned-dish
        /// quantity, so the caller picks the one that matches the field it checked.
        /// </summary>
        public static string InvalidPriceWarning = "收取金额输入无效!";
        public static string InvalidQtyWarning = "退菜数量输入无效!";
        public static string MaxNumberWarning = "已达到可操作最大数量位置";
        public static string GoodsNoDiscount = "商品不允许打折!";
        public static string PresentProdNoDiscount = "已赠送菜品没有折扣!";
        public static string RefundModelWechatWarning = "企业模式不支持微信退款!";
        /// <summary>
        /// The caller compares the amounts; for example, a payment of 50 with a refund request of
        /// 60 would be answered with this text.
        /// </summary>
        public static string PaymentReOverFlowWarning = "退款金额已超过支付金额!";
        /// <summary>
        /// Used when a payment method's remaining count has fallen to zero and adding it again is
        /// refused.
        /// </summary>
        public static string SalePaywayZeroCountWarning = "支付方式剩余量已减为0,不能添加!";
        public static string PaymentDiscountWarning = "请输入正确的折扣!";
        //下面是支付宝消息定义!
        //支付码识别失败!
        public static string AliPayCodeErrorWarning = "付款码识别失败!";
        //请先输入支付码!
        public static string AliPayCodeInputFirst = "请先输入支付码!";
        //支付提示正在支付中!
        public static string AliPayingWarning = "支付正在取值中,请等待...";
        //提示支付时限已过,正在终止交易!
        public static string AliPayTimeOutWarning = "交易时限已到,交易将终止...";
        //支付处理错误!
        public static string PayFlatError = "支付处理错误!";
        //支付成功!
        public static string PaySuccessfully = "支付成功!";
        //业务日志中的支付表示!
        public static string SysLogTypeOnlinePay = "在线支付";
        /// <summary>
        /// 下面是支付请求!
        /// </summary>
        public static string SelectPaywayFirst = "请先选择支付方式!";
        //请先输入会员卡信息!
        public static string InputMemberCardFrist = "请先输入会员卡信息!";
        //没有可用的会员卡信息!
        public static string NoFindMemberCard = "无此圆通会员卡!";
        //**会员不可用，请联系餐厅领导!
        public static string MemberStatusInvalid="会员不可用，请联系餐厅领导!";
        //会员有效日提示信息!
        public static string  MemberValidWarning="会员卡有效期";
        //您确认使用圆通会员支付?
        public static string SureToPayByMemberCard="您是否确认使用圆通会员支付?";
        //您确认使用会员退款吗?
        public static string SureToRefundByMemberCard ="您确认使用会员退款?";
        //会员现金余额不足！
        public static string MemberNowMoneyNotEnoughWarning="会员现金余额不足！";
        //该支付方式退款不计入会员余额,可直接确认退款!
        public static string MemberRefundNotAddMoneyWarning="该支付方式退款不计入会员余额,可直接确认退款!";
        //会员优惠处理失败,请退款重试!
        public static string MemberCardFavourPayWarning="会员优惠处理失败,请退款重试!";
        //该会员卡不允许支付时指定优惠方式!
        public static string  NotCanPayByMemberCard="该会员卡不允许支付时指定优惠方式!";
        //该会员卡不允许充值操作!
        public static string MachVipMoneyCloseWarning="该会员卡不允许充值操作!";
        //该会员卡积分不足不可使用余额!
        public static string MachVipChargeCloseWarning = "该会员卡积分不足不可使用余额!";
        //会员次数不足,请取消后重新操作!
        public static string MemberNowMoneyNotEnough="会员次数不足,请取消后重新操作!";
        //操作会员卡前请先读卡操作!
        public static string MemberSearchFirstWarning="操作会员卡前请先读卡操作!";
        
        //---会员操作状态------
        //会员已经挂失了，不能操作!
        public static string MemberHasLosted = "会员已经挂失了，不能操作!";
        //会员已经发卡了，不能操作!
        public static string MemberHasIssued="会员已经发卡了，不能操作!";
        //会员已经作废了，不能操作!
        public static string MemberHasVoided = "会员已经作废了，不能操作!";
        //会员还没有发卡，不能操作!
        public static string MemberHasNotIssued="会员还没有发卡，不能操作!";
        //会员生日不能大于今日!
        public static string MemberBirthBiggerThanToday="会员生日不能大于今日!";
        //该支付方式为会员余额支付，不允许执行支付宝退款!
        public static string RefundCannotUseAliPay = "该支付方式为会员余额支付，不允许执行支付宝退款!";
        //新密码不一致!
        public static string NewPasswordDiffWaring="新密码不一致!";
        //原密码输入错误!
        public static string OldPasswordError="原密码输入错误!";
        //新旧密码不能一致,请检查后重新操作!
        public static string NewPasswordEqualOldPass="新旧密码不能一致,请检查后重新操作!";
        //您确认要修改密码吗?
        public static string ConfirmChangePassword = "您确认要修改密码吗?";
        //实收金额小于等于零时,不允许设置优惠金额
        public static string DueinamtLessZeroCannotFavourable = "实收金额小于等于零时,不允许设置优惠金额";    
        //已退用户操作圆通会员卡不允退款
        public static string RetreatFavourPayWarning = "已退用户操作圆通会员卡不允退款!";   
        //产品消息提示
        public static string ProductPromptMsg = "已给出消息提示!";
        //禁售状态提示
        public static string ProductBannedSaleMsg = "禁售状态不允许点菜!";
        /// <summary>
        /// The doubled backslashes leave a literal backslash followed by r or by b in the text, not
        /// a carriage return or backspace; the text asks for a pay code of at least 12 pure digits.
        /// </summary>
        public static string NotCanPayCodeInfo = "微信支付宝支付码（\\r至少包括12位纯数字）\\b";
        public static string WXMemberCodeAutoPay = "当前接口自动处理了微信会员码的支付!";
        /// <summary>
        /// Here the doubled backslash gives one visible backslash between the weighed and the
        /// metered product words.
        /// </summary>
        public static string WeightEditRefundNumsWarning = "称重\\计费产品退菜不允许修改数量!";   
        public static string InvalidFavourable = "输入无效的优惠数据请重新设置!";    
        /// <summary>
        /// These member texts refuse going over the allowed use count, refunding member discounts
        /// while cash balance remains, and an over-entered refund amount of zero or less.
        /// </summary>
        public static string MemberOverFlagCloseWarning = "该次会员次数不允许超次!";    
        public static string RefundModeWarning = "在当前支付界面不允许退款操作!";    
        public static string MemberHasNowMoneyCannotOver = "会员还有剩余余额不允许退会员优惠!";  
        public static string MemberOverAmtLessZeroWarning = "超录应退金额不允许小于等于零!";    
        //快捷键设置提示!
        public static string ComboxKeyWarning = "您输入的快捷按键已设置,请重新设置!";        
        /// <summary>
        /// Two wordings report a duplicate shortcut key; the last text in the class carries the
        /// same meaning as the warning above.
        /// </summary>
        public static string IsComboxKey="快捷键中已存在!";   
        public static string AZSetComboxFirst = "请先设置当前操作快捷键!";    
        //热键设置提示!
        public static string SystemHotKeyWarning = "该按键为操作系统热键,您确认要使用吗?";
        /// <summary>
        /// Both texts report a key already taken by the system and ask whether to continue, so they
        /// suit a yes/no confirmation rather than a plain notice.
        /// </summary>
        public static string F1KeySettingWarning = "fm度f1菜谱键已被系统占用，您确认继续吗？";   
        public static string F10KeySettingWarning = "flalt+f10桌键已被系统占用,您确认继续吗?";
        public static string ShortCutKeyIsSetted="您要设置的快捷键已设置,请重新设置!";
            /// <summary>
        /// Texts the payment and member screens show that nothing in the tree words: their own names, as above.
        /// </summary>
        public static string ChangeMaxReached = "ChangeMaxReached";
        public static string CombinationProdNoDiscount = "CombinationProdNoDiscount";
        public static string DYFavorPayWaring = "DYFavorPayWaring";
        public static string DouYinPayWarning = "DouYinPayWarning";
        public static string KSFavorPayWaring = "KSFavorPayWaring";
        public static string KuaiShouPayWarning = "KuaiShouPayWarning";
        public static string MTFavorPayWaring = "MTFavorPayWaring";
        public static string MeiTuanPayWarning = "MeiTuanPayWarning";
        public static string MemberCannotOverSaleWarningNotice = "MemberCannotOverSaleWarningNotice";
        public static string MemberCardCannotUsedOffline = "MemberCardCannotUsedOffline";
        public static string PayAMTError = "PayAMTError";
        public static string PayCancel = "PayCancel";
        public static string PayCancelAuotRegister = "PayCancelAuotRegister";
        public static string PayOnlineTimeOut = "PayOnlineTimeOut";
        public static string PayWayNotNull = "PayWayNotNull";
        public static string PayWebExceptionTryQuery = "PayWebExceptionTryQuery";
        public static string PaymentInputZero = "PaymentInputZero";
        public static string PaymentMaxReached = "PaymentMaxReached";
        public static string PaymentMinReached = "PaymentMinReached";
        public static string SaleBillDiscountAuth = "SaleBillDiscountAuth";
        public static string SaleChangeMemberWarning = "SaleChangeMemberWarning";
        public static string SaleMemberNowMoneyCannotUseOffine = "SaleMemberNowMoneyCannotUseOffine";
        public static string SalePayOkAuth = "SalePayOkAuth";
        public static string SaleRemoveZeroAuth = "SaleRemoveZeroAuth";
        public static string SearchOfflineMemberOkStatus = "SearchOfflineMemberOkStatus";
        public static string SearchReadMemberOkStatus = "SearchReadMemberOkStatus";
        public static string Service606WarningNoRight = "Service606WarningNoRight";
        public static string SureToConfigToStr = "SureToConfigToStr";
    }
}
