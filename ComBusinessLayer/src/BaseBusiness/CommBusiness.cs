/*
 * Keeps the point-of-sale client's process-wide state in one static class: settings objects, login
 * details, hardware fingerprints, IP addresses, bill counters and scale readings, all in public
 * static fields. Most getters follow one pattern: return the static cache if it is filled,
 * otherwise read a row from the local t_bi_parameter table through GetParameter or the shared
 * ParamBusiness instance, then store and return the value. GetSID and GetSPID resolve the store
 * and merchant ids and also write the SID and SPID fields, which many lookups read directly, so
 * those lookups use sid 0 until GetSID has run. The fingerprint methods combine CPU, disk and MAC
 * identifiers, hash them with MD5 and keep copies in the current user's registry. Bill numbering
 * builds ids from the store code, machine number, time and a counter, and retries against the sale
 * table on duplicates. The remaining helpers mask numbers, round, parse, start and kill companion
 * processes, and set the local clock from the server.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using SeviceLayer.DbService;
using Microsoft.Win32;
using Models.ClientModels;
using Models.Common;
using Models.DBModels;
using Models.DeviceModels;
using Models.DtoModels;
using Models.DtoModels.KDSModels;
using Models.DtoModels.Setting;
using Models.PayModels;
using Models.PrintModels;
using Models.SetModels;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.ServiceHelper;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Media;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Static and never instantiated, so every member is shared by the whole process. The cached
    /// getters keep the first value they read, so a parameter row changed later is not seen until
    /// the matching static field is cleared.
    /// </summary>
    public static class CommBusiness
    {
        /// <summary>
        /// Store id last resolved by GetSID. It starts at 0, and GetMachNo, GetExternalIPAddress,
        /// GetOptimizeHWUniqueIDValue and the flag getters pass this field directly instead of
        /// calling GetSID.
        /// </summary>
        public static int SID = 0;

        /// <summary>
        /// Merchant id last resolved by GetSPID. GetParameter also uses it, together with SID, when
        /// it builds a default parameter object.
        /// </summary>
        public static int SPID = 0;

        #region 单例

        /// <summary>
        /// The KDS settings start null, unlike the settings DTOs below, so readers must check them
        /// before dereferencing.
        /// </summary>
        private static t_bi_kds_basic_settingDto m_kdsBasicSettingParam;
        public static t_bi_kds_basic_settingDto kdsBasicSettingParam
        {
            get { return m_kdsBasicSettingParam; }
            set { m_kdsBasicSettingParam = value; }
        }

        private static t_bi_kds_detail_settingDto m_kdsSideSishParam;
        public static t_bi_kds_detail_settingDto kdsSideSishParam
        {
            get { return m_kdsSideSishParam; }
            set { m_kdsSideSishParam = value; }
        }

        /// <summary>
        /// 保存系统参数
        /// </summary>
        private static SystemParam m_SystemParam;

        /// <summary>
        /// Starts null. GetSID, GetSPID, GetLoginUserId and GetLoginUserCode check for that and
        /// fall back, but SetPaymentPlat, IsSuperSA without an argument and both bill number
        /// generators dereference StoreInfo or SysUserModel directly, so these need it loaded
        /// first.
        /// </summary>
        public static SystemParam systemParam
        {
            get { return m_SystemParam; }
            set { m_SystemParam = value; }
        }

        /// <summary>
        /// 保存收银台参数
        /// </summary>
        private static CashRegisterParamDto m_cashRegisterParam = new CashRegisterParamDto();

        public static CashRegisterParamDto cashRegisterParam
        {
            get { return m_cashRegisterParam; }
            set { m_cashRegisterParam = value; }
        }

        /// <summary>
        /// 台位参数
        /// </summary>
        private static TableParamDto m_tableParam = new TableParamDto();
        public static TableParamDto tableParam
        {
            get { return m_tableParam; }
            set { m_tableParam = value; }
        }

        /// <summary>
        /// 保存订单参数
        /// </summary>
        public static OrderDishesParamDto m_orderDishesParam = new OrderDishesParamDto();

        public static OrderDishesParamDto orderDishesParam
        {
            get { return m_orderDishesParam; }
            set { m_orderDishesParam = value; }
        }

        /// <summary>
        /// 保存AI收营机参数
        /// </summary>
        public static AIPosParamDto m_aiPosParam = new AIPosParamDto();

        public static AIPosParamDto aiPosParam
        {
            get { return m_aiPosParam; }
            set { m_aiPosParam = value; }
        }

        /// <summary>
        /// 保存手机端参数
        /// </summary>
        public static SyetemParamDto m_mSystemParam = new SyetemParamDto();

        public static SyetemParamDto mSystemParam
        {
            get { return m_mSystemParam; }
            set { m_mSystemParam = value; }
        }

        private static DigitalScaleParamDto m_digitalScaleParam = new DigitalScaleParamDto();

        public static DigitalScaleParamDto digitalScaleParam
        {
            get { return m_digitalScaleParam; }
            set { m_digitalScaleParam = value; }
        }

        public static t_bi_displaycashboxDto m_displayCashboxParam = new t_bi_displaycashboxDto();

        public static t_bi_displaycashboxDto displayCashboxParam
        {
            get { return m_displayCashboxParam; }
            set { m_displayCashboxParam = value; }
        }

        public static VoiceCallParamDto m_voiceCallParamDto = new VoiceCallParamDto();

        public static VoiceCallParamDto voiceCallParamDto
        {
            get { return m_voiceCallParamDto; }
            set { m_voiceCallParamDto = value; }
        }

        public static VersionServiceParamDto m_versionServiceParamDto = new VersionServiceParamDto();

        public static VersionServiceParamDto versionServiceParamDto
        {
            get { return m_versionServiceParamDto; }
            set { m_versionServiceParamDto = value; }
        }

        public static ScanCodeOrderParamDto m_scanCodeOrderParamDto = new ScanCodeOrderParamDto();

        public static ScanCodeOrderParamDto scanCodeOrderParamDto
        {
            get { return m_scanCodeOrderParamDto; }
            set { m_scanCodeOrderParamDto = value; }
        }
        public static StockParamDto m_stockParamDto = new StockParamDto();

        public static StockParamDto stockParamDto
        {
            get { return m_stockParamDto; }
            set { m_stockParamDto = value; }
        }

        private static string m_stoken;

        public static string stoken
        {
            get { return m_stoken; }
            set { m_stoken = value; }
        }
        #endregion

        //当前单号
        public static string m_CurrentBillNo;

        /// <summary>
        /// SaleBillNoGenBegin sets this, or clears it to empty when it gives up, and
        /// GetCurrentBillNo reuses it for as long as it is non-blank.
        /// </summary>
        public static string CurrentBillNo
        {
            get { return m_CurrentBillNo; }
            set { m_CurrentBillNo = value; }
        }

        private static List<t_bi_button_sortDto> m_buttonSortList;

        public static List<t_bi_button_sortDto> ButtonSortList
        {
            get { return m_buttonSortList; }
            set { m_buttonSortList = value; }
        }

        public static System.Collections.ObjectModel.ObservableCollection<ResevreModelDto> resevreList;

        public static string MachNo = null;
        /// <summary>
        /// 本地库端口 (the host-machine setting window starts from it; 1433 as that window's other copy holds)
        /// </summary>
        public static string LocalDBPort = "1433";

        //打印厨房单据标注(0:漏打;其他:已打)
        public static bool bautolocalprint = false;

        //打印前台小票标注(0:漏打;1:已打)
        public static bool bprintfp = false;

        //获取硬盘ID标准
        public static bool bgetdiskid = false;
        //下标
        public static int icurrentdiskno = 0;

        /// <summary>
        /// Candidate disk IDs for GetHWUniqueIDNew. Each call made with bgetdiskid set takes the
        /// entry at icurrentdiskno and then advances the index; once the index passes the end, the
        /// serial read from the hardware is used instead.
        /// </summary>
        public static List<string> AllDiskIDList = new List<string>();

        public static string ReturnDishPrintFlag = ReturnDishPrintType.PartReturnDishPrint;

        //打印金额的小数位数（PrnModelBusiness 的金额格式）
        public static int iPrintDotCnt = 2;

        //全部退菜时打印退菜小票
        public static bool AllReturnDishPrintFlag = false;

        //部分退菜时打印退菜小票
        public static bool PartReturnDishPrintFlag = false;

        //线程锁
        public static readonly Mutex upLoadTableTmpDataMutex = new Mutex();

        public static string MachGetMallOrder = null;
        // the flag value of the PC register that takes the mall orders and keeps the tables (the host: HostCommBusiness.MainMachFlag)
        public const string MachGetMallOrder_PCCashRegister = "1";

        public static string TakeOutDeliveryServiceFlag = null;

        public static bool BatchUploadTableTmpDataFlag;

        public static bool UploadTakeOutOrder = false;

        /// <summary>
        /// These instances are created once, when the class is initialised, and shared by every
        /// caller.
        /// </summary>
        public static ITakeOutBusiness takeOutOrderBusiness = new TakeOutBusiness();

        public static IScanCodeOrderBusiness scanCodeOrderBusiness = new ScanCodeOrderBusiness();

        /// <summary>
        /// GetHardDiskIDMulti sets this back to true at the start of every call, and sets it to
        /// false only when the disk ID matches neither stored registry slot.
        /// </summary>
        public static bool bCanLogin = true;

        public static bool IsTestVersion = false;
        public static string LastRequestTime = null;

        public static string LastLoginParentStoreId = null;

        public static string LastLoginAccount = null;

        private static string m_CurrentVersion;

        public static string CurrentVersion
        {
            get { return m_CurrentVersion; }
            set { m_CurrentVersion = value; }
        }

        private static string m_BuiltinVersion;

        public static string BuiltinVersion
        {
            get { return m_BuiltinVersion; }
            set { m_BuiltinVersion = value; }
        }
        public static string LastLoginInputCode = null;

        public static string LastLoginPhone = null;

        public static string LastLoginUserpwd = null;

        public static string LAST_LOGIN_USERPWD;

        public static bool LASTLOGINRememberPassword = false;

        public static bool LASTLOGINPhoneIsChecked = true;

        public static bool LASTLOGINMerchantIsChecked = false;

        public static string LastLoginStoreId = null;

        /// <summary>
        /// Three cached fingerprints: HWUniqueIDOrg from GetHWUniqueIDOrg, HWUniqueIDNew from
        /// GetHWUniqueIDNew and HWUniqueID from GetHWUniqueID. Null means the value has not been
        /// computed yet.
        /// </summary>
        public static string HWUniqueIDOrg = null;

        public static string HWUniqueIDNew = null;

        public static string HWUniqueID = null;

        /// <summary>
        /// -1 means the registry has not been read successfully. GetHardDiskCount rereads the
        /// registry on every call until a number is stored.
        /// </summary>
        public static int DiskCount = -1;

        #region 全局变量
        //输入应收金额方式 1.整单 2.整单+可修改总价 3.明细+可修改总价
        public static int InputDutyAmountFlag = 0;

        public static string LastLoginCode = null;

        public static string LastLoginMobile = null;

        public static string LastLoginMobilePwd = null;

        public static string PrinterName = "";

        public static double GlobaldpiX = 0.0;

        public static double GlobaldpiY = 0.0;

        public static decimal CommAccuWeight = 0m;

        public static bool GlobalWeightSuccess = false;

        public static decimal GlobalCurrWeight = 0m;

        public static decimal GlobalLastStableWeight = 0m;

        public static decimal GlobalCurrStableWeight = 0m;

        public static string GlobalCurrWeightUnit = "";

        public static ElectronicParam sysElecParam = null;

        public static PrinterParam sysPrnParam = null;

        public static ElecPrnParam sysElecPrnParam = null; //用于存放电子称打印小票的信息

        public static CashBoxParam sysCashBoxScreenParam = null;

        public static List<t_bi_shortcutkeyDto> PayShortcutKeyList = new List<t_bi_shortcutkeyDto>();

        public static bool GlobalTestGetMoney = false;

        //当前系统
        public static string sCurrDefaultPrinter = "";

        public static bool bHasAcrossDay = false;

        public static bool bprnbusy = false;

        public static string OptimizeHWUniqueID = null;

        public static string RequestSynDataTime = null;

        public static List<string> payPlugins = new List<string>();

        public static List<string> payPlugin_taskkills = new List<string>();

        public static List<string> payPlugin_signature = new List<string>();

        public static string PayPlugIn_Setup = null;

        public static string PreventComgetdata = EumTrueOrFalse.False;

        public static string UseHookExByRegFlag = null;

        public static EnumPaymentPlatForm PaymentPlat = EnumPaymentPlatForm.None;

        /// <summary>
        /// ResetPaymentPlat sets this to 1, and from then on SetPaymentPlat always chooses no
        /// platform; nothing in this class sets it back to 0.
        /// </summary>
        public static int ResetPaymentPlatFlag = 0;
        #endregion

        public static Models.DBModels.sys_user currentMealOrderUser = null;

        public static Models.DBModels.sys_user currentMealWaitor = null;

        /// <summary>
        /// Drives GetRandomNumber, which cycles 1, 2 … 9, 1. It is a plain counter, not a random
        /// source.
        /// </summary>
        private static int randomNumberCounter = 0;

        public static string MealOrderLoginCode = "";

        public static string StopWXPayRegFlag = EumTrueOrFalse.False;

        /// <summary>
        /// Cache for GetExternalIPAddress. Once a value has been stored, the parameter table is not
        /// consulted again until the field is cleared.
        /// </summary>
        public static string ExternalIPAddress = null;

        public static string HWIPAddress = null;

        public static bool WhechatPayCheckSignSuccess = true;

        public static string AssemblyVersion = "";

        public static string IsMiniVerion = "";

        /// <summary>
        /// Shared instance used by GetParameterValue, the flag getters and SetRegistByInfo to read
        /// and batch-write parameter rows.
        /// </summary>
        private static IParamBusiness paramBusiness = new ParamBusiness();

        /// <summary>
        /// Both the process name and the executable file name that StartGlobalKeyboard uses. It
        /// stays empty until assigned.
        /// </summary>
        public static string GlobalKeyBorad = "";

        /// <summary>
        /// Prefers the loaded store info. Without it, the id comes from the last-login row, and
        /// Convert.ToInt32 throws if that value is not numeric. The result is also written to SID
        /// for the lookups that read the field directly.
        /// </summary>
        public static int GetSID()
        {
            if (systemParam == null || systemParam.StoreInfo == null)
            {
                string lastLoginAccountID = GetLastLoginAccountID();
                if (!string.IsNullOrWhiteSpace(lastLoginAccountID))
                {
                    SID = Convert.ToInt32(lastLoginAccountID);
                }
                else
                {
                    SID = 0;
                }
            }
            else
            {
                SID = systemParam.StoreInfo.id;
            }
            return SID;
        }

        /// <summary>
        /// Same fallback as GetSID, but for the merchant id, using the last-login parent store row;
        /// the result is written to SPID.
        /// </summary>
        public static int GetSPID()
        {
            if (systemParam == null || systemParam.StoreInfo == null)
            {
                string lastLoginSPID = GetLastLoginSPID();
                if (!string.IsNullOrWhiteSpace(lastLoginSPID))
                {
                    SPID = Convert.ToInt32(lastLoginSPID);
                }
                else
                {
                    SPID = 0;
                }
            }
            else
            {
                SPID = systemParam.StoreInfo.spid;
            }
            return SPID;
        }

        public static string GetLoginUserId()
        {
            // With no logged-in user, the super administrator code is returned instead of null, so
            // callers always get a usable id.
            if (systemParam == null || systemParam.SysUserModel == null)
            {
                return DeviceConsts.SuperSA;
            }
            return systemParam.SysUserModel.userid;
        }

        /// <summary>
        /// 获取最后一次登录商家编码
        /// </summary>
        /// <returns></returns>
        public static string GetLastLoginSPID()
        {
            // Read from the row with sid 0 rather than the current store, and cached once it is
            // non-null.
            if (LastLoginParentStoreId == null)
            {
                t_bi_parameter lastLoginstoreidParam = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_PARENT_STORE_ID);
                if (lastLoginstoreidParam != null)
                {
                    LastLoginParentStoreId = lastLoginstoreidParam.value;
                }
            }
            return LastLoginParentStoreId;
        }

        public static string GetParameterValue(string ParamCode, string DefaultValue = "")
        {
            // Reads through ParamBusiness with the resolved merchant and store ids. Any blank
            // value, including one made only of whitespace, is normalised to an empty string, so
            // callers never see null.
            string ParamValue = paramBusiness.GetParameter(GetSPID(), GetSID(), ParamCode, DefaultValue).value;
            if (string.IsNullOrWhiteSpace(ParamValue) || ParamValue == null || string.IsNullOrEmpty(ParamValue))
            {
                ParamValue = "";
            }
            return ParamValue;
        }

        /// <summary>
        /// 获取最后一次登录账号id
        /// </summary>
        /// <returns></returns>
        public static string GetLastLoginAccountID()
        {
            // Unlike the other last-login getters, this one has no cache check and rereads the row
            // on every call; when the row's value is null, the previous LastLoginStoreId is
            // returned.
            t_bi_parameter lastLogin = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_STORE_ID);
            if (lastLogin != null)
            {
                LastLoginStoreId = lastLogin.value;
            }
            return LastLoginStoreId;
        }

        public static string GetOptimizeHWUniqueIDValue()
        {
            if (OptimizeHWUniqueID == null)
            {
                // Uses the static SID as it stands rather than calling GetSID. The result is
                // cached once non-null, and a blank value becomes "".
                t_bi_parameter optimizeHardwearparam = CommBusiness.GetParameter(SID, Constants.OptimizeHWUniqueID);
                if (optimizeHardwearparam != null)
                    OptimizeHWUniqueID = optimizeHardwearparam.value;
            }
            OptimizeHWUniqueID = string.IsNullOrWhiteSpace(OptimizeHWUniqueID) ? "" : OptimizeHWUniqueID;
            return OptimizeHWUniqueID;
        }

        public static string GetMachNo()
        {
            // Cached once non-blank. When the parameter is blank, the default machine number is
            // stored in MachNo, so the table is not read again after that.
            if (string.IsNullOrWhiteSpace(MachNo))
            {
                var MachNoParam = CommBusiness.GetParameter(SID, Constants.MACH_NO);
                if (MachNoParam != null)
                {
                    MachNo = MachNoParam.value;
                }
            }
            MachNo = string.IsNullOrWhiteSpace(MachNo) ? DeviceConsts.DefaultMachNo : MachNo;
            return MachNo;
        }

        /// <summary>
        /// 获取默认的时间戳
        /// </summary>
        /// <returns></returns>
        public static string GetTimeStamp()
        {
            // The epoch is converted to local time and subtracted from local now, giving
            // milliseconds since the Unix epoch, because a tick is 100 ns (hence the division by
            // 10000). Example: 1.5 seconds after the epoch is 15,000,000 ticks, which gives
            // "1500".
            DateTime localDateTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
            long currentTicks = (DateTime.Now.Ticks - localDateTime.Ticks) / 10000;
            return currentTicks.ToString();
        }

        /// <summary>
        /// 获取随机字符串
        /// </summary>
        /// <param name="length">位数</param>
        /// <returns></returns>
        public static string GetRandomString(int length)
        {
            byte[] bytes = new byte[4];
            new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(bytes);
            // Random is seeded from four cryptographic random bytes, so two calls in the same
            // clock tick do not repeat the sequence the way a time-seeded Random can.
            Random random = new Random(BitConverter.ToInt32(bytes, 0));

            string charset = DeviceConsts.DefaultRandomString;
            string randomText = null;

            // Each character is picked independently from DeviceConsts.DefaultRandomString. A
            // length of 0 or less returns null, because randomText starts as null and the loop never runs.
            for (int i = 0; i < length; i++)
            {
                randomText += charset.Substring(random.Next(0, charset.Length), 1);
            }
            return randomText;
        }

        public static string GetLastLoginAccount()
        {
            // The cache is filled on the first call. If the row's value is null, the field stays
            // null and the row is read again next time.
            if (LastLoginAccount == null)
            {
                t_bi_parameter lastLogin = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_ACCOUNT);
                if (lastLogin != null)
                {
                    LastLoginAccount = lastLogin.value;
                }
            }
            return LastLoginAccount;
        }


        /// <summary>
        /// 获取最后一次登录输入商家编号
        /// </summary>
        /// <returns></returns>
        public static string GetLastLoginInputCode()
        {
            if (LastLoginInputCode == null)
            {
                t_bi_parameter lastLogin = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_INPUTCODE);
                if (lastLogin != null)
                {
                    LastLoginInputCode = lastLogin.value;
                }
            }
            return LastLoginInputCode;
        }

        /// <summary>
        /// 获取最后一次登录号码
        /// </summary>
        /// <returns></returns>
        public static string GetLastLoginLastPhone()
        {
            if (LastLoginPhone == null)
            {
                t_bi_parameter lastLogin = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_SHORT);
                if (lastLogin != null)
                {
                    LastLoginPhone = lastLogin.value;
                }
            }
            return LastLoginPhone;
        }

        /// <summary>
        /// 记住账号选择状态
        /// </summary>
        /// <returns></returns>
        public static bool GetLOGINMerchantIsChecked()
        {
            // bool.Parse throws for any value other than true or false (case-insensitive). A blank
            // value leaves the previous static value unchanged, so the default false is returned.
            t_bi_parameter LASTLOGINPhoneIsCheckParam = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_MerchantIsChecked);
            if (LASTLOGINPhoneIsCheckParam != null && !string.IsNullOrWhiteSpace(LASTLOGINPhoneIsCheckParam.value))
            {
                LASTLOGINMerchantIsChecked = bool.Parse(LASTLOGINPhoneIsCheckParam.value);
            }
            return LASTLOGINMerchantIsChecked;
        }

        /// <summary>
        /// 记住账号选择状态
        /// </summary>
        /// <returns></returns>
        public static bool GetLASTLOGINPhoneIsChecked()
        {
            // Same parse rule as above, but the default here is true, so an absent row means the
            // phone option is checked.
            t_bi_parameter LASTLOGINPhoneIsCheckParam = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_PhoneIsChecked);
            if (LASTLOGINPhoneIsCheckParam != null && !string.IsNullOrWhiteSpace(LASTLOGINPhoneIsCheckParam.value))
            {
                LASTLOGINPhoneIsChecked = bool.Parse(LASTLOGINPhoneIsCheckParam.value);
            }
            return LASTLOGINPhoneIsChecked;
        }

        /// <summary>
        /// 记住密码选择状态
        /// </summary>
        /// <returns></returns>
        public static bool GetLASTLOGINRememberPassword()
        {
            t_bi_parameter LASTLOGINRememberParam = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_RememberPassword);
            if (LASTLOGINRememberParam != null && !string.IsNullOrWhiteSpace(LASTLOGINRememberParam.value))
            {
                LASTLOGINRememberPassword = bool.Parse(LASTLOGINRememberParam.value);
            }
            return LASTLOGINRememberPassword;
        }

        /// <summary>
        /// 获取最后一次登录密码
        /// </summary>
        /// <returns></returns>
        public static string GetLastLoginUserpwd()
        {
            // No cache check: the row is read on every call, and it overwrites the static value
            // only when non-blank, so an emptied row still returns the last password that was
            // read.
            var UserpwdParam = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_USERPWD);
            if (UserpwdParam != null && !string.IsNullOrWhiteSpace(UserpwdParam.value))
            {
                LastLoginUserpwd = UserpwdParam.value;
            }
            return LastLoginUserpwd;
        }

        /// <summary>
        /// Looks up one row by sid and code, adding the type filter only when type is non-blank.
        /// When nothing matches, it returns a new, unsaved parameter built from the static SID and
        /// SPID (not the sid argument) and defaultvalue. It therefore never returns null, and the
        /// null checks in its callers always pass.
        /// </summary>
        public static t_bi_parameter GetParameter(int sid, string code, string type = "", string defaultvalue = "")
        {
            t_bi_parameter paraitem;
            if (string.IsNullOrWhiteSpace(type))
            {
                paraitem = DbHelper.DbContext.From<t_bi_parameter>()
                        .Where(w => w.sid == sid && w.code == code)
                        ?.Single();
            }
            else
            {
                paraitem = DbHelper.DbContext.From<t_bi_parameter>()
                        .Where(w => w.sid == sid && w.code == code && w.type == type)
                        ?.Single();
            }

            if (paraitem == null)
            {
                paraitem = new t_bi_parameter(SID, SPID, code, defaultvalue);
            }
            return paraitem;
        }

        public static string GetHWUniqueIDNew()
        {
            // Recomputes when nothing is cached or when bgetdiskid asks for the next candidate
            // disk; otherwise the cached value is returned.
            if (HWUniqueIDNew == null || bgetdiskid)
            {
                string CPUUserId = "";
                string physicalDriveId = "";
                try
                {
                    // The CPU and disk serials come back as unmanaged ANSI strings from the native
                    // helper and are copied into managed strings here.
                    CPUUserId = Marshal.PtrToStringAnsi(DelphiCallDll.GetCPUID());

                    Log4NetService.NotesToFile("硬盘ID获取:CPUUserId=" + CPUUserId);

                    physicalDriveId =Marshal.PtrToStringAnsi(DelphiCallDll.GetDiskSerialsNo());
                    Log4NetService.NotesToFile("硬盘ID获取:physicalDriveId=" + physicalDriveId);

                    // The flag is consumed here, so each request substitutes exactly one
                    // candidate. The index advances even when it is already past the end of the
                    // list.
                    if (bgetdiskid)
                    {
                        bgetdiskid = false;
                        if (AllDiskIDList != null && AllDiskIDList.Count() > 0 && icurrentdiskno < AllDiskIDList.Count())
                        {
                            physicalDriveId = AllDiskIDList[icurrentdiskno];
                            Log4NetService.NotesToFile("硬盘ID值：" + physicalDriveId);
                        }
                        icurrentdiskno++;
                    }

                    // Both parts are required. If either is blank, the previous HWUniqueIDNew is
                    // kept rather than hashing a partial ID.
                    if (!string.IsNullOrWhiteSpace(CPUUserId) && !string.IsNullOrWhiteSpace(physicalDriveId))
                    {
                        HWUniqueIDNew = EncryptionUtils.Md5(CPUUserId + physicalDriveId);
                    }
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("获取硬盘ID出错：" + ex.ToString());
                }
                // After a failure, "" is stored. Because "" is not null, later calls without
                // bgetdiskid return it without retrying the hardware read.
                if (HWUniqueIDNew == null)
                    HWUniqueIDNew = "";
            }
            return HWUniqueIDNew;
        }

        /// <summary>
        /// Allows two machines per user profile by keeping two registry slots. Trace: the first
        /// machine (ID X) finds slot one empty, writes X there and returns X. A second machine (Y)
        /// finds slot one holding X, writes Y into the empty slot two and returns Y. A third
        /// machine (Z) finds X and Y, clears bCanLogin and returns "".
        /// </summary>
        public static string GetHardDiskIDMulti(string sReadDiskID)
        {
            string sHardDiskID = "";
            string regData = "";
            string regData2 = "";

            string keyPath = @"SOFTWARE\CxKey";
            string RootName = "userRoot";//用户注册表
            bool isAbsent = false;
            //服务器登录开关，表示第二台电脑是否可以登录服务器
            CommBusiness.bCanLogin = true;
            RegistryHelper rh = new RegistryHelper();
            try
            {
                // Slot two is consulted only when slot one exists and differs from the ID read
                // now. When slot one matches, regData2 stays empty and is later set equal to
                // regData.
                if (rh.IsRegeditKeyExist(Registry.CurrentUser, keyPath, RootName))
                {
                    regData = rh.GetRegistryData(Registry.CurrentUser, keyPath, RootName);
                    if (regData != sReadDiskID)
                    {
                        string RootName2 = "userRoot2";//用户注册表
                        if (rh.IsRegeditKeyExist(Registry.CurrentUser, keyPath, RootName2))
                        {
                            regData2 = rh.GetRegistryData(Registry.CurrentUser, keyPath, RootName2);
                            if (regData2 != sReadDiskID)
                            {
                                Log4NetService.NotesToFile("第二台电脑作废,不能登录服务器");
                                CommBusiness.bCanLogin = false;
                                return "";
                            }
                        }
                        else
                        {
                            regData2 = sReadDiskID;
                            try
                            {
                                rh.SetRegistryData(Registry.CurrentUser, keyPath, RootName2, regData2);
                            }
                            catch (Exception ex)
                            {
                                Log4NetService.NotesToFile("写入注册表出错:" + ex.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取注册表变量出错:" + ex.ToString());
            }

            // An empty or unreadable slot one is treated as a first run and claimed with the
            // current ID. A failed write is only logged.
            if (string.IsNullOrWhiteSpace(regData))
            {
                isAbsent = true;
            }
            if (isAbsent)
            {
                regData = sReadDiskID;
                try
                {
                    rh.SetRegistryData(Registry.CurrentUser, keyPath, RootName, regData);
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("写入注册表出错2:" + ex.ToString());
                }
            }
            if (string.IsNullOrWhiteSpace(regData2))
            {
                regData2 = regData;
            }

            // Returns the slot two value, which equals slot one when slot two was unused, as long
            // as the current ID matches one of the slots; otherwise it returns "".
            if (sReadDiskID == regData || sReadDiskID == regData2)
            {
                sHardDiskID = regData2;
            }

            return sHardDiskID;
        }

        public static int GetHardDiskCount()
        {
            // Read from HKLM once and cached. A missing value or one that does not convert to a
            // number leaves -1, which triggers another read on the next call.
            if (DiskCount == -1)
            {
                string keyPath = @"SYSTEM\CurrentControlSet\Enum\IDE";
                string RootName = "DiskCount";//机子硬盘数量
                string regData = "";
                RegistryHelper rh = new RegistryHelper();
                try
                {
                    if (rh.IsRegeditKeyExist(Registry.LocalMachine, keyPath, RootName))
                    {
                        regData = rh.GetRegistryData(Registry.LocalMachine, keyPath, RootName);
                        Log4NetService.NotesToFile("硬盘数量:" + regData);
                        DiskCount = Convert.ToInt32(regData);
                    }
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("获取注册表变量出错:" + ex.ToString());
                }
            }
            return DiskCount;
        }

        public static string GetMachineName()
        {
            string sMachineName = string.Empty;
            sMachineName = Environment.MachineName;
            return sMachineName;
        }

        public static string GetHWUniqueID()
        {
            // The ID is cached in the registry value UserID under the current user, and the CPU ID
            // it was built for is kept beside it. A stored ID is kept only while that CPU ID still
            // matches the machine's.
            if (HWUniqueID == null)
            {
                string HWUniqueIDLocal = "";
                //HWUniqueID32 注表路径					
                string keyPath = @"SOFTWARE\Garvalin\Register";
                //HWUniqueID32 注册表变量
                string RootName = "UserID";
                //HWCpuID64 注册表变量
                string RootName2 = "CPUID";

                string regData = "";

                bool isAbsent = false;
                bool isAbsent2 = false;
                RegistryHelper rh = new RegistryHelper();
                try
                {
                    if (rh.IsRegeditKeyExist(Registry.CurrentUser, keyPath, RootName))
                    {
                        HWUniqueIDLocal = rh.GetRegistryData(Registry.CurrentUser, keyPath, RootName);
                    }
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("获取注册表变量出错:" + ex.ToString());
                }
                if (string.IsNullOrWhiteSpace(HWUniqueIDLocal))
                {
                    isAbsent = true;
                }
                else
                {
                    // When the optimize parameter is "1", the CPU comparison is skipped and the
                    // stored ID is trusted as it is.
                    if (GetOptimizeHWUniqueIDValue() != "1")
                    {
                        if (rh.IsRegeditKeyExist(Registry.CurrentUser, keyPath, RootName2))
                        {
                            regData = rh.GetRegistryData(Registry.CurrentUser, keyPath, RootName2);
                        }

                        if (string.IsNullOrWhiteSpace(regData))
                        {
                            isAbsent2 = true;
                        }
                        else
                        {
                            if (!regData.Equals(HWUtil.GetCpuID()))
                            {
                                isAbsent = true;
                                Log4NetService.NotesToFile("硬件标识不相符,重新获取");
                            }
                        }
                    }
                }
                // A regenerated ID comes from GetHWUniqueIDOrg, which is itself cached for the
                // process, so repeated regeneration within one run yields the same hash.
                if (isAbsent)
                {
                    HWUniqueIDLocal = GetHWUniqueIDOrg();
                    try
                    {
                        rh.SetRegistryData(Registry.CurrentUser, keyPath, RootName, HWUniqueIDLocal);
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("写入注册表出错2:" + ex.ToString());
                    }
                }
                // The CPU value is refreshed whenever the ID was regenerated or the CPU value was
                // missing, so the next run can compare against it.
                if (isAbsent || isAbsent2)
                {
                    try
                    {
                        rh.SetRegistryData(Registry.CurrentUser, keyPath, RootName2, HWUtil.GetCpuID());
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("写入注册表出错3:" + ex.ToString());
                    }
                }
                HWUniqueID = HWUniqueIDLocal;
            }
            return HWUniqueID;
        }

        public static string GetHWUniqueIDOrg()
        {
            // MD5 of the CPU ID, disk ID and MAC address concatenated in that order. Any change to
            // one of them produces a different ID.
            if (HWUniqueIDOrg == null)
            {
                string hwId = "";

                hwId = HWUtil.GetCpuID() + HWUtil.GetDiskID() + HWUtil.GetMacAddress();
                HWUniqueIDOrg = EncryptionUtils.Md5(hwId);
            }
            return HWUniqueIDOrg;
        }

        /// <summary>
        /// 本地是否连通网络
        /// </summary>
        /// <returns></returns>
        public static bool LocalConnectionStatus()
        {
            // Calls the WinINet connectivity check. The returned flags are discarded, and any
            // exception, such as the native call failing, gives false.
            System.Int32 dwFlag = new Int32();
            try
            {
                return Win32APIHelper.InternetGetConnectedState(ref dwFlag, 0);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("连接网络出错:" + ex.Message);
            }
            return false;
        }

        public static string GetExternalIPAddress(bool innerIPFlag)
        {
            // The lookup order is the static cache, then the stored parameter, then a live web
            // lookup. A failed web lookup stores "" so that it is not retried on every call.
            if (ExternalIPAddress == null)
            {
                var optimizeHardwearparam = CommBusiness.GetParameter(SID, Constants.ExternalIPAddress);
                if (optimizeHardwearparam != null && !string.IsNullOrWhiteSpace(optimizeHardwearparam.value))
                    ExternalIPAddress = optimizeHardwearparam.value;
            }
            if (ExternalIPAddress == null)
            {
                string IPFromHtml = RefreshExternalIPAddress();
                if (!string.IsNullOrWhiteSpace(IPFromHtml))
                    ExternalIPAddress = IPFromHtml;
                else
                    ExternalIPAddress = "";
            }

            // With innerIPFlag set, a blank external address falls back to the local address from
            // GetIPAddress; the external cache itself is not changed.
            if (innerIPFlag)
            {
                if (string.IsNullOrWhiteSpace(ExternalIPAddress))
                {
                    return GetIPAddress();
                }
            }

            return ExternalIPAddress;
        }

        /// <summary>
        /// 外部IP获取方式很慢，如果win7系统中途宕机3分钟，外部IP可能会获取失败
        /// 也是会导致系统无法自动退出登录，改为获取本地IP：GetIPAddress
        /// </summary>
        /// <returns></returns>
        public static string GetIPAddress()
        {
            // Cached on the first call, so a change of local IP during the session is not picked
            // up.
            if (HWIPAddress == null)
            {
                HWIPAddress = HWUtil.GetIPAddress();
            }
            return HWIPAddress;
        }

        public static string RefreshExternalIPAddress()
        {
            Log4NetService.NotesToFile("IP地址:");
            // Only a non-blank result updates the cache and is written to the parameter table; an
            // empty result leaves the earlier values in place.
            string resultIP = GetIPFromHtml();
            if (!string.IsNullOrWhiteSpace(resultIP))
            {
                ExternalIPAddress = resultIP;
                var Parameter = new t_bi_parameter(SID, SPID, Constants.ExternalIPAddress, resultIP);
                new ParamBusiness().UpdateParameter(Parameter);
            }
            Log4NetService.NotesToFile("IP地址:" + resultIP);
            return resultIP;
        }

        public static string GetIPFromHtml()
        {
            // Downloads the page as GB2312 text and takes the first address it finds. A failed
            // download gives an empty page, and so an empty result.
            return GetIPFromHtml(HttpGetPageHtml("http://2019.ip138.com/ic.asp", "GB2312"));
        }

        public static string GetIPFromHtml(string pageHtml)
        {
            // The pattern takes the first run of four dot-separated digit groups. It does not
            // check that each group is 0–255, and text without such a run returns "".
            string pattern = @"\d+\.\d+\.\d+\.\d+";
            Regex reg = new Regex(pattern);
            string resultIP = "";
            Match mc1 = reg.Match(pageHtml);
            if (mc1.Success)
            {
                resultIP = mc1.Value;
                Log4NetService.NotesToFile("获取IP地址:" + resultIP);
            }
            return resultIP;
        }
        /// <summary>
        /// 获取最后的数据请求时间
        /// </summary>
        /// <returns></returns>
        public static string GetLastRequestTime()
        {

            // Filtered by the system parameter type. A missing row gives null from
            // GetParameterByType, and the previous LastRequestTime is returned.
            var lastRequestParam = GetParameterByType(SID, Constants.LAST_REQUEST_TIME, Constants.SYS_PARAMETER);
            if (lastRequestParam != null)
            {
                LastRequestTime = lastRequestParam.value;
            }

            return LastRequestTime;
        }

        public static t_bi_parameter GetParameterByType(int sid, string code, string type)
        {
            // Unlike GetParameter, this does not substitute a default object, so callers check the
            // result for null.
            var paraitem = DbHelper.DbContext.From<t_bi_parameter>()
                .Where(w => w.sid == sid && w.code == code && w.type == type)
                .Single();
            return paraitem;
        }

        public static string HttpGetPageHtml(string url, string encoding)
        {

            string pageHtml = string.Empty;
            try
            {
                // Any download or decoding error is swallowed and an empty string is returned, so
                // callers cannot tell a failure from an empty page.
                using (WebClient client = new WebClient())
                {
                    Encoding enc = Encoding.GetEncoding(encoding);
                    client.Headers.Add("User_Agent", "IE 9.0");
                    client.Credentials = CredentialCache.DefaultCredentials;
                    Byte[] pageData = client.DownloadData(url);  //下载整个页面信息。  

                    pageHtml = enc.GetString(pageData);
                }
            }
            catch (Exception)
            {
            }
            return pageHtml;
        }

        public static void SetRegistByInfo(JObject obj)
        {
            // Applies settings from a cloud server response. The three list keys (plug-ins, task
            // kills, signatures) are replaced when present and cleared when absent or blank. The
            // scalar keys are changed only when present, so their earlier values survive a
            // response that leaves them out.
            if (obj[EumCloudServerResponse.PayPlugIns] != null && !string.IsNullOrWhiteSpace(obj[EumCloudServerResponse.PayPlugIns].ToString()))
            {
                payPlugins = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(obj[EumCloudServerResponse.PayPlugIns].ToString()).ToList();
                for (int i = 0; i < payPlugins.Count; i++)
                {
                    // Each plug-in name is cut at the sync marker when the marker appears after
                    // position 0, so "abc" followed by the marker and more text becomes "abc". A
                    // marker at position 0 leaves the entry unchanged.
                    int tbindex = payPlugins[i].IndexOf(EumPayPlugInFlag.tongbu);
                    if (tbindex > 0)
                    {
                        payPlugins[i] = payPlugins[i].Substring(0, tbindex);
                    }
                }
            }
            else
            {
                payPlugins.Clear();
            }
            if (obj[EumCloudServerResponse.PayPlugIn_Tasksskills] != null && !string.IsNullOrWhiteSpace(obj[EumCloudServerResponse.PayPlugIn_Tasksskills].ToString()))
            {
                payPlugin_taskkills = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(obj[EumCloudServerResponse.PayPlugIn_Tasksskills].ToString()).ToList();
            }
            else
            {
                payPlugin_taskkills.Clear();
            }

            // Scalar settings are collected with sid and spid 0 so that one batched
            // UpdateParameter call at the end persists them together.
            List<t_bi_parameter> TempParameterList = new List<t_bi_parameter>();

            if (obj[EumCloudServerResponse.LePosPayURL1] != null && !string.IsNullOrWhiteSpace(obj[EumCloudServerResponse.LePosPayURL1].ToString()))
            {
                LeshuaBusiness.lepospayurl1 = obj[EumCloudServerResponse.LePosPayURL1].ToString();
                TempParameterList.Add(new t_bi_parameter(0, 0, Constants.LePosPayURL1, LeshuaBusiness.lepospayurl1));
            }

            if (obj[EumCloudServerResponse.LePosPayURL2] != null && !string.IsNullOrWhiteSpace(obj[EumCloudServerResponse.LePosPayURL2].ToString()))
            {
                LeshuaBusiness.lepospayurl2 = obj[EumCloudServerResponse.LePosPayURL2].ToString();
                TempParameterList.Add(new t_bi_parameter(0, 0, Constants.LePosPayURL2, LeshuaBusiness.lepospayurl2));
            }

            if (obj[EumCloudServerResponse.LePosPayURL3] != null && !string.IsNullOrWhiteSpace(obj[EumCloudServerResponse.LePosPayURL3].ToString()))
            {
                LeshuaBusiness.lepospayurl3 = obj[EumCloudServerResponse.LePosPayURL3].ToString();
                TempParameterList.Add(new t_bi_parameter(0, 0, Constants.LePosPayURL3, LeshuaBusiness.lepospayurl3));
            }


            if (obj[EumCloudServerResponse.PayPlugIn_Setup] != null && !string.IsNullOrWhiteSpace(obj[EumCloudServerResponse.PayPlugIn_Setup].ToString()))
            {
                string PayPlugIn_SetupTmp = obj[EumCloudServerResponse.PayPlugIn_Setup].ToString();
                TempParameterList.Add(new t_bi_parameter(0, 0, Constants.PayPlugIn_Setup, PayPlugIn_SetupTmp));
                PayPlugIn_Setup = PayPlugIn_SetupTmp;
            }

            if (obj[EumCloudServerResponse.PreventComgetdata] != null && !string.IsNullOrWhiteSpace(obj[EumCloudServerResponse.PreventComgetdata].ToString()))
            {
                string sPreventComgetdataTmp = obj[EumCloudServerResponse.PreventComgetdata].ToString();
                TempParameterList.Add(new t_bi_parameter(0, 0, Constants.PreventComgetdata, sPreventComgetdataTmp));
            }

            if (obj[EumCloudServerResponse.PayPlugIn_Signature] != null && !string.IsNullOrWhiteSpace(obj[EumCloudServerResponse.PayPlugIn_Signature].ToString()))
            {
                payPlugin_signature = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(obj[EumCloudServerResponse.PayPlugIn_Signature].ToString()).ToList();
            }
            else
            {
                payPlugin_signature.Clear();
            }

            if (obj[EumCloudServerResponse.UseHookExByReg] != null && !string.IsNullOrWhiteSpace(obj[EumCloudServerResponse.UseHookExByReg].ToString()))
            {
                string useHookExByReg = obj[EumCloudServerResponse.UseHookExByReg].ToString();
                TempParameterList.Add(new t_bi_parameter(0, 0, Constants.UseHookExByReg, useHookExByReg));
                UseHookExByRegFlag = useHookExByReg;
            }

            if (obj[EumCloudServerResponse.StopWXPayReg] != null && !string.IsNullOrWhiteSpace(obj[EumCloudServerResponse.StopWXPayReg].ToString()))
            {
                string stopWXPayReg = obj[EumCloudServerResponse.StopWXPayReg].ToString();
                TempParameterList.Add(new t_bi_parameter(0, 0, Constants.StopWXPayRegFlag, stopWXPayReg));
                StopWXPayRegFlag = stopWXPayReg;
            }
            // The write is skipped when no scalar key was present, so list-only responses touch
            // only the static fields.
            if (TempParameterList.Count > 0)
            {
                paramBusiness.UpdateParameter(TempParameterList);
            }
        }

        public static DateTime GetNow()
        {
            // The format and parse round trip drops the fraction of a second: a time of
            // 10:01:30.750 becomes 10:01:30.000.
            return DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>
        /// 获取xxx年xx月xx日 星期x 时间 xx：xx : xx : xxx
        /// </summary>
        public static DateTime GetNowMilliSecond()
        {
            DateTime Now;
            try
            {
                Now = DateTime.Now;
                // Keeps microsecond precision, ffffff being six digits. If the parse fails, it
                // falls back to whole seconds like GetNow.
                Now = DateTime.ParseExact(Now.ToString("yyyy-MM-dd HH:mm:ss.ffffff"), "yyyy-MM-dd HH:mm:ss.ffffff", System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                Now = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            return Now;
        }

        public static DateTime GetToday()
        {
            // Midnight of the current day, with the same round trip as GetNow.
            return DateTime.Parse(DateTime.Today.ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// 获取单号
        /// </summary>
        public static string GetPrimaryID()
        {
            // The id is the machine number, the month through second of the current time and five
            // random characters, so two ids made in the same second differ only in the random
            // part.
            return GetMachNo() + DateTime.Now.ToString("MMddHHmmss") + GetRandomString(5);
        }

        /// <summary>
        /// 检查更新
        /// </summary>
        /// <returns></returns>
        public static versioninfo CheckUpdate(string version)
        {
            // Records the version in AssemblyVersion before asking the server, so other code can
            // read it after the check.
            CommBusiness.SetAssemblyVersion(version);
            return ClientSynBusiness.CheckVersion(version, "");
        }

        public static void SetAssemblyVersion(string version)
        {
            AssemblyVersion = version;
        }

        /// <summary>
        /// 当前登录用户信息
        /// </summary>
        /// <returns></returns>
        public static string GetLoginUserCode()
        {
            if (systemParam == null || systemParam.SysUserModel == null)
            {
                return "";
            }
            return systemParam.SysUserModel.code;
        }

        /// <summary>
        /// 重置支付渠道为0
        /// </summary>
        public static void ResetPaymentPlat()
        {
            ResetPaymentPlatFlag = 1;
            PaymentPlat = EnumPaymentPlatForm.None;
        }

        public static void SetPaymentPlat()
        {
            // A reset, or the stop-by-registration flag being true, forces no platform. Otherwise
            // the store's paytype 1–4 picks the matching platform, and any other value means none.
            if(ResetPaymentPlatFlag == 1 || ParameterManager.GetStopWXPayByRegFlag() == EumTrueOrFalse.True)
            {
                PaymentPlat = EnumPaymentPlatForm.None;
            }
            else
            {
                switch (systemParam.StoreInfo.paytype)
                {
                    case 1:
                        PaymentPlat = EnumPaymentPlatForm.AliPay;
                        break;
                    case 2:
                        PaymentPlat = EnumPaymentPlatForm.WeixinPay;
                        break;
                    case 3:
                        PaymentPlat = EnumPaymentPlatForm.ShouQianBa;
                        break;
                    case 4:
                        PaymentPlat = EnumPaymentPlatForm.LanDiPay;
                        break;
                    default:
                        PaymentPlat = EnumPaymentPlatForm.None;
                        break;
                }
            }
        }

        /// <summary>
        /// 获取当前版本
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentVersion()
        {
            CurrentVersion = CommBusiness.GetConfigValue(Constants.CurrentVersion);
            return CurrentVersion;
        }

        /// <summary>
        /// Reads from the executable's appSettings and returns "" for a missing key instead of
        /// null.
        /// </summary>
        public static string GetConfigValue(string key)
        {
            //获取.exe.config文件中key值 
            if (System.Configuration.ConfigurationManager.AppSettings[key] != null)
                return System.Configuration.ConfigurationManager.AppSettings[key];
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Adds the key if it is absent, otherwise updates it, then saves only modified sections.
        /// RefreshSection makes the next AppSettings read return the new value instead of the
        /// cached one.
        /// </summary>
        public static void AccountSetConfig(string key, string value)
        {
            //打开配置文件
            System.Configuration.Configuration Config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
            if (System.Configuration.ConfigurationManager.AppSettings[key] == null)
                Config.AppSettings.Settings.Add(key, value);
            else
                Config.AppSettings.Settings[key].Value = value;

            //保存
            Config.Save(System.Configuration.ConfigurationSaveMode.Modified);
            //修改后的系统参数立刻生效
            System.Configuration.ConfigurationManager.RefreshSection("appSettings");
        }

        public static int GetRandomNumber()
        {
            // Resetting at 9 before incrementing keeps the result in 1 to 9: after 9 the next
            // value is 1.
            if (randomNumberCounter == 9)
            {
                randomNumberCounter = 0;
            }
            randomNumberCounter++;
            return randomNumberCounter;
        }

        /// <summary>
        /// 以单据门店编码、机器号、时间戳以及一个序号为基准获取单据号
        /// </summary>
        /// <returns></returns>
        public static string GetVarcharPrimaryID()
        {
            // Same format as GetPrimaryID.
            return GetMachNo() + DateTime.Now.ToString("MMddHHmmss") + GetRandomString(5);
        }

        /// <summary>
        /// 获取格式化的字符串
        /// 格式为：除后4位是星号其他不变
        /// </summary>
        /// <returns></returns>
        public static string GetFormatString(string Input)
        {
            string Result = "";
            string a = "";
            string b = "";
            if (string.IsNullOrWhiteSpace(Input))
            {
                return "";
            }
            // Inputs longer than 4 keep all but the last 4 characters and replace those with four
            // asterisks, so "13812345678" becomes "1381234****". Inputs of 2 to 4 characters keep
            // the first character and star the rest, so "123" becomes "1**"; a single character
            // becomes "*".
            if (Input.Length > 4)
            {
                a = Input.Substring(0, Input.Length - 4);
                b = new string('*', 4);
            }
            else
            {
                a = Input.Substring(0, 1);
                b = new string('*', Input.Length - 1);
            }
            if (Input.Length == 1)
            {
                Result = "*";
            }
            else
            {
                Result = a + b;
            }
            return Result;
        }

        /// <summary>
        /// 获取格式化的字符串
        /// 格式为：除后4位是星号其他不变
        /// </summary>
        /// <returns></returns>
        public static string GetMiddleFormatString(string Input)
        {
            string Result = "";
            string FirstTwoLenstr = "";
            string ThreeToSevenLenstr = "";
            string LastFourLenstr = "";
            if (string.IsNullOrWhiteSpace(Input))
            {
                return "";
            }
            // Over 8 characters, the prefix is everything before the last 8, followed by four
            // asterisks and the last 4 characters, so "13812345678" becomes "138****5678". Inputs
            // of 2 to 4 characters become the first character followed by asterisks.
            if (Input.Length > 4)
            {
                LastFourLenstr = Input.Substring(Input.Length - 4, 4);
                if (Input.Length > 8)
                {
                    ThreeToSevenLenstr = new string('*', 4);
                    FirstTwoLenstr = Input.Substring(0, Input.Length - 8);

                }
                else
                {
                    // Lengths 5 to 8 use fixed patterns: "12345" becomes "****5", "123456" becomes
                    // "1****6", "1234567" becomes "12****7" and "12345678" becomes "12****78".
                    switch (Input.Length)
                    {
                        case 5:
                            FirstTwoLenstr = new string('*', 4);
                            LastFourLenstr = Input.Substring(Input.Length - 1, 1);
                            break;

                        case 6:
                            FirstTwoLenstr = Input.Substring(0, 1);
                            ThreeToSevenLenstr = new string('*', 4);
                            LastFourLenstr = Input.Substring(Input.Length - 1, 1);
                            break;

                        case 7:
                            FirstTwoLenstr = Input.Substring(0, 2);
                            ThreeToSevenLenstr = new string('*', 4);
                            LastFourLenstr = Input.Substring(Input.Length - 1, 1);
                            break;

                        case 8:
                            FirstTwoLenstr = Input.Substring(0, 2);
                            ThreeToSevenLenstr = new string('*', 4);
                            LastFourLenstr = Input.Substring(Input.Length - 2, 2);
                            break;
                    }
                }


            }
            else
            {
                FirstTwoLenstr = Input.Substring(0, 1);
                ThreeToSevenLenstr = new string('*', Input.Length - 1);
            }
            if (Input.Length == 1)
            {
                Result = "*";
            }
            else
            {
                Result = FirstTwoLenstr + ThreeToSevenLenstr + LastFourLenstr;
            }
            return Result;
        }

        /// <summary>
        /// 生成单据号
        /// </summary>
        /// <returns></returns>
        public static string GenBillNo()
        {
            // The choice depends on the phone-side setting: "finish" mode numbers by timestamp and
            // a 1–9 digit, while the other mode uses a persisted counter.
            if (mSystemParam.SaleBillNoCase == EumSaleBillNoCase.GenerateFinish)
            {
                return SaleBillNoGenFinish();
            }
            return SaleBillNoGenBegin();
        }

        private static string SaleBillNoGenBegin()
        {
            ISaleMasterBusiness saleMaster = new SaleMasterBusiness();
            // The counter is read from the parameter table, so numbering continues across
            // restarts.
            int latestNo = ParameterManager.GetBillNoCounter();
            // The across-day flag is consumed here, and it restarts the counter so that the first
            // bill of a new day ends in 0001.
            if (true == bHasAcrossDay)
            {
                bHasAcrossDay = false;
                latestNo = 0;
            }
            int count = 0;
            string billNo = "";
            // Each attempt takes the next counter value: a stored 41 gives suffix 0042, and if
            // that bill number exists, 0043 is tried. PadLeft does not truncate, so 12345 stays
            // five digits. After more than 200 attempts the method gives up.
            do
            {
                latestNo++;
                count++;
                billNo = systemParam.StoreInfo.code + GetMachNo() + DateTime.Now.ToString("MMddHHmmss") + latestNo.ToString().PadLeft(4, '0');
            }
            while (saleMaster.CheckDuplicateBillNo(billNo) && count <= 200);
            //单据重复异常
            if (count > 200)
            {
                CurrentBillNo = "";
                Log4NetService.NotesToFile("单据号生成尝试次数过多");
                return "";
            }

            CurrentBillNo = billNo;
            // Only the counter value that was actually used is saved, so numbers skipped as
            // duplicates are not reused.
            ParameterManager.paramBusiness.UpdateParameter(new t_bi_parameter(SID, SPID, Constants.BillNoCounter, latestNo.ToString(), Constants.SYS_PARAMETER));
            return billNo;
        }

        private static string SaleBillNoGenFinish()
        {
            ISaleMasterBusiness saleMaster = new SaleMasterBusiness();
            int count = 0;
            string billNo = "";
            do
            {
                count++;
                // The suffix is a single digit from GetRandomNumber, so at most nine distinct
                // numbers can be formed within one second; after more than 100 attempts the method
                // gives up and returns "".
                billNo = systemParam.StoreInfo.code + GetMachNo() + DateTime.Now.ToString("yyMMddHHmmss") + GetRandomNumber().ToString();
            }
            while (saleMaster.CheckDuplicateBillNo(billNo) && count <= 100);
            //单据重复异常
            if (count > 100)
            {
                Log4NetService.NotesToFile("单据号生成尝试次数过多");
                return "";
            }
            return billNo;
        }

        /// <summary>
        /// 用于获取支付单具体支付方式用的,生成单据用GenBillNo
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentBillNo()
        {
            // In finish mode every call produces a new number and the current bill number is
            // neither read nor set. Otherwise the number is generated once and reused until
            // CurrentBillNo is cleared.
            if (mSystemParam.SaleBillNoCase == EumSaleBillNoCase.GenerateFinish)
            {
                return SaleBillNoGenFinish();
            }
            if (string.IsNullOrWhiteSpace(CurrentBillNo))
            {
                CurrentBillNo = GenBillNo();
            }
            return CurrentBillNo;
        }

        /// <summary>
        /// 获取当前的时间
        /// </summary>
        /// <returns></returns>
        public static DateTime GetDateTimeNow()
        {
            return DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }


        public static string GetMachGetMallOrderFlag()
        {
            // Cached only when non-blank. A blank value is returned as "" and the table is read
            // again on the next call.
            if (string.IsNullOrWhiteSpace(MachGetMallOrder))
            {
                var MachGetMallOrderParam = paramBusiness.GetParameter(SID, Constants.MACH_GET_MALL_ORDER, "");
                if (MachGetMallOrderParam != null)
                {
                    MachGetMallOrder = MachGetMallOrderParam.value;
                }
            }
            MachGetMallOrder = string.IsNullOrWhiteSpace(MachGetMallOrder) ? "" : MachGetMallOrder;
            return MachGetMallOrder;
        }

        public static string PrintOrderSort = null;

        public static string PrintOrderSortType = null;

        public static string GetPrintOrderSortFlag()
        {
            // Same caching as the mall order flag; the value is also logged on every call.
            if (string.IsNullOrWhiteSpace(PrintOrderSort))
            {
                var PrintOrderParam = paramBusiness.GetParameter(SID, Constants.PrintOrderSort);
                if (PrintOrderParam != null)
                {
                    PrintOrderSort = PrintOrderParam.value;
                }
            }
            PrintOrderSort = string.IsNullOrWhiteSpace(PrintOrderSort) ? "" : PrintOrderSort;

            Log4NetService.NotesToFile("打印排序值:" + PrintOrderSort);

            return PrintOrderSort;
        }

        public static string GetPrintOrderSortTypeFlag()
        {
            if (string.IsNullOrWhiteSpace(PrintOrderSortType))
            {
                var PrintOrderTypeParam = paramBusiness.GetParameter(SID, Constants.PrintOrderSortType);
                if (PrintOrderTypeParam != null)
                {
                    PrintOrderSortType = PrintOrderTypeParam.value;
                }
            }
            PrintOrderSortType = string.IsNullOrWhiteSpace(PrintOrderSortType) ? "" : PrintOrderSortType;

            Log4NetService.NotesToFile("打印排序Type:" + PrintOrderSortType);
            return PrintOrderSortType;
        }

        #region 电子秤服务

        public static void StartAutoElc()
        {
            // A new scale helper is built from the current digitalScaleParam on every call, so it
            // always uses the latest settings.
            new ComBusinessLayer.BaseBusiness.DevBusiness.DigitalScaleBusiness(digitalScaleParam).AutoInitElecDev();
        }

        public static void CloseElecDev()
        {
            if (digitalScaleParam != null)
            {
                new ComBusinessLayer.BaseBusiness.DevBusiness.DigitalScaleBusiness(digitalScaleParam).AutocloseElecDev();
            }
        }

        public static bool IsDllElecMode(string sElecName)
        {
            bool isDllElec = false;

            // The match is exact and case-sensitive against this list of scale model names; any
            // other name returns false.
            List<string> elecDllModelList = new List<string>() { "MyLi", "WK3110", "XK3190", "XK3190DS4", "HT3000", "YH3000DQ", "YH3000QZ", "FAOKE", "XK3190A9P", "CAS", "JHAK6", "SIWEISAIBOE", "YH3000DQZ", "SPFA", "BYStep", "MGHT", "NTSPFA" };
            if (elecDllModelList.IndexOf(sElecName) >= 0)
            {
                isDllElec = true;
            }
            else
            {
                isDllElec = false;
            }

            return isDllElec;
        }
        #endregion

        /// <summary>
        /// 对应的菜单应用打开和关闭
        /// </summary>
        /// <param name="openflag"></param>
        /// <param name="sCmdSendStr"></param>
        public static void StartOrEndMealOrderExe(bool openflag, string sCmdSendStr)
        {
            string sMealIndentExeName = "MealOrder";
            if (openflag)
            {
                string mealindentfilepath = AppDomain.CurrentDomain.BaseDirectory + @"Components\MealOrder\MealOrder.exe";
                if (File.Exists(mealindentfilepath))
                {
                    try
                    {
                        // The program starts only when no process with that name is running, so a
                        // second call does not launch a duplicate. Start failures are swallowed.
                        if (Process.GetProcessesByName(sMealIndentExeName).Length == 0)
                        {
                            StartThirdExe(mealindentfilepath, "Form_Meal_MealIndent", sCmdSendStr);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    Log4NetService.NotesToFile(mealindentfilepath + "不存在");
                    return;
                }
            }
            else
            {
                // Closing kills every process with that name, not only one started here.
                CommBusiness.KillExe(sMealIndentExeName);
            }
        }

        /// <summary>
        /// 打开程序动作
        /// </summary>
        /// <param name="sExeFileName"></param>
        /// <param name="sWinFormName"></param>
        /// <param name="sCmdSendStr"></param>
        public static void StartThirdExe(string sExeFileName, string sWinFormName, string sCmdSendStr)
        {
            try
            {
                Process exePdog = new Process();
                exePdog.StartInfo.FileName = sExeFileName;
                // Command-line arguments are passed only for the meal-indent form name and only
                // when non-blank; other programs start with no arguments.
                if (sWinFormName == "Form_Meal_MealIndent" || sWinFormName == "Form_Meal_MealIndent")
                {
                    if (!string.IsNullOrWhiteSpace(sCmdSendStr))
                        exePdog.StartInfo.Arguments = sCmdSendStr;
                }
                exePdog.Start();
            }
            catch
            {

            }
        }
        /// <summary>
        /// 杀外部指定进程
        /// </summary>
        /// <param name="exename"></param>
        public static void KillExe(string exename)
        {
            try
            {
                // ProcessName has no .exe extension, so exename must be given without it. An
                // exception, such as access being denied, ends the loop, so the processes after it
                // are left running.
                foreach (Process prs in Process.GetProcesses())
                {
                    if (prs.ProcessName == exename)
                    {
                        prs.Kill();
                    }
                }
            }
            catch
            {
            }
        }
        #region 保存点菜文件到MealOrder.ini
        /// <summary>
        /// 保存点菜文件
        /// </summary>
        /// <param name="sFileName">文件名称</param>
        /// <param name="sFileConcent">String 字符</param>
        public static void MealOrderSaveFile(string sFileName,string sFileConcent)
        {
            // The path is based on the current directory, not the executable's directory, and the
            // Data folder must already exist. The file is overwritten and written as GBK bytes.
            string fileName = System.Environment.CurrentDirectory + @"\Data\" + sFileName;
            try
            {
                byte[] buffer = Encoding.GetEncoding("GBK").GetBytes(sFileConcent);
                FileStream fs = new FileStream(fileName, FileMode.Create); //可覆盖可读写
                fs.Write(buffer, 0, buffer.Length);
                fs.Close();
                fs.Dispose();
            }
            catch(Exception e)
            {
                Log4NetService.NotesToFile("串口数据保存文件报错1:" + e.Message);
            }
        }

        /// <summary>
        /// 读取点菜文件MealOrder.ini
        /// </summary>
        public static List<string> MealOrderReadFile(string sFileName)
        {
            List<string> result = new List<string>();
            string fileName = System.Environment.CurrentDirectory + @"\Data\" + sFileName;
            if (File.Exists(fileName))
            {
                try
                {
                    string line;
                    // Lines are read with Encoding.Default. A missing file or a read error gives
                    // an empty or partial list rather than an exception.
                    using (StreamReader sr = new StreamReader(fileName, Encoding.Default))
                    {
                        while ((line = sr.ReadLine()) != null)  //从文件中读取一行数据
                        {
                            result.Add(Convert.ToString(line));
                        }
                    }
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("串口数据读取文件报错1:" + e.Message);
                }
            }

            return result;
        }
        #endregion
        public static Dictionary<string, string> GetChineseSpell(Dictionary<string,string> strText)
        {
            // The pinyin codes are computed by the server, so this needs connectivity.
            return ClientSynBusiness.GetServerPYMList(strText);
        }

        public static DateTime GetNowWithMillisecond()
        {
            // Truncates the current time to milliseconds with the same format and parse round trip
            // as GetNow.
            return DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
        }

        /// <summary>
        /// 解决四舍六入五成双
        /// </summary>
        /// <param name="value"></param>
        /// <param name="decimals"></param>
        /// <returns></returns>
        public static decimal Round(decimal value, int decimals)
        {
            // Positive values round half away from zero: 2.345 at 2 decimals gives 2.35. Negative
            // values round half upward, toward zero: -2.345 gives -2.34, while -2.355 gives -2.35.
            if (value < 0)
            {
                decimal factor = (decimal)Math.Pow(10, decimals);
                return Math.Floor(value * factor + 0.5m) / factor;
            }
            else
            {
                return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
            }
        }

        public static bool IsSuperSA(Models.DtoModels.sys_userDto user = null)
        {
            if (user == null)
            {
                // With no user given, the logged-in user is converted and checked, which needs
                // systemParam loaded. The comparison is case-sensitive.
                user = DtoMapper.Convert<Models.DBModels.sys_user, sys_userDto>(systemParam.SysUserModel);
            }
            if (user.code.Equals(Models.Common.DeviceConsts.SuperSA))
            {
                return true;
            }
            return false;
        }

        public static int GenRandomID()
        {
            // Seeded from a new GUID's hash, so calls made back to back differ. Next's upper bound
            // is exclusive, so results fall between 10000 and 99998.
            return new Random(Guid.NewGuid().GetHashCode()).Next(10000, 99999);
        }

        /// <summary>    
        /// 判断一个字符串是否为合法数字(指整数和浮点数)<br/>    
        /// 整数：^[1-9]d*|0$     
        /// 浮点数：^([1-9]d*.d*|0.d*[1-9]d*|0?.0+|0)$
        /// </summary>    
        /// <param name="str">原始字符串,注:不能为null</param>    
        /// <returns>是整数或浮点数则返回true,否则返回false</returns>    
        public static bool IsNumeric(string str)
        {
            bool isNumeric = true;
            try
            {
                // The pattern allows an optional leading minus sign, digits, at most one dot and
                // optional digits: "-12.5" and "12." pass, while ".5" and "1e3" fail. A null input
                // throws inside Regex, and the exception is caught, giving false.
                isNumeric = Regex.IsMatch(str, @"^[-]?\d+[.]?\d*$");
            }
            catch
            {
                isNumeric = false;
            }
            return isNumeric;
        }

        public static DateTime GetDefaultDateTime()
        {
            // A fixed sentinel date of 1 January 1900, used as a default value.
            return new DateTime(1900, 1, 1);
        }

        /// <summary>
        /// 将单位由毫米转换成像素
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public static double MillimetersToPixelsWidth(double length)
        {
            return 0;
        }
        /// <summary>
        /// 通过字体大小，字体宽度，字符数求字符串宽度
        /// </summary>
        /// <param name="actItemWidth">字符数</param>
        /// <param name="actFontNo">字号</param>
        /// <param name="actBold">是否加粗，0：不加粗，1：加粗</param>
        /// <returns></returns>
        public static double GetWidthPixesByFont(int actItemWidth, int actFontNo, int actBold)
        {
            double widthpxes = 1.0;
            string actstr = "";
            // The width is measured for a run of "M" characters in SimSun at the given size, so 3
            // characters give "MMM". Treating every character as wide like "M" gives an upper
            // bound for the width.
            for (int i = 0; i < actItemWidth; i++)
            {
                actstr = actstr + "M";
            }
            System.Windows.FontStretch ff = new System.Windows.FontStretch();
            if (actBold == 1)
            {
                widthpxes = SeviceLayer.ServiceHelper.GetTextDisplayWidthHelper.GetTextDisplayWidth(actstr, new FontFamily("simsun"), System.Windows.FontStyles.Normal, System.Windows.FontWeights.Bold, ff, actFontNo);
            }
            else
            {
                widthpxes = SeviceLayer.ServiceHelper.GetTextDisplayWidthHelper.GetTextDisplayWidth(actstr, new FontFamily("simsun"), System.Windows.FontStyles.Normal, System.Windows.FontWeights.Normal, ff, actFontNo);
            }
            return widthpxes;
        }


        /// <summary>
        /// 获取外卖送货服务是否可用
        /// </summary>
        /// <returns></returns>
        public static string GetTakeOutDeliveryServiceFlag()
        {
            if (string.IsNullOrWhiteSpace(TakeOutDeliveryServiceFlag))
            {
                var TakeOutDeliveryServiceParam = paramBusiness.GetParameterByType(SID, Constants.Service606, Constants.VersionServiceParaType, "");
                if (TakeOutDeliveryServiceParam != null)
                {
                    TakeOutDeliveryServiceFlag = TakeOutDeliveryServiceParam.value;
                }
            }
            // A blank value defaults to "1". Because "1" is non-blank, it is then cached, and the
            // table is not read again during the session.
            TakeOutDeliveryServiceFlag = string.IsNullOrWhiteSpace(TakeOutDeliveryServiceFlag) ? "1" : TakeOutDeliveryServiceFlag;
            return TakeOutDeliveryServiceFlag;
        }

        /// <summary>
        /// 根据数字转成对应的星期几显示的文字
        /// </summary>
        /// <param name="day"></param>
        /// <returns></returns>
        public static string ConvertToWeekDayText(int day)
        {
            string sWeekDaytext = "";
            // Values 1 to 6 map to Monday through Saturday, and every other value, including 0 and
            // 7, maps to Sunday, which matches the Sunday = 0 numbering of DayOfWeek.
            switch (day)
            {
                case 1:
                    sWeekDaytext = "星期一";
                    break;
                case 2:
                    sWeekDaytext = "星期二";
                    break;
                case 3:
                    sWeekDaytext = "星期三";
                    break;
                case 4:
                    sWeekDaytext = "星期四";
                    break;
                case 5:
                    sWeekDaytext = "星期五";
                    break;
                case 6:
                    sWeekDaytext = "星期六";
                    break;
                default:
                    sWeekDaytext = "星期日";
                    break;
            }
            return sWeekDaytext;
        }

        public static string GetSuspendBillNo()
        {
            // The result is the date as yyyyMMdd followed by the sequence number padded to four
            // digits, so sequence 7 gives the date followed by 0007.
            var sn = new GenSNBusiness().GetSN("挂单单号");
            return DateTime.Now.ToString("yyyyMMdd") + sn.ToString().PadLeft(4, '0');
        }

        /// <summary>
        /// 获取默认的单据编号
        /// 格式=机号+年+月+日+时+分
        /// </summary>
        /// <returns></returns>
        public static string GetFornowBillNo()
        {
            // Only minute precision with no counter, so two calls within the same minute on the
            // same machine return the same number.
            return "#" + GetMachNo() + DateTime.Now.ToString("yyyyMMddHHmm");
        }

        public static void SyncServerTime()
        {
            // Runs only when automatic server time sync is enabled.
            if (ParameterManager.GetAutoSyncServerTime() != EumTrueOrFalse.True)
            {
                return;
            }

            #region 自动同步服务器时间
            BusunessResult result = new UpdateDataBusiness().CheckHttpOnline(false);
            if (result.Success)
            {
                if (!string.IsNullOrWhiteSpace(result.Message))
                {
                    DateTime serverDateTime;
                    bool parsed = DateTime.TryParse(result.Message, out serverDateTime);
                    // The clock is reset only when it differs from the server by more than 3
                    // minutes. With the server at 10:05:00 and local time at 10:01:30, the
                    // difference is 3.5 minutes and the local time is set.
                    if (parsed && Math.Abs((serverDateTime - GetNow()).TotalMinutes) > 3)
                    {
                        string serverdateTimelocal = Convert.ToDateTime(serverDateTime).ToString("yyyy-MM-dd HH:mm:ss");
                        SetLocalTimeBusiness.SetLocalTimeByStr(serverdateTimelocal);
                        Log4NetService.NotesToFile("修改本地时间为：" + serverdateTimelocal);
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// 扫码桌台保存账单到地址号台位
        /// </summary>
        public static string ScanSaveTableFlag = null;
        public static string GetScanSaveTableFlag()
        {
            // Cached only when non-blank, so an unset flag returns null and is read again on each
            // call.
            if (ScanSaveTableFlag == null)
            {
                var ScanSaveTableParam = CommBusiness.GetParameter(SID, Constants.ScanSaveTableFlag);
                if (ScanSaveTableParam != null && !string.IsNullOrWhiteSpace(ScanSaveTableParam.value))
                {
                    ScanSaveTableFlag = ScanSaveTableParam.value;
                }
            }

            return ScanSaveTableFlag;
        }

        public static void StartGlobalKeyboard(bool startFlag = true)
        {
            var keyboardfilepath = AppDomain.CurrentDomain.BaseDirectory + @"Components\Screen_Keyboard\" + GlobalKeyBorad + ".exe";
            // The keyboard process is always killed first, so passing true restarts the keyboard
            // and passing false only closes it.
            ProcessHelper.KillProcess(GlobalKeyBorad);
            if (startFlag)
            {
                ProcessHelper.StartProcess(keyboardfilepath, "");
            }
        }

        /// <summary>
        /// 台号开台单号获取
        /// </summary>
        /// <returns></returns>
        public static string GetTableOpenBillNo()
        {
            DateTime calcDate;
            // Only when the query flag is 1, both query bounds are set and now is not past the end
            // time is the sequence taken for the start date at midnight; every other case uses
            // now.
            if (CommonParameter.queryflag == 1)
            {
                if (CommonParameter.querystarttime != null)
                {
                    if (CommonParameter.queryendtime != null)
                    {
                        if (DateTime.Now > CommonParameter.queryendtime.Value)
                        {
                            calcDate = DateTime.Now;
                        }
                        else
                        {
                            calcDate = CommonParameter.querystarttime.Value.Date;
                        }
                    }
                    else
                    {
                        calcDate = DateTime.Now;
                    }
                }
                else
                {
                    calcDate = DateTime.Now;
                }
            }
            else
            {
                calcDate = DateTime.Now;
            }
            // The sequence is fetched for the chosen date and appended to the machine number
            // without padding, so sequence 15 gives the machine number followed by 15.
            int BillNo = new GenSNBusiness().GetSN(Constants.OPENTABLEBILLNO_MARK, calcDate);
            string latestNo = CommBusiness.GetMachNo() + BillNo.ToString();
            Log4NetService.NotesToFile(string.Format("开台单号:{0},开台时间:{1}", latestNo, calcDate));
            return latestNo;
        }

        /// <summary>
        /// The states LeshuaBusiness sets on PaymentResult.LeShuaOrderStatus; 0, the field's start, is none of them.
        /// </summary>
        public enum LeShuaOrderStatusEnum
        {
            支付成功 = 1,
            验签不过 = 2,
            支付查询异常 = 3
        }
    }
}
