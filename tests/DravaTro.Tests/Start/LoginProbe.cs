// Test helper: the program's start, login and settings paths run inside a ProgramFolderCopy (its own
// linelaberConfig.db, Log folder and statics), making the business calls in the order the view models
// make them (LoginViewModel.2, LoginLoadingViewModel, MainViewModel, SettingViewModel); plain values back.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.ComputerHelper;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DravaTro.Tests.Start
{
    public class LoginProbe : MarshalByRefObject
    {
        /// <summary>Program.Main: AutoMapper, the TestURL setting, the DB-model check.</summary>
        public void Start(string serverUrl)
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            Constants.SERVER_URL = serverUrl;
            new DBModelHelper().CheckModelUpdate();
            DravaTro.Tests.WebApi.HeadOfficeFixture.WarmUp(serverUrl);
        }

        /// <summary>LoginClick's store-code path (merchant list, login), then what LoginAfter reads and stores.</summary>
        public string Online(string account, string code, string pwd)
        {
            ILoginBusiness login = new LoginBusiness();
            if (!login.GetMerchantList("", pwd, code, account, 0).Success)
                return "no merchant list";
            JObject json = (JObject)JsonConvert.DeserializeObject(login.LoginSystem(account, code, pwd, ""));
            if (!ClientSynBusiness.isSuccess(json))
                return "refused: " + json["message"];
            JObject data = (JObject)json["data"];
            int sid = int.Parse(json["sid"].ToString()), spid = int.Parse(json["spid"].ToString());
            CommBusiness.stoken = data["stoken"].ToString();
            var user = JsonConvert.DeserializeObject<sys_user>(data["sysUserModel"].ToString());
            var store = JsonConvert.DeserializeObject<sys_store>(data["sysStoreModel"].ToString());
            JsonConvert.DeserializeObject<sys_store>(data["companyModel"].ToString());
            CommBusiness.systemParam = new SystemParam { IsOnline = true, SysUserModel = user, StoreInfo = store };
            var param = new ParamBusiness();
            param.UpdateSetParameter(JsonConvert.DeserializeObject<List<t_bi_parameter>>(data["modifyParams"].ToString()));
            CommBusiness.MachNo = data["systemParam"]["MACH_NO"].ToString();
            param.UpdateParameter(new List<t_bi_parameter>
            {
                new t_bi_parameter(0, 0, Constants.LAST_LOGIN_ACCOUNT, store.account, ""),
                new t_bi_parameter(0, 0, Constants.LAST_LOGIN_STORE_ID, store.id.ToString(), ""),
                new t_bi_parameter(0, 0, Constants.LAST_LOGIN_PARENT_STORE_ID, store.spid.ToString(), ""),
                new t_bi_parameter(0, 0, Constants.RabbitMQServerIP, json["rabbitmqip"]["localhost"]?.ToString(), ""),
                new t_bi_parameter(sid, spid, Constants.MACH_NO, CommBusiness.MachNo, ""),
                new t_bi_parameter(sid, spid, Constants.MACH_GET_MALL_ORDER, data["systemParam"]["M_MACH_GET_MALL_ORDER"]?.ToString(), ""),
                new t_bi_parameter(sid, spid, Constants.MACH_VIP_Money, data["systemParam"]["M_MACH_VIP_Money"]?.ToString(), "M_SYS_BMIX"),
                new t_bi_parameter(sid, spid, Constants.MACH_VIP_Charge, data["systemParam"]["M_MACH_VIP_Charge"]?.ToString(), "M_SYS_BMIX"),
            });
            // a store of the LAN version: the reply names its host machine's address (LoginAfter returns -3 without it)
            if (store.miniverflag == 2)
            {
                if (string.IsNullOrWhiteSpace(data["localhost"]?.ToString()))
                    return "no host address";
                ComBusinessLayer.HostBusiness.HostCommBusiness.LocalHostServerURL = data["localhost"].ToString();
            }
            // MainViewModel.Init shows these two
            return "in: " + CommBusiness.systemParam.SysUserModel.name + " @ " + CommBusiness.systemParam.StoreInfo.name;
        }

        /// <summary>MainViewModel.Init's CommViewModel.RabbitUpdate(true): the store's queue on the broker stored at login.</summary>
        public void RabbitUpdate()
        {
            try
            {
                UpdateProgram.Start(1, CommBusiness.systemParam.StoreInfo.account, CommBusiness.systemParam.StoreInfo.code, CommBusiness.GetMachNo(), 0);
            }
            finally
            {
                UpdateProgram.Exit();
            }
        }

        /// <summary>LoginLoadingViewModel.GetTableData on a full pass: every page, then one BatchUpdateList.</summary>
        public long Download(string table)
        {
            var type = typeof(sys_user).Assembly.GetType("Models.DBModels." + table);
            GetType().GetMethod("DownloadTable").MakeGenericMethod(type).Invoke(this, new object[] { table });
            return Convert.ToInt64(DbHelper.ExecuteScalar("SELECT COUNT(*) FROM " + table));
        }

        public void DownloadTable<T>(string table)
        {
            var rows = new List<T>();
            List<T> page;
            for (int i = 1; (page = new UpdateDataBusiness().CheckTableDown<T>(false, table, i)) != null; i++)
            {
                rows.AddRange(page);
                if (page.Count < 5000) break;
            }
            DbHelper.DbContext.From<T>().BatchUpdateList(rows, CommBusiness.SID, CommBusiness.SPID);
        }

        /// <summary>The next start of the program, offline: LoginViewModel.2.LocalLogin; the host's address it finds.</summary>
        public string OfflineHost(string account, string code, string pwd)
        {
            CommBusiness.systemParam = null;
            CommBusiness.SID = CommBusiness.SPID = 0;
            var local = new LocalLoginBusiness();
            var result = local.OffLineLoginData(Constants.LOGIN_SYSTEM, account, code, pwd);
            if (!result.Success)
                return "refused: " + result.Message;
            var arr = result.ArrayData;
            CommBusiness.systemParam = new SystemParam { StoreInfo = (sys_store)arr[0], SysUserModel = (sys_user)arr[1] };
            return local.GetHostMachine().localhost;
        }

        /// <summary>MainViewModel.ActionMenuCommand's UserAuthManageHelper.CheckMenuAuth: passes without the dialog.</summary>
        public bool MenuAllowed(string menuid)
        {
            return DravaTro.ViewModelHelper.UserAuthManageHelper.CheckUserAuth(menuid);
        }

        /// <summary>AuthOperateViewModel's check of the user who authorises in the dialog (code and password).</summary>
        public bool AuthorisedBy(string menuid, string code, string pwd)
        {
            sys_userDto user = new UserBusiness().QueryUserDtoByCode(code);
            return user != null && user.pwd == pwd && DravaTro.ViewModelHelper.UserAuthManageHelper.CheckUserAuth(menuid, user);
        }

        /// <summary>
        /// The data-exchange screen's log upload (UpLogBusiness.UpLoadDBLogALL) to the head office's file server,
        /// after the program has logged a note (log4net set up from the program's config, as Program.Main does);
        /// the files found in the two archives the server got back.
        /// </summary>
        public string[] UpLoadLog(int ftpPort, string note)
        {
            log4net.Config.XmlConfigurator.Configure(new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "DravaTro.exe.config"));
            Log4NetService.NotesToFile(note);
            Constants.UpLoadFtpServerURI = "127.0.0.1:" + ftpPort;
            if (new UpLogBusiness().UpLoadDBLogALL() != 1)
                return null;
            string name = DateTime.Now.ToString("yyyyMMdd") + "_" + CommBusiness.systemParam.StoreInfo.account + "_"
                + CommBusiness.systemParam.StoreInfo.id + "_" + CommBusiness.GetMachNo() + ".rar";
            string back = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "back");
            var ftp = new FTPService(Constants.UpLoadFtpServerURI, Constants.UpLoadUser, Constants.UpLoadPwd);
            var found = new List<string>();
            foreach (string archive in new[] { "DbLog_" + name, "Log_" + name })
            {
                ftp.Download(back, archive, out string error);
                ZipHelper.UnZip(Path.Combine(back, archive), Path.Combine(back, archive + ".d"), null, true);
                found.AddRange(Directory.GetFiles(Path.Combine(back, archive + ".d")).Select(f => Path.GetFileName(f) + (File.ReadAllText(f).Contains(note) ? " (with the note)" : "")));
            }
            return found.ToArray();
        }

        /// <summary>The login's month-start clear: its database backup (UpLogBusiness.BackupDB); the backups kept.</summary>
        public string[] BackupDB()
        {
            new UpLogBusiness().BackupDB();
            return Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "OldDataBase").Select(Path.GetFileName).ToArray();
        }

        /// <summary>SettingViewModel.SaveParamInfo of one system setting, then MainViewModel.InitParam reading it back.</summary>
        public string SaveAndReadSetting(string value)
        {
            new ParamBusiness().UpdateParameter(new List<t_bi_parameter>
            {
                new t_bi_parameter { sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), code = "PrintCtrlIntervel", value = value, type = $"{(int)SetFuncTypeEnum.SYSTEMPARAM}" }
            });
            CommBusiness.mSystemParam = new Models.SetModels.SyetemParamDto();
            new ParamBusiness().LoadParameter(CommBusiness.mSystemParam, "8");
            return CommBusiness.mSystemParam.PrintCtrlIntervel;
        }

        /// <summary>SettingViewModel.SaveParamInfo's ProductBusiness.UpdateProductTypeList for the types given; their discounts after.</summary>
        public string SaveTypeDiscount(string typeid, decimal discount)
        {
            var type = DbHelper.DbContext.From<t_bi_type>().Where(t => t.typeid == typeid).Single();
            var dto = DtoMapper.Convert<t_bi_type, t_bi_typeDto>(type);
            dto.discount = discount;
            new ProductBusiness().UpdateProductTypeList(new List<t_bi_typeDto> { dto });
            return string.Join(",", DbHelper.DbContext.From<t_bi_type>().Select().OrderBy(t => t.typeid).Select(t => t.typeid + "=" + t.discount.ToString("0.##")));
        }
    }
}
