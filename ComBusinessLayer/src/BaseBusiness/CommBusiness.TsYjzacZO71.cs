/*
 * Keeps process-wide till state in static fields and offers helpers that read or fill it. Most
 * getters query the t_bi_parameter table on first use, cache the value in a static field and
 * return the cache afterwards. GetSID and GetSPID set the SID and SPID fields, which GetMachNo,
 * GetParameter defaults and bill numbering then read directly, so those ids should be set first.
 * The machine identity is built from CPU, disk and network values and pinned in per-user registry
 * values, so it stays the same across some hardware changes. Bill numbers join store code, machine
 * number, time and a counter, and are retried until the sales table reports no duplicate.
 */
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Dapper;
using Microsoft.Win32;
using Models;
using Models.DBModels;
using Models.DeviceModels;
using Models.DtoModels;
using Models.DtoModels.Setting;
using Models.PayModels;
using Models.PrintModels;
using Models.SetModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.DbService;
using SeviceLayer.ServiceHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Media;

namespace ComBusinessLayer.BaseBusiness
{
	public static class CommBusiness
	{
		/// <summary>
		/// Cached machine number, filled by GetMachNo and reused while it is non-blank.
		/// </summary>
		public static string MachNo = null;

		/// <summary>
		/// Store id last computed by GetSID. Several lookups read this field directly, so they see
		/// 0 until GetSID has run.
		/// </summary>
		public static int SID;

		public static int SPID;

		public static bool bautolocalprint = false;

		public static bool bprintfp = false;

		/// <summary>
		/// Shared instance used for several parameter reads and for the batch write in
		/// SetRegistByInfo.
		/// </summary>
		private static IParamBusiness paramBusiness = new ParamBusiness();

		public static string ReturnDishPrintFlag = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-(898532319)) ^ -898548519);

		public static bool AllReturnDishPrintFlag = false;

		public static bool PartReturnDishPrintFlag = false;

		public static ITakeOutBusiness takeOutOrderBusiness = new TakeOutBusiness();

		public static IScanCodeOrderBusiness scanCodeOrderBusiness = new ScanCodeOrderBusiness();

		public static bool bprnbusy = false;

		private static SystemParam _systemParam = null;

		private static string _stoken;

		private static string _currentVersion;

		private static string _builtinVersion;

		private static List<t_bi_button_sortDto> _buttonSortList;

		public static string LAST_LOGIN_USERPWD;

		public static double GlobaldpiX;

		public static double GlobaldpiY;

		public static string m_CurrentBillNo;

		public static string MachGetMallOrder;

		public static ObservableCollection<ResevreModelDto> resevreList;

		private static CashRegisterParamDto _cashRegisterParam = new CashRegisterParamDto();

		private static TableParamDto _tableParam = new TableParamDto();

		public static OrderDishesParamDto m_orderDishesParam = new OrderDishesParamDto();

		public static AIPosParamDto m_aiPosParam = new AIPosParamDto();

		public static SyetemParamDto m_mSystemParam = new SyetemParamDto();

		private static DigitalScaleParamDto _digitalScaleParam = new DigitalScaleParamDto();

		public static t_bi_displaycashboxDto m_displayCashboxParam = new t_bi_displaycashboxDto();

		public static VoiceCallParamDto m_voiceCallParamDto = new VoiceCallParamDto();

		public static readonly Mutex upLoadTableTmpDataMutex = new Mutex();

		public static bool UploadTakeOutOrder = false;

		/// <summary>
		/// These properties are plain get/set wrappers and build nothing themselves. systemParam
		/// starts null, so callers must assign it before calling methods that dereference it, such
		/// as SetPaymentPlat, GenBillNo or IsSuperSA.
		/// </summary>
		public static SystemParam systemParam
		{
			get
			{
				return CommBusiness._systemParam;
			}
			set
			{
				CommBusiness._systemParam = value;
			}
		}

		public static CashRegisterParamDto cashRegisterParam
		{
			get
			{
				return CommBusiness._cashRegisterParam;
			}
			set
			{
				CommBusiness._cashRegisterParam = value;
			}
		}

		public static TableParamDto tableParam
		{
			get
			{
				return CommBusiness._tableParam;
			}
			set
			{
				CommBusiness._tableParam = value;
			}
		}

		public static OrderDishesParamDto orderDishesParam
		{
			get
			{
				return CommBusiness.m_orderDishesParam;
			}
			set
			{
				CommBusiness.m_orderDishesParam = value;
			}
		}

		public static AIPosParamDto aiPosParam
		{
			get
			{
				return CommBusiness.m_aiPosParam;
			}
			set
			{
				CommBusiness.m_aiPosParam = value;
			}
		}

		public static SyetemParamDto mSystemParam
		{
			get
			{
				return CommBusiness.m_mSystemParam;
			}
			set
			{
				CommBusiness.m_mSystemParam = value;
			}
		}

		public static DigitalScaleParamDto digitalScaleParam
		{
			get
			{
				return CommBusiness._digitalScaleParam;
			}
			set
			{
				CommBusiness._digitalScaleParam = value;
			}
		}

		public static t_bi_displaycashboxDto displayCashboxParam
		{
			get
			{
				return CommBusiness.m_displayCashboxParam;
			}
			set
			{
				CommBusiness.m_displayCashboxParam = value;
			}
		}

		public static VoiceCallParamDto voiceCallParamDto
		{
			get
			{
				return CommBusiness.m_voiceCallParamDto;
			}
			set
			{
				CommBusiness.m_voiceCallParamDto = value;
			}
		}

		public static string stoken
		{
			get
			{
				return CommBusiness._stoken;
			}
			set
			{
				CommBusiness._stoken = value;
			}
		}

		public static string CurrentVersion
		{
			get
			{
				return CommBusiness._currentVersion;
			}
			set
			{
				CommBusiness._currentVersion = value;
			}
		}

		public static string BuiltinVersion
		{
			get
			{
				return CommBusiness._builtinVersion;
			}
			set
			{
				CommBusiness._builtinVersion = value;
			}
		}

		public static string CurrentBillNo
		{
			get
			{
				return CommBusiness.m_CurrentBillNo;
			}
			set
			{
				CommBusiness.m_CurrentBillNo = value;
			}
		}

		public static List<t_bi_button_sortDto> ButtonSortList
		{
			get
			{
				return CommBusiness._buttonSortList;
			}
			set
			{
				CommBusiness._buttonSortList = value;
			}
		}

		/// <summary>
		/// Set to false by GetHardDiskIDMulti when the disk id matches neither stored registry
		/// value. That method resets it to true at the start of every call.
		/// </summary>
		public static bool bCanLogin = true;

		public static bool IsTestVersion = false;

		public static string LastRequestTime = null;

		public static string LastLoginParentStoreId = null;

		public static string LastLoginAccount = null;

		public static string LastLoginInputCode = null;

		public static string LastLoginPhone = null;

		public static bool LASTLOGINPhoneIsChecked = true;

		public static bool LASTLOGINMerchantIsChecked = false;

		public static string LastLoginStoreId = null;

		/// <summary>
		/// Hardware-id caches where null means not computed yet. After a failed computation
		/// GetHWUniqueIDNew caches an empty string, so it does not retry.
		/// </summary>
		public static string HWUniqueIDOrg = null;

		public static string HWUniqueIDNew = null;

		public static string HWUniqueID = null;

		/// <summary>
		/// -1 marks the disk count as unread. GetHardDiskCount asks the registry again on each call
		/// while the count stays -1.
		/// </summary>
		public static int DiskCount = -1;

		public static int InputDutyAmountFlag = 0;

		public static string LastLoginCode = null;

		public static string LastLoginMobile = null;

		public static string LastLoginMobilePwd = null;

		public static string PrinterName = "";

		public static decimal CommAccuWeight = default(decimal);

		public static bool GlobalWeightSuccess = false;

		public static decimal GlobalCurrWeight = default(decimal);

		public static decimal GlobalLastStableWeight = default(decimal);

		public static decimal GlobalCurrStableWeight = default(decimal);

		public static ElectronicParam sysElecParam = null;

		public static PrinterParam sysPrnParam = null;

		public static ElecPrnParam sysElecPrnParam = null;

		public static CashBoxParam sysCashBoxScreenParam = null;

		public static List<t_shortcutkeyDto> CommshortCutList = new List<t_shortcutkeyDto>();

		public static bool GlobalTestGetMoney = false;

		public static string sCurrDefaultPrinter = "";

		public static bool bHasAcrossDay = false;

		public static string OptimizeHWUniqueID = null;

		public static string RequestSynDataTime = null;

		public static List<string> payPlugins = new List<string>();

		public static List<string> payPlugin_taskkills = new List<string>();

		public static List<string> payPlugin_signature = new List<string>();

		public static string PayPlugIn_Setup = null;

		public static string PreventComgetdata = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(392978817 ^ 393008711);

		public static string UseHookExByRegFlag = null;

		/// <summary>
		/// Chosen by SetPaymentPlat from the store's paytype. While ResetPaymentPlatFlag is 1, it
		/// stays unknown.
		/// </summary>
		public static EnumPaymentPlatForm PaymentPlat = EnumPaymentPlatForm.UnknowPaymentPlat;

		public static int ResetPaymentPlatFlag = 0;

		/// <summary>
		/// Rotates through 1..9 in GetRandomNumber for the short bill-number scheme.
		/// </summary>
		private static int _countSeq = 0;

		public static string MealOrderLoginCode = "";

		public static string StopWXPayRegFlag = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-159316013 << 5 ^ -803189364);

		/// <summary>
		/// Null until the first GetExternalIPAddress call. After that call it holds the stored,
		/// fetched or empty value and is not looked up again.
		/// </summary>
		public static string ExternalIPAddress = null;

		public static string HWIPAddress = null;

		public static bool WhechatPayCheckSignSuccess = true;

		public static string AssemblyVersion = "";

		public static string IsMiniVerion = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-(-1842769637)) ^ 1842766545);

		/// <summary>
		/// Prefers the logged-in store's id. Before login, with no systemParam or StoreInfo, it
		/// falls back to the last-login store id saved in the global parameter row. The result is
		/// also written to SID. A blank stored value gives 0, and a non-numeric one makes
		/// Convert.ToInt32 throw.
		/// </summary>
		public static int GetSID()
		{
			if (CommBusiness.systemParam == null || CommBusiness.systemParam.StoreInfo == null)
			{
				string lastLoginAccountID = CommBusiness.GetLastLoginAccountID();
				if (!string.IsNullOrWhiteSpace(lastLoginAccountID))
				{
					CommBusiness.SID = Convert.ToInt32(lastLoginAccountID);
				}
				else
				{
					CommBusiness.SID = 0;
				}
			}
			else
			{
				CommBusiness.SID = ((BaseModel)CommBusiness.systemParam.StoreInfo).id;
			}
			return CommBusiness.SID;
		}

		/// <summary>
		/// Follows the same pattern as GetSID, but for the parent store: StoreInfo.spid after
		/// login, otherwise the cached last-login parent id. SPID is updated as a side effect.
		/// </summary>
		public static int GetSPID()
		{
			if (CommBusiness.systemParam == null || CommBusiness.systemParam.StoreInfo == null)
			{
				string lastLoginSPID = CommBusiness.GetLastLoginSPID();
				if (!string.IsNullOrWhiteSpace(lastLoginSPID))
				{
					CommBusiness.SPID = Convert.ToInt32(lastLoginSPID);
				}
				else
				{
					CommBusiness.SPID = 0;
				}
			}
			else
			{
				CommBusiness.SPID = CommBusiness.systemParam.StoreInfo.spid;
			}
			return CommBusiness.SPID;
		}

		/// <summary>
		/// When no user model is loaded, it returns a fallback string rather than null.
		/// </summary>
		public static string GetLoginUserId()
		{
			if (CommBusiness.systemParam == null || CommBusiness.systemParam.SysUserModel == null)
			{
				return x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(567159784 ^ 567158748);
			}
			return CommBusiness.systemParam.SysUserModel.userid;
		}

		/// <summary>
		/// The value is read once from the global (sid 0) row. GetParameter never returns null, so
		/// a missing row caches the empty default and later calls skip the database.
		/// </summary>
		public static string GetLastLoginSPID()
		{
			if (CommBusiness.LastLoginParentStoreId == null)
			{
				t_bi_parameter parameter = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_PARENT_STORE_ID, "", "");
				if (parameter != null)
				{
					CommBusiness.LastLoginParentStoreId = parameter.value;
				}
			}
			return CommBusiness.LastLoginParentStoreId;
		}

		/// <summary>
		/// Recomputes SPID and SID, reads the value through paramBusiness and maps null or
		/// whitespace to an empty string.
		/// </summary>
		public static string GetParameterValue(string ParamCode, string DefaultValue = "")
		{
			string value = CommBusiness.paramBusiness.GetParameter(CommBusiness.GetSPID(), CommBusiness.GetSID(), ParamCode, DefaultValue).value;
			if (string.IsNullOrWhiteSpace(value) || string.IsNullOrEmpty(value))
			{
				value = "";
			}
			return value;
		}

		/// <summary>
		/// Unlike the other last-login getters, this one has no cache test: every call queries the
		/// table and overwrites LastLoginStoreId.
		/// </summary>
		public static string GetLastLoginAccountID()
		{
			t_bi_parameter parameter = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_STORE_ID, "", "");
			if (parameter != null)
			{
				CommBusiness.LastLoginStoreId = parameter.value;
			}
			return CommBusiness.LastLoginStoreId;
		}

		/// <summary>
		/// Read once under the current SID field and cached for the process. A blank or missing
		/// value becomes an empty string so that GetHWUniqueID can compare it directly.
		/// </summary>
		public static string GetOptimizeHWUniqueIDValue()
		{
			if (CommBusiness.OptimizeHWUniqueID == null)
			{
				t_bi_parameter parameter = CommBusiness.GetParameter(CommBusiness.SID, Constants.OptimizeHWUniqueID, "", "");
				if (parameter != null)
				{
					CommBusiness.OptimizeHWUniqueID = parameter.value;
				}
			}
			CommBusiness.OptimizeHWUniqueID = (string.IsNullOrWhiteSpace(CommBusiness.OptimizeHWUniqueID) ? "" : CommBusiness.OptimizeHWUniqueID);
			return CommBusiness.OptimizeHWUniqueID;
		}

		/// <summary>
		/// The lookup uses the SID field as it stands, so GetSID should run first. A blank result
		/// is replaced by a fallback string and cached, so GetPrimaryID and bill numbers always get
		/// a non-blank machine part.
		/// </summary>
		public static string GetMachNo()
		{
			if (string.IsNullOrWhiteSpace(CommBusiness.MachNo))
			{
				t_bi_parameter parameter = CommBusiness.GetParameter(CommBusiness.SID, Constants.MACH_NO, "", "");
				if (parameter != null)
				{
					CommBusiness.MachNo = parameter.value;
				}
			}
			CommBusiness.MachNo = (string.IsNullOrWhiteSpace(CommBusiness.MachNo) ? x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(905364695 << 1 ^ 1810703758) : CommBusiness.MachNo);
			return CommBusiness.MachNo;
		}

		/// <summary>
		/// Counts milliseconds from 1970-01-01 in local time. The epoch is converted to local time
		/// and subtracted from DateTime.Now, and the difference in ticks (100 ns each) is divided
		/// by 10,000. Example: a 1.5 s difference is 15,000,000 ticks, which gives "1500".
		/// </summary>
		public static string GetTimeStamp()
		{
			DateTime d = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
			long ticks = (DateTime.Now.Ticks - d.Ticks) / 10000L;
			return ticks.ToString();
		}

		/// <summary>
		/// Seeds System.Random from four cryptographic random bytes, so calls made close together
		/// get different seeds. It then appends length characters picked from a fixed alphabet
		/// string. With length 0 or less the loop never runs and the result is null, not an empty
		/// string.
		/// </summary>
		public static string GetRandomString(int length)
		{
			byte[] array = new byte[4];
			new RNGCryptoServiceProvider().GetBytes(array);
			Random random = new Random(BitConverter.ToInt32(array, 0));
			string text = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1622033943 ^ 1622075965);
			string text2 = null;
			for (int i = 0; i < length; i++)
			{
				text2 += text.Substring(random.Next(0, text.Length), 1);
			}
			return text2;
		}

		/// <summary>
		/// Cached after the first read. A missing row caches the empty default from GetParameter.
		/// </summary>
		public static string GetLastLoginAccount()
		{
			if (CommBusiness.LastLoginAccount == null)
			{
				t_bi_parameter parameter = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_ACCOUNT, "", "");
				if (parameter != null)
				{
					CommBusiness.LastLoginAccount = parameter.value;
				}
			}
			return CommBusiness.LastLoginAccount;
		}

		/// <summary>
		/// Uses the same read-once cache as GetLastLoginAccount, stored in LastLoginInputCode.
		/// </summary>
		public static string GetLastLoginInputCode()
		{
			if (CommBusiness.LastLoginInputCode == null)
			{
				t_bi_parameter parameter = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_INPUTCODE, "", "");
				if (parameter != null)
				{
					CommBusiness.LastLoginInputCode = parameter.value;
				}
			}
			return CommBusiness.LastLoginInputCode;
		}

		/// <summary>
		/// Uses the same read-once cache, stored in LastLoginPhone.
		/// </summary>
		public static string GetLastLoginLastPhone()
		{
			if (CommBusiness.LastLoginPhone == null)
			{
				t_bi_parameter parameter = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_SHORT, "", "");
				if (parameter != null)
				{
					CommBusiness.LastLoginPhone = parameter.value;
				}
			}
			return CommBusiness.LastLoginPhone;
		}

		/// <summary>
		/// Re-read on every call. A missing or blank value leaves the static field as it is (false
		/// at start), and text that bool.Parse cannot read throws FormatException.
		/// </summary>
		public static bool GetLOGINMerchantIsChecked()
		{
			t_bi_parameter parameter = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_MerchantIsChecked, "", "");
			if (parameter != null && !string.IsNullOrWhiteSpace(parameter.value))
			{
				CommBusiness.LASTLOGINMerchantIsChecked = bool.Parse(parameter.value);
			}
			return CommBusiness.LASTLOGINMerchantIsChecked;
		}

		/// <summary>
		/// Works like GetLOGINMerchantIsChecked, but the static default is true.
		/// </summary>
		public static bool GetLASTLOGINPhoneIsChecked()
		{
			t_bi_parameter parameter = CommBusiness.GetParameter(0, Constants.LAST_LOGIN_PhoneIsChecked, "", "");
			if (parameter != null && !string.IsNullOrWhiteSpace(parameter.value))
			{
				CommBusiness.LASTLOGINPhoneIsChecked = bool.Parse(parameter.value);
			}
			return CommBusiness.LASTLOGINPhoneIsChecked;
		}

		/// <summary>
		/// Looks up one row by store id and code, and also by type when type is non-blank. It never
		/// returns null: when nothing matches, it builds a new t_bi_parameter from the current SID,
		/// SPID, code and defaultvalue, which this method does not save. Callers' null checks
		/// therefore always pass, and they receive the default.
		/// </summary>
		public static t_bi_parameter GetParameter(int sid, string code, string type = "", string defaultvalue = "")
		{
			t_bi_parameter tModel;
			if (string.IsNullOrWhiteSpace(type))
			{
				tModel = DbHelper.DbContext.From<t_bi_parameter>().Where((t_bi_parameter t) => t.sid == sid && t.code == code, true)?.Single(null);
			}
			else
			{
				tModel = DbHelper.DbContext.From<t_bi_parameter>().Where((t_bi_parameter t) => t.sid == sid && t.code == code && t.type == type, true)?.Single(null);
			}
			if (tModel == null)
			{
				tModel = new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID, code, defaultvalue, "");
			}
			return tModel;
		}

		/// <summary>
		/// When more than one disk is reported, the hash of the CPU id and disk serials from
		/// DelphiCallDll is checked against the registry by GetHardDiskIDMulti. Otherwise the hash
		/// itself is the id. The result is cached in HWUniqueIDNew, and a blank hardware value or
		/// an exception caches an empty string.
		/// </summary>
		public static string GetHWUniqueIDNew()
		{
			if (CommBusiness.GetHardDiskCount() > 1)
			{
				if (CommBusiness.HWUniqueIDNew == null)
				{
					try
					{
						// PtrToStringAnsi copies the native ANSI string. Both parts must be
						// non-blank, or no id is formed.
						string text = Marshal.PtrToStringAnsi(DelphiCallDll.GetCPUID());
						Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-476271991 ^ -476314055) + text);
						string text2 = Marshal.PtrToStringAnsi(DelphiCallDll.GetDiskSerialsNo());
						Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1523848731 ^ 1523890941) + text2);
						if (!string.IsNullOrWhiteSpace(text) && !string.IsNullOrWhiteSpace(text2))
						{
							CommBusiness.HWUniqueIDNew = CommBusiness.GetHardDiskIDMulti(EncryptionUtils.Md5(text + text2));
						}
					}
					catch (Exception ex)
					{
						Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(~-434101661 ^ 434073730) + ex.ToString());
					}
					if (CommBusiness.HWUniqueIDNew == null)
					{
						CommBusiness.HWUniqueIDNew = "";
					}
				}
			}
			else if (CommBusiness.HWUniqueIDNew == null)
			{
				try
				{
					string text3 = Marshal.PtrToStringAnsi(DelphiCallDll.GetCPUID());
					Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1900162940 >> 6 ^ 29730177) + text3);
					string text4 = Marshal.PtrToStringAnsi(DelphiCallDll.GetDiskSerialsNo());
					Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(2028349039 ^ 2028374815) + text4);
					if (!string.IsNullOrWhiteSpace(text3) && !string.IsNullOrWhiteSpace(text4))
					{
						CommBusiness.HWUniqueIDNew = EncryptionUtils.Md5(text3 + text4);
					}
				}
				catch (Exception ex2)
				{
					Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(392978817 ^ 393006239) + ex2.ToString());
				}
				if (CommBusiness.HWUniqueIDNew == null)
				{
					CommBusiness.HWUniqueIDNew = "";
				}
			}
			return CommBusiness.HWUniqueIDNew;
		}

		/// <summary>
		/// Keeps two per-user registry values: the first holds the id seen first, the second holds
		/// one later replacement. Trace: first is A, second is absent and B is read, so B is
		/// written as second and returned. A later run that reads B matches the second and returns
		/// B. A third id C matches neither, so bCanLogin becomes false and an empty string is
		/// returned. With nothing stored, the read id is written as first and returned.
		/// </summary>
		public static string GetHardDiskIDMulti(string sReadDiskID)
		{
			string text = "";
			string text2 = "";
			string text3 = "";
			string x = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-577122589 ^ 501027520 ^ -1069256315);
			string text4 = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1202524345 ^ -1202568531);
			bool flag = false;
			CommBusiness.bCanLogin = true;
			RegistryHelper registryHelper = new RegistryHelper();
			try
			{
				if (registryHelper.IsRegeditKeyExist(Registry.CurrentUser, x, text4))
				{
					text2 = registryHelper.GetRegistryData(Registry.CurrentUser, x, text4);
					// The second value is consulted only when the read id differs from the first
					// one. A match goes straight to the final comparison.
					if (text2 != sReadDiskID)
					{
						string str = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(969346055 ^ 969384471);
						if (registryHelper.IsRegeditKeyExist(Registry.CurrentUser, x, str))
						{
							text3 = registryHelper.GetRegistryData(Registry.CurrentUser, x, str);
							if (text3 != sReadDiskID)
							{
								Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(973217364 ^ 973254754));
								CommBusiness.bCanLogin = false;
								return "";
							}
						}
						else
						{
							// No second value exists yet, so the new id is adopted as the
							// replacement.
							text3 = sReadDiskID;
							try
							{
								registryHelper.SetRegistryData(Registry.CurrentUser, x, str, text3);
							}
							catch (Exception ex)
							{
								Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(2061471571 >> 2 ^ 515329444) + ex.ToString());
							}
						}
					}
				}
			}
			catch (Exception ex2)
			{
				Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1652752863 ^ -1652797307) + ex2.ToString());
			}
			// A blank first value is replaced by the current id, whether it was missing or left
			// unread because the registry access threw.
			if (string.IsNullOrWhiteSpace(text2))
			{
				flag = true;
			}
			if (flag)
			{
				text2 = sReadDiskID;
				try
				{
					registryHelper.SetRegistryData(Registry.CurrentUser, x, text4, text2);
				}
				catch (Exception ex3)
				{
					Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1745813452 ^ -1745768730) + ex3.ToString());
				}
			}
			if (string.IsNullOrWhiteSpace(text3))
			{
				text3 = text2;
			}
			// In every matching case text3 equals sReadDiskID, so the method returns either its
			// input or an empty string.
			if (sReadDiskID == text2 || sReadDiskID == text3)
			{
				text = text3;
			}
			return text;
		}

		/// <summary>
		/// Reads the disk count once from a LocalMachine registry value, which must parse as an
		/// int. While that value is missing or unreadable the count stays -1, so the "&gt; 1" test
		/// in GetHWUniqueIDNew fails and the single-disk path is used.
		/// </summary>
		public static int GetHardDiskCount()
		{
			if (CommBusiness.DiskCount == -1)
			{
				string text = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-16308492 ^ -16283152);
				string text2 = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-476271991 ^ -476314153);
				string text3 = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-47420575 ^ -47419949);
				RegistryHelper registryHelper = new RegistryHelper();
				try
				{
					if (registryHelper.IsRegeditKeyExist(Registry.LocalMachine, text, text2))
					{
						text3 = registryHelper.GetRegistryData(Registry.LocalMachine, text, text2);
						Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(~-2121154970 ^ 2121199349) + text3);
						CommBusiness.DiskCount = Convert.ToInt32(text3);
					}
				}
				catch (Exception ex)
				{
					Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-653314973 ^ -653288477) + ex.ToString());
				}
			}
			return CommBusiness.DiskCount;
		}

		public static string GetMachineName()
		{
			return Environment.MachineName;
		}

		/// <summary>
		/// Builds the persisted machine id. The stored per-user id is reused unless it is blank. It
		/// is also replaced when the OptimizeHWUniqueID value differs from the one compared here
		/// and the CPU id stored beside it no longer matches. A replaced id comes from
		/// GetHWUniqueIDOrg and is written back, and the CPU value is rewritten whenever it was
		/// missing or the id changed. The result is cached for the process.
		/// </summary>
		public static string GetHWUniqueID()
		{
			if (CommBusiness.HWUniqueID == null)
			{
				string text = "";
				string text2 = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(1780310222 + 584395502) ^ -1930287590);
				string text3 = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(848234125 ^ 848275751);
				string text4 = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(969346055 ^ 969384901);
				string text5 = "";
				bool flag = false;
				bool flag2 = false;
				RegistryHelper registryHelper = new RegistryHelper();
				try
				{
					if (registryHelper.IsRegeditKeyExist(Registry.CurrentUser, text2, text3))
					{
						text = registryHelper.GetRegistryData(Registry.CurrentUser, text2, text3);
					}
				}
				catch (Exception ex)
				{
					Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1079536547 ^ -1079559283) + ex.ToString());
				}
				if (string.IsNullOrWhiteSpace(text))
				{
					flag = true;
				}
				else if (!(CommBusiness.GetOptimizeHWUniqueIDValue() == x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1002603074 ^ 1002603760)))
				{
					// These two registry reads sit outside any try, so a registry exception here
					// reaches the caller instead of being logged.
					if (registryHelper.IsRegeditKeyExist(Registry.CurrentUser, text2, text4))
					{
						text5 = registryHelper.GetRegistryData(Registry.CurrentUser, text2, text4);
					}
					if (string.IsNullOrWhiteSpace(text5))
					{
						// flag2 alone keeps the existing id and only records the current CPU id,
						// so that the next start has a value to compare.
						flag2 = true;
					}
					else if (!text5.Equals(HWUtil.GetCpuID()))
					{
						flag = true;
						Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-2066942053 >> 4 ^ -129204361));
					}
				}
				if (flag)
				{
					text = CommBusiness.GetHWUniqueIDOrg();
					try
					{
						registryHelper.SetRegistryData(Registry.CurrentUser, text2, text3, text);
					}
					catch (Exception ex2)
					{
						Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-(-53519968)) ^ 53483028) + ex2.ToString());
					}
				}
				if (flag | flag2)
				{
					try
					{
						registryHelper.SetRegistryData(Registry.CurrentUser, text2, text4, HWUtil.GetCpuID());
					}
					catch (Exception ex3)
					{
						Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(~-1324867747 ^ 1324830736) + ex3.ToString());
					}
				}
				CommBusiness.HWUniqueID = text;
			}
			return CommBusiness.HWUniqueID;
		}

		/// <summary>
		/// Joins the CPU id, disk id and MAC address and passes them through EncryptionUtils.Md5.
		/// The value is computed once per process, so hardware changes show up only after a
		/// restart.
		/// </summary>
		public static string GetHWUniqueIDOrg()
		{
			if (CommBusiness.HWUniqueIDOrg == null)
			{
				CommBusiness.HWUniqueIDOrg = EncryptionUtils.Md5(HWUtil.GetCpuID() + HWUtil.GetDiskID() + HWUtil.GetMacAddress());
			}
			return CommBusiness.HWUniqueIDOrg;
		}

		/// <summary>
		/// Wraps the Win32 InternetGetConnectedState call and discards its flags. Any exception
		/// from the native call yields false.
		/// </summary>
		public static bool LocalConnectionStatus()
		{
			int num = 0;
			try
			{
				return Win32APIHelper.InternetGetConnectedState(ref num, 0);
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Tries the in-memory cache first, then the stored parameter, then a live fetch.
		/// A blank stored value counts as missing, so the fetch runs then, and a failed fetch
		/// caches an empty string. With innerIPFlag set, a blank external
		/// address falls back to the machine's own IP.
		/// </summary>
		public static string GetExternalIPAddress(bool innerIPFlag)
		{
			if (CommBusiness.ExternalIPAddress == null)
			{
				t_bi_parameter parameter = CommBusiness.GetParameter(CommBusiness.SID, Constants.ExternalIPAddress, "", "");
				if (parameter != null)
				{
					CommBusiness.ExternalIPAddress = (string.IsNullOrWhiteSpace(parameter.value) ? null : parameter.value);
				}
			}
			if (CommBusiness.ExternalIPAddress == null)
			{
				string text = CommBusiness.RefreshExternalIPAddress();
				if (!string.IsNullOrWhiteSpace(text))
				{
					CommBusiness.ExternalIPAddress = text;
				}
				else
				{
					CommBusiness.ExternalIPAddress = "";
				}
			}
			if (innerIPFlag && string.IsNullOrWhiteSpace(CommBusiness.ExternalIPAddress))
			{
				return CommBusiness.GetIPAddress();
			}
			return CommBusiness.ExternalIPAddress;
		}

		/// <summary>
		/// Cached on the first call, so later network changes are not seen.
		/// </summary>
		public static string GetIPAddress()
		{
			if (CommBusiness.HWIPAddress == null)
			{
				CommBusiness.HWIPAddress = HWUtil.GetIPAddress();
			}
			return CommBusiness.HWIPAddress;
		}

		/// <summary>
		/// Fetches a page and extracts an address with GetIPFromHtml. On success it updates the
		/// cache and saves the value as a parameter, so the next start finds it without a fetch. On
		/// failure it returns an empty string and leaves the cache unchanged.
		/// </summary>
		public static string RefreshExternalIPAddress()
		{
			Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-466625212 ^ -466653790));
			string iPFromHtml = CommBusiness.GetIPFromHtml();
			if (!string.IsNullOrWhiteSpace(iPFromHtml))
			{
				CommBusiness.ExternalIPAddress = iPFromHtml;
				t_bi_parameter parameter = new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID, Constants.ExternalIPAddress, iPFromHtml, "");
				((IParamBusiness)new ParamBusiness()).UpdateParameter(parameter);
			}
			Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1666065449 ^ -1666094377) + iPFromHtml);
			return iPFromHtml;
		}

		public static string GetIPFromHtml()
		{
			return CommBusiness.GetIPFromHtml(CommBusiness.HttpGetPageHtml(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(984746972 ^ 984791752), x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-(1383493839)) ^ -1383514551)));
		}

		/// <summary>
		/// Returns the first regex match, or an empty string when there is none. pageHtml must not
		/// be null; HttpGetPageHtml meets this by returning string.Empty on failure.
		/// </summary>
		public static string GetIPFromHtml(string pageHtml)
		{
			string pattern = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1953199788 ^ 1543528099 ^ -678140299);
			string text = "";
			Match match = Regex.Match(pageHtml, pattern);
			if (match.Success)
			{
				text = match.Value;
				Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(~-1324867747 ^ 1324831474) + text);
			}
			return text;
		}

		/// <summary>
		/// When the typed lookup yields null, the previously held LastRequestTime is returned
		/// unchanged.
		/// </summary>
		public static string GetLastRequestTime()
		{
			t_bi_parameter parameterByType = CommBusiness.GetParameterByType(CommBusiness.SID, Constants.LAST_REQUEST_TIME, Constants.SYS_PARAMETER);
			if (parameterByType != null)
			{
				CommBusiness.LastRequestTime = parameterByType.value;
			}
			return CommBusiness.LastRequestTime;
		}

		/// <summary>
		/// Matches on type as well. Unlike GetParameter, it builds no default row.
		/// </summary>
		public static t_bi_parameter GetParameterByType(int sid, string code, string type)
		{
			return DbHelper.DbContext.From<t_bi_parameter>().Where((t_bi_parameter t) => t.sid == sid && t.code == code && t.type == type, true).Single(null);
		}

		/// <summary>
		/// Downloads the raw bytes and decodes them with the named encoding. An unknown encoding
		/// name, a network error or an HTTP error is swallowed and an empty string is returned, so
		/// callers cannot tell a failure from an empty page.
		/// </summary>
		public static string HttpGetPageHtml(string url, string encoding)
		{
			string result = string.Empty;
			try
			{
				using (WebClient webClient = new WebClient())
				{
					Encoding encoding2 = Encoding.GetEncoding(encoding);
					webClient.Headers.Add(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-513275672 << 5 ^ 755085168), x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-259470265 ^ -259490097));
					webClient.Credentials = CredentialCache.DefaultCredentials;
					byte[] data = webClient.DownloadData(url);
					result = encoding2.GetString(data);
				}
			}
			catch (Exception)
			{
			}
			return result;
		}

		/// <summary>
		/// Applies a settings object. A list key that is present replaces payPlugins,
		/// payPlugin_taskkills or payPlugin_signature, and a missing or blank list key clears that
		/// list. Scalar keys update the LeshuaBusiness URLs and plug-in flags only when present;
		/// absent ones keep their earlier values. Each present scalar is also queued as a global
		/// (sid 0, spid 0) parameter, and all of them are saved in one write at the end.
		/// </summary>
		public static void SetRegistByInfo(JObject obj)
		{
			if (obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-47420575 ^ -47392761)] != null && !string.IsNullOrWhiteSpace(obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1597920104 ^ -1597956098)].ToString()))
			{
				CommBusiness.payPlugins = JsonConvert.DeserializeObject<List<string>>(obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(326011159 ^ 325991025)].ToString()).ToList<string>();
				for (int i = 0; i < CommBusiness.payPlugins.Count; i++)
				{
					// An entry is cut at the first separator string when that string starts after
					// the first character. Example: a separator at index 6 keeps the first 6
					// characters, while index 0 or not found leaves the entry whole.
					int num = CommBusiness.payPlugins[i].IndexOf(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-(-53519968)) ^ 53482780));
					if (num > 0)
					{
						CommBusiness.payPlugins[i] = CommBusiness.payPlugins[i].Substring(0, num);
					}
				}
			}
			else
			{
				CommBusiness.payPlugins.Clear();
			}
			if (obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-620443955 ^ -620464827)] != null && !string.IsNullOrWhiteSpace(obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-582171091 << 2 ^ 1966320444)].ToString()))
			{
				CommBusiness.payPlugin_taskkills = JsonConvert.DeserializeObject<List<string>>(obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(806273048 ^ 806253456)].ToString()).ToList<string>();
			}
			else
			{
				CommBusiness.payPlugin_taskkills.Clear();
			}
			List<t_bi_parameter> list = new List<t_bi_parameter>();
			if (obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-476271991 ^ -476309191)] != null && !string.IsNullOrWhiteSpace(obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(~-434101661 ^ 434073132)].ToString()))
			{
				LeshuaBusiness.lepospayurl1 = obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1597920104 ^ -1597956312)].ToString();
				list.Add(new t_bi_parameter(0, 0, Constants.LePosPayURL1, LeshuaBusiness.lepospayurl1, ""));
			}
			if (obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1713779221 ^ -1713799641)] != null && !string.IsNullOrWhiteSpace(obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(967154950 + -297572910) ^ 669626644)].ToString()))
			{
				LeshuaBusiness.lepospayurl2 = obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1415393910 ^ 1415414202)].ToString();
				list.Add(new t_bi_parameter(0, 0, Constants.LePosPayURL2, LeshuaBusiness.lepospayurl2, ""));
			}
			if (obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(1284024984 - 1722898612) ^ -438836724)] != null && !string.IsNullOrWhiteSpace(obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(~-1324867747 ^ 1324831562)].ToString()))
			{
				LeshuaBusiness.lepospayurl3 = obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1921808175 ^ -2088780406 ^ 235701939)].ToString();
				list.Add(new t_bi_parameter(0, 0, Constants.LePosPayURL3, LeshuaBusiness.lepospayurl3, ""));
			}
			if (obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-(-53519968)) ^ 53482084)] != null && !string.IsNullOrWhiteSpace(obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1953199788 ^ 1543528099 ^ -678140941)].ToString()))
			{
				string text = obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1846634250 ^ 1846661902)].ToString();
				list.Add(new t_bi_parameter(0, 0, Constants.PayPlugIn_Setup, text, ""));
				CommBusiness.PayPlugIn_Setup = text;
			}
			// This value is saved as a parameter, but unlike its neighbours it does not update the
			// PreventComgetdata field.
			if (obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1327906005 << 1 ^ -1639133812)] != null && !string.IsNullOrWhiteSpace(obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1726544448 ^ 1726500454)].ToString()))
			{
				string text2 = obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1980249450 ^ -1980268880)].ToString();
				list.Add(new t_bi_parameter(0, 0, Constants.PreventComgetdata, text2, ""));
			}
			if (obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(2000647225 ^ -669267477 ^ -1356592740)] != null && !string.IsNullOrWhiteSpace(obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-1598374386 + -1301303711) ^ 1395316769)].ToString()))
			{
				CommBusiness.payPlugin_signature = JsonConvert.DeserializeObject<List<string>>(obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-621493579 ^ -621512965)].ToString()).ToList<string>();
			}
			else
			{
				CommBusiness.payPlugin_signature.Clear();
			}
			if (obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(969346055 ^ 969390207)] != null && !string.IsNullOrWhiteSpace(obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1614503182 ^ -1614539126)].ToString()))
			{
				string text3 = obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1900162940 >> 6 ^ 29736133)].ToString();
				list.Add(new t_bi_parameter(0, 0, Constants.UseHookExByReg, text3, ""));
				CommBusiness.UseHookExByRegFlag = text3;
			}
			if (obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-102690806 ^ -102652774)] != null && !string.IsNullOrWhiteSpace(obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-466625212 ^ -466654764)].ToString()))
			{
				string text4 = obj[x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(2028349039 ^ 2028376831)].ToString();
				list.Add(new t_bi_parameter(0, 0, Constants.StopWXPayRegFlag, text4, ""));
				CommBusiness.StopWXPayRegFlag = text4;
			}
			// The table is written at most once, and not at all when no scalar key was present.
			if (list.Count<t_bi_parameter>() > 0)
			{
				CommBusiness.paramBusiness.UpdateParameter(list);
			}
		}

		/// <summary>
		/// Formats the current time and parses it back, so the result keeps only the fields the
		/// format string includes. DateTime.Parse uses the current culture.
		/// </summary>
		public static DateTime GetNow()
		{
			return DateTime.Parse(DateTime.Now.ToString(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1745813452 ^ -1745810646)));
		}

		/// <summary>
		/// Uses the same format-and-parse round trip as GetNow, with its own format string.
		/// </summary>
		public static DateTime GetNowMilliSecond()
		{
			return DateTime.Parse(DateTime.Now.ToString(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1067060748 ^ -1682960022 ^ -1540707378)));
		}

		/// <summary>
		/// Uses the same round trip, applied to today's date at midnight.
		/// </summary>
		public static DateTime GetToday()
		{
			return DateTime.Parse(DateTime.Today.ToString(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-649555837 - 1552924652) ^ 2092459085)));
		}

		/// <summary>
		/// Joins the machine number, the formatted current time and five random characters. Two
		/// tills with the same machine number differ only in the random part.
		/// </summary>
		public static string GetPrimaryID()
		{
			return CommBusiness.GetMachNo() + DateTime.Now.ToString(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(2061471571 >> 2 ^ 515369502)) + CommBusiness.GetRandomString(5);
		}

		/// <summary>
		/// The version is stored in AssemblyVersion before the check runs, so it is recorded even
		/// if CheckVersion throws.
		/// </summary>
		public static versioninfo CheckUpdate(string version)
		{
			CommBusiness.SetAssemblyVersion(version);
			return ClientSynBusiness.CheckVersion(version, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1689349435 ^ -1689377225));
		}

		public static void SetAssemblyVersion(string version)
		{
			CommBusiness.AssemblyVersion = version;
		}

		/// <summary>
		/// Unlike GetLoginUserId, it returns an empty string when no user model is loaded.
		/// </summary>
		public static string GetLoginUserCode()
		{
			if (CommBusiness.systemParam == null || CommBusiness.systemParam.SysUserModel == null)
			{
				return "";
			}
			return CommBusiness.systemParam.SysUserModel.code;
		}

		/// <summary>
		/// Sets the flag that makes SetPaymentPlat keep the platform unknown until
		/// ResetPaymentPlatFlag is set back.
		/// </summary>
		public static void ResetPaymentPlat()
		{
			CommBusiness.ResetPaymentPlatFlag = 1;
			CommBusiness.PaymentPlat = EnumPaymentPlatForm.UnknowPaymentPlat;
		}

		/// <summary>
		/// StoreInfo must be loaded, because it is dereferenced unless the reset flag or the stop
		/// flag returns first. paytype 1 to 4 map to the XingPos, Le, Wx and Ppl platforms. Any
		/// other value, such as 0 or 5, gives unknown.
		/// </summary>
		public static void SetPaymentPlat()
		{
			if (CommBusiness.ResetPaymentPlatFlag == 1 || ParameterManager.GetStopWXPayByRegFlag() == x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(~-1759781303 ^ 1759782660))
			{
				CommBusiness.PaymentPlat = EnumPaymentPlatForm.UnknowPaymentPlat;
				return;
			}
			switch (CommBusiness.systemParam.StoreInfo.paytype)
			{
			case 1:
				CommBusiness.PaymentPlat = EnumPaymentPlatForm.XingPosPaymentPlat;
				break;
			case 2:
				CommBusiness.PaymentPlat = EnumPaymentPlatForm.LePayMentPlat;
				break;
			case 3:
				CommBusiness.PaymentPlat = EnumPaymentPlatForm.WxPayMentPlat;
				break;
			case 4:
				CommBusiness.PaymentPlat = EnumPaymentPlatForm.PplPayMentPlat;
				break;
			default:
				CommBusiness.PaymentPlat = EnumPaymentPlatForm.UnknowPaymentPlat;
				break;
			}
		}

		/// <summary>
		/// Re-reads the CurrentVersion app setting on each call and stores it. When the key is
		/// absent, the stored value is an empty string.
		/// </summary>
		public static string GetCurrentVersion()
		{
			CommBusiness.CurrentVersion = CommBusiness.GetConfigValue(Constants.CurrentVersion);
			return CommBusiness.CurrentVersion;
		}

		/// <summary>
		/// Reads the loaded configuration. A missing key returns an empty string instead of null.
		/// </summary>
		public static string GetConfigValue(string key)
		{
			if (ConfigurationManager.AppSettings[key] != null)
			{
				return ConfigurationManager.AppSettings[key];
			}
			return "";
		}

		/// <summary>
		/// Writes to the executable's config file, adding the key when the live AppSettings lack it
		/// and updating it otherwise. Only modified sections are saved, and the cached section is
		/// refreshed so the next GetConfigValue sees the new value.
		/// </summary>
		public static void AccountSetConfig(string key, string value)
		{
			Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			if (ConfigurationManager.AppSettings[key] == null)
			{
				configuration.AppSettings.Settings.Add(key, value);
			}
			else
			{
				configuration.AppSettings.Settings[key].Value = value;
			}
			configuration.Save(ConfigurationSaveMode.Modified);
			ConfigurationManager.RefreshSection(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-206516125 ^ -206543517));
		}

		/// <summary>
		/// Returns 1 to 9 in rotation: after 9 the counter resets, so successive calls give 1, 2,
		/// …, 9, 1, 2.
		/// </summary>
		public static int GetRandomNumber()
		{
			if (CommBusiness._countSeq == 9)
			{
				CommBusiness._countSeq = 0;
			}
			CommBusiness._countSeq++;
			return CommBusiness._countSeq;
		}

		/// <summary>
		/// Has the same shape as GetPrimaryID, with its own time format.
		/// </summary>
		public static string GetVarcharPrimaryID()
		{
			return CommBusiness.GetMachNo() + DateTime.Now.ToString(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1047081733 ^ 1047083727)) + CommBusiness.GetRandomString(5);
		}

		/// <summary>
		/// Masks the end of the input. Input longer than 4 characters keeps all but the last 4 and
		/// appends four asterisks, so "12345678901" becomes "1234567****". Lengths 2 to 4 keep only
		/// the first character, so "abc" becomes "a**". A single character returns a fixed string,
		/// and blank input returns an empty string.
		/// </summary>
		public static string GetFormatString(string Input)
		{
			string result = "";
			string str = "";
			string text = "";
			if (string.IsNullOrWhiteSpace(Input))
			{
				return "";
			}
			if (Input.Length > 4)
			{
				str = Input.Substring(0, Input.Length - 4);
				text = new string('*', 4);
			}
			else
			{
				str = Input.Substring(0, 1);
				text = new string('*', Input.Length - 1);
			}
			if (Input.Length == 1)
			{
				result = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1067060748 ^ -1682960022 ^ -1540707716);
			}
			else
			{
				result = str + text;
			}
			return result;
		}

		/// <summary>
		/// Keeps the last 4 characters and masks up to 4 before them. "1234567890" gives
		/// "12****7890". Lengths 5 to 8 mask everything before the last 4, so "abcdef" gives
		/// "**cdef". Lengths 2 to 4 keep the first character ("abc" becomes "a**"), one character
		/// gives a fixed string, and blank input gives an empty string.
		/// </summary>
		public static string GetMiddleFormatString(string Input)
		{
			string result = "";
			string str = "";
			string text = "";
			string str2 = "";
			if (string.IsNullOrWhiteSpace(Input))
			{
				return "";
			}
			if (Input.Length > 4)
			{
				str = Input.Substring(Input.Length - 4, 4);
				if (Input.Length > 8)
				{
					text = new string('*', 4);
					str2 = Input.Substring(0, Input.Length - 8);
				}
				else
				{
					text = new string('*', Input.Length - 4);
				}
			}
			else
			{
				str2 = Input.Substring(0, 1);
				text = new string('*', Input.Length - 1);
			}
			if (Input.Length == 1)
			{
				result = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1302487727 ^ -137660593 ^ -1167482630);
			}
			else
			{
				result = str2 + text + str;
			}
			return result;
		}

		/// <summary>
		/// SaleBillNoCase decides the scheme: the value tested here selects the short
		/// rotating-digit form, and anything else selects the counter form.
		/// </summary>
		public static string GenBillNo()
		{
			if (CommBusiness.mSystemParam.SaleBillNoCase == x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-612842686 ^ -612837906))
			{
				return CommBusiness.GenBillNo4();
			}
			return CommBusiness.GenBillNo2();
		}

		/// <summary>
		/// Starts from the stored BillNoCounter, or from 0 after a day change, which also clears
		/// bHasAcrossDay. Each candidate is store code, machine number, formatted time and the
		/// counter padded to four digits, retried until no bill with that number exists. Example: a
		/// stored 41 gives a first candidate ending in "0042", and 12345 stays five digits because
		/// PadLeft never cuts. The counter finally used is saved and CurrentBillNo is set.
		/// </summary>
		private static string GenBillNo2()
		{
			ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();
			int num = ParameterManager.GetBillNoCounter();
			if (CommBusiness.bHasAcrossDay)
			{
				CommBusiness.bHasAcrossDay = false;
				num = 0;
			}
			int num2 = 0;
			string billNo;
			do
			{
				num++;
				num2++;
				billNo = CommBusiness.systemParam.StoreInfo.code + CommBusiness.GetMachNo() + DateTime.Now.ToString(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-48812152 ^ -48784728)) + num.ToString().PadLeft(4, '0');
			}
			while (saleMasterBusiness.CheckDuplicateBillNo(billNo) && num2 <= 200);
			// After more than 200 passes the search stops: CurrentBillNo is cleared, the stored
			// counter is not advanced and an empty string is returned, so callers must check for
			// an empty number.
			if (num2 > 200)
			{
				CommBusiness.CurrentBillNo = "";
				Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1018421894 ^ 1018386358));
				return "";
			}
			CommBusiness.CurrentBillNo = billNo;
			ParameterManager.paramBusiness.UpdateParameter(new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID, Constants.BillNoCounter, num.ToString(), Constants.SYS_PARAMETER));
			return billNo;
		}

		/// <summary>
		/// Appends one digit from 1 to 9, taken from GetRandomNumber, to the store code, machine
		/// number and formatted time. It neither reads nor updates the stored counter or
		/// CurrentBillNo. After more than 100 passes it logs and returns an empty string.
		/// </summary>
		private static string GenBillNo4()
		{
			ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();
			int num = 0;
			string billNo;
			do
			{
				num++;
				billNo = CommBusiness.systemParam.StoreInfo.code + CommBusiness.GetMachNo() + DateTime.Now.ToString(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1737810298 ^ -1737812148)) + CommBusiness.GetRandomNumber().ToString();
			}
			while (saleMasterBusiness.CheckDuplicateBillNo(billNo) && num <= 100);
			if (num > 100)
			{
				Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(869606841 << 6 ^ -179709140));
				return "";
			}
			return billNo;
		}

		/// <summary>
		/// Under the short scheme, every call generates a fresh number. Otherwise the cached
		/// CurrentBillNo is returned, and a new one is made only when it is blank, for example
		/// after GenBillNo2 cleared it.
		/// </summary>
		public static string GetCurrentBillNo()
		{
			if (CommBusiness.mSystemParam.SaleBillNoCase == x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-528089684 >> 6 ^ -8257190))
			{
				return CommBusiness.GenBillNo4();
			}
			if (string.IsNullOrWhiteSpace(CommBusiness.CurrentBillNo))
			{
				CommBusiness.CurrentBillNo = CommBusiness.GenBillNo();
			}
			return CommBusiness.CurrentBillNo;
		}

		/// <summary>
		/// Uses the same format-and-parse round trip as GetNow, with its own format string.
		/// </summary>
		public static DateTime GetDateTimeNow()
		{
			return DateTime.Parse(DateTime.Now.ToString(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-48812152 ^ -48814954)));
		}

		/// <summary>
		/// The cache test is for blank, not null, so a blank stored value is queried again on every
		/// call.
		/// </summary>
		public static string GetMachGetMallOrderFlag()
		{
			if (string.IsNullOrWhiteSpace(CommBusiness.MachGetMallOrder))
			{
				t_bi_parameter parameter = CommBusiness.paramBusiness.GetParameter(CommBusiness.SID, Constants.MACH_GET_MALL_ORDER, "");
				if (parameter != null)
				{
					CommBusiness.MachGetMallOrder = parameter.value;
				}
			}
			CommBusiness.MachGetMallOrder = (string.IsNullOrWhiteSpace(CommBusiness.MachGetMallOrder) ? "" : CommBusiness.MachGetMallOrder);
			return CommBusiness.MachGetMallOrder;
		}

		/// <summary>
		/// Each call creates a new DigitalScaleBusiness over the current digitalScaleParam; the
		/// object is not kept.
		/// </summary>
		public static void StartAutoElc()
		{
			((IDigitalScaleBusiness)new DigitalScaleBusiness(CommBusiness.digitalScaleParam)).AutoInitElecDev();
		}

		/// <summary>
		/// Does nothing when digitalScaleParam is null. Otherwise it works through a fresh
		/// DigitalScaleBusiness, like StartAutoElc.
		/// </summary>
		public static void CloseElecDev()
		{
			if (CommBusiness.digitalScaleParam != null)
			{
				((IDigitalScaleBusiness)new DigitalScaleBusiness(CommBusiness.digitalScaleParam)).AutocloseElecDev();
			}
		}

		/// <summary>
		/// Matches the name exactly against a fixed list, so any other name, including one that
		/// differs only in letter case, gives false.
		/// </summary>
		public static bool IsDllElecMode(string sElecName)
		{
			bool result = false;
			if (new List<string>
			{
				x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(2061471571 >> 2 ^ 515331682),
				x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-2128304028 ^ 1811420538 ^ -354678570),
				x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1726544448 ^ 1726500758),
				x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1622033943 ^ 1622078463),
				x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(984746972 ^ 984792614),
				x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-528089684 >> 6 ^ -8216082),
				x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-(-824395621)) ^ 824439115),
				x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-(-124211306)) ^ 124249640),
				x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(2000647225 ^ -669267477 ^ -1356592252),
				x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1693897700 ^ -1693869502),
				x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1155106833 ^ 1155087999),
				x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(392978817 ^ 393008897),
				x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(325010125 ^ 325055569),
				x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(905364695 << 1 ^ 1810710272),
				x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1454152362 ^ 1454124054),
				x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-942655005 ^ -942633165),
				x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1536058619 >> 1 ^ -768050330)
			}.IndexOf(sElecName) >= 0)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// With openflag set, it starts the helper from the application directory only when the
		/// file exists and no process of that name is running, so repeated calls do not start
		/// copies. A missing file is logged, and start errors are ignored. With openflag clear,
		/// every process with that name is killed.
		/// </summary>
		public static void StartOrEndMealOrderExe(bool openflag, string sCmdSendStr)
		{
			string text = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-(1684487554)) ^ -1684507514);
			if (openflag)
			{
				// BaseDirectory is the executable's folder and does not follow changes to the
				// current directory.
				string text2 = AppDomain.CurrentDomain.BaseDirectory + x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-48812152 ^ -48785272);
				if (File.Exists(text2))
				{
					try
					{
						if (Process.GetProcessesByName(text).Length == 0)
						{
							CommBusiness.StartThirdExe(text2, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-621493579 ^ -621513651), sCmdSendStr);
						}
						return;
					}
					catch (Exception)
					{
						return;
					}
				}
				Log4NetService.NotesToFile(text2 + x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(1284024984 - 1722898612) ^ -438835466));
				return;
			}
			CommBusiness.KillExe(text);
		}

		/// <summary>
		/// Arguments are passed only for the two window names compared here and only when
		/// sCmdSendStr is non-blank. Every start failure is swallowed, so the caller gets no
		/// signal.
		/// </summary>
		public static void StartThirdExe(string sExeFileName, string sWinFormName, string sCmdSendStr)
		{
			try
			{
				Process process = new Process();
				process.StartInfo.FileName = sExeFileName;
				if (sWinFormName == x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-206516125 ^ -206543205) || sWinFormName == x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(898909580 ^ 898953874))
				{
					if (!string.IsNullOrWhiteSpace(sCmdSendStr))
					{
						process.StartInfo.Arguments = sCmdSendStr;
					}
				}
				process.Start();
			}
			catch
			{
			}
		}

		/// <summary>
		/// ProcessName has no file extension, so exename must be given without one. The try wraps
		/// the whole loop, so one process that cannot be killed ends the loop and leaves later
		/// matches running.
		/// </summary>
		public static void KillExe(string exename)
		{
			try
			{
				Process[] processes = Process.GetProcesses();
				for (int i = 0; i < processes.Length; i++)
				{
					Process process = processes[i];
					if (process.ProcessName == exename)
					{
						process.Kill();
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes under Environment.CurrentDirectory plus a fixed sub-path, which can differ from
		/// the BaseDirectory used when starting the helper. FileMode.Create replaces any existing
		/// file, and errors are logged with their message only.
		/// </summary>
		public static void MealOrderSaveFile(string sFileName, string sFileConcent)
		{
			string path = Environment.CurrentDirectory + x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(~-537482132 ^ 537519291) + sFileName;
			try
			{
				byte[] bytes = Encoding.GetEncoding(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1155106833 ^ 1155088167)).GetBytes(sFileConcent);
				FileStream fileStream = new FileStream(path, FileMode.Create);
				fileStream.Write(bytes, 0, bytes.Length);
				fileStream.Close();
				fileStream.Dispose();
			}
			catch (Exception ex)
			{
				Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-334086194 ^ -334067576) + ex.Message);
			}
		}

		/// <summary>
		/// Reads the same location line by line with Encoding.Default. A missing file yields an
		/// empty list, and a read error is logged and returns the lines read so far.
		/// </summary>
		public static List<string> MealOrderReadFile(string sFileName)
		{
			List<string> list = new List<string>();
			string path = Environment.CurrentDirectory + x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1737810298 ^ -1737774674) + sFileName;
			if (File.Exists(path))
			{
				try
				{
					using (StreamReader streamReader = new StreamReader(path, Encoding.Default))
					{
						string item;
						while ((item = streamReader.ReadLine()) != null)
						{
							list.Add(Convert.ToString(item));
						}
					}
				}
				catch (Exception ex)
				{
					Log4NetService.NotesToFile(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1155106833 ^ 1155088207) + ex.Message);
				}
			}
			return list;
		}

		/// <summary>
		/// Hands the whole dictionary to ClientSynBusiness for a server lookup; no conversion is
		/// done locally.
		/// </summary>
		public static Dictionary<string, string> GetChineseSpell(Dictionary<string, string> strText)
		{
			return ClientSynBusiness.GetServerPYMList(strText);
		}

		/// <summary>
		/// Uses the same format-and-parse round trip as GetNow, with its own format string.
		/// </summary>
		public static DateTime GetNowWithMillisecond()
		{
			return DateTime.Parse(DateTime.Now.ToString(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1726544448 ^ 1726500584)));
		}

		/// <summary>
		/// Rounds half away from zero, but negative values are scaled, raised by half a unit and
		/// floored. With decimals 2, -1.236 rounds to -1.24 and the midpoint -1.235 to -1.23.
		/// Positive 1.235 rounds to 1.24.
		/// </summary>
		public static decimal Round(decimal value, int decimals)
		{
			if (value < decimal.Zero)
			{
				return Math.Floor(value * (decimal)Math.Pow(10.0, (double)decimals) + 0.5m) / (decimal)Math.Pow(10.0, (double)decimals);
			}
			return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Needs systemParam, a loaded user model and a non-null code, or it throws
		/// NullReferenceException. string.Equals is case-sensitive.
		/// </summary>
		public static bool IsSuperSA()
		{
			return CommBusiness.systemParam.SysUserModel.code.Equals(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(1519372629 >> 6 ^ 23758943));
		}

		/// <summary>
		/// Seeds a new Random from a fresh GUID's hash. Next excludes its upper bound, so results
		/// run from 10000 to 99998.
		/// </summary>
		public static int GenRandomID()
		{
			return new Random(Guid.NewGuid().GetHashCode()).Next(10000, 99999);
		}

		/// <summary>
		/// Any exception from Regex.IsMatch, such as one for a null str, is reported as false.
		/// </summary>
		public static bool IsNumeric(string str)
		{
			bool result = true;
			try
			{
				result = Regex.IsMatch(str, x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-1429895955 + 371919988) ^ -1058000409));
			}
			catch
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Returns the fixed date 1 January 1900.
		/// </summary>
		public static DateTime GetDefaultDateTime()
		{
			return new DateTime(1900, 1, 1);
		}

		public static double MillimetersToPixelsWidth(double length)
		{
			double result = 0.0;
			return result;
		}

		/// <summary>
		/// Measures the display width of actItemWidth copies of a fixed character string in a fixed
		/// font family at size actFontNo. actBold 1 measures bold, and any other value measures
		/// normal weight. A width of 0 measures an empty string.
		/// </summary>
		public static double GetWidthPixesByFont(int actItemWidth, int actFontNo, int actBold)
		{
			double result = 1.0;
			string text = "";
			for (int i = 0; i < actItemWidth; i++)
			{
				text += x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-(1578523826)) ^ -1578514430);
			}
			FontStretch normal = FontStretches.Normal;
			if (actBold == 1)
			{
				result = GetTextDisplayWidthHelper.GetTextDisplayWidth(text, new FontFamily(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(624509091 >> 4 ^ 39003020)), FontStyles.Normal, FontWeights.Bold, normal, (double)actFontNo);
			}
			else
			{
				result = GetTextDisplayWidthHelper.GetTextDisplayWidth(text, new FontFamily(x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1046655978 ^ -1046611056)), FontStyles.Normal, FontWeights.Normal, normal, (double)actFontNo);
			}
			return result;
		}

		/// <summary>
		/// Maps 1 to 6 to fixed texts. Every other value, including 0 and 7, takes the default
		/// branch.
		/// </summary>
		public static string ConvertToWeekDayText(int day)
		{
			string result = "";
			switch (day)
			{
			case 1:
				result = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-487048652 ^ -487027270);
				break;
			case 2:
				result = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(unchecked(-2134929452 - 450383866) ^ 1709672524);
				break;
			case 3:
				result = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-335191140 ^ -335162366);
				break;
			case 4:
				result = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-159316013 << 5 ^ -803189306);
				break;
			case 5:
				result = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-476271991 ^ -476308185);
				break;
			case 6:
				result = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(-1320853036 ^ -1320823198);
				break;
			default:
				result = x0WVcOjzuL4x0C98sgdj.l3Qh7IjzwK7esjk5sKIW.TsYjzacZO71(~-434101661 ^ 434072098);
				break;
			}
			return result;
		}
	}
}
