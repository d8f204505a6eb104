/*
 * Acts as the shared state and utility hub for a point-of-sale client. Static fields hold the
 * loaded settings objects, login and parameter caches, scale readings and the current payment
 * channel, and most getters fill a field from t_bi_parameter rows on first use and keep it. GetSID
 * and GetSPID write the SID and SPID fields that other lookups read directly, so until one of them
 * has run those lookups use 0. Hardware identity is an MD5 of CPU, disk and MAC data, pinned
 * against values kept in the current user's registry; an unmatched disk id clears bCanLogin. Bill
 * numbers join store code, machine number, time and a counter or cycling digit, retried against
 * existing sales until unique.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

using Dapper;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DeviceModels;
using Models.DtoModels;
using Models.PayModels;
using Models.PrintModels;
using Models.SetModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.DbService;
using SeviceLayer.ServiceHelper;
using Microsoft.Win32;
using ComBusinessLayer.IWebApiBusiness;
using System.Runtime.InteropServices;
using ComBusinessLayer.BaseBusiness.DevBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Every member is static, so a value set from one screen or thread is what every other caller
    /// reads; no member here takes a lock.
    /// </summary>
    public static class CommBusiness
    {
        /// <summary>
        /// GetSID, GetSPID, GetLoginUserId and GetLoginUserCode fall back when this or its parts
        /// are null. SetPaymentPlat, both bill number builders and IsSuperSA read it directly and
        /// need it set.
        /// </summary>
        public static SystemParam systemParam { get; set; }
        //收银机默认参数
        public static CashRegisterParamDto cashRegisterParam { get; set; } = new CashRegisterParamDto();
        //桌位默认参数
        public static TableParamDto tableParam { get; set; } = new TableParamDto();
        //点餐设置默认参数
        public static OrderDishesParamDto m_orderDishesParam = new OrderDishesParamDto();
        /// <summary>
        /// This property and the similar ones below read and write the public m_ field, so
        /// assigning either the field or the property replaces the same shared object.
        /// </summary>
        public static OrderDishesParamDto orderDishesParam { get => m_orderDishesParam; set => m_orderDishesParam = value; }
        //AIPOS参数
        public static AIPosParamDto m_aiPosParam = new AIPosParamDto();
        public static AIPosParamDto aiPosParam { get => m_aiPosParam; set => m_aiPosParam = value; }
        //系统参数对象
        public static SyetemParamDto m_mSystemParam = new SyetemParamDto();
        public static SyetemParamDto mSystemParam { get => m_mSystemParam; set => m_mSystemParam = value; }
        //计数秤参数
        public static DigitalScaleParamDto digitalScaleParam { get; set; } = new DigitalScaleParamDto();
        //顾显
        public static t_bi_displaycashboxDto m_displayCashboxParam = new t_bi_displaycashboxDto();
        public static t_bi_displaycashboxDto displayCashboxParam { get => m_displayCashboxParam; set => m_displayCashboxParam = value; }
        //任务叫号
        public static VoiceCallParamDto m_voiceCallParamDto = new VoiceCallParamDto();
        public static VoiceCallParamDto voiceCallParamDto { get => m_voiceCallParamDto; set => m_voiceCallParamDto = value; }
        //外卖订单
        public static ITakeOutBusiness takeOutOrderBusiness = new TakeOutBusiness();
        //扫码点餐相关跳转
        public static IScanCodeOrderBusiness scanCodeOrderBusiness = new ScanCodeOrderBusiness();
        //是否上传点餐订单
        public static Boolean UploadTakeOutOrder = false;
        //机器号
        public static string MachNo = null;
        //打印菜品退菜菜品
        public static string ReturnDishPrintFlag = BillPrintManager.PrintFlag;
        //是否可以使用程序
        public static Boolean bCanLogin = true;
        //是否是测试版本
        public static Boolean IsTestVersion = false;
        //stoken
        private static string stoken1;
        //最近服务器请求时间
        public static String LastRequestTime = null;

        public static string stoken { get => stoken1; set => stoken1 = value; }

        /// <summary>
        /// 当前版本号，从本地SETTING.INI中获取
        /// </summary>
        public static string CurrentVersion { get => _CurrentVersion1; set => _CurrentVersion1 = value; }

        /// <summary>
        /// 程序内置版本。当因版本兼容而需要升级时需要
        /// </summary>

        public static string BuiltinVersion { get => _BuiltinVersion1; set => _BuiltinVersion1 = value; }
        /// <summary>
        /// 最近登陆帐套主编码
        /// </summary>
        public static String LastLoginParentStoreId = null;
        /// <summary>
        /// 当前账单号
        /// </summary>
        public static string m_CurrentBillNo;
        /// <summary>
        /// CreateBillNo_Type0 sets this to the new number, or to "" when it gives up.
        /// GetCurrentBillNo fills it only while it is blank. Type-1 numbering never touches it.
        /// </summary>
        public static string CurrentBillNo { get => m_CurrentBillNo; set => m_CurrentBillNo = value; }
        /// <summary>
        /// 最后登陆帐号
        /// </summary>
        public static String LastLoginAccount = null;
        /// <summary>
        /// 最后登陆密码
        /// </summary>
        public static String LastLoginInputCode = null;
        /// <summary>
        /// 最后登陆账号
        /// </summary>
        public static String LastLoginPhone = null;
        /// <summary>
        /// 最近登陆帐套编码
        /// </summary>
        public static String LastLoginStoreId = null;
        /// <summary>
        /// 最近一次登陆用户名和密码
        /// </summary>
        public static string LAST_LOGIN_USERPWD;
        public static double GlobaldpiX;
        public static double GlobaldpiY;
        public static ObservableCollection<ResevreModelDto> resevreList;
        /// <summary>
        ///硬件唯一ID
        /// </summary>
        public static string HWUniqueIDOrg = null;
        /// <summary>
        ///硬件唯一ID(新)
        /// </summary>
        public static string HWUniqueIDNew = null;
        /// <summary>
        /// Filled once by GetHWUniqueID. Null means not yet computed, so a computed empty string is
        /// kept and not recomputed.
        /// </summary>
        public static string HWUniqueID = null;
        /// <summary>
        /// 硬盘数量
        /// </summary>
        public static int DiskCount = -1;
        /// <summary>
        /// Initialised to 0; nothing in this file reads or writes it again.
        /// </summary>
        public static int InputDutyAmountFlag = 0;
        public static string LastLoginCode = null;
        public static string LastLoginMobile = null;
        public static string LastLoginMobilePwd = null;
        //默认打印机名称
        public static String PrinterName = "";
        public static Decimal CommAccuWeight = 0;
        /// <summary>
        /// The scale fields below are plain shared slots; nothing in this file reads or writes them
        /// after their initial values.
        /// </summary>
        public static Boolean GlobalWeightSuccess = false; //当前是否可以取电子秤重量
        public static Decimal GlobalCurrWeight = 0;//电子秤读取的当前重量
        public static Decimal GlobalLastStableWeight = 0;//上一个稳定重量
        public static Decimal GlobalCurrStableWeight = 0;//电子秤读到的当前稳定重量
        public static ElectronicParam sysElecParam = null;
        public static PrinterParam sysPrnParam = null;
        public static ElecPrnParam sysElecPrnParam = null;
        public static CashBoxParam sysCashBoxScreenParam = null;
        public static List<t_shortcutkeyDto> CommshortCutList = new List<t_shortcutkeyDto>();
        public static Boolean GlobalTestGetMoney = false;//系统状态为测试称重
        public static String sCurrDefaultPrinter = "";
        /// <summary>
        /// CreateBillNo_Type0 consumes this flag: when true it is set back to false and the bill
        /// counter restarts from 0.
        /// </summary>
        public static bool bHasAcrossDay = false;//是否已经过零
        /// <summary>
        /// Written by GetSID and GetSPID. GetMachNo, GetOptimizeHWUniqueIDValue,
        /// GetExternalIPAddress, the GetParameter fallback and the saved bill counter all read
        /// these fields as they stand, so they see 0 until one of those getters has run.
        /// </summary>
        public static int SID;
        public static int SPID;
        /// <summary>
        /// Null means not loaded. After GetOptimizeHWUniqueIDValue runs it is never null, at worst
        /// "".
        /// </summary>
        public static string OptimizeHWUniqueID = null;
        //最近请求同步数据时间
        public static String RequestSynDataTime = null;
        //支付插件列表
        public static List<string> payPlugins = new List<string>();
        /// <summary>
        /// SetRegistByInfo replaces this list and payPlugin_signature wholesale, or clears them
        /// when the server sends nothing for the key.
        /// </summary>
        public static List<string> payPlugin_taskkills = new List<string>();//结束某程序的
        public static List<string> payPlugin_signature = new List<string>();//插件签名
        /// <summary>
        /// Set only when SetRegistByInfo receives a non-blank value; an absent key leaves the
        /// previous value.
        /// </summary>
        public static string PayPlugIn_Setup = null;
        public static string PreventComgetdata = "0";
        public static string UseHookExByRegFlag = null;
        /// <summary>
        /// CommonPayError is both the starting value and the value ResetPaymentPlat and
        /// SetPaymentPlat use when no channel is usable.
        /// </summary>
        public static EnumPaymentPlatForm PaymentPlat = EnumPaymentPlatForm.CommonPayError;//当前使用的支付通道
        public static int ResetPaymentPlatFlag = 0;//每次登陆时复位成0. 当接收广播
        /// <summary>
        /// Backs GetRandomNumber: 0 before the first call, then always between 1 and 9.
        /// </summary>
        private static int randomNumberCounter = 0;
        public static String MealOrderLoginCode = "";
        //撤销微信是否成功
        public static string StopWXPayRegFlag = "0";
        /// <summary>
        /// Null means not yet looked up. "" means a lookup was done and found nothing, which stops
        /// GetExternalIPAddress from making further web requests.
        /// </summary>
        public static string ExternalIPAddress = null;
        /// <summary>
        /// Cached by GetIPAddress on its first call.
        /// </summary>
        public static string HWIPAddress = null;
        /// <summary>
        /// 微信接口签名验证通过
        /// </summary>
        public static bool WhechatPayCheckSignSuccess = true;
        /// <summary>
        /// 当前程序集版本号
        /// </summary>
        public static string AssemblyVersion = "";
        public static string IsMiniVerion = "0";
        private static string _BuiltinVersion1;
        private static string _CurrentVersion1;

        /// <summary>
        /// 获取门店ID
        /// </summary>
        /// <returns></returns>
        public static int GetSID()
        {
            // Live store info wins. Before login, or when it is cleared, the id comes from the
            // last-login parameter row stored under sid 0.
            if (systemParam == null || systemParam.StoreInfo == null)
            {
                var iLastLoginAccountID = GetLastLoginAccountID();
                if (!string.IsNullOrWhiteSpace(iLastLoginAccountID))
                {
                    // Convert.ToInt32 throws FormatException on a non-numeric stored value, and
                    // nothing here catches it. Example: a stored "1024" gives SID 1024, and a
                    // blank value gives 0.
                    SID = Convert.ToInt32(iLastLoginAccountID);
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

        public static int GetSPID()
        {
            // Same pattern as GetSID for the parent id. GetLastLoginSPID caches its first result,
            // so a change to the stored row is not seen later in the process.
            if (systemParam == null || systemParam.StoreInfo == null)
            {
                var iLastLoginAccountID = GetLastLoginSPID();
                if (!string.IsNullOrWhiteSpace(iLastLoginAccountID))
                {
                    // The parsed value is also kept in SPID for the methods that read the field
                    // directly. A non-numeric value throws here uncaught.
                    SPID = Convert.ToInt32(iLastLoginAccountID);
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
        /// <summary>
        /// 获取用户ID
        /// </summary>
        /// <returns></returns>
        public static string GetLoginUserId()
        {
            // Before login this fixed id is returned, so callers do not receive null for the
            // missing user.
            if (systemParam == null || systemParam.SysUserModel == null)
            {
                return "approle";
            }

            return systemParam.SysUserModel.userid;
        }
        /// <summary>
        /// 获取服务端主编码
        /// </summary>
        /// <returns></returns>
        public static string GetLastLoginSPID()
        {
            // Read once and then cached. GetParameter builds a fallback instead of returning null,
            // so after the first call this field holds the stored or fallback value and the
            // database is not queried again.
            if (LastLoginParentStoreId == null)
            {
                var parametermodel = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_PARENT_STORE_ID);
                if (parametermodel != null)
                {
                    LastLoginParentStoreId = parametermodel.value;
                }
            }
            return LastLoginParentStoreId;
        }

        /// <summary>
        /// 获取参数
        /// </summary>
        /// <param name="ParamCode"></param>
        /// <param name="DefaultValue"></param>
        /// <returns></returns>
        public static string GetParameterValue(string ParamCode, string DefaultValue = "")
        {
            // Uses paramBusiness's four-argument lookup with the current parent and store ids.
            // Calling GetSPID and GetSID here refreshes both static fields as a side effect.
            var tBi_ParameterModel = paramBusiness.GetParameter(GetSPID(), GetSID(), ParamCode, DefaultValue);
            string paramValue = tBi_ParameterModel.value;
            // Null and whitespace-only values both become "", so callers never get null or blanks
            // back.
            if (string.IsNullOrWhiteSpace(paramValue) || string.IsNullOrEmpty(paramValue))
            {
                paramValue = "";
            }
            return paramValue;
        }
        /// <summary>
        /// 获取登录账户ID
        /// </summary>
        /// <returns></returns>
        public static string GetLastLoginAccountID()
        {
            // Unlike GetLastLoginSPID, this re-reads the row on every call, so LastLoginStoreId
            // tracks the database rather than a cached first value.
            var parametermodel = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_STORE_ID);
            if (parametermodel != null)
            {
                LastLoginStoreId = parametermodel.value;
            }
            return LastLoginStoreId;
        }
        public static string GetOptimizeHWUniqueIDValue()
        {
            // Loaded once per process. The "" argument lands in GetParameter's type parameter, so
            // no type filter is applied; the SID field is used as it stands.
            if (OptimizeHWUniqueID == null)
            {
                var parametermodel = CommBusiness.GetParameter(SID, Constants.OptimizeHWUniqueID, "");
                if (parametermodel != null)
                {
                    OptimizeHWUniqueID = parametermodel.value;
                }
            }
            // Normalised so GetHWUniqueID can compare the result with "1" without a null check.
            OptimizeHWUniqueID = String.IsNullOrWhiteSpace(OptimizeHWUniqueID) ? "" : OptimizeHWUniqueID;
            return OptimizeHWUniqueID;
        }

        public static string GetMachNo()
        {
            // Re-queried on every call while the field is blank. The lookup uses the SID field,
            // not GetSID.
            if (string.IsNullOrWhiteSpace(MachNo))
            {
                var parametermodel = CommBusiness.GetParameter(SID, Constants.MACH_NO);
                if (parametermodel != null)
                {
                    MachNo = parametermodel.value;
                }
            }
            // "01" is the machine number that GetPrimaryID and both bill number builders embed
            // when none is stored.
            MachNo = String.IsNullOrWhiteSpace(MachNo) ? "01" : MachNo;
            return MachNo;
        }

        public static string GetTimeStamp()
        {
            // The epoch is converted to local time so both operands are local. A tick is 100 ns,
            // so dividing by 10000 gives milliseconds: 1.5 seconds after the epoch is 15,000,000
            // ticks, giving "1500".
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
            long timestamp = (DateTime.Now.Ticks - startTime.Ticks) / 10000;
            return timestamp.ToString();
        }
        public static string GetRandomString(int length)
        {
            // The Random is seeded from four bytes of the cryptographic generator, so two calls in
            // the same clock tick still get different seeds. The characters themselves come from
            // Random.
            byte[] seedBuffer = new byte[4];
            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            rng.GetBytes(seedBuffer);
            Random random = new Random(BitConverter.ToInt32(seedBuffer, 0));
            string tmpstr = "ABCDEFGHIGKLMNOPQRSTUVWXYZ1234567890abcdefghigklmnopqrstuvwxyz";
            // result starts as null, so a length of 0 or less returns null, not "". Each pass
            // appends one character picked by random index from tmpstr.
            string result = null;
            for (int i = 0; i < length; i++)
            {
                result += tmpstr.Substring(random.Next(0, tmpstr.Length), 1);
            }
            return result;
        }
        /// <summary>
        /// 获取登陆账号
        /// </summary>
        /// <returns></returns>
        public static string GetLastLoginAccount()
        {
            // Cached once non-null. Rows for the last login are read with sid 0, independent of
            // any store.
            if (LastLoginAccount == null)
            {
                var parametermodel = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_ACCOUNT);
                if (parametermodel != null)
                {
                    LastLoginAccount = parametermodel.value;
                }
            }
            return LastLoginAccount;
        }
        /// <summary>
        /// 获取登陆密码
        /// </summary>
        /// <returns></returns>

        public static string GetLastLoginInputCode()
        {
            // Same caching as GetLastLoginAccount: the row is read at most once per process.
            if (LastLoginInputCode == null)
            {
                var parametermodel = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_INPUTCODE);
                if (parametermodel != null)
                {
                    LastLoginInputCode = parametermodel.value;
                }
            }
            return LastLoginInputCode;
        }
        /// <summary>
        /// 获取最后登陆账号
        /// </summary>
        /// <returns></returns>

        public static string GetLastLoginLastPhone()
        {
            // Same caching pattern, reading the row under the LAST_LOGIN_SHORT code.
            if (LastLoginPhone == null)
            {
                var parametermodel = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_SHORT);
                if (parametermodel != null)
                {
                    LastLoginPhone = parametermodel.value;
                }
            }
            return LastLoginPhone;
        }

        /// <summary>
        /// Shared instance that GetParameterValue, SetRegistByInfo and GetMachGetMallOrderFlag use
        /// for reads and writes.
        /// </summary>
        private static IParamBusiness paramBusiness = new ParamBusiness();

        /// <summary>
        /// Filters by sid and code, and adds the type filter only when type is non-blank. Callers
        /// passing a third positional argument are passing type, not a default value.
        /// </summary>
        public static t_bi_parameter GetParameter(int sid, string code, string type = "", string defaultvalue = "")
        {
            t_bi_parameter parameter;
            if (String.IsNullOrWhiteSpace(type))
            {
                parameter = DbHelper.DbContext.From<t_bi_parameter>().Where(it => it.sid == sid && it.code == code).Single();
            }
            else
            {
                parameter = DbHelper.DbContext.From<t_bi_parameter>()
                 .Where(it => it.sid == sid && it.code == code && it.type == type).Single();
            }
            // A missing row gives a new, unsaved t_bi_parameter built from the SID and SPID fields
            // (not the sid argument), the code and defaultvalue, so callers' null checks do not
            // see null from here.
            if (parameter == null)
            {
                parameter = new t_bi_parameter(SID, SPID, code, defaultvalue, "");
            }
            return parameter;
        }

        /// <summary>
        /// 获取硬件唯一ID(新)
        /// </summary>
        /// <returns></returns>
        public static string GetHWUniqueIDNew()
        {
            // A disk count above 1 routes the hash through GetHardDiskIDMulti's registry pinning.
            // A count of 1 or less, including the unread -1, uses the plain hash.
            if (GetHardDiskCount() > 1)
            {
                if (HWUniqueIDNew == null)
                {
                    try
                    {
                        // The native exports return ANSI string pointers. Both strings are logged,
                        // and the MD5 of their concatenation becomes the candidate id.
                        var cpUid = Marshal.PtrToStringAnsi(DelphiCallDll.GetCPUID());
                        Log4NetService.NotesToFile("GetCPUID:" + cpUid);
                        var disks = Marshal.PtrToStringAnsi(DelphiCallDll.GetDiskSerialsNo());
                        Log4NetService.NotesToFile("GetDiskSerialsNo:" + disks);
                        if (!String.IsNullOrWhiteSpace(cpUid) && !String.IsNullOrWhiteSpace(disks))
                        {
                            // GetHardDiskIDMulti returns either this hash or "", and it may clear
                            // bCanLogin along the way.
                            HWUniqueIDNew = GetHardDiskIDMulti(EncryptionUtils.Md5(cpUid + disks));
                        }
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("GetHWUniqueIDNew" + ex.ToString());
                    }
                    // A failure or blank native data ends as "", which is non-null, so later calls
                    // return "" without calling the native exports again.
                    if (HWUniqueIDNew == null)
                    {
                        HWUniqueIDNew = "";
                    }
                }
            }
            else
            {
                if (HWUniqueIDNew == null)
                {
                    try
                    {
                        // Same steps as the branch above, without registry pinning; a failure is
                        // logged under a different tag.
                        var cpUid = Marshal.PtrToStringAnsi(DelphiCallDll.GetCPUID());
                        Log4NetService.NotesToFile("GetCPUID:" + cpUid);
                        var disks = Marshal.PtrToStringAnsi(DelphiCallDll.GetDiskSerialsNo());
                        Log4NetService.NotesToFile("GetDiskSerialsNo:" + disks);
                        if (!String.IsNullOrWhiteSpace(cpUid) && !String.IsNullOrWhiteSpace(disks))
                        {
                            HWUniqueIDNew = EncryptionUtils.Md5(cpUid + disks);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("GetHWUniqueIDNew2" + ex.ToString());
                    }
                    if (HWUniqueIDNew == null)
                    {
                        HWUniqueIDNew = "";
                    }
                }
            }
            return HWUniqueIDNew;
        }

        /// <summary>
        /// Pins up to two disk-derived ids in the current user's registry: ComConfig holds the
        /// first id seen and ComConfig3 the first different one. Returns the passed id when it
        /// matches either slot. When both slots are filled and neither matches, it returns "" and
        /// clears bCanLogin.
        /// </summary>
        public static string GetHardDiskIDMulti(String sReadDiskID)
        {
            String sMaster = "";
            String sReg1HDID = "";
            String sReg2HDID = "";
            String sKeyName = @"Software\Talnenex.CA\CASys.aspx";
            String sValueName1 = @"ComConfig";//记录第一个硬盘id信息
            Boolean CreateFlag = false;
            // Reset on each call, so only the double-mismatch branch below can leave it false.
            CommBusiness.bCanLogin = true;
            RegistryHelper reghelper = new RegistryHelper();
            try
            {
                if (reghelper.IsRegeditKeyExist(Microsoft.Win32.Registry.CurrentUser, sKeyName, sValueName1))
                {
                    sReg1HDID = reghelper.GetRegistryData(Registry.CurrentUser, sKeyName, sValueName1);
                    // The second slot is consulted only when the id differs from the first slot.
                    if (sReg1HDID != sReadDiskID)
                    {
                        string sValueName3 = @"ComConfig3";//记录第三个硬盘id信息 
                        if (reghelper.IsRegeditKeyExist(Microsoft.Win32.Registry.CurrentUser, sKeyName, sValueName3))
                        {
                            sReg2HDID = reghelper.GetRegistryData(Registry.CurrentUser, sKeyName, sValueName3);
                            if (sReg2HDID != sReadDiskID)
                            {
                                // Both slots are filled and neither matches: login is blocked and
                                // "" is returned without writing anything.
                                Log4NetService.NotesToFile("预置的硬盘id与新读的id信息不匹配。机器中硬盘数量变化导致硬件信息变化");
                                bCanLogin = false;
                                return "";
                            }
                        }
                        else
                        {
                            // The first differing id claims the second slot. A write failure is
                            // only logged, and this run still accepts the id.
                            sReg2HDID = sReadDiskID;
                            try
                            {
                                reghelper.SetRegistryData(Registry.CurrentUser, sKeyName, sValueName3, sReg2HDID);
                            }
                            catch (Exception ex)
                            {
                                Log4NetService.NotesToFile("向注册表中写预置的2硬盘id信息时出现:" + ex.ToString());
                            }                            
                        }
                    }
                }
            }
            catch (Exception ex)
            { 
                Log4NetService.NotesToFile("从注册表中读预置硬盘id信息时出现:" + ex.ToString());
            }
            // Example: a first run with id A writes A to ComConfig and returns A. A later run with
            // B stores B in ComConfig3 and returns B. A run with C after that returns "" and
            // blocks login, while A or B keep returning themselves.
            if (String.IsNullOrWhiteSpace(sReg1HDID))
            {
                CreateFlag = true;
            }
            if (CreateFlag)
            {
                sReg1HDID = sReadDiskID;
                try
                {
                    reghelper.SetRegistryData(Registry.CurrentUser, sKeyName, sValueName1, sReg1HDID);
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("向注册表中写预置硬盘id信息时出现:" + ex.ToString());
                }
            }
            // An empty second slot mirrors the first, so the match test below needs only two
            // comparisons.
            if (String.IsNullOrWhiteSpace(sReg2HDID))
            {
                sReg2HDID = sReg1HDID;
            }          
            // On every path that reaches here, a match leaves sReg2HDID equal to sReadDiskID, so
            // the result is the passed id or "". A read exception after slot 1 was read can end
            // here with "" while bCanLogin stays true.
            if (sReadDiskID == sReg1HDID || sReadDiskID == sReg2HDID)
            {
                sMaster = sReg2HDID;
            }
            return sMaster;
        }

        /// <summary>
        /// 获取硬盘数量
        /// </summary>
        /// <returns></returns>
        public static int GetHardDiskCount()
        {
            // -1 means not read. A numeric value is cached. A missing key, or a value
            // Convert.ToInt32 rejects (the exception is logged), leaves -1, so the registry is
            // read again on the next call.
            if (DiskCount == -1)
            {
                String sKeyName = @"Hardware\DeviceMap\Scsi\Scsi Port 0\Scsi Bus 0\Target Id 0\Logical Unit Id 0";
                String sValueName = @"Identifier";
                var compValue = @"WDC WD5000LPCX-00VHAT1";
                RegistryHelper reghelper = new RegistryHelper();
                try
                {
                    if (reghelper.IsRegeditKeyExist(Microsoft.Win32.Registry.LocalMachine, sKeyName, sValueName))
                    {
                        compValue = reghelper.GetRegistryData(Registry.LocalMachine, sKeyName, sValueName);
                        Log4NetService.NotesToFile("compValue:" + compValue);
                        DiskCount = Convert.ToInt32(compValue);
                    }
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("从注册表中读取第0块硬盘信息时出现:" + ex.ToString());
                }
            }
            return DiskCount;
        }

        /// <summary>
        ///  获取机器名
        /// </summary>
        /// <returns></returns>
        public static string GetMachineName()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// Keeps one machine id in the registry value ComProduct and returns it for the rest of the
        /// process. It regenerates the id from GetHWUniqueIDOrg when the stored id is blank, or
        /// when the stored CPU id no longer matches the current one.
        /// </summary>
        public static string GetHWUniqueID()
        {
            if (HWUniqueID == null)
            {
                var sMaster = "";
                String sKeyName = @"Software\Talnenex.CA\CASys.aspx";
                String sValueName = @"ComProduct";
                String sValueName2 = "CPUAPIIDInfo";
                String CMStr = "";
                bool CreateFlag = false;
                bool SaveCPUAPIIDFlag = false;
                RegistryHelper reghelper = new RegistryHelper();
                try
                {
                    if (reghelper.IsRegeditKeyExist(Microsoft.Win32.Registry.CurrentUser, sKeyName, sValueName))
                    {
                        sMaster = reghelper.GetRegistryData(Registry.CurrentUser, sKeyName, sValueName);
                    }
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("从注册表中读PCID信息时出现:" + ex.ToString());
                }
                // A blank or unreadable stored id forces regeneration.
                if (String.IsNullOrWhiteSpace(sMaster))
                {
                    CreateFlag = true;
                }
                else
                {
                    // When the optimize flag is "1", the CPU comparison is skipped and an existing
                    // stored id is used as is.
                    if (GetOptimizeHWUniqueIDValue() != "1")
                    {
                        if (reghelper.IsRegeditKeyExist(Microsoft.Win32.Registry.CurrentUser, sKeyName, sValueName2))
                        {
                            CMStr = reghelper.GetRegistryData(Registry.CurrentUser, sKeyName, sValueName2);
                        }
                        // A stored id with no CPU record is kept, and the current CPU id is
                        // written beside it further down.
                        if (String.IsNullOrWhiteSpace(CMStr))
                        {
                            SaveCPUAPIIDFlag = true;
                        }
                        else
                        {
                            // A different CPU id means different hardware, so a new id is
                            // generated and the old one overwritten.
                            if (!CMStr.Equals(HWUtil.GetCpuID()))
                            {
                                CreateFlag = true;
                                Log4NetService.NotesToFile("注册表里CPUID与机器机器里的不一致，重新生成");
                            }
                        }
                    }
                }
                // Write failures are only logged, so the in-memory id still holds for this run but
                // is regenerated next start.
                if (CreateFlag)
                {
                    sMaster = GetHWUniqueIDOrg();
                    try
                    {
                        reghelper.SetRegistryData(Registry.CurrentUser, sKeyName, sValueName, sMaster);
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("向注册表中写PCID信息时出现:" + ex.ToString());
                    }
                }
                // The CPU id is saved whenever the id was regenerated or the CPU record was
                // missing, keeping the two values in step.
                if (CreateFlag || SaveCPUAPIIDFlag)
                {
                    try
                    {
                        reghelper.SetRegistryData(Registry.CurrentUser, sKeyName, sValueName2, HWUtil.GetCpuID());
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("向注册表中写PCID信息时出现:" + ex.ToString());
                    }
                }
                // Cached even when empty, so a failed first attempt is not retried in this
                // process.
                HWUniqueID = sMaster;
            }
            return HWUniqueID;
        }

        public static string GetHWUniqueIDOrg()
        {
            if (HWUniqueIDOrg == null)
            {
                // MD5 of CPU id, disk id and MAC address joined with no separator; computed once
                // per process.
                HWUniqueIDOrg = EncryptionUtils.Md5(HWUtil.GetCpuID() + HWUtil.GetDiskID() + HWUtil.GetMacAddress());
            }
            return HWUniqueIDOrg;
        }

        public static Boolean LocalConnectionStatus()
        {
            Int32 dwFlag = 0;
            try
            {
                // dwFlag is filled by the call but not used. Any exception from the interop call
                // yields false.
                Boolean ret = Win32APIHelper.InternetGetConnectedState(ref dwFlag, 0);

                return ret;
            }
            catch
            {

            }

            return false;
        }
        //获取外网IP
        public static string GetExternalIPAddress(Boolean innerIPFlag)
        {
            // Sources in order: the cached field, the stored parameter, then a web lookup. A blank
            // stored value is skipped.
            if (ExternalIPAddress == null)
            {
                var parametermodel = CommBusiness.GetParameter(SID, Constants.ExternalIPAddress);
                if (parametermodel != null && !string.IsNullOrWhiteSpace(parametermodel.value))
                {
                    ExternalIPAddress = parametermodel.value;
                }
            }
            if (ExternalIPAddress == null)
            {
                // RefreshExternalIPAddress already stores a successful result. On failure "" is
                // stored, so later calls skip the web until RefreshExternalIPAddress is called
                // directly.
                var ipstr = RefreshExternalIPAddress();
                if (!string.IsNullOrWhiteSpace(ipstr))
                {
                    ExternalIPAddress = ipstr;
                }
                else
                {
                    ExternalIPAddress = "";
                }
            }
            // innerIPFlag only changes the return value: the local address is returned but not
            // cached as the external one.
            if (innerIPFlag)
            {
                if (string.IsNullOrWhiteSpace(ExternalIPAddress))
                {
                    return GetIPAddress();
                }
            }
            return ExternalIPAddress;
        }

        public static string GetIPAddress()
        {
            if (HWIPAddress == null)
            {
                // Read once from HWUtil and cached, so a later network change is not seen.
                HWIPAddress = HWUtil.GetIPAddress();
            }
            return HWIPAddress;
        }
        public static string RefreshExternalIPAddress()
        {
            // A found address is cached and persisted as a parameter row with the current SID and
            // SPID. An empty result changes nothing and is returned as "".
            var IpAddress = GetIPFromHtml();
            if (!string.IsNullOrWhiteSpace(IpAddress))
            {
                ExternalIPAddress = IpAddress;
                var tBi_ParameterModel = new t_bi_parameter(SID, SPID, Constants.ExternalIPAddress, IpAddress, "");
                IParamBusiness updateParamBusiness = new ParamBusiness();
                updateParamBusiness.UpdateParameter(tBi_ParameterModel);
            }
            return IpAddress;
        }

        //从网页中分析出IP
        public static string GetIPFromHtml()
        {
            var url = "http://www.ip138.com";
            // HttpGetPageHtml returns "" on any failure, which makes the parser below return "".
            string pageHtml = HttpGetPageHtml(url, "utf-8");
            return GetIPFromHtml(pageHtml);
        }

        public static string GetIPFromHtml(string pageHtml)
        {
            String pattern = @"((?:(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d))))";
            var IpAddress = "";
            Match match = Regex.Match(pageHtml, pattern);
            if (match.Success)
            {
                IpAddress = match.Value;
                Log4NetService.NotesToFile("外网IP:" + IpAddress);
            }
            return IpAddress;
        }

        /// <summary>
        /// 最近请求服务端时间。每个5分钟请求一次
        /// </summary>
        /// <returns></returns>
        public static string GetLastRequestTime()
        {
            // GetParameterByType has no fallback row. On null the previous in-memory value is
            // returned unchanged.
            var parametermodel = CommBusiness.GetParameterByType(SID, Constants.LAST_REQUEST_TIME, Constants.SYS_PARAMETER);
            if (parametermodel != null)
            {
                LastRequestTime = parametermodel.value;
            }
            return LastRequestTime;
        }

        public static t_bi_parameter GetParameterByType(int sid, string code, string type)
        {
            t_bi_parameter parameter;

            // Unlike GetParameter, this returns null when no row matches.
            parameter = DbHelper.DbContext.From<t_bi_parameter>()
                .Where(it => it.sid == sid && it.code == code && it.type == type).Single();

            return parameter;
        }
        /// <summary>
        /// get by cp，调后台http页面
        /// </summary>
        /// <param name="url"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static string HttpGetPageHtml(string url, string encoding)
        {
            string RegText = string.Empty;
            try
            {
                // Bytes are decoded with the caller's encoding name. Any exception, from a bad
                // encoding name or the network, is swallowed and "" is returned.
                using (var wc = new System.Net.WebClient())
                {
                    Encoding enc = Encoding.GetEncoding(encoding);//这里要指定html网页的字符编码，不然会有乱码
                    wc.Headers.Add("User-Agent", "Mozilla/4.0(compatible;MSIE 7.0;Windows NT 5.1)");
                    wc.Credentials = CredentialCache.DefaultCredentials;
                    Byte[] PageData = wc.DownloadData(url);
                    RegText = enc.GetString(PageData);
                }
            }
            catch (Exception)
            {

            }
            return RegText;
        }
        /// <summary>
        /// 设置插件参数
        /// </summary>
        /// <param name="obj"></param>
        public static void SetRegistByInfo(JObject obj)
        {
            // Applies plugin settings from server JSON. Each list key that is present and
            // non-blank replaces the whole list, and an absent or blank key clears it.
            if (obj["payPlugins"] != null && !string.IsNullOrWhiteSpace(obj["payPlugins"].ToString()))
            {
                payPlugins = JsonConvert.DeserializeObject<List<string>>(obj["payPlugins"].ToString()).ToList();
                for (int i = 0; i < payPlugins.Count; i++)
                {
                    // Drops a query suffix: "plugin.exe?v=3" becomes "plugin.exe". Because the
                    // test is index > 0, an entry starting with "?" is kept whole.
                    int index = payPlugins[i].IndexOf("?");
                    if (index > 0)
                    {
                        payPlugins[i] = payPlugins[i].Substring(0, index);
                    }
                }
            }
            else
            {
                payPlugins.Clear();
            }
            if (obj["payPlugin_taskkill"] != null && !string.IsNullOrWhiteSpace(obj["payPlugin_taskkill"].ToString()))
            {
                payPlugin_taskkills = JsonConvert.DeserializeObject<List<string>>(obj["payPlugin_taskkill"].ToString()).ToList();
            }
            else
            {
                payPlugin_taskkills.Clear();
            }
            // Scalar settings are collected here and saved together at the end with sid and spid
            // 0. An absent key leaves both the saved row and the static field unchanged.
            List<t_bi_parameter> parameters = new List<t_bi_parameter>();
            if (obj["LePosPayURL1"] != null && !string.IsNullOrWhiteSpace(obj["LePosPayURL1"].ToString()))
            {
                LeshuaBusiness.lepospayurl1 = obj["LePosPayURL1"].ToString();
                parameters.Add(new t_bi_parameter(0, 0, Constants.LePosPayURL1, LeshuaBusiness.lepospayurl1, ""));
            }
            if (obj["LePosPayURL2"] != null && !string.IsNullOrWhiteSpace(obj["LePosPayURL2"].ToString()))
            {
                LeshuaBusiness.lepospayurl2 = obj["LePosPayURL2"].ToString();
                parameters.Add(new t_bi_parameter(0, 0, Constants.LePosPayURL2, LeshuaBusiness.lepospayurl2, ""));
            }
            if (obj["LePosPayURL3"] != null && !string.IsNullOrWhiteSpace(obj["LePosPayURL3"].ToString()))
            {
                LeshuaBusiness.lepospayurl3 = obj["LePosPayURL3"].ToString();
                parameters.Add(new t_bi_parameter(0, 0, Constants.LePosPayURL3, LeshuaBusiness.lepospayurl3, ""));
            }

            if (obj["PayPlugIn_Setup"] != null && !string.IsNullOrWhiteSpace(obj["PayPlugIn_Setup"].ToString()))
            {
                var value = obj["PayPlugIn_Setup"].ToString();
                parameters.Add(new t_bi_parameter(0, 0, Constants.PayPlugIn_Setup, value, ""));
                PayPlugIn_Setup = value;
            }
            if (obj["PreventComgetdata"] != null && !string.IsNullOrWhiteSpace(obj["PreventComgetdata"].ToString()))
            {
                // This setting is only saved as a row; the static PreventComgetdata field is not
                // assigned here.
                var value = obj["PreventComgetdata"].ToString();
                parameters.Add(new t_bi_parameter(0, 0, Constants.PreventComgetdata, value, ""));
            }
            if (obj["payPlugin_signature"] != null && !string.IsNullOrWhiteSpace(obj["payPlugin_signature"].ToString()))
            {
                payPlugin_signature = JsonConvert.DeserializeObject<List<string>>(obj["payPlugin_signature"].ToString()).ToList();
            }
            else
            {
                payPlugin_signature.Clear();
            }
            if (obj["UseHookExByReg"] != null && !string.IsNullOrWhiteSpace(obj["UseHookExByReg"].ToString()))
            {
                var value = obj["UseHookExByReg"].ToString();
                parameters.Add(new t_bi_parameter(0, 0, Constants.UseHookExByReg, value, ""));
                UseHookExByRegFlag = value;
            }
            if (obj["StopWXPayRegFlag"] != null && !string.IsNullOrWhiteSpace(obj["StopWXPayRegFlag"].ToString()))
            {
                var value = obj["StopWXPayRegFlag"].ToString();
                parameters.Add(new t_bi_parameter(0, 0, Constants.StopWXPayRegFlag, value, ""));
                StopWXPayRegFlag = value;
            }
            // One batch update, skipped when no scalar setting arrived.
            if (parameters.Count() > 0)
            {
                paramBusiness.UpdateParameter(parameters);
            }
        }

        /// <summary>
        /// 获取当期时间
        /// </summary>
        /// <returns></returns>
        public static DateTime GetNow()
        {
            // Formatting and re-parsing drops fractional seconds: 12:30:45.678 becomes 12:30:45.
            // The parsed value has Kind Unspecified rather than Local.
            return DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>
        /// 获取精确到毫秒时间
        /// </summary>
        /// <returns></returns>
        public static DateTime GetNowMilliSecond()
        {
            // Keeps milliseconds and drops the remaining sub-millisecond ticks, again with Kind
            // Unspecified.
            return DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
        }
        /// <summary>
        /// 获取当前短日期时间
        /// </summary>
        /// <returns></returns>
        public static DateTime GetToday()
        {
            // Midnight of the current day, with Kind Unspecified.
            return DateTime.Parse(DateTime.Today.ToString("yyyy-MM-dd"));
        }
        /// <summary>
        /// 获取16位主键
        /// </summary>
        /// <returns></returns>
        public static string GetPrimaryID()
        {
            // Machine number, ten time digits and five random characters. With the default machine
            // number "01" that is 2 + 10 + 5 = 17 characters.
            return GetMachNo() + DateTime.Now.ToString("yyMMddHHmm") + GetRandomString(5);
        }
        public static versioninfo CheckUpdate(string version)
        {
            // The version is recorded before the check, so AssemblyVersion is set even if
            // CheckVersion throws.
            SetAssemblyVersion(version);
            return ClientSynBusiness.CheckVersion(version);
        }
        public static void SetAssemblyVersion(string version)
        {
            AssemblyVersion = version;
        }

        /// <summary>
        /// 获取登陆用户编码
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
        /// 重设支付平台
        /// </summary>
        public static void ResetPaymentPlat()
        {
            // The flag stays 1 until changed elsewhere. While it is 1, SetPaymentPlat always
            // leaves CommonPayError.
            ResetPaymentPlatFlag = 1;
            CommBusiness.PaymentPlat = EnumPaymentPlatForm.CommonPayError;
        }

        /// <summary>
        /// 设置支付平台
        /// </summary>
        public static void SetPaymentPlat()
        {
            // Either condition returns before systemParam is touched. Past this point
            // systemParam.StoreInfo must be set, or a NullReferenceException follows.
            if (CommBusiness.ResetPaymentPlatFlag == 1 || ParameterManager.GetStopWXPayByRegFlag() == "1") //复位或者银联被禁用通道自动返回
            {
                CommBusiness.PaymentPlat = EnumPaymentPlatForm.CommonPayError;
                return;
            }
            // paytype 1 to 4 select a channel; any other value, including 0, gives CommonPayError.
            switch (systemParam.StoreInfo.paytype)
            {
                case 1://使用乐刷支付
                    CommBusiness.PaymentPlat = EnumPaymentPlatForm.LepoPayComm;
                    break;
                case 2:
                    CommBusiness.PaymentPlat = EnumPaymentPlatForm.LepoPayHQ;
                    break;
                case 3:
                    CommBusiness.PaymentPlat = EnumPaymentPlatForm.LepoPayHQQ;
                    break;
                case 4:
                    CommBusiness.PaymentPlat = EnumPaymentPlatForm.LepoPayAliPayBestpay;
                    break;
                default:
                    CommBusiness.PaymentPlat = EnumPaymentPlatForm.CommonPayError;
                    break;
            }
        }
        /// <summary>
        /// 获取当前本地程序版本
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentVersion()
        {
            // Re-read from appSettings on every call and stored into CurrentVersion; "" when the
            // key is missing.
            CommBusiness.CurrentVersion = GetConfigValue(Models.Constants.Constants.CurrentVersion);//当前版本号

            return CommBusiness.CurrentVersion;
        }
        /// <summary>
        /// 获取文件版本号
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>

        public static string GetConfigValue(string key)
        {
            // A missing key returns "" instead of null.
            if (ConfigurationManager.AppSettings[key] != null)
            {
                return ConfigurationManager.AppSettings[key];
            }
            return "";
        }
        /// <summary>
        /// 更新配置文件对应值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void AccountSetConfig(string key, string value)
        {
            // Existence is checked on the cached ConfigurationManager view, then the value is
            // written into the opened exe configuration.
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            if (ConfigurationManager.AppSettings[key] == null)
                config.AppSettings.Settings.Add(key, value);
            else
                config.AppSettings.Settings[key].Value = value;

            // Modified mode writes only changed entries. RefreshSection makes the next AppSettings
            // read load the saved value instead of the cached one.
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>
        /// 获取1到9的随机数，每次重启程序则1到9循环
        /// </summary>
        /// <returns></returns>
        public static int GetRandomNumber()
        {
            // Yields 1, 2, …, 9, 1, …: at 9 the counter wraps to 0 before incrementing.
            if (randomNumberCounter == 9)
            {
                randomNumberCounter = 0;
            }
            randomNumberCounter++;
            return randomNumberCounter;
        }

        /// <summary>
        /// 获取字符型主键
        /// </summary>
        /// <returns></returns>
        public static string GetVarcharPrimaryID()
        {
            // Same format as GetPrimaryID: machine number, yyMMddHHmm and five random characters.
            return GetMachNo() + DateTime.Now.ToString("yyMMddHHmm") + GetRandomString(5);
        }

        /// <summary>
        /// 会员卡卡号，后四位展示
        /// </summary>
        /// <param name="Input"></param>
        /// <returns></returns>
        public static string GetFormatString(string Input)
        {
            string ReturnStr = "";
            string TempStr = "";
            string TempStr2 = "";
            if (String.IsNullOrWhiteSpace(Input))
            {
                return "";
            }
            // Keeps the front and masks the tail. "12345678" gives "1234****", "abcd" gives
            // "a***", "abc" gives "a**", and any single character gives "*".
            if (Input.Length > 4)
            {
                TempStr = Input.Substring(0, Input.Length - 4);
                TempStr2 = new String('*', 4);
            }
            else
            {
                TempStr = Input.Substring(0, 1);
                TempStr2 = new String('*', Input.Length - 1);
            }
            if (Input.Length == 1)
            {
                ReturnStr = "*";
            }
            else
            {
                ReturnStr = TempStr + TempStr2;
            }
            return ReturnStr;
        }
        /// <summary>
        /// 会员卡卡号，前四位后四位展示
        /// </summary>
        /// <param name="Input"></param>
        /// <returns></returns>
        public static string GetMiddleFormatString(string Input)
        {
            string ReturnStr = "";
            string TempStr = "";
            string TempStr2 = "";
            string TempStr3 = "";
            if (String.IsNullOrWhiteSpace(Input))
            {
                return "";
            }
            // Longer than 8: the first length−8 characters, four stars, then the last four.
            // "1234567890123" gives "12345****0123". From 5 to 8 characters only the last four
            // show: "123456" gives "**3456".
            if (Input.Length > 4)
            {
                TempStr = Input.Substring(Input.Length - 4, 4);
                if (Input.Length > 8)
                {
                    TempStr2 = new String('*', 4);
                    TempStr3 = Input.Substring(0, Input.Length - 8);
                }
                else
                {
                    TempStr2 = new String('*', Input.Length - 4);
                }
            }
            else
            {
                // Four or fewer characters keep only the first: "abc" gives "a**". A single
                // character is fully masked below.
                TempStr3 = Input.Substring(0, 1);
                TempStr2 = new String('*', Input.Length - 1);
            }
            if (Input.Length == 1)
            {
                ReturnStr = "*";
            }
            else
            {
                ReturnStr = TempStr3 + TempStr2 + TempStr;
            }
            return ReturnStr;
        }

        /// <summary>
        /// 生成账单单号
        /// </summary>
        /// <returns></returns>
        public static string GenBillNo()
        {
            // SaleBillNoCase "1" selects cycling-digit numbers; any other value selects the saved
            // counter.
            if (mSystemParam.SaleBillNoCase == "1")
            {
                return CreateBillNo_Type1();
            }
            else
            {
                return CreateBillNo_Type0();
            }
        }
        private static string CreateBillNo_Type0()
        {
            ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();

            // Continues from the saved counter. A pending day rollover, consumed here, restarts it
            // at 0.
            var counter = ParameterManager.GetBillNoCounter();
            if (CommBusiness.bHasAcrossDay)
            {
                CommBusiness.bHasAcrossDay = false;
                counter = 0;
            }
            int RepeatCount = 0;
            string result = "";
            // The counter is incremented before first use, so a saved 41 makes the first candidate
            // end in "0042". PadLeft never truncates, so past 9999 the suffix grows to five
            // digits.
            do
            {
                counter++;
                RepeatCount++;
                result = systemParam.StoreInfo.code + GetMachNo() + DateTime.Now.ToString("MMddHHmm") + counter.ToString().PadLeft(4, '0');
            } while (saleMasterBusiness.CheckDuplicateBillNo(result) && RepeatCount <= 100);

            // The loop also ends when a 101st attempt is made. RepeatCount is then 101, so "" is
            // returned, CurrentBillNo is cleared and the counter is not saved.
            if (RepeatCount > 100)
            {
                CurrentBillNo = "";
                Log4NetService.NotesToFile("订单编号生成后一直重复啊");
                return "";
            }

            //保存账单号
            CurrentBillNo = result;
            //把最近的账单号保存到数据库
            ParameterManager.paramBusiness.UpdateParameter(new t_bi_parameter(SID, SPID, Constants.BillNoCounter, counter.ToString(), Constants.SYS_PARAMETER));
            return result;
        }

        private static string CreateBillNo_Type1()
        {
            ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();
            // counter here only counts attempts. The suffix is one digit from GetRandomNumber, so
            // within one minute a store and machine have at most 9 distinct numbers. Once those
            // are used, the loop runs to its limit and "" is returned.
            var counter = 0;
            string result = "";
            do
            {
                counter++;
                result = systemParam.StoreInfo.code + GetMachNo() + DateTime.Now.ToString("MMddHHmm") + GetRandomNumber().ToString();
            } while (saleMasterBusiness.CheckDuplicateBillNo(result) && counter <= 100);
            if (counter > 100)
            {
                Log4NetService.NotesToFile("订单编号生成后一直重复啊");
                return "";
            }

            // This path never sets CurrentBillNo or saves a counter. Each call still advances the
            // shared 1–9 cycle.
            return result;
        }
        //获取账单单号
        public static string GetCurrentBillNo()
        {
            // Type 1 builds a new number on every call. Type 0 reuses CurrentBillNo until
            // something clears it, and generates only while it is blank.
            if (mSystemParam.SaleBillNoCase == "1")
            {
                return CreateBillNo_Type1();
            }
            else
            {
                if (string.IsNullOrWhiteSpace(CurrentBillNo))
                {
                    CurrentBillNo = GenBillNo();
                }
                return CurrentBillNo;
            }
        }
        //获取当前精确到毫秒时间
        public static DateTime GetDateTimeNow()
        {
            return DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
        }
        public static string MachGetMallOrder;
        public static string GetMachGetMallOrderFlag()
        {
            // Re-queried on every call while blank, using paramBusiness's lookup with the SID
            // field as it stands.
            if (string.IsNullOrWhiteSpace(MachGetMallOrder))
            {
                var parametermodel = paramBusiness.GetParameter(SID, Constants.MACH_GET_MALL_ORDER, "");
                if (parametermodel != null)
                {
                    MachGetMallOrder = parametermodel.value;
                }
            }
            MachGetMallOrder = String.IsNullOrWhiteSpace(MachGetMallOrder) ? "" : MachGetMallOrder;
            return MachGetMallOrder;
        }

        public static void StartAutoElc()
        {
            // Each call creates a new DigitalScaleBusiness over the shared digitalScaleParam. No
            // instance is kept, so opening and closing use separate objects acting on the same
            // parameters.
            new DigitalScaleBusiness(digitalScaleParam).AutoInitElecDev();
        }
        public static void CloseElecDev()
        {
            if (digitalScaleParam != null)
            {
                new DigitalScaleBusiness(digitalScaleParam).AutocloseElecDev();
            }
        }

        public static bool IsDllElecMode(string sElecName)
        {
            Boolean bRet = false;
            List<string> list = new List<string>{ "YK_M60", "DH_A48", "GSPosYiDa", "GSPosYiDaPLUS", "GSPosYiDa_BX", "RWS_HNGMLNDH" ,
                "MonadePEDHDH","Orient_MF5","KSK_YOSHEIN","KSK_YOSHEIN_WY2","UDP_JY","UDP_HJ","DH_DP","UDP_JSSM" , "WYDH","UDP_NCR","WYDH_Z"};

            // Exact, case-sensitive match against the fixed list; null or any unknown name returns
            // false.
            if (list.IndexOf(sElecName) >= 0)
            {
                bRet = true;
            }
            else
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// 启动或结束第三方应用程序，供启动或关闭点餐使用
        /// </summary>
        /// <param name="openflag"></param>
        /// <param name="sCmdSendStr"></param>
        public static void StartOrEndMealOrderExe(bool openflag, string sCmdSendStr)
        {
            // The process name has no ".exe", as GetProcessesByName and ProcessName expect.
            var sExeName = @"Quameno.Printer.Meal";
            if (openflag)
            {
                string sExeFileName = System.AppDomain.CurrentDomain.BaseDirectory + @"OrderMealSubSys\Quameno.Printer.Meal.exe";
                if (File.Exists(sExeFileName))
                {
                    try
                    {
                        // Started only when no process of that name is running, so repeated calls
                        // launch one copy. Lookup or start errors are swallowed.
                        if (System.Diagnostics.Process.GetProcessesByName(sExeName).Length == 0)
                        {
                            StartThirdExe(sExeFileName, "FormMealOrder", sCmdSendStr);
                        }
                    }
                    catch (Exception)
                    {
                        
                    }
                }
                else
                {
                    Log4NetService.NotesToFile(sExeFileName + "不存在");
                }
            }
            else
            {
                // Closing kills every process with that name.
                KillExe(sExeName);
            }
        }

        /// <summary>
        /// 启动第三方Exe
        /// </summary>
        /// <param name="sExeFileName">可执行程序路径及名称</param>
        /// <param name="sWinFormName">可执行程序打开的窗体</param>
        /// <param name="sCmdSendStr">传第三方程序的字符串</param>
        public static void StartThirdExe(string sExeFileName, string sWinFormName, string sCmdSendStr)
        {
            try
            {
                System.Diagnostics.Process iEFrms = new System.Diagnostics.Process();
                iEFrms.StartInfo.FileName = sExeFileName;
                // Arguments are passed only for the two meal-order form names, and only when
                // non-blank; other form names start the program without arguments. Failures are
                // swallowed.
                if (sWinFormName == "FormMealOrder" || sWinFormName == "FormMealOrderQueue")
                {
                    if (!string.IsNullOrWhiteSpace(sCmdSendStr))
                    {
                        iEFrms.StartInfo.Arguments = sCmdSendStr;
                    }
                }
                iEFrms.Start();
            }
            catch
            {

            }
        }

        /// <summary>
        /// 杀掉进程的守护线程
        /// </summary>
        /// <param name="exename"></param>
        public static void KillExe(string exename)
        {
            try
            {
                // Names are compared exactly. The try wraps the whole loop, so an exception from
                // one Kill stops the loop and later matches keep running.
                System.Diagnostics.Process[] Proc = System.Diagnostics.Process.GetProcesses();
                foreach (System.Diagnostics.Process PK in Proc)
                {
                    if (PK.ProcessName == exename )
                    {
                        PK.Kill();
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// 写TXT文件
        /// </summary>
        /// <param name="sFileName">文件名</param>
        /// <param name="sFileConcent">文件内容（包含换行符，但是没测试过还需要特殊处理</param>
        public static void MealOrderSaveFile(string sFileName, String sFileConcent)
        {
            // The path is based on the working directory, not the application base directory
            // StartOrEndMealOrderExe uses. The MealOrderIniFile folder must already exist, and
            // FileMode.Create overwrites an existing file with GBK bytes.
            string FileName = Environment.CurrentDirectory + @"\MealOrderIniFile\" + sFileName;
            try
            {
                Byte[] nDataWrite = System.Text.Encoding.GetEncoding("GBK").GetBytes(sFileConcent);
                System.IO.FileStream fs = new System.IO.FileStream(FileName, System.IO.FileMode.Create);
                fs.Write(nDataWrite, 0, nDataWrite.Length);
                fs.Close();
                fs.Dispose();
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("写点餐文件失败:" + ex.Message);
            }
        }
        /// <summary>
        /// 读TXT文件
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        public static List<String> MealOrderReadFile(string sFileName)
        {
            List<String> fList = new List<String>(); //文本文件内容，循环赋值给该字符串
            // Read with Encoding.Default, so text saved by MealOrderSaveFile in GBK reads back
            // unchanged only where the system default code page decodes GBK. A missing file gives
            // an empty list.
            string FileName = Environment.CurrentDirectory + @"\MealOrderIniFile\" + sFileName;//文件路径
            if (File.Exists(FileName))// 判断要打开的文件是否存在
            {
                try
                {
                    string strTemp;//临时字符串变量
                    using (StreamReader sr = new StreamReader(FileName, Encoding.Default))//定义StreamReader
                    {
                        while ((strTemp = sr.ReadLine()) != null)//循环读取文本文件，读到结尾结束
                        {
                            fList.Add(Convert.ToString(strTemp));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On a read error the lines already read are still returned, and the error is
                    // only logged.
                    Log4NetService.NotesToFile("读点餐文件失败：" + ex.Message);
                }
            }
            return fList;//返回一个list变量 
        }

        /// <summary>
        /// 拼音处理，原样返回传入的字典
        /// </summary>
        /// <param name="strText"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetChineseSpell(Dictionary<string, string> strText)
        {
            // Returns the same dictionary instance; no spelling conversion is done.
            return strText;
        }

        /// <summary>
        /// 当前精确到毫秒的日期时间
        /// </summary>
        /// <returns></returns>
        public static DateTime GetNowWithMillisecond()
        {
            // Same result as GetNowMilliSecond and GetDateTimeNow: milliseconds kept, Kind
            // Unspecified.
            return DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
        }
        /// <summary>
        /// 前台显示为解决银联支付停留在87.99而研创
        /// </summary>
        /// <param name="value">需处理的数值</param>
        /// <param name="decimals">保留的小数位数</param>
        /// <returns></returns>
        public static decimal Round(decimal value, int decimals)
        {
            // Negative values round half up toward positive infinity, not away from zero: −2.345
            // to 2 places gives floor(−234.5 + 0.5) / 100 = −2.34. Positive 2.345 rounds away from
            // zero to 2.35.
            if (value < decimal.Zero)
            {
                return Math.Floor(value * (decimal)Math.Pow(10, decimals) + 0.5m) / (decimal)Math.Pow(10, decimals);
            }
            else
            {
                return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
            }
        }
        /// <summary>
        /// 判断是否是超级管理员
        /// </summary>
        /// <returns></returns>
        public static bool IsSuperSA()
        {
            // Needs systemParam, SysUserModel and its code set, or it throws. The comparison is
            // exact and case-sensitive.
            if (systemParam.SysUserModel.code.Equals("superadmin"))
            {
                return true;
            }
            return false;

        }
        /// <summary>
        /// 生成五位随机数
        /// </summary>
        /// <returns></returns>
        public static int GenRandomID()
        {
            // Seeded from a GUID hash so rapid calls differ. The upper bound of Next is exclusive,
            // so results run from 10000 to 99998.
            return new Random(Guid.NewGuid().GetHashCode()).Next(10000, 99999);
        }

        /// <summary>
        /// 字符串是否是数值
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsNumeric(string str)
        {
            bool blnFlag = true;
            try
            {
                // Digits, optionally followed by a dot and more digits: "12" and "12.5" pass,
                // while "-1", ".5" and "1." fail. A null string makes Regex throw, which is caught
                // and gives false.
                blnFlag = Regex.IsMatch(str, @"^(\d+|\d+\.\d+)$");
            }
            catch
            {
                blnFlag = false;
            }
            return blnFlag;
        }
    }
}
