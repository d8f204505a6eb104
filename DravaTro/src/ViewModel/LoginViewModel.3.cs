/*
 * Runs the login screen. Bound properties hold the merchant account, site code, phone number and
 * password, and the class chooses between a cloud login and an offline login before opening the
 * next window. Login checks the input, probes the network and looks up matching merchants, asking
 * the user to pick one when several match, then calls the login service. The JSON reply goes
 * through LoginAfter, whose status code and the online flag decide between falling back to offline
 * mode, asking for a host address, stopping, or opening the next window. LoginAfter and
 * OffLineLogin both put the store and user records into the shared CommBusiness.systemParam, and
 * the mode string set by PhoneLogin or MerchantLogin steers validation, the login call used and
 * the offline lookup. A separate panel requests a verification code for a mobile number, runs a
 * 60-second countdown and resets the password.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IClientWebApiBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace DravaTro.ViewModel
{
    /// <summary>
    /// 登录ViewModel类
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        #region 初始变量
        /// <summary>
        /// 商家帐号
        /// </summary>
        public string ShowAccount
        {
            get
            {
                return showAccount;
            }
            set
            {
                showAccount = value;
                // Uses the MvvmLight expression overload, so the notified property name follows
                // the property itself rather than a literal string.
                this.RaisePropertyChanged(() => this.ShowAccount);
            }
        }

        private string showAccount;

        /// <summary>
        /// 提示信息
        /// </summary>
        public string PromptMsg
        {
            get
            {
                return promptMsg;
            }
            set
            {
                promptMsg = value;
                this.RaisePropertyChanged(() => this.PromptMsg);
            }
        }

        /// <summary>
        /// PhoneLogin replaces this text with a run of whitespace, and MerchantLogin replaces it
        /// with the merchant-login caption.
        /// </summary>
        private string promptMsg = "Ｖ2.0 联机端";

        /// <summary>
        /// 场地名称
        /// </summary>
        public string Code
        {
            get
            {
                return code;
            }
            set
            {
                code = value;
                this.RaisePropertyChanged(() => this.Code);
            }
        }

        /// <summary>
        /// Holds the site code in merchant mode and the phone number in phone mode. Login treats
        /// any value of exactly 11 characters as a phone number, even outside phone mode.
        /// </summary>
        private string code;
        /// <summary>
        /// 登录密码
        /// </summary>
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
                this.RaisePropertyChanged(() => this.Password);
            }
        }

        /// <summary>
        /// Passed unchanged to the cloud merchant lookup, to both cloud login calls and to the
        /// offline lookup.
        /// </summary>
        private string password;

        /// <summary>
        /// 焦点类型
        /// </summary>
        public int FucsType
        {
            set
            {
                fucsType = value;
                this.RaisePropertyChanged("FucsType");
            }
            get { return fucsType; }
        }
        private int fucsType;
        /// <summary>
        /// 商家类型，还是手机登录高度
        /// </summary>
        public int MerchantHeight
        {
            set
            {
                merchantheight = value;
                this.RaisePropertyChanged("MerchantHeight");
            }
            get { return merchantheight; }
        }
        /// <summary>
        /// PhoneLogin sets this to 0 and MerchantLogin sets it to 70; no other code in this class
        /// changes it.
        /// </summary>
        private int merchantheight;
        /// <summary>
        /// 版本号
        /// </summary>
        public string Version
        {
            set
            {
                version = value;
                this.RaisePropertyChanged("Version");
            }
            get { return version; }
        }
        private string version;
        /// <summary>
        /// 找回密码可见性
        /// </summary>
        public Visibility ResetPwdVisibility
        {
            get { return resetPwdVisibility; }
            set
            {
                resetPwdVisibility = value;
                this.RaisePropertyChanged("ResetPwdVisibility");
            }
        }
        /// <summary>
        /// Starts collapsed. ShowForgotPassword and WindowsLoad swap it with LoginVisibility, so
        /// only one of the two panels shows at a time.
        /// </summary>
        private Visibility resetPwdVisibility = Visibility.Collapsed;
        /// <summary>
        /// 登陆控件组可见性
        /// </summary>
        public Visibility LoginVisibility
        {
            get { return loginVisibility; }
            set
            {
                loginVisibility = value;
                this.RaisePropertyChanged("LoginVisibility");
            }
        }
        /// <summary>
        /// Left at the enum default, which is Visible, so the login panel shows first.
        /// </summary>
        private Visibility loginVisibility;

        /// <summary>
        /// 验证码内容
        /// </summary>
        public string YZMContent
        {
            get { return _btnYZMContent; }
            set
            {
                _btnYZMContent = value;
                this.RaisePropertyChanged("YZMContent");
            }
        }

        /// <summary>
        /// GetMessage replaces this with the seconds remaining while the countdown runs, and
        /// restores this text when the countdown ends.
        /// </summary>
        private string _btnYZMContent = "发送验证码";

        /// <summary>
        /// 验证码按钮是否允许点击
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                this.RaisePropertyChanged("IsEnabled");
            }
        }
        /// <summary>
        /// GetCode clears this after a successful request, and GetMessage sets it again when the
        /// countdown reaches zero.
        /// </summary>
        private bool _isEnabled = true;
        /// <summary>
        /// 手机号
        /// </summary>

        public string Mobile
        {
            get { return mobile; }
            set { mobile = value; this.RaisePropertyChanged("Mobile"); }
        }
        private string mobile = "";

        /// <summary>
        /// 验证码
        /// </summary>
        public string VCode
        {
            get { return vcode; }
            set { vcode = value; this.RaisePropertyChanged("VCode"); }
        }
        private string vcode = "";
        /// <summary>
        /// 新密码
        /// </summary>
        public string NewPwd
        {
            get { return newpwd; }
            set { newpwd = value; this.RaisePropertyChanged("NewPwd"); }
        }
        private string newpwd = "";
        /// <summary>
        /// 确认密码
        /// </summary>
        public string VerifyNewPwd
        {
            get { return verifynewpwd; }
            set { verifynewpwd = value; this.RaisePropertyChanged("VerifyNewPwd"); }
        }

        private string verifynewpwd = "";
        /// <summary>
        /// 登录页左侧图片
        /// </summary>
        public BitmapImage LoginLeftImgUrl
        {
            set
            {
                loginLeftImgUrl = value;
                this.RaisePropertyChanged("LoginLeftImgUrl");
            }
            get { return loginLeftImgUrl; }
        }
        private BitmapImage loginLeftImgUrl;
        /// <summary>
        /// 显示图片路径
        /// </summary>
        public BitmapImage DisplayImg
        {
            get { return displayImg; }
            set
            {
                displayImg = value;
                this.RaisePropertyChanged("DisplayImg");
            }
        }

        /// <summary>
        /// Starts with the phone picture. PhoneLogin and MerchantLogin switch between the phone and
        /// account pictures by relative URI.
        /// </summary>
        private BitmapImage displayImg = new BitmapImage(new Uri("images/display/phone.jpg", UriKind.Relative));

        /// <summary>
        /// 焦点事件
        /// </summary>
        public delegate void TxtFocus();

        /// <summary>
        /// 是否联机
        /// </summary>
        public bool IsOnLine;
        /// <summary>
        /// 用户表
        /// </summary>
        private sys_user pUserModel;
        /// <summary>
        /// 门店表
        /// </summary>
        private sys_store pStoreModel = new sys_store();
        /// <summary>
        /// 清场时间所用门店表
        /// </summary>
        private sys_store clearTimeStoreModel;
        /// <summary>
        /// 当前焦点控件
        /// </summary>
        public object FocusText;
        /// <summary>
        /// 登录方式
        /// </summary>
        private string LAST_LOGIN_SHORT = "";
        /// <summary>
        /// 最后登录的账号
        /// </summary>
        private string lastLoginAccount;
        /// <summary>
        /// 最后输入的账号
        /// </summary>
        private string lastLoginInputCode;
        /// <summary>
        /// 最后登录的手机号
        /// </summary>
        private string lastLoginLastPhone;
        /// <summary>
        /// 账号ID
        /// </summary>
        private string lastLoginAccountID;
        /// <summary>
        /// 待保存的参数
        /// </summary>
        private List<t_bi_parameter> LAST_LOGIN_SHORT_HASH = new List<t_bi_parameter>();
        #endregion
        #region 实例对象
        /// <summary>
        /// 验证码倒计时
        /// </summary>
        public int clock
        {
            get { return _clock; }
            set { _clock = value; }
        }
        /// <summary>
        /// Seconds left on the verification countdown. GetMessage lowers it by one on each timer
        /// tick and puts it back to 60 after it reaches zero.
        /// </summary>
        private int _clock = 60;
        /// <summary>
        /// 登录服务实例化
        /// </summary>
        ILoginBusiness ilogin = new LoginBusiness();

        /// <summary>
        /// 参数服务
        /// </summary>
        IParamBusiness iparamBusiness = new ParamBusiness();

        /// <summary>
        /// 本地登录
        /// </summary>
        ILocalLoginBusiness localLoginBusiness = new LocalLoginBusiness();

        /// <summary>
        /// 是否有升级
        /// </summary>
        public IUpdateDataBusiness updateDataBusiness = new UpdateDataBusiness();
        /// <summary>
        /// 同步服务端接口
        /// </summary>
        ISyncClientWebApiBusiness syncClient = new SyncClientWebApiBusiness();

        #endregion

        #region 登陆按钮命令
        /// <summary>
        /// 登陆按钮命令
        /// </summary>
        public ICommand LoginCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand with no CanExecute, so the
                // button is never disabled by the command and Login does its own validation.
                return new RelayCommand(Login);
            }
        }
        #endregion

        #region 退出命令
        /// <summary>
        /// 退出按钮命令
        /// </summary>
        public ICommand ExitCommand
        {
            get
            {
                return new RelayCommand(Exit);
            }
        }
        #endregion

        #region  键盘命令
        /// <summary>
        /// 键盘命令
        /// </summary>
        public ICommand ButtonBaseClickCommand
        {
            get
            {
                // The parameter is expected to be the pressed on-screen keyboard Button;
                // KeyboardClick does nothing with any other value.
                return new RelayCommand<object>(KeyboardClick);
            }
        }
        #endregion

        #region 本地版
        /// <summary>
        /// 本地版
        /// </summary>
        public LoginViewModel()
        {
            //获取登录账号
            lastLoginAccount = CommBusiness.GetLastLoginAccount();
            //获取输入的账号
            lastLoginInputCode = CommBusiness.GetLastLoginInputCode();
            //获取最后登录的手机号
            lastLoginLastPhone = CommBusiness.GetLastLoginLastPhone();

            // Code starts with the last phone number rather than the last typed site code.
            // MerchantLogin later swaps Code to the site code.
            ShowAccount = lastLoginAccount;
            Code = lastLoginLastPhone;

            //最后登录账号的账号ID
            lastLoginAccountID = CommBusiness.GetLastLoginAccountID();
            // Builds the path from the application base directory with "img" appended, then the
            // file name.
            string destFileName = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory + "img", "loginleftimg.jpg");
            //路径不为空且文件存在时
            if (File.Exists(destFileName))
            {
                // Loads the image from the local file by absolute URI. When the file is absent,
                // LoginLeftImgUrl stays null.
                LoginLeftImgUrl = new BitmapImage(new Uri(destFileName, UriKind.Absolute));
            }
        }
        #endregion

        #region 键盘事件
        /// <summary>
        /// 键盘按钮点击
        /// </summary>
        /// <param name="commandParameter">被点击的按钮</param>
        private void KeyboardClick(object commandParameter)
        {
            // A command from anything other than a Button falls through every branch and changes
            // nothing.
            Button st = commandParameter as Button;
            if (st != null)
            {
                // The button's Name picks the action: btnBackspace deletes one character, btnEmpty
                // clears the input, and any other button appends its Content.
                if (st.Name == "btnBackspace")
                {
                    // FocusText is the input that last had focus. A TextBox is tried first, then a
                    // PasswordBox; with neither, the click has no effect.
                    TextBox tb = FocusText as TextBox;
                    if (tb != null)
                    {
                        // Guards the Substring call: a length of 0 or 1 simply empties the box.
                        // For example, "123" becomes "12" and "7" becomes "".
                        if (tb.Text.Length > 1)
                        {
                            tb.Text = tb.Text.Substring(0, tb.Text.Length - 1);
                        }
                        else
                        {
                            tb.Text = string.Empty;
                        }
                        // Gives focus back to the box and puts the caret after the last character,
                        // so further keys append at the end.
                        tb.Focus();
                        tb.Select(tb.Text.Length, 0);
                        return;
                    }
                    PasswordBox pwdBox = FocusText as PasswordBox;
                    if (pwdBox != null)
                    {
                        if (pwdBox.Password.Length > 1)
                        {
                            // PasswordBox has no caret selection call here, so only focus is
                            // restored after trimming the last character.
                            pwdBox.Password = pwdBox.Password.Substring(0, pwdBox.Password.Length - 1);
                        }
                        else
                        {
                            pwdBox.Password = string.Empty;
                        }
                        pwdBox.Focus();
                        return;
                    }
                }
                else if (st.Name == "btnEmpty")
                {
                    TextBox tb = FocusText as TextBox;
                    if (tb != null)
                    {
                        tb.Text = string.Empty;
                        tb.Focus();
                        tb.Select(tb.Text.Length, 0);
                        return;
                    }
                    PasswordBox pwd = FocusText as PasswordBox;
                    if (pwd != null)
                    {
                        pwd.Password = string.Empty;
                        pwd.Focus();
                        return;
                    }
                }
                else
                {
                    TextBox tb = FocusText as TextBox;
                    if (tb != null)
                    {
                        tb.Text += st.Content.ToString();
                        // A key whose content contains a dot leaves focus where it is; every other
                        // key puts focus and the caret back on the box.
                        if (!st.Content.ToString().Contains("."))
                        {
                            tb.Focus();
                            tb.Select(tb.Text.Length, 0);
                        }
                        return;
                    }
                    PasswordBox pwd = FocusText as PasswordBox;
                    if (pwd != null)
                    {
                        // Appends to the password the same way as to a text box, then restores
                        // focus unless the key contains a dot.
                        pwd.Password += st.Content.ToString();
                        if (!st.Content.ToString().Contains("."))
                        {
                            pwd.Focus();
                        }
                        return;
                    }
                }
            }
        }
        #endregion

        #region 验证登录信息
        /// <summary>
        /// 验证登录信息
        /// </summary>
        /// <returns>返回可以登录时的bool值，true可以登录</returns>
        private bool CheckLoginMessage()
        {
            // Mode "mobile" needs only the phone number in Code. Any other mode, including the
            // initial empty string, needs both the site code and the merchant account.
            if (LAST_LOGIN_SHORT == "mobile")
            {
                if (string.IsNullOrWhiteSpace(Code))
                {
                    CMessageBox.Show("请输入商家手机号！", 3, "");
                    return false;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(Code))
                {
                    CMessageBox.Show("请输入场地编号", 3, "");
                    return false;
                }
                else if (string.IsNullOrWhiteSpace(ShowAccount))
                {
                    CMessageBox.Show("请输入商家帐号！", 3, "");
                    return false;
                }
            }
            // A password is required in both modes. Each failed check shows its message and stops
            // at the first missing field.
            if (string.IsNullOrWhiteSpace(Password))
            {
                CMessageBox.Show("请输入登录密码！", 3, "");
                return false;
            }
            return true;
        }
        #endregion

        #region 登录方法


        /// <summary>
        /// 登录
        /// </summary>

        private void Login()
        {
            //无输入直接退出
            if (!CheckLoginMessage())
            {
                return;
            }

            Log4NetService.NotesToFile("获取联机状态");
            // The session counts as online only if the local connection check passes and the HTTP
            // probe also succeeds.
            IsOnLine = CheckCanbeUsedWebApi();
            Log4NetService.NotesToFile("IsOnLine=" + (IsOnLine ? "联机" : "脱机"));
            // Stays empty when the merchant lookup fails, which leads to the offline prompt
            // further down.
            string retLoginData = string.Empty;
            // Starts at 0, meaning no status. LoginAfter overwrites it, or it becomes -1 when
            // offline from the start. After an offline fallback inside the cloud branch it stays
            // 0, so the status checks below are skipped.
            int synTableNum = 0;
            if (IsOnLine)
            {
                #region 云端
                BusunessResult merchantItems = null;
                // Mode 1 looks merchants up by phone and password, and mode 0 by site code,
                // account and password. An 11-character Code picks mode 1 in either login mode.
                if (LAST_LOGIN_SHORT == "mobile" || Code.Length == 11)
                {
                    merchantItems = ilogin.GetMerchantList(Code, Password, "", "", 1);
                }
                else
                {
                    merchantItems = ilogin.GetMerchantList("", Password, Code, ShowAccount, 0);
                }
                if (merchantItems.Success)
                {
                    List<MerchantDto> merchantList = merchantItems.Data as List<MerchantDto>;
                    // Only more than one merchant opens the picker. A null list, or a count of 0
                    // or 1, goes to the else branch and logs in with empty merchant IDs.
                    if (merchantList != null && merchantList.Count > 1)
                    {
                        DravaTro.View.LoginSelectMerchantView loginSelectMerchant = new View.LoginSelectMerchantView(merchantList);
                        // Shown as a modal dialog owned by OwnerWindow. Any result other than true
                        // stops the login without a message.
                        bool? result = loginSelectMerchant.ShowDialog(OwnerWindow);
                        if (result.HasValue && result.Value == true)
                        {
                            LoginSelectMerchantViewModel loginMerchantModel = loginSelectMerchant.DataContext as LoginSelectMerchantViewModel;
                            if (LAST_LOGIN_SHORT == "mobile" || Code.Length == 11)
                            {
                                // Phone login passes both the chosen merchant's userid and sid;
                                // account login further down passes only the sid.
                                retLoginData = ilogin.MobileLoginSystem(Code, Password, loginMerchantModel.SelectMerchant.userid, loginMerchantModel.SelectMerchant.sid);
                            }
                            else
                            {
                                retLoginData = ilogin.LoginSystem(ShowAccount, Code, Password, loginMerchantModel.SelectMerchant.sid);
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (LAST_LOGIN_SHORT == "mobile" || Code.Length == 11)
                        {
                            retLoginData = ilogin.MobileLoginSystem(Code, Password, "", "");
                        }
                        else
                        {
                            retLoginData = ilogin.LoginSystem(ShowAccount, Code, Password, "");
                        }
                    }
                }
                else
                {
                    // Shows the lookup's failure message. Because retLoginData is still empty, the
                    // offline prompt below follows.
                    CMessageBox.Show(merchantItems.Message, 3, "");

                }
                Log4NetService.NotesToFile("retLoginData=" + (string.IsNullOrWhiteSpace(retLoginData) ? "empty" : "received"));
                // An empty reply, or this exact error string, turns the session offline once the
                // user confirms. Declining the prompt, or OffLineLogin returning -1, stops the
                // login.
                if (string.IsNullOrWhiteSpace(retLoginData) || retLoginData == "err_username_or_password_error")
                {
                    IsOnLine = false;
                    if (CMessageBox.Show("请确认用户名和密码，以及网络状况！\n\n确认脱机模式吗?", "系统提示", CMessageBoxButton.YesNo) !=
                        CMessageBoxResult.Yes)
                    {
                        return;
                    }
                    if (OffLineLogin() < 0)
                    {
                        return;
                    }
                }
                else
                {
                    // LoginAfter returns 1 on success, -2 for a bad or failed reply, and -3 when
                    // host locking needs an address the reply did not include.
                    synTableNum = LoginAfter(retLoginData);
                }
                #endregion
            }
            else
            {
                // No network or failed probe: -1 sends control to the offline confirmation below.
                synTableNum = -1;
            }
            // -1 asks the user to confirm offline mode, -3 needs a working host address, and -2
            // stops, since LoginAfter has already shown or logged the reason.
            if (synTableNum == -1)
            {
                IsOnLine = false;
                #region 脱机
                if (CMessageBox.Show("服务器连接失败，或者无法连接到云端，\n\n确认脱机模式吗?", "系统提示", CMessageBoxButton.YesNo) !=
                       CMessageBoxResult.Yes)
                {
                    return;
                }
                if (OffLineLogin() < 0)
                {
                    return;
                }
                #endregion
            }
            else if (synTableNum == -3)
            {
                // For -3 the saved host address is tested, or the user picks one; if neither
                // works, the login stops.
                if (!CheckHostUrl())
                {
                    return;
                }
            }
            else if (synTableNum == -2)
            {
                return;
            }

            // IsOnLine is still true only when the cloud login went through, because every offline
            // fallback above clears it.
            if (IsOnLine)
            {
                // The loading view gets 1 when the saved last-login account ID equals the ID of
                // the store just loaded, and 0 otherwise.
                Window login = new View.LoginLoadingView(this.lastLoginAccountID == pStoreModel.id.ToString() ? 1 : 0);
                login.ShowInTaskbar = false;
                login.Show();
            }
            else
            {
                MainWindow loginWindow = new MainWindow();
                loginWindow.Show();
            }
            //出现登录成功就要关闭登录窗口，然后打开窗口
            this._closeAction();
        }

        /// <summary>
        /// 检测主机
        /// </summary>
        /// <returns></returns>
        private bool CheckHostUrl()
        {
            // HOSTPARAM from the configuration is the host address. If it is blank, or the host
            // fails GetHostSyncTime, the user is asked to choose a host.
            string hostinfo = CommBusiness.GetConfigValue("HOSTPARAM");
            if (!string.IsNullOrWhiteSpace(hostinfo))
            {
                BusunessResult busunessResult = syncClient.GetHostSyncTime(hostinfo);
                if (!busunessResult.Success)
                {
                    return ResetHostServer();
                }
            }
            else
            {
                return ResetHostServer();
            }
            return true;
        }

        /// <summary>
        /// 重新设定主机IP
        /// </summary>
        /// <returns></returns>
        private static bool ResetHostServer()
        {
            View.LocalHostSettingView lhsView = new View.LocalHostSettingView();
            // The dialog has no owner. Only a true result stores the chosen machine's localhost as
            // the host URL; a null or false result returns false.
            bool? result = lhsView.ShowDialog();
            if (result.HasValue)
            {
                if (result.Value == true)
                {
                    HostCommBusiness.LocalHostServerURL = lhsView.SelectMachines.localhost;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 脱机登录系统
        /// </summary>
        /// <returns></returns>
        private int OffLineLogin()
        {
            // The current mode string picks the offline lookup. On failure the message is shown
            // and -1 tells Login to stop.
            BusunessResult resultData = OffLineLoginData(LAST_LOGIN_SHORT);
            if (!resultData.Success)
            {
                CMessageBox.Show(resultData.Message, 3, "");
                return -1;
            }
            // A new SystemParam replaces any earlier one, so the offline session starts with only
            // the store and user set below.
            CommBusiness.systemParam = new SystemParam();
            // ArrayData is expected to be an object array with the store at index 0 and the user
            // at index 1; any other shape makes these casts throw.
            pStoreModel = (sys_store)((object[])resultData.ArrayData)[0];
            pUserModel = (sys_user)((object[])resultData.ArrayData)[1];
            CommBusiness.systemParam.StoreInfo = pStoreModel;
            CommBusiness.systemParam.SysUserModel = pUserModel;

            Log4NetService.NotesToFile("脱机登陆：数据加载成功");

            #region 启动主机
            // The host machine record from local data gives the host address. A blank address
            // falls back to CheckHostUrl, and if that fails the offline login is abandoned.
            sys_machineDto machine = localLoginBusiness.GetHostMachine();
            if (string.IsNullOrWhiteSpace(machine.localhost))
            {
                if (!CheckHostUrl())
                {
                    return -1;
                }
            }
            else
            {
                HostCommBusiness.LocalHostServerURL = machine.localhost;
            }
            #endregion

            // Reads the stored machine number for the current SID and SPID. When no row exists,
            // CommBusiness.MachNo keeps its earlier value.
            t_bi_parameter model = iparamBusiness.GetParameter(CommBusiness.SID, CommBusiness.SPID, Constants.MACH_NO, "");
            if (model != null)
            {
                CommBusiness.MachNo = model.value;
            }

            // 1 signals success to Login; the only failure value this method returns is -1.
            return 1;
        }

        /// <summary>
        /// 登录服务
        /// </summary>
        /// <param name="loginmethod"></param>
        /// <returns></returns>
        public BusunessResult OffLineLoginData(string loginmethod)
        {
            if (loginmethod == "mobile")
            {
                // Both modes call the local service with the same arguments; the mode string
                // passed along tells it which fields to match.
                return localLoginBusiness.OffLineLoginData(loginmethod, ShowAccount, Code, Password);
            }
            else if (loginmethod == "account")
            {
                return localLoginBusiness.OffLineLoginData(loginmethod, ShowAccount, Code, Password);
            }
            // Any other mode, including the initial empty string, returns a failure with an empty
            // message.
            return new BusunessResult(false, "");
        }
        #endregion
        #region 登录数据处理

        /// <summary>
        /// 登录成功之后
        /// </summary>
        /// <param name="ret"></param>
        /// <returns></returns>
        public int LoginAfter(string ret)
        {
            if (string.IsNullOrWhiteSpace(ret))
            {
                // -2 makes Login stop without any further prompt.
                return -2;
            }
            //把信息写入到参数里面
            JObject obj = null;
            try
            {
                // A parse error, or a top level that is not an object (the cast fails inside the
                // try), is logged and returns -2.
                obj = (JObject)JsonConvert.DeserializeObject(ret);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("Json解析异常：" + ex.ToString());
                return -2;
            }
            if (!ClientSynBusiness.isSuccess(obj))
            {
                // A failure reply must carry message and errorCode. The message is shown to the
                // user and the error code is written to the log.
                CMessageBox.Show(obj["message"].ToString(), 3, "");
                Log4NetService.NotesToFile("错误提示：" + obj["errorCode"].ToString());
                return -2;
            }
            // The success field must also read as the string "true"; otherwise the method returns
            // -2 without a message.
            if (obj[Constants.Success] == null || obj[Constants.Success].ToString() != "true")
            {
                return -2;
            }
            var notime = obj["syndatatime"];
            // The sync time is optional and is only stored when the reply contains it.
            if (notime != null)
                CommBusiness.RequestSynDataTime = notime.ToString();
            JObject coutent = (JObject)obj["content"];
            // content, sytablenum and syalltablenum are expected in every successful reply; if one
            // is missing, the indexers or int.Parse throw.
            int SynTableNum = int.Parse(obj["sytablenum"].ToString());
            int SynAllNum = int.Parse(obj["syalltablenum"].ToString());
            // A missing or blank stoken is stored as an empty string rather than null.
            if (coutent["stoken"] == null || string.IsNullOrWhiteSpace(coutent["stoken"].ToString()))
            {
                CommBusiness.stoken = "";
            }
            else
            {
                CommBusiness.stoken = coutent["stoken"].ToString();
            }

            // Everything below runs only when the reply has a data field. Without it the method
            // still returns 1, having updated only the token and the sync time.
            if (obj["data"] != null)
            {
                // Cleared so that a repeated login does not save parameters gathered by an earlier
                // attempt.
                LAST_LOGIN_SHORT_HASH.Clear();
                #region 保存用户信息
                //用户model
                pUserModel = JsonConvert.DeserializeObject<sys_user>(coutent["user"].ToString());

                // Reuses an existing SystemParam and creates one only when none exists, then
                // records whether this login is online.
                if (CommBusiness.systemParam == null)
                {
                    CommBusiness.systemParam = new SystemParam();
                }
                CommBusiness.systemParam.IsOnline = IsOnLine;
                // When a user is present, the last-login key stores the mobile number, or the user
                // code if the mobile is blank; the user ID and the pwd value from the reply are
                // saved with it.
                if (pUserModel != null)
                {

                    //保存账号和密码
                    LAST_LOGIN_SHORT_HASH.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_SHORT, string.IsNullOrWhiteSpace(pUserModel.mobile) ? pUserModel.code : pUserModel.mobile, ""));
                    LAST_LOGIN_SHORT_HASH.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_USERID, pUserModel.userid, ""));
                    LAST_LOGIN_SHORT_HASH.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_USERPWD, pUserModel.pwd, ""));
                    // The input code saved for the next start follows the current mode: the mobile
                    // number in phone mode, the user code otherwise.
                    if (LAST_LOGIN_SHORT == "mobile")
                    {
                        LAST_LOGIN_SHORT_HASH.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_INPUTCODE, pUserModel.mobile, ""));
                    }
                    else
                    {
                        LAST_LOGIN_SHORT_HASH.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_INPUTCODE, pUserModel.code, ""));
                    }
                    CommBusiness.systemParam.SysUserModel = pUserModel;
                }
                #endregion

                #region 保存门点表信息
                //门点model
                pStoreModel = JsonConvert.DeserializeObject<sys_store>(coutent["store"].ToString());
                // The store account, store ID and parent store ID are queued for saving, and the
                // store becomes the shared StoreInfo.
                if (pStoreModel != null)
                {
                    LAST_LOGIN_SHORT_HASH.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_ACCOUNT, pStoreModel.account, ""));
                    LAST_LOGIN_SHORT_HASH.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_STORE_ID, pStoreModel.id.ToString(), ""));
                    LAST_LOGIN_SHORT_HASH.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_PARENT_STORE_ID, pStoreModel.spid.ToString(), ""));
                    //获取门店信息
                    CommBusiness.systemParam.StoreInfo = pStoreModel;
                }
                #endregion

                #region 清场时间处理
                // The store JSON is deserialized a second time into a separate object that is used
                // only for the clear-all time.
                clearTimeStoreModel = JsonConvert.DeserializeObject<sys_store>(coutent["store"].ToString());
                if (clearTimeStoreModel != null)
                {
                    // A default DateTime means no clear time was sent. Otherwise the time is
                    // formatted to the second and compared as text with the stored value, and only
                    // a changed value is written, both through ClearDataBusiness and to the
                    // parameter list.
                    if (clearTimeStoreModel.clearalltime != default(DateTime))
                    {
                        string clearallcountertime = ClearDataBusiness.GetClearAllTime();
                        string noclearallcountertime = clearTimeStoreModel.clearalltime.ToString("yyyy-MM-dd HH:mm:ss");
                        if (clearallcountertime != noclearallcountertime)
                        {
                            ClearDataBusiness.SetClearAllTime(noclearallcountertime);
                            LAST_LOGIN_SHORT_HASH.Add(new t_bi_parameter(SynTableNum, SynAllNum, Constants.ClearAllTime, noclearallcountertime, ""));
                        }
                    }
                }
                #endregion
                #region MQ賬號
                // ismqSynDataTime must be present in the reply. recive_server may be absent, and
                // then null is stored.
                LAST_LOGIN_SHORT_HASH.Add(new t_bi_parameter(0, 0, Constants.RabbitMQServerIP, obj["ismqSynDataTime"]["recive_server"]?.ToString(), ""));
                #endregion

                #region 保存参数表信息
                //云端返回成功，服务器验证参数信息
                if (coutent["paramstore"] != null)
                {
                    //MachNo、MachGetMallOrder、MachVIPMoney、MachVIPCharge

                    string MachNo = coutent["paramstore"]["MachNo"].ToString();
                    // MachNo and MachGetMallOrder must exist inside paramstore, because calling
                    // ToString on a missing key throws. The two VIP amounts may be absent and are
                    // then saved as null.
                    string MachGetMallOrder = coutent["paramstore"]["MachGetMallOrder"].ToString();
                    string MachVIPMoney = coutent["paramstore"]["MachVIPMoney"]?.ToString();
                    string MachVIPCharge = coutent["paramstore"]["MachVIPCharge"]?.ToString();

                    LAST_LOGIN_SHORT_HASH.Add(new t_bi_parameter(SynTableNum, SynAllNum, Constants.MACH_NO, MachNo, ""));
                    LAST_LOGIN_SHORT_HASH.Add(new t_bi_parameter(SynTableNum, SynAllNum, Constants.MACH_GET_MALL_ORDER, MachGetMallOrder, ""));
                    LAST_LOGIN_SHORT_HASH.Add(new t_bi_parameter(SynTableNum, SynAllNum, Constants.MACH_VIP_Money, MachVIPMoney, "清零金额"));
                    LAST_LOGIN_SHORT_HASH.Add(new t_bi_parameter(SynTableNum, SynAllNum, Constants.MACH_VIP_Charge, MachVIPCharge, "账户充值金额"));

                    // Also set directly on CommBusiness, so the current session uses the new
                    // machine number without reading the parameter back.
                    CommBusiness.MachNo = MachNo;

                    if (coutent["paramstore"]["sytime"] != null && !string.IsNullOrWhiteSpace(coutent["paramstore"]["sytime"].ToString()))
                    {
                        // sytime holds a nested JSON string, which is parsed again before being
                        // passed to ClearDataBusiness.Update.
                        ClearDataBusiness.Update((JObject)JsonConvert.DeserializeObject(coutent["paramstore"]["sytime"].ToString()));
                    }

                }
                #endregion

                #region 保存编号
                //保存编号
                if (coutent["BillNoCounter"] != null && !string.IsNullOrWhiteSpace(coutent["BillNoCounter"].ToString()))
                {
                    string bill_no = coutent["BillNoCounter"].ToString();
                    // The counter is the last four characters of the cloud bill number, minus one;
                    // for example, a number ending in "0042" gives 41. If the local sales data
                    // already holds a larger counter, such as 57, that larger value is kept.
                    int counter = Convert.ToInt32(bill_no.Substring(bill_no.Length - 4)) - 1;
                    ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();
                    int scanCounter = saleMasterBusiness.GetMaxMasterBillNoCounter(SynTableNum);
                    if (scanCounter > 0 && scanCounter > counter)
                    {
                        //数据库里面大于当前从云端拉过来的 所以要去数据库取出来
                        counter = scanCounter;
                    }
                    LAST_LOGIN_SHORT_HASH.Add(new t_bi_parameter(SynTableNum, SynAllNum, Constants.BillNoCounter, counter.ToString(), "开单编号计数器"));
                }
                #endregion

                // 写入数据
                if (coutent["settlemodel"] != null && !string.IsNullOrWhiteSpace(coutent["settlemodel"].ToString()))
                {
                    //从云端得到结算模式对象
                    List<t_bi_parameter> settlemodelList = JsonConvert.DeserializeObject<List<t_bi_parameter>>(coutent["settlemodel"].ToString());
                    // Settlement parameters arrive as a ready-made parameter list and are written
                    // on their own, before the collected list.
                    iparamBusiness.UpdateSetParameter(settlemodelList);
                }
                // All parameters gathered above are written in this one call.
                iparamBusiness.UpdateParameter(LAST_LOGIN_SHORT_HASH);
                //锁住主机
                if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
                {
                    if (coutent["hostparam"] != null && !string.IsNullOrWhiteSpace(coutent["hostparam"].ToString()))
                    {
                        HostCommBusiness.LocalHostServerURL = coutent["hostparam"].ToString();
                    }
                    else
                    {
                        return -3;
                    }
                }
            }
            // Also reached when the reply lacks data, in which case only the token and sync time
            // were updated.
            return 1;
        }
        #endregion
        #region 联机验证

        /// <summary>
        /// 检测云端是否可用
        /// 1.检测是否有外网
        /// 2.检测测试接口是否可用
        /// </summary>
        private bool CheckCanbeUsedWebApi()
        {
            //是否有外网
            if (!CommBusiness.LocalConnectionStatus())
            {
                // With no local connection the session is offline, and the server is not probed.
                return false;
            }
            // Once the local check passes, the HTTP probe alone decides the online state.
            return updateDataBusiness.CheckHttpOnline().Success;
        }

        /// <summary>
        /// 获取网络联机状态
        /// </summary>
        private void GetNetWorkIsConnected()
        {
            // Sets IsOnLine from the HTTP probe alone, without the local connection check that
            // CheckCanbeUsedWebApi performs first.
            BusunessResult busunessResult = updateDataBusiness.CheckHttpOnline();
            IsOnLine = busunessResult.Success;

        }
        #endregion

        #region 退出系统
        /// <summary>
        /// 退出系统
        /// </summary>
        public void Exit()
        {
            try
            {
                // The exit is queued on the UI dispatcher, so the current command handler returns
                // first. The catch only sees errors raised while queuing, not while the queued
                // code runs.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Ends the process with the current exit code.
                    System.Environment.Exit(Environment.ExitCode);
                    System.Diagnostics.Process[] noAlpha = System.Diagnostics.Process.GetProcessesByName(System.Diagnostics.Process.GetCurrentProcess().ProcessName);
                    if (noAlpha.Length > 0)
                    {
                        //// kill all if more then one instance.
                        foreach (System.Diagnostics.Process t in noAlpha)
                        {
                            if (!t.HasExited)
                            {
                                t.Kill();
                            }
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("系统退出出错：msg" + ex.ToString());
            }
        }
        #endregion

        #region 获取验证码
        /// <summary>
        /// 获取验证码
        /// </summary>
        public ICommand GetCodeCommand
        {
            get
            {
                return new RelayCommand(GetCode);
            }
        }
        private void GetCode()
        {
            // A mobile number is required before any request is sent.
            if (string.IsNullOrWhiteSpace(Mobile))
            {
                CMessageBox.Show("请输入手机号", 3, "");
                return;
            }
            // A failed request shows the service message and leaves the button enabled, so the
            // user can retry at once.
            BusunessResult busunessResult = ilogin.GetCode(Mobile, 6);
            if (!busunessResult.Success)
            {
                CMessageBox.Show(busunessResult.Message, 3, "");
            }
            else
            {
                IsEnabled = false;
                // A new timer is created for each successful request. It ticks every second into
                // GetMessage, which stops it when the countdown ends.
                DispatcherTimer timer = new DispatcherTimer();
                timer.Tick += new EventHandler(GetMessage);
                timer.Interval = new TimeSpan(0, 0, 1);
                timer.Start();
            }
        }

        /// <summary>
        /// 60秒倒计时描述
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetMessage(Object sender, EventArgs e)
        {

            // The first tick shows 59 seconds. After 60 ticks clock is 0, so the 61st tick resets
            // clock to 60, stops the timer and re-enables the button, about 61 seconds in all.
            if (this.clock > 0)
            {
                this.YZMContent = (--clock) + "秒获取验证码";
            }
            else
            {
                this.clock = 60;
                (sender as DispatcherTimer).Stop();
                this.YZMContent = "发送验证码";
                IsEnabled = true;
            }

        }

        #endregion
        #region 操作找回密码

        /// <summary>
        /// 返回登录
        /// </summary>
        public ICommand GoBackCommand
        {
            get
            {
                return new RelayCommand(WindowsLoad);
            }
        }
        private void WindowsLoad()
        {
            // Returns from the password-reset panel to the login panel; the reset fields keep what
            // was typed.
            this.LoginVisibility = Visibility.Visible;
            this.ResetPwdVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 找回密码
        /// </summary>
        public ICommand ForgotPassword
        {
            get
            {
                return new RelayCommand(ShowForgotPassword);
            }
        }

        private void ShowForgotPassword()
        {
            // Hides the login panel and shows the reset panel; no input is cleared.
            this.LoginVisibility = Visibility.Collapsed;
            this.ResetPwdVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 找回密码按钮命令
        /// </summary>
        public ICommand ResetPwdCommand
        {
            get
            {
                return new RelayCommand(ResetPwd);
            }
        }
        private void ResetPwd()
        {
            // Checks run in order: mobile number, verification code, new password, then
            // confirmation. The first failure shows its message and stops.
            if (string.IsNullOrWhiteSpace(Mobile))
            {
                CMessageBox.Show("请输入手机号码", 3, "");
                return;
            }
            if (string.IsNullOrWhiteSpace(VCode))
            {
                CMessageBox.Show("请输入验证码", 3, "");
                return;
            }
            if (string.IsNullOrWhiteSpace(NewPwd))
            {
                CMessageBox.Show("请输入新密码", 3, "");
                return;
            }
            // The new password and its confirmation must match exactly, character for character.
            if (NewPwd != VerifyNewPwd)
            {
                CMessageBox.Show("两次输入不同", 3, "");
                return;
            }
            // The verification code and the new password go to the service in one call. On success
            // the login panel comes back; on failure the service message is shown and the panel
            // stays.
            BusunessResult busunessResult = ilogin.AuthMsmCode(Mobile, VCode, NewPwd);
            if (busunessResult.Success)
            {
                CMessageBox.Show("密码重置成功", 3, "");
                LoginVisibility = System.Windows.Visibility.Visible;
                ResetPwdVisibility = Visibility.Collapsed;
            }
            else
            {
                CMessageBox.Show(busunessResult.Message, 3, "");
            }

        }
        #endregion
        #region 手机登录商家登录切换
        /// <summary>
        /// 手机登录命令
        /// </summary>
        public ICommand PhoneCommand
        {
            get
            {
                return new RelayCommand(PhoneLogin);
            }
        }
        private void PhoneLogin()
        {
            // Phone mode sets the height to 0 and the mode to "mobile", which CheckLoginMessage,
            // Login and OffLineLoginData all read.
            MerchantHeight = 0;
            LAST_LOGIN_SHORT = "mobile";
            PromptMsg = "					";
            // Code is refilled with the last phone number, replacing whatever was typed in
            // merchant mode.
            Code = lastLoginLastPhone;
            DisplayImg = new BitmapImage(new Uri("images/display/phone.jpg", UriKind.Relative));
        }
        /// <summary>
        /// 商家登录命令
        /// </summary>
        public ICommand MerchantCommand
        {
            get
            {
                return new RelayCommand(MerchantLogin);
            }
        }
        private void MerchantLogin()
        {
            // Merchant mode sets the height to 70 and the mode to "account"; Code switches to the
            // last typed site code.
            MerchantHeight = 70;
            LAST_LOGIN_SHORT = "account";
            PromptMsg = "商家登录";
            Code = lastLoginInputCode;
            // Switches the side picture to the account image, the counterpart of the phone image
            // used in phone mode.
            DisplayImg = new BitmapImage(new Uri("images/display/account.jpg", UriKind.Relative));
        }
        #endregion
    }
}
