/*
 * The part of Constants that the head-office web API classes (WebApiBusiness) read and no copy of
 * Constants holds: the key names of the signed request that ClientSynBusiness.ZMHttpRequest builds
 * and of the reply envelope it checks, the head-office paths, the loading texts and timeouts.
 * Each value is named after its constant (ResultCode_0 is "0", ResultCode_R1 is "R1"); the paths
 * are the ones the same methods call in the other copies of ClientSynBusiness, ApiCouponBusiness
 * and ApiDepositBusiness. The key names the callers pass themselves (sid, userid, version) are kept
 * as the callers spell them, so a caller's value is not added twice.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static partial class Constants
    {
        #region 报文（ZMHttpRequest 签名参数与返回结果）
        public static string SLIP = "SLIP";
        public static string ConstVersion = "1";
        public static string SPID = "SPID";
        public static string SID = "sid";
        public static string UserIdString = "userid";
        public static string HANDWAREID = "HANDWAREID";
        public static string HANDWAREIDNEW = "HANDWAREIDNEW";
        public static string MACHINENAME = "MACHINENAME";
        public static string STOKEN = "stoken";
        public static string BUILTINVERSION = "version";
        public static string SignKey = "sign";
        public static string RequestType = "RequestType";
        public static string ServiceName = "ServiceName";
        public static string RetryNum = "RetryNum";

        public static string ResultCode = "ResultCode";
        public static string ResultCode_0 = "0";        //成功
        public static string ResultCode_R0 = "R0";      //远端数据库连通
        public static string ResultCode_R1 = "R1";      //服务器数据库超时
        public static string Result = "Result";
        public static string Body = "Body";
        public static string Success = "Success";
        public static string Failed = "Failed";
        public static string ErrorMsg = "ErrorMsg";
        public static string SERVICE_SUCCESS = "true";         //登录返回的 success
        public static string ClientSysFileError = "SErrorSKey";   //会话密钥失效
        public static string LoadUpDate = "SKeyToExpire";          //通知刷新会话密钥
        public static string FALSE_STRING = "0";
        public static string EmptyArrJson = "[]";
        public static string SERVER_RETURN_DATA_FORMAT_ERROR = "服务器返回数据格式错误";

        public static string JsonContent = "content";
        public static string RequestData = "content";
        public static string RequestHand = "hand";
        public static string RequestPFlag = "prnflag";
        public static string SaleDetailJson = "saledetail";
        public static string PayDetailJson = "paydetail";
        public static string PinyinJson = "content";
        public static string PhoneNum = "mobile";
        public static string VCode = "code";
        #endregion

        #region 总部接口地址
        public static string QueryResultUrl = "QuerySynResult";
        public static string QueryMulterResultUrl = "QueryMulterSynResult";
        public static string QueryDataUrl = "QueryData";
        public static string IsHttpOnlineUrl = "GetAppiVersion";
        public static string BatchUpLoadUrl = "BatchUpLoad";
        public static string BatchUpLoadUrlQueues = "BatchUpLoadQueues";
        public static string BulkLoadToServerUrlQueues = "BulkLoadToServerQueues";
        public static string GetOugoingTicketTrNoUrl = "GetOugoingTicketTrNo";
        public static string UpdateDataUrl = "SeldaDexFood/c_Table";
        public static string UpdateRabbitMqServer = "UpdateRabbitMqServer";
        public static string GetRabbitServerStatusUrl = "GetServerAccounting";
        public static string UpDateServerUpLoadFlagUrl = "UpdateServerUpLoadFlag";
        public static string UpDateParameterBysp_csUrl = "UpdateServerParam";
        public static string CheckUpDateUrl = "GetAppLastVersion";
        public static string GetAllVersionUrl = "GetLocalList";
        public static string UpdateAccountVersionUrl = "GetAppXAccReport";
        public static string MultiTableUpdateUrl = "MultiTableUpdate";
        public static string GetLastestVersionUrl = "GetSysLastNotice";
        public static string CheckUserDecUrl = "DeductionRule";
        public static string GetTicketQrCodeUrlNew = "GetTicketQrCode";
        public static string GetPinyinbyscontentUrl = "GetPinyinByContent";
        public static string Client_NTYQueryVCode = "GetSMSCode";
        public static string Client_NTYCheckVCode = "CheckSMSCode";
        public static string Client_NTYRegistByInfo = "GetRegistByInfo";
        /// <summary>
        /// 测试版（appSettings TestURL）向测试服务器登记
        /// </summary>
        public static string Client_NTYRegistByInfoTest { get { return SERVER_URL + Client_NTYRegistByInfo; } }
        public static string threeKitchenList = "clientSynController";
        public static string DepositAdd = "/api/Deposit/Add";
        public static string DepositUpdate = "/api/Deposit/Update";
        public static string DepositList = "/api/Deposit/GetDepositList";
        public static string DepositListBySaleIdOrBillno = "/api/Deposit/GetDepositListBySaleId";
        public static string GET_FAV_USEABLE_URL = "Favourable/GetFavList";
        public static string SEND_FAV_URL = "Favourable/MemberSendFav";
        public static string VERIFY_URL = "Favourable/Verify";
        public static string UNVERIFY_URL = "Favourable/UnVerify";
        #endregion

        #region 等待提示
        public static string IsHttpOnlineRequestType = "正在检测网络...";
        public static string CheckUserDecRequestType = "加载中...";
        public static string WaitingServerIP = "正在连接服务器...";
        #endregion

        #region 登录后的本机信息（报表查询带上）
        /// <summary>
        /// 会话号
        /// </summary>
        public static string ZM_Success { get { return CommBusiness.stoken; } }
        /// <summary>
        /// 本机机器码
        /// </summary>
        public static string LOGIN_MACHCODE { get { return CommBusiness.GetHWUniqueID(); } }
        /// <summary>
        /// 本机机号
        /// </summary>
        public static string POS_NUMBER { get { return CommBusiness.GetMachNo(); } }
        /// <summary>
        /// 云打印的企业、门店、品牌：取登录门店
        /// </summary>
        public static CloudUserInfo USER_INFO { get { return new CloudUserInfo { entid = CommBusiness.GetSPID(), subid = CommBusiness.GetSID() }; } }
        #endregion

        public class CloudUserInfo
        {
            public int entid { get; set; }
            public int subid { get; set; }
            public int brandid { get; set; }
        }
    }
}
