/*
 * Holds the client's shared configuration as static fields: base addresses for the server, images,
 * file upload and payment gateways, key names for saved settings and last-login values, message
 * flags, prompt texts, payment type codes and reason codes. None of it runs logic. Apart from the
 * two readonly keys, every field is a mutable static that can be reassigned at run time, so the
 * literals here are only starting values.
 */
namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Declared static, so it has no instances and its field initializers run once, before the type
    /// is first used.
    /// </summary>
    public static partial class Constants
    {
        /// <summary>
        /// Each HTTP base address ends with a slash, so a relative path can be appended directly.
        /// </summary>
        public static string SERVER_URL = "http://203.0.113.2:8081/";
        public static string SERVER_WEBURL = "http://127.0.0.1:81/";
        public static string SERVER_DOMAIN_NAME = "eshop";
        public static string SERVER_DOMAIN_PayNAME = "eshopPay";
        public static string TakeOutURI = "http://takeout.example/setting/htmls/Local/vercontrol.txt"; //外卖平台URI
        /// <summary>
        /// Holds only a host, with no scheme and no trailing slash, unlike the HTTP base addresses.
        /// </summary>
        public static string UpLoadFtpServerURI = "203.0.113.3"; //文件上传URL
        public static string UpLoadUser = "<ftp-user>";  //ftp用户名
        public static string UpLoadPwd = "<ftp-password>";    //ftp密码
        /// <summary>
        /// Timeouts are plain integers with no unit in their type. The data update allows three
        /// times this value (30) and the sale upload twelve times (120).
        /// </summary>
        public static int HttpTimeOut = 10;  //http请求超时时间
        public static int UpdateDataTimeOut = 30; //数据更新超时时间
        public static int UpLoadSaleTimeOut = 120;//数据更新超时时间
        public static string DownImgURI = "http://203.0.113.1:8082/";//下载图片URI
        /// <summary>
        /// Holds the same base address as LANVOVEXPay_URI, but the two are separate fields, so
        /// reassigning one leaves the other unchanged.
        /// </summary>
        public static string ShouQianBa_URI = "http://203.0.113.1:90/"; //收钱吧
        public static string LANVOVEXPay_URI = "http://203.0.113.1:90/"; // 美林云支付webapi

        /// <summary>
        /// The flag values are distinct uppercase words joined by underscores, so an exact string
        /// match never confuses one flag with another.
        /// </summary>
        public static string RabbitDelDataFlag = "DELETE_BASE_DATA";  //删除基础数据
        public static string RabbitDelALLDataFlag = "DELETE_ALL_DATA";  //删除全部数据
        public static string RabbitDelVIPDataFlag = "DELETE_VIP_DATA";  //删除会员数据
        public static string RabbitDelSaleDataFlag = "DELETE_SALE_DATA";  //删除销售数据
        public static string RabbitPromotionFlag = "REFRESH_PROMOTION_PACKAGE";  //刷新促销
        public static string RabbitServerStatusFlag = "REFRESH_SERVER_STATUS";  //刷新服务器状态
        public static string RabbitEvaluateFlag = "REFRESH_EVALUATE_DATA";//刷新点评数据
        public static string RabbitReceiveDate = "RECEIVE_DATE";
        public static string RabbitDeleteBaseDataWarning = "确认删除基础数据？";
        public static string RabbitDeleteAllDataWarning = "确认删除销售及会员数据？";
        public static string RabbitMQServerIP = "203.0.113.1"; //rabbitmq ip
        /// <summary>
        /// These fields hold key names, not the remembered values. Changing a key string would
        /// strand anything already saved under the old name.
        /// </summary>
        public static string LAST_REQUEST_TIME = "Last_RequestSpan_time"; //最后一次请求服务器的时间
        public static string LAST_LOGIN_ACCOUNT = "Lastlogin_account";  //最后一次登录柜台账号
        public static string LAST_LOGIN_SHORT = "Lastlogin_short";  //最后一次登录柜台短号
        public static string LAST_LOGIN_USERID = "Lastlogin_userid";  //最后一次登录柜台id
        public static string LAST_LOGIN_USERPWD = "Lastlogin_userpwd";  //最后一次登录柜台密码
        public static string LAST_LOGIN_STORE_ID = "Lastlogin_storeid";  //最后一次登录柜台门店id
        public static string LAST_LOGIN_INPUTCODE = "Lastlogin_inputcode";  //最后一次登录柜台门店号
        public static string LAST_LOGIN_PARENT_STORE_ID = "Lastlogin_parentstoreid";  //最后一次登录柜台门店父id
        public static string LAST_LOGIN_PhoneIsChecked = "PhoneIsChecked";  //是否选择手机客户端收银
        public static string LAST_LOGIN_MerchantIsChecked = "MerchantIsChecked";  //是否选择网商收银
        public static string LAST_LOGIN_RememberPassword = "RememberPassword";  //是否记住登录密码
        public static string OfflineExecutionWaning = "未登录状态，只能离线执行";
        public static string ServerStausWarning = "服务器挂掉，等待启动";
        public static string MembetNoSelect = "请选择会员";
        public static string OptimizeHWUniqueID = "ComputerHWUniqueID"; //设备识别码
        public static string MACH_NO = "computer_number"; //电脑编号
        public static string MACH_GET_MALL_ORDER = "Com_Get_MallOrder"; //是否接收云小店订单
        public static string LoginExeceptionReLoginWarning = "登录状态异常，请重启系统";
        public static string InputNumsWarning = "请输入数量";
        public static string NumsMustBeLargeThanZero = "数量必须大于0";
        public static string InputErrorNumWarning = "数量录入有误";
        public static string packproductid = "PACKAGE_PRODUCT_ID";  //套餐统一编号
        public static string psproductid = "DISH_PRODUCT_LEVI";  //菜品统一编号
        /// <summary>
        /// The three gateway addresses share port and path and differ only in host.
        /// </summary>
        public static string LePosPayURL1 = "https://api.lepos.cn:4443/lepos/api/cash_register/paygateway"; //乐刷支付1
        public static string LePosPayURL2 = "https://api-mm.lepos.cn:4443/lepos/api/cash_register/paygateway"; //乐刷支付2
        public static string LePosPayURL3 = "https://api-my.lepos.cn:4443/lepos/api/cash_register/paygateway"; //乐刷支付3
        public static string ScanSaveTableFlag = "SCAN_PAY_SORDER"; //扫码支付订单保存表标识
        public static string PayPlugIn_Setup = "PayPlugIn_Setup"; //支付插件设置路径
        public static string PreventComgetdata = "Prevent_com_getdata";//防止远程收银盒子
        public static string UseHookExByReg = "UseHookExByReg"; // 防止远程收银 
        public static string StopWXPayRegFlag = "Stop_WXPay_Reg";//阻止登录成功后；获取微信收银权限配置获取
        public static string SYS_PRNPARAM = "485PrnSet"; //停用：RS485外接打印机
        public static string SYS_DigitalScaleParam = "DigitalScaleSet"; // 触摸屏外接电子秤
        public static string SYS_PARAMETER = "SYS_PARAMETER"; //系统参数保存表标识
        public static string SYS_TableshortcutKeyPARAMETER = "Table_ShortcutKey"; //台位图开台习惯设置
        public static string SYS_PoshortcutKeyPARAMETER = "PoshortcutKeyPARAMETER"; //快捷点菜设置
        /// <summary>
        /// Only this field and SYS_PayKeyPARAMETER are readonly, so they are the only values here
        /// that cannot be reassigned after type initialization.
        /// </summary>
        public static readonly string SYS_OrderDishesKeyPARAMETER = "Prev_Set";//点菜态业务参数设置
        public static readonly string SYS_PayKeyPARAMETER = "Pay_Set";//结账态参数设置
        public static string ExternalIPAddress = "ExternalIPAddress"; //外网IP
        /// <summary>
        /// Declared decimal so it compares with decimal quantities and amounts without a cast.
        /// 99999999 is the largest eight-digit integer.
        /// </summary>
        public static decimal MaxNumber = 99999999;
        public static string PackageCookCode = "PackageCook"; //临时套菜编号
        public static string UDRCookCode = "UnifyDishReq"; //点菜时同时录入的多种口味要求键盘的快捷编号
        public static string TempProductID = "TemporaryDish";//临时菜产品id
        public static string NoPrintDishID = "NoPrintDish";//不做打印菜产品id
        // 支付方式
        public static string PAY_CASH = "Cash";//现金
        /// <summary>
        /// The payment codes mix casing styles. Default .NET string equality is case-sensitive, so
        /// a code must be matched exactly as written.
        /// </summary>
        public const string PAY_VIP = "VIP"; //储值卡
        public const string PAY_VIPOVERPAY = "VIP_OVERPAY"; //储值卡充值
        public const string PAY_REMOVE = "REMOVE";//免单
        public const string PAY_ALIPAY = "alipay"; //支付宝
        public const string PAY_WECHAT = "weixinpay"; //微信
        public const string PAY_UNIONPAY = "unionpay"; //银联钱包
        public static string PAY_BANK = "bank"; //银行卡
        public static string PAY_METUAN = "metuan"; //美团
        public const string PAY_DOUYIN = "douyin"; //抖音
        public static string PAY_KOUBEI = "koubei"; //口碑
        public static string PAY_DCPAY = ""; //打赏
        public const string PAY_FAVOURABLE = "COM_FAVOURABLE";//优惠
        /// <summary>
        /// Has the same value as TakeOutElmFlag, so an exact string comparison cannot tell this
        /// payment code from that platform flag.
        /// </summary>
        public static string PAY_TAKEOUT_ELM = "TakeOut_Elm";//饿了么外卖 
        /// <summary>
        /// Has the same value as TakeOutJDDJFlag, so the two strings are indistinguishable when
        /// compared.
        /// </summary>
        public static string PAY_TAKEOUT_JDDJ = "TakeOut_JdDj";//京东到家外卖
        #region 金蝶快餐卡
        public const string PAY_JKONECARD = "PayCard_JKONECARD";//金蝶快餐卡支付   
        #endregion
        #region 美团团购券
        public const string PAY_MeiTuanTuanGou = "PAY_MeiTuanTuanGou";//美团团购
        #endregion
        #region 快手
        public const string PAY_KuaiShou = "PAY_KuaiShou";//快手支付   
        #endregion 
        public static string ReasonBillRemark = "BillRemark"; //挂台
        public static string ReasonReturnDish = "ReturnDish"; //退菜
        public static string ReasonDiscount = "Discount"; //打折
        public static string ReasonPresent = "sent"; //赠菜
        public static string ReasonAntiSettlement = "AntiSettlement"; //反结算
        public static string ReasonDishRemark = "DishRemark"; //菜品备注
        public static string ReasonRemoveZero = "REMOVE_ZERO"; //0元下单
        public static string MACH_TERMINAL_SN_LESHUA = "terminal_sn"; //乐刷终端号
        public static string BillNoCounter = "CutBillNoCounter"; // 切单自动增加的账单号

        public static string CurrentVersion = "CurrentVersion";  //当前版本号
        public static string PleaseHoldingTips = "Please_Holding_Tips"; //请稍等提示
        public static string UpdateResevreMsg = "Update_resevre_list";//更新预定列表
        public static string ResevreListMsg = "Query_ResevreList";//查询预定列表
        public static string MACH_VIP_Money = "com_vip_money"; //会员语音播报
        public static string MACH_VIP_Charge = "limit_charge"; // 储值金额限额
        /// <summary>
        /// The value is the text "MACH_VIP_Money", not the value of the field named MACH_VIP_Money
        /// ("com_vip_money"), so the two refer to separate settings.
        /// </summary>
        public static string MACH_AddMoneyFlag = "MACH_VIP_Money"; //会员累加金额

        public static string ParamSetMsg = "Prn_paraSet"; //参数设置
        public static string PrintSetMsg = "Prn_printSet"; //打印配置
        public static string PARA_BAKTYPE_PRINT = "PARA_BAKTYPE_PRINT";//打印参数再现
        public static string PARA_BAKTYPE_ELEC = "PARA_BAKTYPE_ELEC";  //电子称 参数再现
        public static string PARA_BAKTYPE_CASHBOX = "PARA_BAKTYPE_CASHBOX"; //钱箱参数再现
        public static string PARA_BAKTYPE_SCREEN = "PARA_BAKTYPE_SCREEN"; //触摸屏参数再现
        public static string PARA_BAKTYPE_System = "PARA_BAKTYPE_System"; //系统参数再现
        public static string ParaSetDrawerNotSetWarning = "抽屉未设置";
        public static string PartRefundDoNotBillRefund = "部分退单不执行账单退货"; 
        public static string TakeOutOrderAutoGetFlag = "TakeOutOrder_AutoGet"; //外卖平台自动接单 1：自动  0：手动
        public static string TakeOutOrderAutoPrintFlag = "TakeOutOrder_AutoPrint"; //外卖平台自动打印 1：自动  0：手动
        public static string TakeOutID = "TakeOut_ID";//外卖平台ID
        public static string TakeOutPWD = "TakeOut_PWD";//外卖平台密码
        public static string TakeOutMeiTuanFlag = "TakeOut_MeiTuan"; //美团外卖
        #region 饿百相关
        public static string TakeOutElmFlag = "TakeOut_Elm";//饿百外卖标识
        #endregion
        #region 京东到家相关
        public static string TakeOutJDDJFlag = "TakeOut_JdDj"; //京东到家外卖
        #endregion
        public static string OperSuccess = "操作成功";
        public static string OperFail = "操作失败";
        public static string RefreshSecondaryScreen = "Refresh_Secondary_Screen"; //程序里刷新副屏；使用静态变量会导致用户切换时，进来的两个非同一个静态变量对象
        public static string LastSyncDateTime = "PosLastSyncDateTime"; // 客户端最后一次同步到服务端时间
        public static string LastUpdateDateTime = "PosLastUpdateDateTime"; //客户端最后一次增量更新服务端的时间
        public static string LastUploadLogDateTime = "PosLastUploadLogDateTime"; // 客户端最后一次上传错误日志时间
        public static string GetHostStatusMsg = "Query_ShopStatus";//查询门店状态（更新用的）
        /// <summary>
        /// Kept as an hours:minutes:seconds string rather than a TimeSpan, so it must be parsed
        /// before it can be used in time arithmetic.
        /// </summary>
        public static string ClearAllTime = "10:00:00";//清除缓存凌晨
        public static string QueryResevreMsg = "QUERY_RESERVERLIST";//预定信息查询
        public static string EnablingNackgroundMsg = "Start_Nackground"; //启用背景图
        public static string AutomaticLockScreenMsg = "Auto_Lock_Screen"; //自动锁屏
        public static string UpPageFlag = "UpPage"; //上翻页
        public static string DownPageFlag = "DownPage"; //下翻页
        public static string VersionServiceParaType = "VersionServiceParaType"; //上传服务端获取更新版本参数类型
        public static string Service606 = "Service606"; //上传服务端获取606更新版本参数类型

        public static string RefreshScanOrderMsg = "Refresh_ScanOrder";//刷新消息

        public static string Auth_MAX_REMOVE_AMT = "Auth_MAX_REMOVE_AMT";//授权免单金额
        public static string Auth_TOTAL_REMOVE_AMT = "Auth_TOTAL_REMOVE_AMT";//授权免单限额

        /// <summary>
        /// Declared decimal like MaxNumber, so it compares directly with decimal payment amounts.
        /// </summary>
        public static decimal AliPayMaxAmt = 50000;//支付宝店内码支付最大金额
    }
}
