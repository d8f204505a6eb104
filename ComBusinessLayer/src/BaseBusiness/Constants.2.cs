/*
 * Holds process-wide settings as public static fields of one static class: server and service
 * addresses, FTP login values, timeouts, and a long run of string keys. Most key fields hold a
 * string equal to their own name, so the value serves as an identifier for settings, flags and
 * messages rather than as text to show. The pay and reason groups are the exception: their values
 * are Chinese display text, so anything compared against them depends on that exact wording. There
 * is no logic, no shared state beyond the fields themselves and no required call order; readers
 * simply take whatever value a field holds at that moment.
 */
namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Every field is static and neither const nor readonly. Any code in the process can therefore
    /// overwrite a value, and the values written here are only starting values. Because they are
    /// not const, callers read the current value at run time instead of a copy fixed when they were
    /// compiled, so a change made here or at run time is seen everywhere without rebuilding
    /// callers.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// 服务器地址
        /// </summary>
        public static string SERVER_URL = "http://203.0.113.54:8099";
        /// <summary>
        /// Holds the same address as SERVER_URL, but it is a separate field so the two can be
        /// pointed at different hosts without touching each other.
        /// </summary>
        public static string SERVER_WEBURL = "http://203.0.113.54:8099";
        /// <summary>
        /// 服务器域名
        /// </summary>
        public static string SERVER_DOMAIN_NAME = "http://203.0.113.54:8099";
        
        /// <summary>
        /// 新的服务器域名
        /// </summary>
        public static string SERVER_DOMAIN_PayNAME = "http://203.0.113.54:8087";
        /// <summary>
        /// 外卖信息接口地址
        /// </summary>
        public static string TakeOutURI = "http://203.0.113.41:8898/api/receipt/getinfo";
        /// <summary>
        /// FtpServer地址
        /// </summary>
        public static string UpLoadFtpServerURI = "203.0.113.70:21";
        /// <summary>
        /// ftp账户
        /// </summary>
        public static string UpLoadUser = "FTP_USER";
        /// <summary>
        /// ftp密钥
        /// </summary>
        public static string UpLoadPwd = "FTP_PASSWORD";
        /// <summary>
        /// webapi 连接超时
        /// </summary>
        public static int HttpTimeOut = 10;

        /// <summary>
        /// A plain int with no unit attached, kept apart from HttpTimeOut so update traffic can be
        /// given its own limit. Changing one value leaves the other unchanged.
        /// </summary>
        public static int UpdateDataTimeOut = 30;

        /// <summary>
        /// A separate limit from UpdateDataTimeOut and HttpTimeOut. Its starting value of 120 is
        /// twelve times HttpTimeOut's 10, so any caller measuring both in the same unit gives this
        /// call far more room.
        /// </summary>
        public static int UpLoadSaleTimeOut = 120;


        //图像上传/下载服务器
        public static string DownImgURI = "http://203.0.113.54:8099";
        //支付宝扫码付服务URI
        public static string ShouQianBa_URI = "http://203.0.113.41:8091/";
        //扫呗转收钱吧扫码付服务URI
        public static string LANVOVEXPay_URI = "http://203.0.113.41:8091/";
        /// <summary>
        /// 删除本地数据库辅助表
        /// 0x1:删除基础表
        /// 0x2:备份基础表
        /// 0x4:删除销售表
        /// </summary>
        public static string RabbitDelDataFlag = "RabbitDelDataFlag";
        /// <summary>
        /// The 0x1, 0x2 and 0x4 values listed above are distinct bits, so they can be combined. For
        /// example, 0x1 | 0x2 = 0x3 carries both the delete-base and backup-base bits, and 0x7
        /// carries all three.
        /// </summary>
        public static string RabbitDelALLDataFlag = "RabbitDelALLDataFlag";
        public static string RabbitDelVIPDataFlag = "RabbitDelVIPPDataFlag";

        /// <summary>
        /// Sits beside the other RabbitDel keys. Each one is a separate string, so each flag can be
        /// stored and checked on its own without parsing a shared value.
        /// </summary>
        public static string RabbitDelSaleDataFlag = "RabbitDelSaleDataFlag";
        /// <summary>
        /// 通知门店有新的优惠
        /// </summary>
        public static string RabbitPromotionFlag = "RabbitPromotionFlag";
        /// <summary>
        /// 通知门店有服务器状态
        /// </summary>
        public static string RabbitServerStatusFlag = "RabbitServerStatusFlag";

        /// <summary>
        /// 通知门店有消费评价
        /// </summary>
        public static string RabbitEvaluateFlag = "RabbitEvaluateFlag";

        /// <summary>
        /// 门店同步时标记最后一次和云端服务器信息的接收时间，只用于告知接收时间、使用共享账号标记时不修改订阅方的本地时间
        /// </summary>
        public static string RabbitReceiveDate = "RabbitReceiveDate";

        /// <summary>
        /// 删除辅助表时的警告标记
        /// </summary>
        public static string RabbitDeleteBaseDataWarning = "RabbitDeleteBaseDataWarning"; 

        /// <summary>
        /// 删除所有辅助表时的警告标记
        /// </summary>
        public static string RabbitDeleteAllDataWarning = "RabbitDeleteAllDataWarning"; 
        

        /// <summary>
        /// RabbitMQ Ip
        /// </summary>
        public static string RabbitMQServerIP = "203.0.113.41";

        /// <summary>
        /// 数据上传时检测网络连接状态的时长
        /// </summary>
        public static string LAST_REQUEST_TIME = "LAST_REQUEST_TIME";
        /// <summary>
        /// 最后一次登录的账号
        /// </summary>
        public static string LAST_LOGIN_ACCOUNT = "LAST_LOGIN_ACCOUNT";
        /// <summary>
        /// 登录短信验证码
        /// </summary>
        public static string LAST_LOGIN_SHORT = "LAST_LOGIN_SHORT";

        /// <summary>
        /// 最后一次登录账号的用户Id
        /// </summary>
        public static string LAST_LOGIN_USERID = "LAST_LOGIN_USERID";
        /// <summary>
        /// 最后一次登录账号的用户密码
        /// </summary>
        public static string LAST_LOGIN_USERPWD = "LAST_LOGIN_USERPWD"; 
        /// <summary>
        /// 最后一次登录账号的门店Id
        /// </summary>
        public static string LAST_LOGIN_STORE_ID = "LAST_LOGIN_STORE_ID";

        /// <summary>
        /// 最后一次登录账号的门店邀请码
        /// </summary>
        public static string LAST_LOGIN_INPUTCODE = "LAST_LOGIN_INPUTCODE";
        /// <summary>
        /// 最后一次登录账号的总店Id
        /// </summary>
        public static string LAST_LOGIN_PARENT_STORE_ID = "LAST_LOGIN_PARENT_STORE_ID";

        /// <summary>
        /// 最后一次登录账号的是否允许手机下单
        /// </summary>
        public static string LAST_LOGIN_PhoneIsChecked = "LAST_LOGIN_PhoneIsChecked";


        /// <summary>
        /// 最后一次登录账号的是否允许Mis
        /// </summary>
        public static string LAST_LOGIN_MerchantIsChecked = "LAST_LOGIN_MerchantIsChecked";
        /// <summary>
        /// 离线执行时的警告
        /// </summary>
        public static string OfflineExecutionWaning = "OfflineExecutionWaning";
        /// <summary>
        /// 未连接到服务器时的警告
        /// </summary>
        public static string ServerStausWarning = "ServerStausWarning";



        /// <summary>
        /// 传出账户uniqueid
        /// </summary>
        public static string OptimizeHWUniqueID = "OptimizeHWUniqueID";

        /// <summary>
        /// 传出账户MACH_NO
        /// </summary>
        public static string MACH_NO = "MACH_NO";
        /// <summary>
        /// 生成订单前先获取其他机器生成的订单数据
        /// </summary>
        public static string MACH_GET_MALL_ORDER = "MACH_GET_MALL_ORDER";
        /// <summary>
        /// 从其它登录页面跳转过来时需要重新登录
        /// </summary>
        public static string LoginExeceptionReLoginWarning = "LoginExeceptionReLoginWarning";
        /// <summary>
        /// 输入数量为空
        /// </summary>
        public static string InputNumsWarning = "InputNumsWarning";
        /// <summary>
        /// 数量必须是大于零的整数
        /// </summary>
        public static string NumsMustBeLargeThanZero = "NumsMustBeLargeThanZero";
        /// <summary>
        /// 输入数量有错误
        /// </summary>
        public static string InputErrorNumWarning = "InputErrorNumWarning";

        /// <summary>
        /// Lower-case key strings, unlike most of their neighbours. Any lookup must use the value
        /// exactly as written here.
        /// </summary>
        public static string packproductid = "packproductid";
        public static string psproductid = "psproductid";
        /// <summary>
        /// 乐刷POS支付流程
        /// </summary>
        public static string LePosPayURL1 = "LePosPayURL1";
        /// <summary>
        /// Numbered keys for the later steps of the flow named above. The suffix only tells them
        /// apart, and each step has its own key.
        /// </summary>
        public static string LePosPayURL2 = "LePosPayURL2";
        public static string LePosPayURL3 = "LePosPayURL3";

        /// <summary>
        /// The value equals the field name, like most keys in this class.
        /// </summary>
        public static string PayPlugIn_Setup = "PayPlugIn_Setup";
        /// <summary>
        /// 防止多个模块同时调用CommBusiness.GetData及UpLoadData
        /// </summary>
        public static string PreventComgetdata = "PreventComgetdata";
        /// <summary>
        /// 用注册表代替基础表中的HookExByReg取值
        /// </summary>
        public static string UseHookExByReg = "UseHookExByReg";

        public static string StopWXPayRegFlag = "StopWXPayRegFlag";

        #region Sys_Parameter
        /// <summary>
        /// 收银打印设置
        /// 自动/手动/样式/份数
        /// </summary>
        public static string SYS_PRNPARAM = "SYS_PRNPARAM";
        /// <summary>
        /// 电子秤端口配置
        /// </summary>
        public static string SYS_DigitalScaleParam = "SYS_DigitalScaleParam";

        /// <summary>
        /// 参数设置
        /// 钱箱\获取在线状态等一些操作
        /// </summary>
        public static string SYS_PARAMETER = "SYS_PARAMETER";

        /// <summary>
        /// 桌位模块EX参数的PosShortCutKeyCode设置
        /// </summary>
        public static string SYS_TableshortcutKeyPARAMETER = "SYS_TableShortcutKeyPARAMETER";

        /// <summary>
        /// 收银界面快捷键
        /// </summary>
        public static string SYS_PoshortcutKeyPARAMETER = "SYS_PoshortcutKeyPARAMETER";

        #endregion

        #region RemotePurch

        /// <summary>
        /// 外部机器通过服务器IP进行连接 
        /// </summary>
        public static string ExternalIPAddress = "ExternalIPAddress";
        #endregion

        /// <summary>
        /// The largest eight-digit value, 99,999,999. It is typed decimal, so it compares directly
        /// with decimal values without a cast or any risk of integer overflow.
        /// </summary>
        public static decimal MaxNumber = 99999999;

        /// <summary>
        /// 套餐子项不计价
        /// </summary>
        public static string PackageCookCode = "Package";
        /// <summary>
        /// 自定义菜式标识
        /// </summary>
        public static string UDRCookCode = "UDR";

        /// <summary>
        /// Unlike most keys here, the stored text is shorter than the field name. Code that matches
        /// on the raw string must use the value, not the name.
        /// </summary>
        public static string TempProductID = "TempProdID";

        public static string NoPrintDishID = "NoPrintDishID";

        #region Pay Constants

        /// <summary>
        /// 现金
        /// </summary>
        public static string PAY_CASH = "现金";
        /// <summary>
        /// 会员
        /// </summary>
        public static string PAY_VIP = "会员";
        /// <summary>
        /// 赊账
        /// </summary>
        public static string PAY_CREDIT = "赊账";
        /// <summary>
        /// 抹零
        /// </summary>
        public static string PAY_REMOVE = "抹零";
        /// <summary>
        /// 支付宝
        /// </summary>
        public static string PAY_ALIPAY = "支付宝";
        /// <summary>
        /// 微信支付
        /// </summary>
        public static string PAY_WECHAT = "微信";
        /// <summary>
        /// 银联
        /// </summary>
        public static string PAY_UNIONPAY = "银联";
        /// <summary>
        /// 刷卡
        /// </summary>
        public static string PAY_BANK = "刷卡";
        /// <summary>
        /// 美团
        /// </summary>
        public static string PAY_METUAN = "美团";
        /// <summary>
        /// 抖音支付
        /// </summary>
        public static string PAY_DOUYIN = "抖音";
        /// <summary>
        /// 口碑
        /// </summary>
        public static string PAY_KOUBEI = "口碑";
        /// <summary>
        /// 得仓
        /// </summary>
        public static string PAY_DCPAY = "DCPay";
        /// <summary>
        /// 优惠卷验券
        /// </summary>
        public static string PAY_FAVOURABLE = "优惠卷验券";

        /// <summary>
        /// 饿了么外卖
        /// </summary>
        public static string PAY_TAKEOUT_ELM = "饿了么外卖";

        /// <summary>
        /// 京东到家
        /// </summary>
        public static string PAY_TAKEOUT_JDDJ = "京东到家外卖";

        /// <summary>
        /// Eu卡
        /// </summary>
        public static string PAY_JKONECARD = "Eu卡";



        #endregion
        #region Reason Constants

        /// <summary>
        /// 账单备注
        /// </summary>
        public static string ReasonBillRemark = "账单备注";

        /// <summary>
        /// 退菜理由
        /// </summary>
        public static string ReasonReturnDish = "退菜理由";

        /// <summary>
        /// 折扣理由
        /// </summary>
        public static string ReasonDiscount = "折扣理由";

        /// <summary>
        /// 赠送理由
        /// </summary>
        public static string ReasonPresent = "赠送理由";

        /// <summary>
        /// 反结算理由
        /// </summary>
        public static string ReasonAntiSettlement = "反结算理由";
        /// <summary>
        /// 菜式备注
        /// </summary>
        public static string ReasonDishRemark = "菜式备注";
        /// <summary>
        /// 抹零理由
        /// </summary>
        public static string ReasonRemoveZero = "抹零金额";

        #endregion
        #region 支付设备
        //乐刷POS
        public static string MACH_TERMINAL_SN_LESHUA = "MACH_TERMINAL_SN_LESHUA";
        /// <summary>
        /// 后台支付宝账单号
        /// </summary>
        public static string BillNoCounter = "BillNoCounter";
        /// <summary>
        /// 检测更新时的当前版本号
        /// </summary>
        public static string CurrentVersion= "CurrentVersion";

        /// <summary>
        /// 取桌号或取号提示
        /// A001
        /// 请稍后
        /// 正在取号|您已取过号,请稍后
        /// </summary>
        public static string PleaseHoldingTips= "PleaseHoldingTips";

        /// <summary>
        /// 更新排队信息提示
        /// </summary>
        public static string UpdateResevreMsg= "UpdateResevreMsg";
        /// <summary>
        /// 取桌号或取号提示
        /// </summary>
        public static string ResevreListMsg= "ResevreListMsg";


        /// <summary>
        /// 会员余额消费
        /// </summary>
        public static string MACH_VIP_Money = "MACH_VIP_Money";

        /// <summary>
        /// 会员余额充值
        /// </summary>
        public static string MACH_VIP_Charge = "MACH_VIP_Charge";

        /// <summary>
        /// 参数设置信息提示
        /// </summary>
        public static string ParamSetMsg= "ParamSetMsg";


        /// <summary>
        /// 打印设置信息提示
        /// </summary>
        public static string PrintSetMsg= "PrintSetMsg";
        #endregion


        #region 收银过程提示
        /// <summary>
        /// The PARA_BAKTYPE_ keys share one prefix, one key per settings area (print, scale, cash
        /// box, screen, system). Adding an area means adding another key with the same prefix.
        /// </summary>
        public static string PARA_BAKTYPE_PRINT = "PARA_BAKTYPE_PRINT"; //打印设置无效
        public static string PARA_BAKTYPE_ELEC = "PARA_BAKTYPE_ELEC";  //电子秤端口无效
        /// <summary>
        /// Like its neighbours, this value equals the field name. It has no inline note, unlike the
        /// two keys above.
        /// </summary>
        public static string PARA_BAKTYPE_CASHBOX = "PARA_BAKTYPE_CASHBOX";
        public static string PARA_BAKTYPE_SCREEN = "PARA_BAKTYPE_SCREEN";
        public static string PARA_BAKTYPE_System = "PARA_BAKTYPE_System";

        public static string ParaSetDrawerNotSetWarning = "ParaSetDrawerNotNackgroundMsg";//未开启钱箱后台判断
        public static string PartRefundDoNotBillRefund = "PartRefundDoNotBillRefund";//部分退菜不需要退系统账单

        /// <summary>
        /// Getting and printing have separate keys, so each can be switched on or off independently
        /// of the other.
        /// </summary>
        public static string TakeOutOrderAutoGetFlag = "TakeOutOrderAutoGetFlag";
        public static string TakeOutOrderAutoPrintFlag = "TakeOutOrderAutoPrintFlag";
        /// <summary>
        /// 外卖编号
        /// </summary>
        public static string TakeOutID= "TakeOutID";
        /// <summary>
        /// 外卖密码
        /// </summary>
        public static string TakeOutPWD= "TakeOutPWD";

        /// <summary>
        /// One flag key per takeout channel, so each channel can be enabled separately. Adding a
        /// channel means adding a new key here, as was done for JDDJ below.
        /// </summary>
        public static string TakeOutMeiTuanFlag = "TakeOutMeiTuanFlag";
        public static string TakeOutElmFlag = "TakeOutElmFlag";

        public static string TakeOutJDDJFlag = "TakeOutJDDJFlag";

        /// <summary>
        /// 执行成功
        /// </summary>
        public static string OperSuccess= "OperSuccess";
        /// <summary>
        /// 执行失败
        /// </summary>
        public static string OperFail= "OperFail";
        

        
        
        
        #endregion

        #region 次要屏幕设置
        /// <summary>
        /// The only key in its region. The value equals the field name.
        /// </summary>
        public static string RefreshSecondaryScreen = "RefreshSecondaryScreen";
        #endregion

        #region 时间打点

        /// <summary>
        /// 最后一次同步时间
        /// </summary>
        public static string LastSyncDateTime = "LastSyncDateTime";
        /// <summary>
        /// 最后一次云端的UpdateTime
        /// </summary>
        public static string LastUpdateDateTime = "LastUpdateDateTime";

        /// <summary>
        /// Joins the sync and update time keys above as a third independent timestamp key. Clearing
        /// or changing one does not touch the others.
        /// </summary>
        public static string LastUploadLogDateTime = "LastUploadLogDateTime";

        #endregion
        #region 表格属性变量
        public static string GetHostStatusMsg = "GetHostStatusMsg";//表格内的等待中文本

        /// <summary>
        /// 清除所有时间标识
        /// </summary>
        public static string ClearAllTime = "ClearAllTime";//清除所有时间标识

        #endregion

        /// <summary>
        /// 查询排队
        /// </summary>
        public static string QueryResevreMsg = "QueryResevreMsg";//查询排队

        /// <summary>
        /// 开启后台时的报错文本
        /// </summary>
        public static string EnablingNackgroundMsg = "EnablingNackgroundMsg";//开启后台时的报错文本

        /// <summary>
        /// 自动锁屏状态
        /// </summary>
        public static string AutomaticLockScreenMsg = "AutomaticLockScreenMsg";//自动锁屏状态
        /// <summary>
        /// A paired set of keys for moving back and forward one page. Each direction has its own
        /// key.
        /// </summary>
        public static string UpPageFlag = "UpPageFlag";//菜式上一页
        public static string DownPageFlag = "DownPageFlag";//菜式下一页
    }
}
