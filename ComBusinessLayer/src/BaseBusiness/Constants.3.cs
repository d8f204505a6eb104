using Models.DbModels;

namespace ComBusinessLayer.BaseBusiness
{
    public static class Constants
    {
        /// <summary>
        /// 服务器地址
        /// </summary>
        public static string SERVER_URL = "server.example:802"; 

        public static string SERVER_WEBURL = "192.168.1.222:805";

        /// <summary>
        /// 域名
        /// </summary>
        public static string SERVER_DOMAIN_NAME = "http://server.example:802";
        public static string SERVER_DOMAIN_PayNAME = "http://checkout.example";

        /// <summary>
        /// 上传订单数据FTP服务器URI
        /// </summary>
        public static string TakeOutURI = "http://delivery.example:20001";

        /// <summary>
        /// 上传订单图片FTP服务器URI
        /// </summary>
        public static string UpLoadFtpServerURI = "ftp://upload.example:21";
        public static string UpLoadUser = "<FTP_USER>";
        public static string UpLoadPwd = "<FTP_PASSWORD>";

        /// <summary>
        /// 通讯超时(webapi请求超时)
        /// </summary>
        public static int HttpTimeOut = 10;
        /// <summary>
        /// 更新菜名等字典数据会比较慢，需要设置比较长的时间
        /// </summary>
        public static int UpdateDataTimeOut = 30;
        /// <summary>
        /// 上传销售数据会比较慢 上传账号报表菜品报表。这个需要比较长的时间
        /// </summary>
        public static int UpLoadSaleTimeOut = 120;

        /// <summary>
        /// 下载菜图片URI
        /// </summary>
        public static string DownImgURI = "http://images.example:802";


        /// <summary>
        /// 收钱吧Access URI
        /// </summary>
        public static string ShouQianBa_URI = "http://payment-gateway.example:88";
        /// <summary>
        /// 移付通Access URI
        /// </summary>
        public static string LANVOVEXPay_URI = "http://payment-gateway.example:88";

        //删除表数据
        public static string RabbitDelDataFlag = "fedlqmdel";
        //删除所有表
        public static string RabbitDelALLDataFlag = "fedlallmdel";
        //删除VIP数据 
        public static string RabbitDelVIPDataFlag = "fedlvipmdel";
        //删除销售数据
        public static string RabbitDelSaleDataFlag = "fedlsalesmdel";
        //促销
        public static string RabbitPromotionFlag = "cyfllidotion";
        //服务器状态
        public static string RabbitServerStatusFlag = "cyfllserverstatus";
        //发送评价指令
        public static string RabbitEvaluateFlag = "cyfllfbevaluate";
        //收到电脑消息时更新日期
        public static string RabbitReceiveDate = "fedlreceiveDate";
        //删除基础数据警告
        public static string RabbitDeleteBaseDataWarning = "是否删除基础数据，丢失的数据和销售数据不能恢复";
        //删除所有数据警告
        public static string RabbitDeleteAllDataWarning = "是否删除所有数据,数据和销售数据不能恢复";
        //获取RabbitMQIP
        public static string RabbitMQServerIP = "获取RabbitMQIP";
        //最后一次请求时间
        public static string LAST_REQUEST_TIME = "RequestTimestamp";
        /// <summary>
        /// 最后一次登录账号
        /// </summary>
        public static string LAST_LOGIN_ACCOUNT = "LoginAccount";
        /// <summary>
        /// 最后登录用户的短号
        /// </summary>
        public static string LAST_LOGIN_SHORT = "LoginShort";

        /// <summary>
        /// 最后一次登录的用户ID
        /// </summary>
        public static string LAST_LOGIN_USERID = "LoginUserID";

        /// <summary>
        /// 最后一次登录密码 
        /// </summary>
        public static string LAST_LOGIN_USERPWD = "LoginUserPWD";
        /// <summary>
        /// 最后一次登录门店
        /// </summary>
        public static string LAST_LOGIN_STORE_ID = "LoginStoreID";
        /// <summary>
        /// 最后登录输入的编码 
        /// </summary>
        public static string LAST_LOGIN_INPUTCODE = "LoginInputCode";
        /// <summary>
        /// 最后登录的总部门店ID
        /// </summary>

        public static string LAST_LOGIN_PARENT_STORE_ID = "LoginParentStoreID";
        /// <summary>
        /// 在离线登录执行登录操作时，提示不能注册的警告(isms优化文字)
        /// </summary>
        public static string OfflineExecutionWaning = "在离线状态下禁止执行该操作！";
        /// <summary>
        /// 在服务器状态检查不通过时登录提示警告的(isms优化文字)
        /// 有些没有检查的，比如更改打印机，这个函数没有开启，我们让请求系统时间，顺便更改配置
        /// </summary>
        public static string ServerStausWarning = "请求系统时间失败";
        /// <summary>
        /// 机器码
        /// </summary>
        public static string OptimizeHWUniqueID = "wposHardUniqueID";
        /// <summary>
        /// 机器编号
        /// </summary>
        public static string MACH_NO = "MACH_NO";
        /// <summary>
        /// 获取线上订单之间间隔
        /// </summary>
        public static string MACH_GET_MALL_ORDER = "请求系统时间失败" ;
        /// <summary>
        /// 登录状态异常后重新登录警告
        /// </summary>
        public static string LoginExeceptionReLoginWarning = "请重新登录";
        /// <summary>
        /// 输入数量警告
        /// </summary>
        public static string InputNumsWarning = "请输入数量！";
        /// <summary>
        /// 数量必须大于0
        /// </summary>
        public static string NumsMustBeLargeThanZero = "数量必须是大于０的";
        /// <summary>
        /// 输入数值错误
        /// </summary>
        public static string InputErrorNumWarning = "输入的数值有误！";

        /// <summary>
        /// 乐刷付费URL
        /// </summary>
        public static string LePosPayURL1 = "http://cm.lepos.cn:8080/adapay/dspi/exchange";
        /// <summary>
        /// 乐刷付费退单
        /// </summary>
        public static string LePosPayURL2 = "http://cm.lepos.cn:8080/adapay/dspi/revoke";
        /// <summary>
        /// 乐刷付费查询
        /// </summary>
        public static string LePosPayURL3 = "http://cm.lepos.cn:8080/adapay/dspi/queryorder";


        /// <summary>
        /// 支付插件设置
        /// </summary>
        public static string PayPlugIn_Setup = "PayPlugIn_Setup";

        /// <summary>
        /// 防止com接口滥用
        /// </summary>
        public static string PreventComgetdata = "PreventComgetdata";
        /// <summary>
        /// 是否使用WXHookEx钩子模拟wxpay支付
        /// </summary>
        public static string UseHookExByReg = "UseHookExByReg";

        /// <summary>
        /// 是否关闭微信支付注册收钱吧扫一扫功能
        /// </summary>
        public static string StopWXPayRegFlag = "StopWXPayRegFlag";
        /// <summary>
        /// 打印设置
        /// </summary>

        public static string SYS_PRNPARAM = "SYS_PRNPARAM";
        public static string SYS_DigitalScaleParam = "SYS_DigitalScaleParam";
        /// <summary>
        /// 系统参数
        /// </summary>
        public static string SYS_PARAMETER = "SYS_PARAMETER";  //这个系统参数定义是配置到pos.db中，发布系统参数初始化表用的
        /// <summary>
        /// 开台快捷设置 
        /// </summary>
        public static string SYS_TableshortcutKeyPARAMETER = "SYS_TableshortcutKeyPARAMETER";
        /// <summary>
        /// 收银快捷设置
        /// </summary>
        public static string SYS_PoshortcutKeyPARAMETER = "SYS_PoshortcutKeyPARAMETER";
        /// <summary>
        /// 获取外网IP地址
        /// </summary>
        public static string ExternalIPAddress = "http://1212.ip138.com/ic.asp";
        /// <summary>
        /// 最大数量
        /// </summary>
        public static decimal MaxNumber = 99999999;
        /// <summary>
        /// 组合产品
        /// </summary>
        public static string PackageCookCode = "004";
        /// <summary>
        /// 判断是否为含有加料类别的产品
        /// </summary>
        public static string UDRCookCode = "UDRCookCODE";
        /// <summary>
        /// 暂时菜
        /// </summary>
        public static string TempProductID = "TEMP_PRODUCT_ID";

        /// <summary>
        /// 支付方式的常量值
        /// </summary>
        public static string PAY_CASH = "0001";
        public static string PAY_VIP = "20004";
        public static string PAY_CREDIT = "20005";
        public static string PAY_REMOVE = "20006";
        public static string PAY_ALIPAY = "20009";
        public static string PAY_WECHAT = "20011";
        public static string PAY_UNIONPAY = "20013";
        public static string PAY_BANK = "20014";
        public static string PAY_METUAN = "20016";
        public static string PAY_DOUYIN = "20017";
        public static string PAY_KOUBEI = "20018";
        public static string PAY_DCPAY = "20003";
        public static string PAY_FAVOURABLE = "20102";
        public static string PAY_TAKEOUT_ELM = "30000";
        public static string PAY_TAKEOUT_JDDJ = "30001";

        /// <summary>
        /// 原因常量配置【因为后面要增加费用的原因，所以定义了一个文件专门存放：增加费用：FEEC120】
        /// </summary>
        public static string ReasonBillRemark = "Reason001";//一把常量值使用的是统一，这里很多却不是，所以也分的很细，对有关联的常量值进行常量配置。
        public static string ReasonReturnDish = "reason006";//退菜退款
        public static string ReasonDiscount = "DISR001";//计入营业额的折扣原因
        public static string ReasonPresent = "Reason008"; //此为赠菜、赠菜退赠原因 现已更改为憾送
        public static string ReasonAntiSettlement = "reason015";//反结单 积分管理原因
        public static string ReasonDishRemark = "Reason001"; //点菜备注原因
        public static string ReasonRemoveZero = "reason020"; //抹零原因


        /// <summary>
        /// 乐刷流水号---该值数据库已经没有这个字段了，兼容旧版本
        /// </summary>
        public static string MACH_TERMINAL_SN_LESHUA = "MACH_TERMINAL_SN_LESHUA";

        /// <summary>
        /// 账单号累加器
        /// </summary>
        public static string BillNoCounter = "BillNoCounter";
        /// <summary>
        /// 当前程序版本
        /// </summary>
        public static string CurrentVersion = "1.0.0.0";


        /// <summary>
        /// 正在提交请稍后
        /// </summary>
        public static string PleaseHoldingTips = "请稍后";
        /// <summary>
        /// 预定菜
        /// </summary>
        public static string UpdateResevreMsg = "UpdateResevreMsg";
        /// <summary>
        /// 查询预定列表
        /// </summary>
        public static string ResevreListMsg = "ListResevreMsg";
        /// <summary>
        /// 查询会员消费
        /// </summary>
        public static string MACH_VIP_Money = "MACH_VIP_Money";
        /// <summary>
        /// 查询会员充值
        /// </summary>
        public static string MACH_VIP_Charge = "MACH_VIP_Charge";

        /// <summary>
        /// 库存管理
        /// </summary>
        public static string ParamSetMsg = "发送参数设置成功！";
        /// <summary>
        /// 个性化打印内容及出菜方式
        /// </summary>
        public static string PrintSetMsg = "发送打印内容及出菜方式成功！";
        /// <summary>
        /// 打印设置
        /// </summary>
        public static string PARA_BAKTYPE_PRINT = "PARA.PARA_BAKTYPE_PRINT"; //门店支持的打印机
        public static string PARA_BAKTYPE_ELEC = "PARA.PARA_BAKTYPE_ELEC"; //门店支持的电子称
        public static string PARA_BAKTYPE_CASHBOX = "PARA.PARA_BAKTYPE_CASHBOX"; //门店支持的钱箱类型
        public static string PARA_BAKTYPE_SCREEN = "PARA.PARA_BAKTYPE_SCREEN"; //门店支持的副屏类型
        public static string PARA_BAKTYPE_System = "PARA.PARA_BAKTYPE_System"; //发布系统参数时配置到门店的钱箱是否打开

        /// <summary>
        /// 没有设置钱箱参数警告
        /// </summary>
        public static string ParaSetDrawerNotSetWarning = "未设置药品信息！";

        /// <summary>
        /// 部分退款不支持单据退款警告
        /// </summary>
        public static string PartRefundDoNotBillRefund = "部分退款只能退菜,不能做账单退款！";

        /// <summary>
        /// 在线订单是否自动接单
        /// </summary>
        public static string TakeOutOrderAutoGetFlag = "TakeOutOrderAutoGetFlag";
        /// <summary>
        /// 在线订单是否自动打印
        /// </summary>
        public static string TakeOutOrderAutoPrintFlag = "TakeOutOrderAutoPrintFlag";

        /// <summary>
        /// 在线订单ID
        /// </summary>
        public static string TakeOutID = "TakeOutID";

        /// <summary>
        /// 在线订单密码
        /// </summary>
        public static string TakeOutPWD = "TAOP";

        /// <summary>
        /// 在线订单是否接美团订单
        /// </summary>
        public static string TakeOutMeiTuanFlag = "TakeOutMeiTuanFlag";

        /// <summary>
        /// 在线订单是否接饿订单
        /// </summary>
        public static string TakeOutElmFlag = "TakeOutElmFlag";

        /// <summary>
        /// 在线订单是否接京东订单
        /// </summary>
        public static string TakeOutJDDJFlag = "TakeOutJDDJFlag";
        /// <summary>
        /// 操作成功
        /// </summary>
        public static string OperSuccess = "操作成功";
        /// <summary>
        /// 操作失败
        /// </summary>
        public static string OperFail = "操作失败";
        /// <summary>
        /// 刷新副屏
        /// </summary>
        public static string RefreshSecondaryScreen = "refresh";

        /// <summary>
        /// 上次同步时间
        /// </summary>
        public static string LastSyncDateTime = "LastSyncDateTime";
        /// <summary>
        /// 上次差异化更新日期时间
        /// </summary>
        public static string LastUpdateDateTime = "LastUpdateDateTime";
        /// <summary>
        /// 上次上传日志日期时间
        /// </summary>
        public static string LastUploadLogDateTime = "LastUploadLogDateTime";

        #region 警告

        /// <summary>
        /// 获取服务器状态
        /// </summary>
        public static string GetHostStatusMsg = "获取服务器状态失败";

        /// <summary>
        /// 清除全部时间警告
        /// </summary>
        public static string ClearAllTime = "清除全部时间";

        /// <summary>
        /// 查询台桌预订信息
        /// </summary>
        public static string QueryResevreMsg = "查询失败！";

        /// <summary>
        /// 启动微信支付需求
        /// </summary>
        public static string EnablingNackgroundMsg = "启动微信需要改变后台并重构";

        #endregion      
    }
}
