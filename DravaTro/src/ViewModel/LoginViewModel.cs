/*
 * Backs a login window that lets a user sign in by phone number or by merchant code plus account
 * ID, reset a password by SMS code, and type with an on-screen keypad. Init restores the last
 * login choices and sets layout for the screen; LoginCommandClick validates input, checks
 * connectivity, fetches the merchant list, may show a merchant picker, calls the login service
 * with retries and hands the JSON reply to LoginAfter. LoginAfter stores the user, the store and a
 * batch of parameter rows in CommBusiness and the local database, then returns 1, -2 or -3.
 * LoginCommandClick reads that code and the reply: an empty or unreachable reply leads to an
 * offline login through OffLine, -3 to choosing a host machine, and -2 stops. The field
 * _lastMethod, set by the two login-mode handlers, decides which fields are checked and which
 * service call is made. The constructor also subscribes to a "LogBack" message that logs in again
 * in a loop.
 */
using DravaTro.Resources;
using DravaTro.View;
using DravaTro.ViewModelHelper;
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IClientWebApiBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Printing;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace DravaTro.ViewModel
{
    public class LoginViewModel : BaseViewModel
    {
        public delegate void TxtFocus();

        private string _account;
        /// <summary>
        /// Account ID used only in merchant mode: ValidationData requires it when _lastMethod is
        /// not the phone method, it goes to LoginSystem and offline login, and LoginAfter saves it
        /// as the last short login in that mode.
        /// </summary>
        public string ShowAccount
        {
            get { return this._account; }
            set
            {
                this._account = value;
                this.RaisePropertyChanged(() => this.ShowAccount);
            }
        }

        /// <summary>
        /// Backs PromptMsg, the hint shown for the Code box, not the user's password (that is
        /// _passwordText); the two login-mode handlers swap it between the phone and user-name
        /// prompts.
        /// </summary>
        private string _password = Languages.EnterPhoneNumber;
        public string PromptMsg
        {
            get { return this._password; }
            set
            {
                this._password = value;
                this.RaisePropertyChanged(() => this.PromptMsg);
            }
        }

        /// <summary>
        /// Default program title; Init replaces it with OEMService.TicketTitle when
        /// OEMService.OEMID is above zero.
        /// </summary>
        private string _softName = Common.YouTooAI; 
        public string SoftName
        {
            get { return this._softName; }
            set
            {
                this._softName = value;
                this.RaisePropertyChanged(() => this.SoftName);
            }
        }

        /// <summary>
        /// Starts as Visibility.Visible, the enum's zero value, and is only collapsed by Init in
        /// the OEM case.
        /// </summary>
        private Visibility _standVisibility;
        public Visibility StandVisibility
        {
            get { return this._standVisibility; }
            set
            {
                this._standVisibility = value;
                this.RaisePropertyChanged(() => this.StandVisibility);
            }
        }

        /// <summary>
        /// Stays collapsed unless Init finds an OEMID above zero, so the OEM and standard elements
        /// are shown one at a time.
        /// </summary>
        private Visibility _oemVisibility = Visibility.Collapsed;
        public Visibility OEMVisibility
        {
            get { return this._oemVisibility; }
            set
            {
                this._oemVisibility = value;
                this.RaisePropertyChanged(() => this.OEMVisibility);
            }
        }

        private string _code;
        /// <summary>
        /// Holds the phone number in phone mode and the user code in merchant mode;
        /// LoginCommandClick and LogBack also take the phone route whenever this is exactly 11
        /// characters long, even in merchant mode.
        /// </summary>
        public string Code
        {
            get { return this._code; }
            set
            {
                this._code = value;
                this.RaisePropertyChanged(() => this.Code);
            }
        }

        private string _passwordText;
        /// <summary>
        /// Bound password text; Init fills it from the saved value only when RememberPassword was
        /// saved as true.
        /// </summary>
        public string Password
        {
            get { return this._passwordText; }
            set
            {
                this._passwordText = value;
                this.RaisePropertyChanged(() => this.Password);
            }
        }

        private int _fucsType;
        public int FucsType
        {
            get { return this._fucsType; }
            set
            {
                this._fucsType = value;
                this.RaisePropertyChanged(() => this.FucsType);
            }
        }

        private int _merchantHeight;
        /// <summary>
        /// 0 in phone mode and 70 in merchant mode, set by PhoneLoginCommandClick and
        /// PCMerchantLoginClick.
        /// </summary>
        public int MerchantHeight
        {
            get { return this._merchantHeight; }
            set
            {
                this._merchantHeight = value;
                this.RaisePropertyChanged(() => this.MerchantHeight);
            }
        }

        private string _version;
        public string Version
        {
            get { return this._version; }
            set
            {
                this._version = value;
                this.RaisePropertyChanged(() => this.Version);
            }
        }

        private Visibility _resetPwdVisibility = Visibility.Collapsed;
        /// <summary>
        /// Shown together with LoginVisibility collapsed, and the other way round:
        /// ForgoPasswordClick, GoBackCommandClick and a successful reset each flip the pair.
        /// </summary>
        public Visibility ResetPwdVisibility
        {
            get { return this._resetPwdVisibility; }
            set
            {
                this._resetPwdVisibility = value;
                this.RaisePropertyChanged(() => this.ResetPwdVisibility);
            }
        }

        private Visibility _loginVisibility;
        /// <summary>
        /// Starts as Visibility.Visible (the enum's zero value), so the login panel shows first.
        /// </summary>
        public Visibility LoginVisibility
        {
            get { return this._loginVisibility; }
            set
            {
                this._loginVisibility = value;
                this.RaisePropertyChanged(() => this.LoginVisibility);
            }
        }

        private string _yZMContent = Languages.SendCode;
        /// <summary>
        /// Text of the send-code button: the SendCode caption when idle, and a countdown such as
        /// "59s" while DispatcherTimer_Tick runs.
        /// </summary>
        public string YZMContent
        {
            get { return this._yZMContent; }
            set
            {
                this._yZMContent = value;
                this.RaisePropertyChanged(() => this.YZMContent);
            }
        }

        private bool _isEnabled = true;
        /// <summary>
        /// Set false when a verification code is sent and back to true once the countdown ends.
        /// </summary>
        public bool IsEnabled
        {
            get { return this._isEnabled; }
            set
            {
                this._isEnabled = value;
                this.RaisePropertyChanged(() => this.IsEnabled);
            }
        }

        private string _mobile = "";
        /// <summary>
        /// Phone number typed in the reset-password panel; GetCodeCommandClick and
        /// BackGetCodeCommandClick both reject it when empty or blank.
        /// </summary>
        public string Mobile
        {
            get { return this._mobile; }
            set
            {
                this._mobile = value;
                this.RaisePropertyChanged(() => this.Mobile);
            }
        }

        private string _vCode = "";
        /// <summary>
        /// Verification code typed in the reset panel; BackGetCodeCommandClick sends it with Mobile
        /// and NewPwd.
        /// </summary>
        public string VCode
        {
            get { return this._vCode; }
            set
            {
                this._vCode = value;
                this.RaisePropertyChanged(() => this.VCode);
            }
        }

        private string _newPwd = "";
        /// <summary>
        /// New password for the reset; BackGetCodeCommandClick requires it to be non-blank and
        /// equal to VerifyNewPwd.
        /// </summary>
        public string NewPwd
        {
            get { return this._newPwd; }
            set
            {
                this._newPwd = value;
                this.RaisePropertyChanged(() => this.NewPwd);
            }
        }

        private string _verifyNewPwd = "";
        public string VerifyNewPwd
        {
            get { return this._verifyNewPwd; }
            set
            {
                this._verifyNewPwd = value;
                this.RaisePropertyChanged(() => this.VerifyNewPwd);
            }
        }

        private BitmapImage _loginLeftImgUrl;
        /// <summary>
        /// Set by Init only when the chosen image file exists on disk; otherwise it stays null.
        /// </summary>
        public BitmapImage LoginLeftImgUrl
        {
            get { return this._loginLeftImgUrl; }
            set
            {
                this._loginLeftImgUrl = value;
                this.RaisePropertyChanged(() => this.LoginLeftImgUrl);
            }
        }

        private BitmapImage _displayImg = new BitmapImage(new Uri("Resources/Images/Login/phoneLogin.png", UriKind.Relative));
        /// <summary>
        /// Icon beside the Code box: phoneLogin.png in phone mode, swapped for username.png in
        /// merchant mode.
        /// </summary>
        public BitmapImage DisplayImg
        {
            get { return this._displayImg; }
            set
            {
                this._displayImg = value;
                this.RaisePropertyChanged(() => this.DisplayImg);
            }
        }


        private int _clock = 60;
        /// <summary>
        /// Seconds left in the resend countdown; unlike the other properties it raises no change
        /// notification, and DispatcherTimer_Tick resets it to 60 when the countdown ends.
        /// </summary>
        public int clock
        {
            get { return _clock; }
            set { _clock = value; }
        }

        /// <summary>
        /// Set by CheckOnLine at the start of each login and cleared when the server cannot be
        /// reached; at the end of LoginCommandClick it decides between the loading window and the
        /// main window.
        /// </summary>
        public bool IsOnLine;

        /// <summary>
        /// Filled by LoginAfter from the server reply or by OffLine from local data.
        /// </summary>
        private sys_user _user;
        /// <summary>
        /// Starts non-null; LoginCommandClick reads _store.id when opening the loading window, and
        /// LoginAfter or OffLine replace the instance.
        /// </summary>
        private sys_store _store = new sys_store();
        /// <summary>
        /// Store record from the reply's "windowstore" entry; only its clear-all time is used here.
        /// </summary>
        private sys_store _windowStore;
        /// <summary>
        /// Parameter rows queued by LoginAfter and written by _dataBase.UpdateParameter; rows are
        /// only appended, so each LoginAfter call on this instance, including those from LogBack,
        /// adds to the same list.
        /// </summary>
        private List<t_bi_parameter> tp_list = new List<t_bi_parameter>();

        /// <summary>
        /// These four values are loaded once by Init from the saved last-login parameters; the mode
        /// handlers put _lastPhone or _lastInputCode back into Code.
        /// </summary>
        private string _lastAccount;
        private string _lastInputCode;
        private string _lastPhone;
        private string _lastAccountId;
        /// <summary>
        /// Login method in use, one of the phone or account constants; starts as phone and changes
        /// only through the two login-mode handlers.
        /// </summary>
        private string _lastMethod = Constants.LAST_LOGIN_PHONE;

        /// <summary>
        /// 消息框文本框获取焦点的对象
        /// </summary>
        public object FocusText;

        /// <summary>
        /// 是否手机登录
        /// </summary>
        private bool _phoneIsChecked = true;
        /// <summary>
        /// Saved by LoginAfter as a parameter and read back in Init.
        /// </summary>
        public bool PhoneIsChecked
        {
            get { return this._phoneIsChecked; }
            set
            {
                this._phoneIsChecked = value;
                this.RaisePropertyChanged(() => this.PhoneIsChecked);
            }
        }

        /// <summary>
        /// 是否PC商户登录
        /// </summary>
        private bool _merchantIsChecked;
        /// <summary>
        /// Saved by LoginAfter and read back in Init, where true switches the window into merchant
        /// mode.
        /// </summary>
        public bool MerchantIsChecked
        {
            get { return this._merchantIsChecked; }
            set
            {
                this._merchantIsChecked = value;
                this.RaisePropertyChanged(() => this.MerchantIsChecked);
            }
        }

        /// <summary>
        /// 是否记住用户名密码
        /// </summary>
        private bool _rememberPassword;
        /// <summary>
        /// Saved by LoginAfter; when read back as true in Init, the saved password is filled in.
        /// </summary>
        public bool RememberPassword
        {
            get { return this._rememberPassword; }
            set
            {
                this._rememberPassword = value;
                this.RaisePropertyChanged(() => this.RememberPassword);
            }
        }
        private string _leftImgWeight = "1";
        /// <summary>
        /// "1" by default and "2.3" on a 1024-pixel-wide primary screen, as set in Init.
        /// </summary>
        public string LeftImgWeight
        {
            get { return this._leftImgWeight; }
            set
            {
                this._leftImgWeight = value;
                this.RaisePropertyChanged(() => this.LeftImgWeight);
            }
        }

        private int _loginWindowWeight = 0;
        /// <summary>
        /// Set by Init to the primary screen width in pixels.
        /// </summary>
        public int LoginWindowWeight
        {
            get { return this._loginWindowWeight; }
            set
            {
                this._loginWindowWeight = value;
                this.RaisePropertyChanged(() => this.LoginWindowWeight);
            }
        }

        /// <summary>
        /// Each command getter builds a new RelayCommand on every read and none passes a CanExecute
        /// delegate, so every command can always run.
        /// </summary>
        public ICommand LoginCommand
        {
            get { return new RelayCommand(LoginCommandClick); }
        }

        public ICommand ExitCommand
        {
            get { return new RelayCommand(ExitCommandClick); }
        }

        public ICommand ButtonBaseClickCommand
        {
            get { return new RelayCommand<object>(ButtonBaseClick); }
        }

        public ICommand MerchantCommand
        {
            get { return new RelayCommand(PCMerchantLoginClick); }
        }

        public ICommand PhoneCommand
        {
            get { return new RelayCommand(PhoneLoginCommandClick); }
        }

        public ICommand GoBackCommand
        {
            get { return new RelayCommand(GoBackCommandClick); }
        }

        public ICommand GetCodeCommand
        {
            get { return new RelayCommand(GetCodeCommandClick); }
        }

        /// <summary>
        /// Submits the password reset (BackGetCodeCommandClick), not a resend of the code.
        /// </summary>
        public ICommand ResetPwdCommand
        {
            get { return new RelayCommand(BackGetCodeCommandClick); }
        }

        /// <summary>
        /// Switches from the login panel to the reset-password panel.
        /// </summary>
        public ICommand ForgotPassword
        {
            get { return new RelayCommand(ForgoPasswordClick); }
        }

        /// <summary>
        /// Business objects created once per view model: _dataBase reads and writes parameter rows,
        /// _webService talks to the login server, _localLogin serves offline login and the local
        /// host record.
        /// </summary>
        IParamBusiness _dataBase = new ParamBusiness();
        ILoginBusiness _webService = new LoginBusiness();
        ILocalLoginBusiness _localLogin = new LocalLoginBusiness();
        /// <summary>
        /// Used by CheckOnLine for the HTTP reachability check.
        /// </summary>
        public IUpdateDataBusiness updateDataBusiness = new UpdateDataBusiness();
        /// <summary>
        /// Used by SetHostNumber to test whether the configured host answers.
        /// </summary>
        ISyncClientWebApiBusiness balanceDataBes = new SyncClientWebApiBusiness();

        public LoginViewModel()
        {
            // Subscribes this instance to string messages sent with the "LogBack" token on the
            // default messenger; LogBack then runs the re-login loop on whatever thread sends the
            // message.
            Messenger.Default.Register<string>(this, "LogBack", LogBack);
        }

        /// <summary>
        /// Loads saved login state and screen-based layout; it must run before the first login,
        /// because LoginCommandClick, LogBack and the mode handlers rely on the _last* fields it
        /// fills.
        /// </summary>
        public void Init()
        {
            _lastAccount = CommBusiness.GetLastLoginAccount();
            _lastInputCode = CommBusiness.GetLastLoginInputCode();
            _lastPhone = CommBusiness.GetLastLoginLastPhone();
            // Both flags are read separately, but only MerchantIsChecked decides the starting mode
            // below.
            MerchantIsChecked = CommBusiness.GetLOGINMerchantIsChecked();
            PhoneIsChecked = CommBusiness.GetLASTLOGINPhoneIsChecked();
            _lastAccountId = CommBusiness.GetLastLoginAccountID();
            RememberPassword = CommBusiness.GetLASTLOGINRememberPassword();
            if (MerchantIsChecked)
            {
                // Switches to merchant mode (sets _lastMethod, height 70, prompt and icon); in the
                // other branch _lastMethod keeps its phone default and the phone-mode handler is
                // not called.
                PCMerchantLoginClick();
                Code = _lastInputCode;
            }
            else
            {
                Code = _lastPhone;
            }

            if (RememberPassword == true)
            {
                Password = CommBusiness.GetLastLoginUserpwd();
            }
            // ShowAccount is filled in both modes from the saved account.
            ShowAccount = _lastAccount;
            #region 设置当前分辨率，启动重启

            var dir = AppDomain.CurrentDomain.BaseDirectory;
            string imgPathStr = string.Empty;
            var screenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            // Example: a primary screen 1024 pixels wide sets LeftImgWeight to "2.3" and picks
            // loginLeft_1024_768.png; any other width keeps "1" and picks loginLeft.png.
            if (screenWidth == 1024)
            {
                LeftImgWeight = "2.3";
                imgPathStr = Path.Combine(dir + "Resources/Images/LeftImg", "loginLeft_1024_768.png");
            }
            else
            {
                imgPathStr = Path.Combine(dir + "Resources/Images/LeftImg", "loginLeft.png");
            }
            // A missing image file is skipped quietly, leaving LoginLeftImgUrl null.
            if (File.Exists(imgPathStr))
            {
                LoginLeftImgUrl = new BitmapImage(new Uri(imgPathStr, UriKind.RelativeOrAbsolute));
            }
            #endregion

            // With a positive OEM ID the OEM title and elements replace the standard ones.
            if (OEMService.OEMID > 0)
            {
                SoftName = OEMService.TicketTitle; 
                OEMVisibility = Visibility.Visible;
                StandVisibility = Visibility.Collapsed;
            }

            LoginWindowWeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
        }

        #region 按钮单击事件
        /// <summary>
        /// Handles the on-screen keypad, acting on FocusText, which holds the TextBox or
        /// PasswordBox that last had focus. The button named "btnDeleteAll" removes the last
        /// character, "btnBackspace" clears the whole field, and any other button appends its
        /// Content. Null buttons or a FocusText that is neither box type do nothing. Example: field
        /// "1380" becomes "138" with btnDeleteAll, "" with btnBackspace and "13805" with a "5" key.
        /// </summary>
        void ButtonBaseClick(object btn)
        {
            var control = btn as Button;
            if (control != null && control.Name == "btnDeleteAll")
            {
                var text = this.FocusText as TextBox;
                if (text != null)
                {
                    // Substring only runs for lengths of 2 or more; lengths 1 and 0 fall to the
                    // else branch, which also avoids Substring(0, -1) on an empty field.
                    if (text.Text.Length > 1)
                    {
                        text.Text = text.Text.Substring(0, text.Text.Length - 1);
                    }
                    else
                    {
                        text.Text = string.Empty;
                    }

                    text.Focus();
                    // Moves the caret to the end so the next key appends after the last character.
                    text.Select(text.Text.Length, 0);
                    return;
                }

                var password = this.FocusText as PasswordBox;
                if (password != null)
                {
                    if (password.Password.Length > 1)
                    {
                        password.Password = password.Password.Substring(0, password.Password.Length - 1);
                    }
                    else
                    {
                        password.Password = string.Empty;
                    }

                    // Only focus is restored here; the caret is not moved explicitly as it is for
                    // the TextBox.
                    password.Focus();
                    return;
                }
            }
            else if (control != null && control.Name == "btnBackspace")
            {
                var text = this.FocusText as TextBox;
                if (text != null)
                {
                    text.Text = string.Empty;
                    text.Focus();
                    text.Select(text.Text.Length, 0);
                    return;
                }

                var password = this.FocusText as PasswordBox;
                if (password != null)
                {
                    password.Password = string.Empty;
                    password.Focus();
                    return;
                }
            }
            else if (control != null)
            {
                var text = this.FocusText as TextBox;
                if (text != null)
                {
                    // Content is an object, so string concatenation appends its ToString text.
                    text.Text = text.Text + control.Content;
                    // Keys whose content contains a '.' still append but do not give focus back to
                    // the field or move the caret.
                    if (!control.Content.ToString().Contains('.'))
                    {
                        text.Focus();
                        text.Select(text.Text.Length, 0);
                        return;
                    }
                }
                else
                {
                    var password = this.FocusText as PasswordBox;
                    if (password != null)
                    {
                        password.Password = password.Password + control.Content;
                        if (!control.Content.ToString().Contains('.'))
                        {
                            password.Focus();
                        }
                    }
                }
            }
 
        }

        #endregion

        #region 登陆验证数据
        private bool ValidationData()
        {
            if (_lastMethod == Constants.LAST_LOGIN_PHONE)
            {
                if (string.IsNullOrWhiteSpace(Code))
                {
                    CMessageBox.Show(Languages.PhoneNumberErrAppear, CMessageBoxIcon.Warn);
                    return false;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(Code))
                {
                    CMessageBox.Show(Languages.UsernameErrAppear, CMessageBoxIcon.Warn);
                    return false;
                }
                else if (string.IsNullOrWhiteSpace(ShowAccount))
                {
                    CMessageBox.Show(Languages.AccountIDNotEmpty, CMessageBoxIcon.Warn);
                    return false;
                }
            }

            if (string.IsNullOrWhiteSpace(Password))
            {
                CMessageBox.Show(Languages.PasswordErrAppear, CMessageBoxIcon.Warn);
                return false;
            }

            return true;
        }

        #endregion

        #region 登陆时间
        void LoginCommandClick()
        {
            if (!ValidationData())
                return;
            Log4NetService.NotesToFile("--------------------登录开始-------------------");
            

            // CheckOnLine first tests the local connection and then the HTTP service, so an
            // offline machine skips all server calls below.
            IsOnLine = CheckOnLine();
            Log4NetService.NotesToFile("网络正常状态-------"+ (IsOnLine?"可以连接上网络": "无法连接网络"));
            string object3 = string.Empty;
            // Stays 0 when the server reply is empty and offline login is accepted, which lets the
            // flow fall through to the offline main window below.
            int? result = 0;
            if (IsOnLine)
            {
                BusunessResult resultData = null;
                // The phone route is taken in phone mode or whenever Code has 11 characters; it
                // sends Code as the phone and flag 1, while the account route sends Code and
                // ShowAccount with flag 0.
                if (_lastMethod == Constants.LAST_LOGIN_PHONE || Code.Length == 11)
                {
                    resultData = _webService.GetMerchantList(Code, Password, "", "", 1);
                }
                else
                {
                    resultData = _webService.GetMerchantList("", Password, Code, ShowAccount, 0);
                }
                if (resultData.Success)
                {
                    var dirs = resultData.Data as List<MerchantDto>;
                    // Only more than one merchant opens the picker; zero or one merchant logs in
                    // directly with empty user and store IDs.
                    if (dirs != null && dirs.Count > 1)
                    {
                        var selectMerchantView = new LoginSelectMerchantView(dirs);

                        var dialogResult = selectMerchantView.ShowDialog(this.OwnerWindow);
                        // Closing the picker without a true result aborts the login with no
                        // message.
                        if (dialogResult == true)
                        {
                            var requestModel = selectMerchantView.DataContext as LoginSelectMerchantViewModel;
                            if (_lastMethod == Constants.LAST_LOGIN_PHONE || Code.Length == 11)
                            {
                                object3 = _webService.MobileLoginSystem(Code, Password, requestModel.SelectMerchant.userid, requestModel.SelectMerchant.sid);
                                // A null head3 means the reply was empty or the connection-failed
                                // text, so no retry is attempted for those.
                                var head3 = (string.IsNullOrWhiteSpace(object3) || object3 == DataLang.ConnectServerFail) ? null : (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(object3);
                                // When the server message contains the LoginFail text, the call is
                                // repeated up to five more times, each with
                                // CommBusiness.bgetdiskid set true first. The loop stops at the
                                // first reply without that text. Sleeps block the calling thread:
                                // at most 5 × 300 ms = 1.5 s over six calls.
                                if (head3 != null && head3["message"] != null && head3["message"].ToString().Contains(DataLang.LoginFail))
                                {
                                    //重试5次
                                    for(var i = 0;i< 5;i++)
                                    {
                                        CommBusiness.bgetdiskid = true;
                                        object3 = _webService.MobileLoginSystem(Code, Password, requestModel.SelectMerchant.userid, requestModel.SelectMerchant.sid);
                                        head3 = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(object3);
                                        if (head3["message"] == null || !head3["message"].ToString().Contains(DataLang.LoginFail))
                                        {
                                            break;
                                        }
                                        Thread.Sleep(300);
                                    }
                                }
                            }
                            else
                            {
                                // Account route for the picked merchant, passing only its sid; the
                                // retry rule is the same as the phone route above.
                                object3 = _webService.LoginSystem(ShowAccount, Code, Password, requestModel.SelectMerchant.sid);
                                var head3 = (string.IsNullOrWhiteSpace(object3) || object3 == DataLang.ConnectServerFail) ? null : (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(object3);
                                if (head3 != null && head3["message"] != null && head3["message"].ToString().Contains(DataLang.LoginFail))
                                {
                                    //重试5次
                                    for (var i = 0; i < 5; i++)
                                    {
                                        CommBusiness.bgetdiskid = true;
                                        object3 = _webService.LoginSystem(ShowAccount, Code, Password, requestModel.SelectMerchant.sid);
                                        head3 = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(object3);
                                        if (head3["message"] == null || !head3["message"].ToString().Contains(DataLang.LoginFail))
                                        {
                                            break;
                                        }
                                        Thread.Sleep(300);
                                    }
                                }
                            }                            
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (_lastMethod == Constants.LAST_LOGIN_PHONE || Code.Length == 11)
                        {
                            // Single-merchant or no-merchant phone login passes empty user and
                            // store IDs; retries follow the same rule as above.
                            object3 = _webService.MobileLoginSystem(Code, Password, string.Empty, string.Empty);
                            var head2 = (string.IsNullOrWhiteSpace(object3) || object3 == DataLang.ConnectServerFail) ? null : (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(object3);
                            if (head2 != null && head2["message"] != null && head2["message"].ToString().Contains(DataLang.LoginFail))
                            {
                                //重试5次
                                for (var i = 0; i < 5; i++)
                                {
                                    CommBusiness.bgetdiskid = true;
                                    object3 = _webService.MobileLoginSystem(Code, Password, string.Empty, string.Empty);
                                    head2 = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(object3);
                                    if (head2["message"] == null || !head2["message"].ToString().Contains(DataLang.LoginFail))
                                    {
                                        break;
                                    }
                                    Thread.Sleep(300);
                                }
                            }
                        }
                        else
                        {
                            // Single-merchant account login with an empty store ID, using the same
                            // retry rule.
                            object3 = _webService.LoginSystem(ShowAccount, Code, Password, string.Empty);
                            var head2 = (string.IsNullOrWhiteSpace(object3) || object3 == DataLang.ConnectServerFail) ? null : (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(object3);
                            if (head2 != null && head2["message"] != null && head2["message"].ToString().Contains(DataLang.LoginFail))
                            {
                                //重试5次
                                for (var i = 0; i < 5; i++)
                                {
                                    CommBusiness.bgetdiskid = true;
                                    object3 = _webService.LoginSystem(ShowAccount, Code, Password, string.Empty);
                                    head2 = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(object3);
                                    if (head2["message"] == null || !head2["message"].ToString().Contains(DataLang.LoginFail))
                                    {
                                        break;
                                    }
                                    Thread.Sleep(300);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Merchant-list failure shows its message; object3 is still empty, so the
                    // check below then offers offline login.
                    CMessageBox.Show(resultData.Message, CMessageBoxIcon.Warn);
                }

                // An empty reply or the connection-failed text is treated as losing the server:
                // the user is asked for offline login, declining aborts, and OffLine failing
                // aborts; otherwise result stays 0 and the offline window opens below.
                if (string.IsNullOrWhiteSpace(object3) || object3 == DataLang.ConnectServerFail)
                {
                    IsOnLine = false;
                    if (CMessageBox.Show(DataLang.OffLineLogin, Common.YouTooAI + Languages.OffLine, CMessageBoxButton.YesNo) != CMessageBoxResult.Yes)
                    {
                        return;
                    }
                    if (OffLine() < 0)
                    {
                        return;
                    }
                }
                else
                {
                    // Any other reply is processed by LoginAfter, which returns 1, -2 or -3.
                    result = LoginAfter(object3);
                }
            }
            else
            {
                // No connection at all: -1 sends the flow to the offline prompt below.
                result = -1;
            }

            // Offline prompt for the no-connection case; it uses a different message text from the
            // unreachable-server prompt above but the same accept and abort rules.
            if (result == -1)
            {
                IsOnLine = false;
                if (CMessageBox.Show(Languages.OfflineLogin, Common.YouTooAI + Languages.OffLine, CMessageBoxButton.YesNo) != CMessageBoxResult.Yes)
                {
                    return;
                }
                if (OffLine() < 0)
                {
                    return;
                }
            }
            else if (result == -3)
            {
                if (SetHostNumber() == false)
                    return;
            }
            else if (result == -2)
            {
                return;
            }

            if (IsOnLine)
            {
                // The loading window gets 1 when the saved account ID equals the store just logged
                // into, else 0; for example a saved "25" and a store id of 25 give 1.
                Window waitWindow = new LoginLoadingView(_lastAccountId == _store.id.ToString() ? 1 : 0);
                waitWindow.ShowInTaskbar = false;
                waitWindow.Show();
            }
            else
            {
                #region 添加悬浮按钮
                // Offline path: the floating function button is set up before the main window
                // opens.
                FunctionButtonHelper.InitFunctionButton(true);
                FunctionButtonHelper.InsertNewButton();
                #endregion
                MainWindow window = new MainWindow();
                window.Show();
            }

            // Reached only after one of the two windows above has been shown.
            _closeAction();
        }

        private bool SetHostNumber()
        {
            var hostIp = CommBusiness.GetConfigValue(Constants.HOST_IP_ADDRESS);
            if (!string.IsNullOrWhiteSpace(hostIp))
            {
                var balanceSyncDataResult = balanceDataBes.GetHostSyncTime(hostIp);
                if (!balanceSyncDataResult.Success)
                {
                    return SetHostNumberIp();
                }
            }
            else
            {
                return SetHostNumberIp();
            }
            return true;
        }

        private static bool SetHostNumberIp()
        {
            LocalHostSettingView localHostSettingView = new LocalHostSettingView();
            var setResult = localHostSettingView.ShowDialog();
            if (setResult == true)
            {
                HostCommBusiness.LocalHostServerURL = localHostSettingView.SelectMachines.localhost;
                return true;
            }
            return false;
        }

        private int OffLine()
        {
            var result_2 = OffLineLoginData(_lastMethod);            //登陆离线
            if (!result_2.Success)
            {
                CMessageBox.Show(result_2.Message, CMessageBoxIcon.Warn);
                return -1;
            }
            else
            {
                CommBusiness.systemParam = new SystemParam();
                // ArrayData is expected to be an object array holding the store at index 0 and the
                // user at index 1.
                _store = (sys_store)((Object[])(result_2.ArrayData))[0];
                _user = (sys_user)((Object[])(result_2.ArrayData))[1];

                CommBusiness.systemParam.StoreInfo = _store;
                CommBusiness.systemParam.SysUserModel = _user;

                #region update查询时间范围参数
                Models.Common.CommonParameter.queryflag = _store.queryflag;
                Models.Common.CommonParameter.querystarttime = _store.querystarttime;
                Models.Common.CommonParameter.queryendtime = _store.queryendtime;
                #endregion

                Log4NetService.NotesToFile("离线时获取本机IP地址");
                var localAddress = _localLogin.GetHostMachine();
                // An empty local host address falls back to SetHostNumber, whose refusal fails the
                // offline login.
                if (string.IsNullOrWhiteSpace(localAddress.localhost))
                {
                    if (SetHostNumber() == false)
                        return -1;
                }
                else
                {
                    HostCommBusiness.LocalHostServerURL = localAddress.localhost;
                }
                // Looks up the machine-number parameter for the current sid and spid; when no row
                // is found, CommBusiness.MachNo keeps its earlier value.
                var machParameter = _dataBase.GetParameter(CommBusiness.SID, CommBusiness.SPID, Constants.MACH_NO, "");
                if (machParameter != null)
                {
                    CommBusiness.MachNo = machParameter.value;
                }
            }

            return 1;
        }

        public BusunessResult OffLineLoginData(string loginmethod)
        {
            if (loginmethod == Constants.LAST_LOGIN_ACCOUNT)
            {
                return _localLogin.OffLineLoginData(loginmethod, ShowAccount, Code, Password);
            }
            else if (loginmethod == Constants.LAST_LOGIN_PHONE)
            {
                return _localLogin.OffLineLoginData(loginmethod, ShowAccount, Code, Password);
            }
            else
            {
                return new BusunessResult(false, "");
            }
        }

        #endregion

        #region 登陆后处理
        public int LoginAfter(string ret)
        {
            if (string.IsNullOrWhiteSpace(ret))
            {
                return -2;
            }

            JObject json = null;
            try
            {
                json = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(ret);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("非标准Json数据:" + ex.ToString());
                return -2;
            }
            // ClientSynBusiness.isSuccess decides acceptance first; the separate "success" check
            // below can still reject a reply it accepted.
            if (!ClientSynBusiness.isSuccess(json))
            {
                CMessageBox.Show(json["message"].ToString(), CMessageBoxIcon.Warn);
                Log4NetService.NotesToFile("移动端登陆失败:" + json["message"].ToString());
                return -2;
            }

            if (json["success"] == null || json["success"].ToString() != Constants.SERVICE_SUCCESS)
            {
                return -2;
            }
            #region 添加服务器时间

            // The server time is always kept as RequestSynDataTime; with auto-sync set to "Y",
            // only its yyyy-MM-dd date part is passed on to set the local clock, so the time of
            // day is not sent.
            var requestTime = json["time"];
            if (requestTime != null)
            {
                CommBusiness.RequestSynDataTime = requestTime.ToString();
                if (ParameterManager.GetAutoSyncServerTime() == "Y")
                {
                    var serverDataTime = Convert.ToDateTime(requestTime);
                    var localTimeStr = serverDataTime.ToString("yyyy-MM-dd");

                    SetLocalTimeBusiness.SetLocalTimeByStr(localTimeStr);
                    Log4NetService.NotesToFile("当前时间：" + localTimeStr);
                }
            }
            #endregion

            // Most values come from the nested "data" object, while sid and spid are read from the
            // top level of the reply.
            var resultData = json["data"] as JObject;            //获取登陆平台同步数据
            var sid = int.Parse(json["sid"].ToString());
            var spid = int.Parse(json["spid"].ToString());

            // A missing or blank stoken is stored as an empty string, never as null.
            if (resultData["stoken"] == null || string.IsNullOrWhiteSpace(resultData["stoken"].ToString()))
            {
                CommBusiness.stoken = "";
            }
            else
            {
                CommBusiness.stoken = resultData["stoken"].ToString();
            }
            if (resultData["user"] != null)
            {
                this._user = Newtonsoft.Json.JsonConvert.DeserializeObject<sys_user>(resultData["user"].ToString());      //登陆人员数据
                if (CommBusiness.systemParam == null) { CommBusiness.systemParam = new SystemParam(); }
                CommBusiness.systemParam.IsOnline = IsOnLine;                     //上下线状态

                if (this._user != null)
                {
                    #region 添加参数
                    // In phone mode the short last-login value is the user's mobile, or the user
                    // code when the mobile is blank; in account mode it is the typed ShowAccount.
                    if (_lastMethod == Constants.LAST_LOGIN_PHONE)
                    {
                        this.tp_list.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_SHORT, string.IsNullOrWhiteSpace(this._user.mobile) ? this._user.code : this._user.mobile, ""));           // 插入最后登陆帐号
                    }
                    else
                    {
                        this.tp_list.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_SHORT, this.ShowAccount, ""));                                                                 // 插入最后登陆帐号
                    }
                    this.tp_list.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_USERID, this._user.userid, ""));                                                                   // 插入最后登陆人员
                    // Saves the password as returned in the server's user record.
                    this.tp_list.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_USERPWD, this._user.pwd, ""));                                                                     // 插入最后登陆人员密码
                    this.tp_list.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_PhoneIsChecked, PhoneIsChecked.ToString(), ""));                                                   // 插入最后登陆方式是否手机登录
                    this.tp_list.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_MerchantIsChecked, MerchantIsChecked.ToString(), ""));                                              // 插入最后登陆方式是否PC商户登录
                    this.tp_list.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_RememberPassword, RememberPassword.ToString(), ""));                                               // 插入最后登陆方式是否记住用户名密码

                    // The input code saved is the mobile in phone mode and the user code
                    // otherwise; Init later puts it in Code when merchant mode is restored.
                    if (_lastMethod == Constants.LAST_LOGIN_PHONE)
                    {
                        this.tp_list.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_INPUTCODE, this._user.mobile, ""));                                                                     // 插入最后登陆库号
                    }
                    else
                    {
                        this.tp_list.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_INPUTCODE, this._user.code, ""));                                                                     // 插入最后登陆库号
                    }

                    CommBusiness.systemParam.SysUserModel = this._user;
                    #endregion
                }
                // The store is read from "store" inside "user" and is parsed even when the user
                // record itself came back null.
                this._store = Newtonsoft.Json.JsonConvert.DeserializeObject<sys_store>(resultData["user"]["store"].ToString());                 // 最后登陆的门店
                if (this._store != null)
                {
                    // These last-login rows are saved with sid and spid 0, unlike the product rows
                    // below, which carry the reply's sid and spid.
                    this.tp_list.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_ACCOUNT, this._store.account, ""));                            //插入最后登陆账户
                    this.tp_list.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_STORE_ID, this._store.id.ToString(), ""));                        // 插入最后登陆门店
                    this.tp_list.Add(new t_bi_parameter(0, 0, Constants.LAST_LOGIN_PARENT_STORE_ID, this._store.spid.ToString(), ""));              // 插入最后登陆的上层门店
                    CommBusiness.systemParam.StoreInfo = this._store;
                }

                this._windowStore = Newtonsoft.Json.JsonConvert.DeserializeObject<sys_store>(json["windowstore"].ToString());                    // 获取开窗参数
                if (this._windowStore != null)
                {
                    // A default DateTime means no clear-all time was sent. Otherwise the time is
                    // compared as "yyyy-MM-dd 00:00:00" text with the locally stored value, and on
                    // a difference it is stored locally and queued as a parameter.
                    if (_windowStore.clearalltime != new DateTime())
                    {
                        var localTime = ClearDataBusiness.GetClearAllTime();
                        if (localTime != _windowStore.clearalltime.ToString("yyyy-MM-dd 00:00:00"))
                        {
                            ClearDataBusiness.SetClearAllTime(_windowStore.clearalltime.ToString("yyyy-MM-dd 00:00:00"));
                            tp_list.Add(new t_bi_parameter(sid, spid, Constants.ClearAllTime, _windowStore.clearalltime.ToString("yyyy-MM-dd 00:00:00"), ""));
                        }
                    }
                }

                // A missing "odata" object or "rabbitmqurl" key gives a null value through the
                // null-conditional reads instead of an error.
                this.tp_list.Add(new t_bi_parameter(0, 0, Constants.RabbitMQServerIP, json["odata"]?["rabbitmqurl"]?.ToString(), ""));                    //返回Rabbitmq的ip
                // 插入最后参数
                if (resultData["product"] != null)
                {
                    // Each product value is read with a null-conditional, so a missing key queues
                    // a row with a null value.
                    var machno = resultData["product"]["mach_no"]?.ToString();
                    var machgetmallorder = resultData["product"]["mach_get_mall_order"]?.ToString();
                    var machvipmoney = resultData["product"]["mach_vip_money"]?.ToString();
                    var machvipcharge = resultData["product"]["mach_vip_charge"]?.ToString();
                    var machvipflag = resultData["product"]["mach_vip_money"]?.ToString();

                    this.tp_list.Add(new t_bi_parameter(sid, spid, Constants.MACH_NO, machno, ""));                             // 插入返回的机机号
                    this.tp_list.Add(new t_bi_parameter(sid, spid, Constants.MACH_GET_MALL_ORDER, machgetmallorder, ""));      // 插入返回的MACH_GET_MALL_ORDER
                    this.tp_list.Add(new t_bi_parameter(sid, spid, Constants.MACH_VIP_Money, machvipmoney, Constants.SYS_PARAMETER));  //插入充值优惠是否开启
                    this.tp_list.Add(new t_bi_parameter(sid, spid, Constants.MACH_VIP_Charge, machvipcharge, Constants.SYS_PARAMETER));              //充值组合优惠
                    this.tp_list.Add(new t_bi_parameter(sid, spid, Constants.MACH_AddMoneyFlag, machvipflag, Constants.SYS_PARAMETER));    //开启充值赠送积分及赠送优惠券
                    // The machine number from the server also becomes the live
                    // CommBusiness.MachNo.
                    CommBusiness.MachNo = machno;
                    // A non-blank "simple" entry is parsed again as a JSON object and handed to
                    // ClearDataBusiness.Update.
                    if (resultData["simple"] != null && !string.IsNullOrWhiteSpace(resultData["simple"].ToString()))
                    {
                        ClearDataBusiness.Update(JObject.Parse(resultData["simple"].ToString()));
                    }
                }
                if (json["cdata"] != null)
                {
                    if (json["cdata"]["syncquerycode"] != null && !string.IsNullOrWhiteSpace(json["cdata"]["syncquerycode"].ToString()))
                    {
                        // The sync query code is cast straight to an int from the JSON token.
                        Models.Common.CommonParameter.queryflag = (int)json["cdata"]["syncquerycode"];
                    }

                    if (json["cdata"]["datestart"] != null && !string.IsNullOrWhiteSpace(json["cdata"]["datestart"].ToString()))
                    {
                        string start_time = "{0} {1}";
                        // datestart is a time of day placed on today's date and dateend one on
                        // tomorrow's, so the query window crosses midnight; for example "08:00"
                        // and "02:00" give today 08:00 to tomorrow 02:00. Both the date text and
                        // the parse use the current culture.
                        Models.Common.CommonParameter.querystarttime = Convert.ToDateTime(string.Format(start_time, DateTime.Now.ToShortDateString(), json["cdata"]["datestart"]));
                    }

                    if (json["cdata"]["dateend"] != null && !string.IsNullOrWhiteSpace(json["cdata"]["dateend"].ToString()))
                    {
                        string end_time = "{0} {1}";
                        Models.Common.CommonParameter.queryendtime = Convert.ToDateTime(string.Format(end_time, DateTime.Now.AddDays(1).ToShortDateString(), json["cdata"]["dateend"]));
                    }
                }
                if (resultData["syscode"] != null && !string.IsNullOrWhiteSpace(resultData["syscode"].ToString()))
                {

                    string billNo = resultData["syscode"].ToString();
                    // The last four characters of syscode are read as the server counter, minus
                    // one. Example: a syscode ending "0042" gives 41; a larger local maximum such
                    // as 57 replaces it, while 0 keeps 41. The result is queued as the bill number
                    // counter.
                    int currentCounter = Convert.ToInt32(billNo.Substring(billNo.Length - 4)) - 1;
                    ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();
                    var maxCounter = saleMasterBusiness.GetMaxMasterBillNoCounter(sid);
                    if (maxCounter > 0 && maxCounter > currentCounter)
                    {
                        currentCounter = maxCounter;
                    }

                    this.tp_list.Add(new t_bi_parameter(sid, spid, Constants.BillNoCounter, currentCounter.ToString(), Constants.SYS_PARAMETER));            //账单号
                }

                if (resultData["data"] != null && !string.IsNullOrWhiteSpace(resultData["data"].ToString()))
                {
                    // Server-side parameter rows are written at once through UpdateSetParameter
                    // rather than queued in tp_list.
                    List<t_bi_parameter> synParam = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_bi_parameter>>(resultData["data"].ToString());
                    var str = resultData["str"].ToString();
                    _dataBase.UpdateSetParameter(synParam);                                 //这里是服务器端返回的数据
                }

                // Version rows are written at once through UpdateVersionService.
                if (resultData["ver"] != null && !string.IsNullOrWhiteSpace(resultData["ver"].ToString()))
                {
                    List<sys_version_serviceDto> synVer = Newtonsoft.Json.JsonConvert.DeserializeObject<List<sys_version_serviceDto>>(resultData["ver"].ToString());
                    _dataBase.UpdateVersionService(synVer);
                }
                // Stores with miniverflag 2 need a host path from "odata". When it is present, two
                // local address rows are queued with empty values under CommBusiness.SID and SPID,
                // and the host URL is taken from "groundpath". When it is missing, the queued rows
                // are still saved before -3 is returned.
                if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
                {
                    if (json["odata"] != null && !string.IsNullOrWhiteSpace(json["odata"].ToString()))
                    {
                        this.tp_list.Add(new t_bi_parameter() { code = Constants.LOCAL_ADDRESS, sid = CommBusiness.SID, spid = CommBusiness.SPID, value = "" });
                        this.tp_list.Add(new t_bi_parameter() { code = Constants.LOCAL_PUTHPATH, sid = CommBusiness.SID, spid = CommBusiness.SPID, value = "" });
                        HostCommBusiness.LocalHostServerURL = json["odata"]["groundpath"].ToString();
                    }
                    else
                    {
                        _dataBase.UpdateParameter(tp_list);
                        return -3;
                    }
                }

                // Writes all queued rows in one call.
                _dataBase.UpdateParameter(tp_list);
            }
            return 1;
        }
        #endregion

        private bool CheckOnLine()
        {
            if (!CommBusiness.LocalConnectionStatus())
            {
                return false;
            }
            BusunessResult requestResult = updateDataBusiness.CheckHttpOnline(true);
            return requestResult.Success;
        }

        private void CheckOnLineHost()
        {
            BusunessResult requestResult = updateDataBusiness.CheckHttpOnline(true);
            IsOnLine = requestResult.Success;
        }

        #region 退出
        void ExitCommandClick()
        {
            Exit();
        }

        /// <summary>
        /// 退出
        /// </summary>
        public void Exit()
        {
            try
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Environment.Exit(Environment.ExitCode);
                    var currentProcess = Process.GetCurrentProcess();
                    var runningProcs = Process.GetProcessesByName(currentProcess.ProcessName);
                    if (runningProcs.Length > 0)
                    {
                        foreach (var t in runningProcs)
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
                Log4NetService.NotesToFile("退出异常------" + ex);
            }
        }

        #endregion

        #region 获取验证码
        void GetCodeCommandClick()
        {
            if (string.IsNullOrWhiteSpace(this.Mobile))
            {
                CMessageBox.Show(DataLang.PhoneNumberErrAppear, CMessageBoxIcon.Warn);
                return;
            }

            BusunessResult result = _webService.GetCode(this.Mobile, 6);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, CMessageBoxIcon.Warn);
                return;
            }

            this.IsEnabled = false;
            DispatcherTimer timer = new DispatcherTimer();
            timer.Tick += new EventHandler(DispatcherTimer_Tick);
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Start();
        }

        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (this.clock > 0)
            {
                this.YZMContent = (--this.clock).ToString() + "s";
            }
            else
            {
                this.clock = 60;
                DispatcherTimer timer = sender as DispatcherTimer;
                timer.Stop();
                this.YZMContent = Languages.SendCode;
                this.IsEnabled = true;
            }
        }

        #endregion

        #region 忘记密码
        void GoBackCommandClick()
        {
            // Returns from the reset panel to the login panel without clearing any reset fields.
            this.LoginVisibility = Visibility.Visible;
            this.ResetPwdVisibility = Visibility.Collapsed;
        }
        void ForgoPasswordClick()
        {
            this.LoginVisibility = Visibility.Collapsed;
            this.ResetPwdVisibility = Visibility.Visible;
        }
        #endregion

        private void LogBack(string msg)
        {
            //判断返回是否正常
            int iCont = 1;
            while (true)
            {
                Log4NetService.NotesToFile("退出登录第" + iCont + "次请求");
                CommBusiness.stoken = "";
                string response = string.Empty;
                if (_lastMethod == Constants.LAST_LOGIN_PHONE || this.Code.Length == 11)
                {
                    response = _webService.MobileLoginSystem(this.Code, this.Password, "", "");
                }
                else
                {
                    response = _webService.LoginSystem(this.ShowAccount, this.Code, this.Password, "");
                }
                LoginAfter(response);

                Log4NetService.NotesToFile("退出登录返回数据");
                JObject json = null;
                var parsed = true;
                try
                {
                    json = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(response);
                }
                catch (Exception ex)
                {
                    parsed = false;
                    Log4NetService.NotesToFile("非标准Json数据:" + ex.ToString());
                }
                if (parsed && (json == null || json["success"] == null || json["success"].ToString() == Constants.SERVICE_SUCCESS))
                {
                    break;
                }
                iCont += 1;
                // iCont counts attempts, so at most 10 requests with 9 one-second waits are made;
                // after the tenth failure the global state is marked offline and the loop gives
                // up.
                if (iCont > 10)
                {
                    CommBusiness.systemParam.IsOnline = false;
                    Log4NetService.NotesToFile("退出登录失败并返回:" + iCont + "尝试过多，并返回");
                    return;
                }
                Log4NetService.NotesToFile("添加一秒等待");
                Thread.Sleep(1000);
            }

        }

        /// <summary>
        /// 重置密码
        /// </summary>
        private void BackGetCodeCommandClick()
        {
            // Checks run in order (mobile, code, new password, matching confirmation) and stop at
            // the first failure with its message.
            if (string.IsNullOrWhiteSpace(this.Mobile))
            {
                CMessageBox.Show(DataLang.PhoneNumberErrAppear, CMessageBoxIcon.Warn);
                return;
            }
            if (string.IsNullOrWhiteSpace(this.VCode))
            {
                CMessageBox.Show(DataLang.CheckCodeFormatErr, CMessageBoxIcon.Warn);
                return;
            }
            if (string.IsNullOrWhiteSpace(this.NewPwd))
            {
                CMessageBox.Show(DataLang.PasswordFormatErr, CMessageBoxIcon.Warn);
                return;
            }
            if (this.NewPwd != this.VerifyNewPwd)
            {
                CMessageBox.Show(DataLang.PasswordNoEqual, CMessageBoxIcon.Warn);
                return;
            }
            // On success the server's message is shown and the login panel returns; a failed
            // result shows nothing and the reset panel stays open.
            BusunessResult result = _webService.AuthMsmCode(this.Mobile, this.VCode, this.NewPwd);
            if (result.Success == true)
            {
                CMessageBox.Show(result.Message, CMessageBoxIcon.Warn);
                this.LoginVisibility = Visibility.Visible;
                this.ResetPwdVisibility = Visibility.Collapsed;
            }
        }

        #region 登录方式
        //手机、PC商户快捷登陆
        private void PhoneLoginCommandClick()
        {
            // Switches to phone mode: hides the merchant row, sets _lastMethod and the phone
            // prompt, and replaces whatever is in Code with the saved last phone.
            MerchantHeight = 0;
            _lastMethod = Constants.LAST_LOGIN_PHONE;
            PromptMsg = Languages.EnterPhoneNumber;
            this.Code = _lastPhone;
            DisplayImg = new BitmapImage(new Uri("Resources/Images/Login/phoneLogin.png", UriKind.Relative));
        }

        private void PCMerchantLoginClick()
        {
            // Switches to merchant mode: shows the 70-high merchant row, sets _lastMethod and the
            // user-name prompt, and replaces Code with the saved last input code.
            MerchantHeight = 70;
            _lastMethod = Constants.LAST_LOGIN_ACCOUNT;
            PromptMsg = Languages.UsernameShouldNotEmpty;
            this.Code = _lastInputCode;
            DisplayImg = new BitmapImage(new Uri("Resources/Images/Login/username.png", UriKind.Relative));
        }

        #endregion
    }
}
