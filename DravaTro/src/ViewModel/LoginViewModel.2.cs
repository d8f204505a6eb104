/*
 * Runs a WPF login screen. It holds the bound fields for both the login form and the
 * reset-password form, and turns button commands into handler calls. A login first checks the
 * connection, then fetches the merchant list from the web API, shows a picker when more than one
 * merchant comes back, and sends the final login. The reply JSON is copied into the shared system
 * parameters and a batch of saved settings. A failed request or no connection leads to an offline
 * login against local data, which then needs a local host server address. Success opens a loading
 * view when online or the main window when offline, then closes this window. The fields _userData,
 * _storeData, loginmethod and LoginBeforeSaveParam carry state between these steps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GalaSoft.MvvmLight;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using BaseBusiness = ComBusinessLayer.BaseBusiness;
using WebApiBusiness = ComBusinessLayer.WebApiBusiness;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using StyleCommon.CommControls.CMessageBox;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using StyleCommon;
using SeviceLayer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Models.ClientModels;
using StyleCommon.CommControls.CMessageBox;
using System.IO;
using System.Security.Policy;

namespace DravaTro.ViewModel
{
	/// <summary>
	/// OwnerWindow and _closeAction are used here but not declared here, so they come from
	/// BaseViewModel; the selection dialog is owned by OwnerWindow, and _closeAction ends every
	/// successful login.
	/// </summary>
	public class LoginViewModel : BaseViewModel
    {
        public delegate void TxtFocus();

        /// <summary>
        /// 账号
        /// </summary>
        private string _showAccount;

        /// <summary>
        /// Account name used only in store-code mode; CheckMsg requires it there, and LoginSystem
        /// and the offline check receive it. The constructor restores it from the last saved login
        /// account.
        /// </summary>
        public string ShowAccount
        {
            get { return _showAccount; }
            set
            {
                _showAccount = value;
                RaisePropertyChanged(() => ShowAccount);
            }
        }

        /// <summary>
        /// 提示语
        /// </summary>
        private string _promptMsg = "输入编码";

        /// <summary>
        /// Hint text for the code box; PhoneCommandClick and MerchantCommandClick each set their
        /// own text.
        /// </summary>
        public string PromptMsg
        {
            get { return _promptMsg; }
            set
            {
                _promptMsg = value;
                RaisePropertyChanged(() => PromptMsg);
            }
        }

        /// <summary>
        /// Window title; the constructor replaces it with OEMService.TicketTitle when
        /// OEMService.OEMID is above zero.
        /// </summary>
        private string _caption = "美萍餐饮管理系统";

        public string SoftName
        {
            get { return _caption; }
            set
            {
                _caption = value;
                RaisePropertyChanged(() => SoftName);
            }
        }

        /// <summary>
        /// No initializer, so it starts at the enum default Visibility.Visible; the constructor
        /// collapses it only in the OEMService case, at the same moment OEMVisibility turns
        /// visible.
        /// </summary>
        private Visibility _standVisibility;

        public Visibility StandVisibility
        {
            get { return _standVisibility; }
            set
            {
                _standVisibility = value;
                RaisePropertyChanged(() => StandVisibility);
            }
        }

        private Visibility _oemVisibility = Visibility.Collapsed;

        public Visibility OEMVisibility
        {
            get { return _oemVisibility; }
            set
            {
                _oemVisibility = value;
                RaisePropertyChanged(() => OEMVisibility);
            }
        }

        private string _code;

        /// <summary>
        /// Holds the phone number in phone mode or the store code in store-code mode. In LoginClick
        /// a value of exactly 11 characters takes the phone path whatever the mode.
        /// </summary>
        public string Code
        {
            get { return _code; }
            set
            {
                _code = value;
                RaisePropertyChanged(() => Code);
            }
        }

        private string _Password;

        /// <summary>
        /// Plain string bound to the password input; it is passed as is to the merchant list
        /// request, both online login calls and the offline check.
        /// </summary>
        public string Password
        {
            get { return _Password; }
            set
            {
                _Password = value;
                RaisePropertyChanged(() => Password);
            }
        }

        private int _fucsType;

        public int FucsType
        {
            get { return _fucsType; }
            set
            {
                _fucsType = value;
                RaisePropertyChanged(() => FucsType);
            }
        }

        /// <summary>
        /// Set to 0 by phone mode and to 70 by store-code mode.
        /// </summary>
        private int _merchantHeight;

        public int MerchantHeight
        {
            get { return _merchantHeight; }
            set
            {
                _merchantHeight = value;
                RaisePropertyChanged(() => MerchantHeight);
            }
        }

        private string _version;

        public string Version
        {
            get { return _version; }
            set
            {
                _version = value;
                RaisePropertyChanged(() => Version);
            }
        }

        /// <summary>
        /// Starts collapsed, while LoginVisibility starts at Visible; ForgotPasswordClick,
        /// GoBackCommandClick and a successful reset always set the two to opposite values.
        /// </summary>
        private Visibility _resetPwdVisibility = Visibility.Collapsed;

        public Visibility ResetPwdVisibility
        {
            get { return _resetPwdVisibility; }
            set
            {
                _resetPwdVisibility = value;
                RaisePropertyChanged(() => ResetPwdVisibility);
            }
        }

        private Visibility _loginVisibility;

        public Visibility LoginVisibility
        {
            get { return _loginVisibility; }
            set
            {
                _loginVisibility = value;
                RaisePropertyChanged(() => LoginVisibility);
            }
        }

        /// <summary>
        /// Caption of the get-code button; during the countdown the timer rewrites it every second,
        /// and it returns to this initial text when the count runs out.
        /// </summary>
        private string _yZMContent = "获取验证码";

        public string YZMContent
        {
            get { return _yZMContent; }
            set
            {
                _yZMContent = value;
                RaisePropertyChanged(() => YZMContent);
            }
        }

        /// <summary>
        /// Set false when a code request succeeds and back to true only by the timer once the clock
        /// reaches 0.
        /// </summary>
        private bool _isEnabled = true;

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged(() => IsEnabled);
            }
        }

        /// <summary>
        /// Reset form fields start as empty strings, so the equality test between NewPwd and
        /// VerifyNewPwd never compares against null unless the binding writes null.
        /// </summary>
        private string _mobile = "";

        public string Mobile
        {
            get { return _mobile; }
            set
            {
                _mobile = value;
                RaisePropertyChanged(() => Mobile);
            }
        }

        private string _VCode = "";

        public string VCode
        {
            get { return _VCode; }
            set
            {
                _VCode = value;
                RaisePropertyChanged(() => VCode);
            }
        }

        private string _newPwd = "";

        public string NewPwd
        {
            get { return _newPwd; }
            set
            {
                _newPwd = value;
                RaisePropertyChanged(() => NewPwd);
            }
        }

        private string _verifyNewPwd = "";

        public string VerifyNewPwd
        {
            get { return _verifyNewPwd; }
            set
            {
                _verifyNewPwd = value;
                RaisePropertyChanged(() => VerifyNewPwd);
            }
        }

        /// <summary>
        /// Stays null when the image file chosen in the constructor is not on disk.
        /// </summary>
        private BitmapImage _loginLeftImgUrl;//登录界面左侧广告图片

        public BitmapImage LoginLeftImgUrl
        {
            get { return _loginLeftImgUrl; }
            set
            {
                _loginLeftImgUrl = value;
                RaisePropertyChanged(() => LoginLeftImgUrl);
            }
        }

        /// <summary>
        /// Pack URI to an image compiled into the assembly; phone mode restores this one and
        /// store-code mode swaps in another.
        /// </summary>
        private BitmapImage _displayImg = new BitmapImage(new Uri("/DravaTro;component/Image/1920X1080.png", UriKind.Relative));//登录界面

        public BitmapImage DisplayImg
        {
            get { return _displayImg; }
            set
            {
                _displayImg = value;
                RaisePropertyChanged(() => DisplayImg);
            }
        }
        
        #region 外部变量
        /// <summary>
        /// Set by LoginClick from IsOnlineW and forced to false whenever the flow falls back to
        /// offline. It decides whether the loading view or MainWindow opens, and LoginAfter copies
        /// it into systemParam.IsOnline.
        /// </summary>
        public bool IsOnLine;

        /// <summary>
        /// Public so the view can store the control that last had focus; the on-screen keypad edits
        /// this control and does nothing when it is neither a TextBox nor a PasswordBox.
        /// </summary>
        public object FocusText;

        /// <summary>
        /// 用户表
        /// </summary>
        private Models.DBModels.sys_user _userData;

        /// <summary>
        /// 门店表
        /// </summary>
        private Models.DBModels.sys_store _storeData = new Models.DBModels.sys_store();

        #endregion 外部变量

        #region 私有变量

        /// <summary>
        /// Settings gathered while LoginAfter reads the server reply; they are written together by
        /// one UpdateParameter call at the end of that method, or just before its return -3.
        /// </summary>
        private List<Models.DBModels.t_bi_parameter> LoginBeforeSaveParam = new List<Models.DBModels.t_bi_parameter>();
        /// <summary>
        /// Starts in phone mode. It picks the fields CheckMsg requires, the offline login branch
        /// and which user field LoginAfter saves as the last input code.
        /// </summary>
        private string loginmethod = Constants.LOGIN_PHONE;
        /// <summary>
        /// Compared with the loaded store id in LoginClick to choose the loading view argument.
        /// </summary>
        private string lastloginuserid;
        private ComBusinessLayer.IWebApiBusiness.ILoginBusiness _loginBusiness = new WebApiBusiness.LoginBusiness();
        private ComBusinessLayer.IBaseBusiness.IParamBusiness _paramBusiness = new BaseBusiness.ParamBusiness();
        private ComBusinessLayer.IBaseBusiness.ILocalLoginBusiness _locallogin = new BaseBusiness.LocalLoginBusiness();

        /// <summary>
        /// CheckHttpOnline on this service decides whether an online login is tried at all.
        /// </summary>
        public ComBusinessLayer.IWebApiBusiness.IUpdateDataBusiness updateDataBusiness = new ComBusinessLayer.WebApiBusiness.UpdateDataBusiness();

        private ComBusinessLayer.IClientWebApiBusiness.ISyncClientWebApiBusiness syncClientWebApiBusiness = new ComBusinessLayer.ClientWebApiBusiness.SyncClientWebApiBusiness();
        #endregion 私有变量

        #region 构造函数
        /// <summary>
        /// The three last-login reads must come before MerchantCommand.Execute, because
        /// MerchantCommandClick copies _lastloginSyscode into Code at that moment.
        /// </summary>
        public LoginViewModel()
        {
            _showAccount = BaseBusiness.CommBusiness.GetLastLoginAccount();
            _lastloginSyscode = BaseBusiness.CommBusiness.GetLastLoginInputCode();
            _lastLoginLastPhone = BaseBusiness.CommBusiness.GetLastLoginLastPhone();
            
            // Only MerchantIsChecked picks the starting mode; PhoneIsChecked is restored for the
            // binding and saved again after an online login.
            MerchantIsChecked = BaseBusiness.CommBusiness.GetLOGINMerchantIsChecked();
            PhoneIsChecked = BaseBusiness.CommBusiness.GetLASTLOGINPhoneIsChecked();
            if (MerchantIsChecked == true)
            {
                // Runs the store-code handler directly, which also sets MerchantHeight,
                // loginmethod, PromptMsg and DisplayImg for that mode.
                MerchantCommand.Execute(null);
                Code = _lastloginSyscode;
            }
            else
            {
                Code = _lastLoginLastPhone;
            }
            ShowAccount = _showAccount;
            lastloginuserid = BaseBusiness.CommBusiness.GetLastLoginAccountID();
            //改变左侧图片
            string url = AppDomain.CurrentDomain.BaseDirectory;
            string imgpath = string.Empty;
            // Only a primary screen exactly 1024 pixels wide gets the smaller image and the
            // narrower "-3.1*" column; every other width keeps "-21*" and the larger image.
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width == 1024)
            {
                LeftImgWeight = "-3.1*";
                imgpath = System.IO.Path.Combine(url + @"Image\", @"LOGINLEFT1024-768.JPG");
            }
            else
            {
                imgpath = System.IO.Path.Combine(url + @"Image\LOGX_GENE", @"LOGINLEFT1280-1024.png");
            }
            // A missing file is not an error here; the left image simply stays unset.
            if (File.Exists(imgpath))
            {
                LoginLeftImgUrl = new BitmapImage(new Uri(imgpath, UriKind.Absolute));
            }
            
            if (OEMService.OEMID>0)
            {
               SoftName = OEMService.TicketTitle;
                OEMVisibility = Visibility.Visible;
                StandVisibility = Visibility.Collapsed;
            }
            // Screen width in pixels, for example 1280 on a 1280x1024 display.
            LoginWindowWeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
        }
        #endregion 构造函数
         
        #region 命令

        #region 登录界面命令
   
        /// <summary>
        /// Every read builds a new RelayCommand. The false argument is the MVVM Light
        /// keepTargetAlive flag, so the command holds its handler through a weak reference.
        /// </summary>
        public ICommand LoginCommand
        {
            get { return new RelayCommand(() => LoginClick(), false); }
        }

        public ICommand ExitCommand
        {
            get { return new RelayCommand(() => ExitCommandClick(), false); }
        }

        /// <summary>
        /// The keypad buttons share this handler. The button Name "clear" deletes one character,
        /// "empty" clears the field, and any other name appends the button's Content to the focused
        /// box. Nothing happens unless the parameter is a Button.
        /// </summary>
        private void ButtonBaseClickCommanClick(object a)//用一个事件来处理多个输入按钮，需要使用参数
        {
            if (a is Button)
            {
                Button b = a as Button;
                //判断当前获取焦点的控件是否是textbox，如果是textbox则直接添加值，如果是PasswordBox则输入*
                if (b.Name == "clear") //清理框
                {
                    if (FocusText is TextBox)
                    {
                        TextBox txt = FocusText as TextBox;
                        // Lengths 0 and 1 both end as an empty string, so Substring is never
                        // called with a length of -1. For example, "138" becomes "13", and "1"
                        // becomes "".
                        if (txt.Text.Length > 1)
                        {
                            txt.Text = txt.Text.Substring(0, txt.Text.Length - 1);
                        }
                        else
                        {
                            txt.Text = String.Empty;
                        }
                        txt.Focus();
                        // Focus alone would not put the caret at the end, so Select moves it there
                        // for the next keypad press.
                        txt.Select(txt.Text.Length, 0);
                    }
                    else if (FocusText is PasswordBox)
                    {
                        // PasswordBox has no Select method, so only focus is restored after
                        // trimming the password.
                        PasswordBox txt = FocusText as PasswordBox;
                        if (txt.Password.Length > 1)
                        {
                            txt.Password = txt.Password.Substring(0, txt.Password.Length - 1);
                        }
                        else
                        {
                            txt.Password = String.Empty;
                        }
                        txt.Focus();
                    }

                }
                else if (b.Name == "empty") //删除
                {
                    if (FocusText is TextBox)
                    {
                        TextBox txt = FocusText as TextBox;
                        txt.Text = String.Empty;
                        txt.Focus();
                        txt.Select(txt.Text.Length, 0);
                    }
                    else if (FocusText is PasswordBox)
                    {
                        PasswordBox txt = FocusText as PasswordBox;
                        txt.Password = String.Empty;
                        txt.Focus();
                    }
                }
                else
                {

                    if (FocusText is TextBox)
                    {
                        TextBox txt = FocusText as TextBox;
                        // Appends the button caption as text, so pressing "8" turns "13" into
                        // "138".
                        txt.Text = txt.Text + b.Content.ToString();
                        if (b.Content.ToString().Contains('.') == false)//小数点不设置光标
                        {
                            txt.Focus();
                            txt.Select(txt.Text.Length, 0);
                        }
                    }
                    else if (FocusText is PasswordBox)
                    {
                        PasswordBox txt = FocusText as PasswordBox;
                        txt.Password = txt.Password + b.Content.ToString();
                        if (b.Content.ToString().Contains('.') == false)//小数点不设置光标
                        {
                            txt.Focus();
                        }
                    }

                }
            }
        }
        /// <summary>
        /// 检查登录界面输入内容
        /// </summary>
        /// <returns></returns>
        private bool CheckMsg()
        {
            // Checks stop at the first empty required field and show one message. Phone mode needs
            // only Code; store-code mode needs Code and ShowAccount. Both modes need Password.
            if (loginmethod == Constants.LOGIN_PHONE)
            {
                if (string.IsNullOrWhiteSpace(Code))
                {
                    CMessageBox.Show("手机号码不能为空!", 3);
                    return false;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(Code))
                {
                    CMessageBox.Show("系统编码不能为空!", 3);
                    return false;
                }
                if (string.IsNullOrWhiteSpace(ShowAccount))
                {
                    CMessageBox.Show("登录账号不能为空!", 3);
                    return false;
                }
            }

            if (string.IsNullOrWhiteSpace(Password))
            {
                CMessageBox.Show("登录密码不能为空!", 3);
                return false;
            }

            return true;
        }
        /// <summary>
        /// 登录
        /// </summary>
        private 

        void LoginClick()
        {
            // Validation runs before any logging or network call, so a rejected form leaves no
            // trace in the log.
            if (!CheckMsg())
            {
                return;
            }

            Log4NetService.NotesToFile("登录点击");

            IsOnLine = IsOnlineW();
            Log4NetService.NotesToFile("是否联机：【" + (IsOnLine ? "联机" : "脱机") + "】");
            String returnValue = string.Empty;
            // Result codes used below: 1 means logged in, -1 means offline from the start and
            // leads to the offline question, -2 aborts silently, and -3 means no local host
            // address was supplied, so HostSetting must find one.
            int resultType = 0;//用于判断联机还是脱机登录的返回值是否通过了下方的判断

            if (IsOnLine)//联机
            {
                BusunessResult lr = null;
                // An 11-character Code takes the phone path even in store-code mode. The final
                // argument is 1 for the phone path and 0 for the store-code path.
                if (loginmethod == Constants.LOGIN_PHONE || Code.Length == 11)
                {
                    lr = _loginBusiness.GetMerchantList(Code, Password, "", "", 1);
                }
                else
                {
                    lr = _loginBusiness.GetMerchantList("", Password, Code, ShowAccount, 0);
                }
                // When the merchant list request fails, its message is shown and returnValue stays
                // empty, which falls into the server-failure question just below.
                if (lr.Success)
                {
                    List<Models.DtoModels.MerchantDto> lm = lr.Data as List<Models.DtoModels.MerchantDto>;
                    // More than one merchant opens the picker. Zero or one merchant logs in with
                    // empty user id and sid, leaving the choice to the server.
                    if (lm != null && lm.Count > 1)
                    {
                        View.LoginSelectMerchantView ls = new View.LoginSelectMerchantView((lr.Data as List<Models.DtoModels.MerchantDto>));
                        // Cancelling the picker leaves the login screen as it is.
                        if (ls.ShowDialog(OwnerWindow) == true)
                        {
                            LoginSelectMerchantViewModel lsvm = ls.DataContext as LoginSelectMerchantViewModel;
                            // Repeats the test used for the list request, so the login call
                            // matches the path that fetched the merchants.
                            if (loginmethod == Constants.LOGIN_PHONE || Code.Length == 11)
                            {
                                returnValue = _loginBusiness.MobileLoginSystem(Code, Password, lsvm.SelectMerchant.userid, lsvm.SelectMerchant.sid);
                            }
                            else
                            {
                                returnValue = _loginBusiness.LoginSystem(ShowAccount, Code, Password, lsvm.SelectMerchant.sid);
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (loginmethod == Constants.LOGIN_PHONE || Code.Length == 11)
                        {
                            returnValue = _loginBusiness.MobileLoginSystem(Code, Password, "", "");
                        }
                        else
                        {
                            returnValue = _loginBusiness.LoginSystem(ShowAccount, Code, Password, "");
                        }
                    }
                }
                else
                {
                    CMessageBox.Show(lr.Message, 3);
                }
                Log4NetService.NotesToFile("联机请求的值长度：" + (returnValue == null ? 0 : returnValue.Length));
                // An empty reply or the literal text "null" is treated as a timed-out request. If
                // the user accepts, an offline login takes over, and a success there leaves
                // IsOnLine false so MainWindow opens.
                if (String.IsNullOrWhiteSpace(returnValue) || returnValue == "null")//请求接口超时
                {
                    IsOnLine = false;
                    CMessageBoxResult Result = CMessageBox.Show("服务器连接失败,是否以脱机方式登录?", "询问", CMessageBoxButton.YesNo);

                    if (Result != CMessageBoxResult.Yes)
                        return;

                    // LocalLogin returns only 1 or -1, so a negative value here means the offline
                    // login failed and its message has already been shown.
                    resultType = LocalLogin();

                    if (resultType < 0)
                        return;
                }
                else//请求成功
                {
                    //序列化数据
                    resultType = LoginAfter(returnValue);
                }
            }
            else//脱机
            {
                // Skips every network call and uses the shared offline question below.
                resultType = -1;
            }

            // This value comes only from the offline branch, because LoginAfter returns 1, -2 or
            // -3 and a failed LocalLogin above has already returned.
            if (resultType == -1)
            {
                IsOnLine = false;
                CMessageBoxResult Result = CMessageBox.Show("网络错误,是否以脱机方式登录?", "询问", CMessageBoxButton.YesNo);

                if (Result != CMessageBoxResult.Yes)
                    return;

                resultType = LocalLogin();

                if (resultType < 0)
                    return;
            }
            else if (resultType == -3)
            {
                // Cancelling the host server picker aborts the login after the online data has
                // already been read.
                if (!HostSetting())
                    return;
            }
            else if (resultType == -2)
            {
                return;
            }

            //允许通过返回值，即离线或者在线登录成功，则打开界面
            if (IsOnLine)
            {
                // Passes 1 when the saved last-login id equals the id of the store just loaded,
                // for example "15" against store id 15; any other case passes 0.
                var dialog = new View.LoginLoadingView(lastloginuserid==_storeData.id.ToString()?1:0);
                dialog.ShowInTaskbar = false;
                dialog.Show();
            }
            else
            {
                // Offline there is no loading view, so the function buttons are read (or first stored) here.
                ViewModelHelper.FunctionButtonHelper.InitFunctionButton(true);
                ViewModelHelper.FunctionButtonHelper.InsertNewButton();
                MainWindow main = new MainWindow();
                main.Show();
            }
            // Closes this window last, after the next window is shown, so the application still
            // has an open window.
            _closeAction();//关闭本窗口
        }

   
        /// <summary>
        /// 联机环境下的本机服务器设置
        /// </summary>
        private bool HostSetting()
        {
            // Returns true when a host server is known. A configured remote address is kept only
            // if a sync-time request to it succeeds; an empty or unreachable address opens the
            // host picker.
            string remoteHostServerURL = BaseBusiness.CommBusiness.GetConfigValue("RemoteHostServerURL");

            if (!string.IsNullOrWhiteSpace(remoteHostServerURL))
            {
                if (syncClientWebApiBusiness.GetHostSyncTime(remoteHostServerURL).Success)
                {
                    return true;
                }
                else
                {
                    return HostSwitch();
                }
            }
            else
            {
                return HostSwitch();
            }

         
        }

        /// <summary>
        /// 联网服务器转换界面
        /// </summary>
        /// <returns></returns>
        private static bool HostSwitch()
        {
            // Static because it touches no instance state. A confirmed dialog stores the chosen
            // machine address in the static HostCommBusiness.LocalHostServerURL; cancelling
            // returns false and changes nothing.
            View.LocalHostSettingView serverswitch = new View.LocalHostSettingView();
            if (serverswitch.ShowDialog() == true)
            {
                ComBusinessLayer.HostBusiness.HostCommBusiness.LocalHostServerURL = serverswitch.SelectMachines.localhost;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <returns>登录是否成功</returns>
        private int LocalLogin()
        {
            // Returns 1 or -1. It checks the credentials against local data, publishes the store
            // and user, makes sure a host server address is set, then loads the machine number.
            BusunessResult br = OffLineLoginData(loginmethod);

            if (!br.Success)
            {
                CMessageBox.Show(br.Message, 3);
                return -1;
            }

            // Builds a fresh SystemParam, so values from any earlier attempt are discarded before
            // the store and user are set.
            ComBusinessLayer.BaseBusiness.CommBusiness.systemParam = new Models.DtoModels.SystemParam();
            // ArrayData must be an object array with the store at index 0 and the user at index 1;
            // any other shape makes these casts throw.
            object[] arr = br.ArrayData;
            _storeData = (Models.DBModels.sys_store)arr[0];
            _userData = (Models.DBModels.sys_user)arr[1];

            ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo = _storeData;
            ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.SysUserModel = _userData;

            Log4NetService.NotesToFile("获取本机服务器地址之前");
            Models.DtoModels.sys_machineDto machine = _locallogin.GetHostMachine();
            // A saved host machine address is used directly; without one the same check and picker
            // as the online case run, and cancelling fails the login.
            if (string.IsNullOrWhiteSpace(machine.localhost))
            {
                if (!HostSetting())
                    return -1;
            }
            else
            {
                ComBusinessLayer.HostBusiness.HostCommBusiness.LocalHostServerURL = machine.localhost;
            }
            // When no MACH_NO parameter is found, CommBusiness.MachNo keeps whatever value it
            // already had.
            var t_bi_price = _paramBusiness.GetParameter(ComBusinessLayer.BaseBusiness.CommBusiness.SID, ComBusinessLayer.BaseBusiness.CommBusiness.SPID, ComBusinessLayer.BaseBusiness.Constants.MACH_NO, "");
            if (t_bi_price != null)
            {
                CommBusiness.MachNo = t_bi_price.value;
            }

            return 1;
        }

        /// <summary>
        /// 本地登录
        /// </summary>
        /// <param name="loginmethod">
        /// 登录方式
        /// </param>
        /// <returns>登录结果Data中为门店中为sys_store，用户中为sys_user</returns>
        public BusunessResult OffLineLoginData(string loginmethod)
        {
            // Both known methods pass the same arguments to the local business layer. Any other
            // method gives a failed result with an empty message, which LocalLogin shows and turns
            // into -1.
            if (loginmethod == Constants.LOGIN_SYSTEM)
            {
                return _locallogin.OffLineLoginData(loginmethod, ShowAccount, Code, Password);
            }
            else if (loginmethod == Constants.LOGIN_PHONE)
            {
                return _locallogin.OffLineLoginData(loginmethod, ShowAccount, Code, Password);
            }
            else
            {
                return new BusunessResult(false, "");
            }
        }
        //联机服务器登录后返回登录结果
        public int LoginAfter(string ret)
        {
            // Returns -2 for an empty, unparsable, failed or empty-data reply and -3 when the
            // store needs a local host address the reply lacks. Otherwise it returns 1. Shared
            // CommBusiness values are set before the saved settings are built.
            if (string.IsNullOrWhiteSpace(ret))
            {
                return -2;
            }
            JObject json = null;
            try
            {
                // A reply that parses to a JSON array throws here when cast to JObject; the catch
                // logs it and gives the same -2 as malformed text.
                json = (JObject)JsonConvert.DeserializeObject(ret);
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("反序列化错误" + ex.ToString());
                return -2;
            }

            // A rejected login shows and logs the server message, then always returns -2 so
            // LoginClick ends without the offline question.
            if (!ComBusinessLayer.WebApiBusiness.ClientSynBusiness.isSuccess(json))
            {
                CMessageBox.Show(json["message"].ToString(), 3);
                Log4NetService.NotesToFile("积分宝返回异常：" + json["message"].ToString());

                if (json["millis"] != null)
                {
                    ("0").Equals(json["millis"].ToString());
                    return -2;
                }
                return -2;
            }
            else
            {
                if (json["data"] != null && json["data"].ToString() == "null")//数据为空
                {
                    return -2;
                }
                // Saved as text for later sync requests; a missing millis keeps the previous
                // value.
                var millis = json["millis"];

                if (millis != null)
                {
                    CommBusiness.RequestSynDataTime = millis.ToString();
                }

                JObject data = (JObject)json["data"];
                // The reply must carry integer sid and spid; these numbers become the scope of the
                // machine, bill and clear-time settings saved below.
                int l_Sid = int.Parse(json["sid"].ToString());
                int l_SPid = int.Parse(json["spid"].ToString());

                // A missing or blank stoken is stored as an empty string, so later readers never
                // see null from this login.
                if (data["stoken"] == null || string.IsNullOrWhiteSpace(data["stoken"].ToString()))
                {
                    CommBusiness.stoken = "";
                }
                else
                {
                    CommBusiness.stoken = data["stoken"].ToString();
                }

                // All the user, store and settings work below runs only when rabbitmqip is
                // present; without it the method returns 1 having set only the sync time and
                // stoken.
                if (json["rabbitmqip"] != null)
                {
                    _userData = JsonConvert.DeserializeObject<Models.DBModels.sys_user>(data["sysUserModel"].ToString());
                    if (ComBusinessLayer.BaseBusiness.CommBusiness.systemParam == null)
                        ComBusinessLayer.BaseBusiness.CommBusiness.systemParam = new Models.DtoModels.SystemParam();
                    ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.IsOnline = IsOnLine;
                    if (_userData != null)
                    {
                        // The short login name is the user's mobile when one is set, otherwise the
                        // user code.
                        LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter(0, 0, Constants.LAST_LOGIN_SHORT, string.IsNullOrWhiteSpace(_userData.mobile) ? _userData.code : _userData.mobile, ""));
                        LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter(0, 0, Constants.LAST_LOGIN_USERID, _userData.userid, ""));
                        LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter(0, 0, Constants.LAST_LOGIN_USERPWD, _userData.pwd, ""));
                        // Booleans are saved with ToString, giving "True" or "False", for the
                        // constructor to restore next time.
                        LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter(0, 0, Constants.LAST_LOGIN_PhoneIsChecked, PhoneIsChecked.ToString(), ""));
                        LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter(0, 0, Constants.LAST_LOGIN_MerchantIsChecked, MerchantIsChecked.ToString(), ""));
                        // The saved input code follows the active mode: the mobile in phone mode,
                        // the user code in store-code mode.
                        if (loginmethod == Constants.LOGIN_PHONE)
                        {
                            LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter(0, 0, Constants.LAST_LOGIN_INPUTCODE, _userData.mobile, ""));
                        }
                        else
                        {
                            LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter(0, 0, Constants.LAST_LOGIN_INPUTCODE, _userData.code, ""));
                        }
                        ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.SysUserModel = _userData;
                    }

                    _storeData = JsonConvert.DeserializeObject<Models.DBModels.sys_store>(data["sysStoreModel"].ToString());
                    if (_storeData != null)
                    {
                        LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter(0, 0, Constants.LAST_LOGIN_ACCOUNT, _storeData.account, ""));
                        LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter(0, 0, Constants.LAST_LOGIN_STORE_ID, _storeData.id.ToString(), ""));
                        LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter(0, 0, Constants.LAST_LOGIN_PARENT_STORE_ID, _storeData.spid.ToString(), ""));
                        ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo = _storeData;
                    }

                    // The company record uses the store model. A clear-all time is saved only when
                    // it is not DateTime.MinValue and differs from the stored one. Both sides are
                    // compared as "yyyy-MM-dd HH:mm:ss.fff" text, so any change in that format
                    // counts as a difference.
                    Models.DBModels.sys_store ds = JsonConvert.DeserializeObject<Models.DBModels.sys_store>(data["companyModel"].ToString());
                    if (ds != null)
                    {
                        if (ds.clearalltime != null && ds.clearalltime != DateTime.MinValue)
                        {
                            if (ClearDataBusiness.GetClearAllTime() != ds.clearalltime.ToString("yyyy-MM-dd HH:mm:ss.fff"))
                            {
                                ClearDataBusiness.SetClearAllTime(ds.clearalltime.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                                LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter(l_Sid, l_SPid, Constants.ClearAllTime, ds.clearalltime.ToString("yyyy-MM-dd HH:mm:ss.fff"), ""));

                            }
                        }
                    }

                    // The null-conditional operator stores null as the value when rabbitmqip has
                    // no localhost entry.
                    LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter(0, 0, Constants.RabbitMQServerIP, json["rabbitmqip"]["localhost"]?.ToString(), ""));

                    if (data["systemParam"] != null)
                    {
                        // MACH_NO must be present whenever systemParam is sent, since only the
                        // other three keys are read with the null-conditional operator.
                        string machNo = data["systemParam"]["MACH_NO"].ToString();
                        string mall_order = data["systemParam"]["M_MACH_GET_MALL_ORDER"]?.ToString();
                        string vip_Money = data["systemParam"]["M_MACH_VIP_Money"]?.ToString();
                        string vip_Charge = data["systemParam"]["M_MACH_VIP_Charge"]?.ToString();
                        LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter(l_Sid, l_SPid, Constants.MACH_NO, machNo, ""));
                        LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter(l_Sid, l_SPid, Constants.MACH_GET_MALL_ORDER, mall_order, ""));
                        LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter(l_Sid, l_SPid, Constants.MACH_VIP_Money, vip_Money, "M_SYS_BMIX"));//会员调整金额不再使用，更改为使用param下相同键名的参数
                        LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter(l_Sid, l_SPid, Constants.MACH_AddMoneyFlag, vip_Money, "M_SYS_BMIX"));//开启充值输入金额及赠送金额
                        LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter(l_Sid, l_SPid, Constants.MACH_VIP_Charge, vip_Charge, "M_SYS_BMIX"));//会员充值气泡参数，更改为使用param下相同键名的参数

                        CommBusiness.MachNo = machNo;

                        // BeginClearTime arrives as a JSON string holding an object; it is parsed
                        // again and handed straight to ClearDataBusiness.Update.
                        if (data["systemParam"]["BeginClearTime"] != null && !string.IsNullOrWhiteSpace(data["systemParam"]["BeginClearTime"].ToString()))
                        {
                            ComBusinessLayer.BaseBusiness.ClearDataBusiness.Update(
                        (JObject)JsonConvert.DeserializeObject(data["systemParam"]["BeginClearTime"]
                           .ToString())
                        );
                        }
                    }

                    // The last four characters of maxBillId are the counter, minus one. For
                    // example, "A10025" gives 25 - 1 = 24. A positive local counter that is
                    // higher, such as 30, wins. The id must have at least four characters.
                    if (data["maxBillId"] != null && (!string.IsNullOrWhiteSpace(data["maxBillId"].ToString())))
                    {
                        var at = data["maxBillId"].ToString();
                        int maxbillno = System.Convert.ToInt32(at.Substring(at.Length - 4)) - 1;
                        int localmaxbillno = new SaleMasterBusiness().GetMaxMasterBillNoCounter(l_Sid);

                        if (localmaxbillno > 0 && localmaxbillno > maxbillno)
                        {
                            maxbillno = localmaxbillno;
                        }

                        LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter(l_Sid, l_SPid, Constants.BillNoCounter, maxbillno.ToString(), Constants.SYS_PARAMETER));
                    }

                    if (data["modifyParams"] != null && !string.IsNullOrWhiteSpace(data["modifyParams"].ToString()))
                    {
                        // Changed parameters from the server are written at once through
                        // UpdateSetParameter, apart from the batch saved at the end.
                        List<Models.DBModels.t_bi_parameter> listparam = JsonConvert.DeserializeObject<List<Models.DBModels.t_bi_parameter>>(data["modifyParams"].ToString());
                        var returnparam = data["modifyParamComment"].ToString();
                        _paramBusiness.UpdateSetParameter(listparam);
                    }

                    // For miniverflag 2 the reply must name a local host. When it does, the saved
                    // remote and local host settings are blanked and the static address is set
                    // from the reply. When it does not, the batch is saved and -3 is returned.
                    if (ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.miniverflag == 2)
                    {
                        if (data["localhost"] != null && !string.IsNullOrWhiteSpace(data["localhost"].ToString()))
                        {
                            LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter() { code = "RemoteHostServerURL", sid = CommBusiness.SID, spid = CommBusiness.SPID, value = "" });
                            LoginBeforeSaveParam.Add(new Models.DBModels.t_bi_parameter() { code = "LocalHostServerURL", sid = CommBusiness.SID, spid = CommBusiness.SPID, value = "" });
                            HostCommBusiness.LocalHostServerURL = data["localhost"].ToString();
                        }
                        else
                        {
                            _paramBusiness.UpdateParameter(LoginBeforeSaveParam);
                            return -3;//没有本地服务器地址
                        }
                    }

                    // One write for every setting gathered above.
                    _paramBusiness.UpdateParameter(LoginBeforeSaveParam);

                }
            }
            return 1;
        }
        /// <summary>
        /// 判断是否联机
        /// </summary>
        /// <returns></returns>
        private bool IsOnlineW()
        {
            // The local connection check runs first, so no HTTP request is made when it fails.
            if (!ComBusinessLayer.BaseBusiness.CommBusiness.LocalConnectionStatus()) return false;
            BusunessResult ir = updateDataBusiness.CheckHttpOnline();
            return ir.Success;
        }
        /// <summary>
        /// 检查联机状态
        /// </summary>
        private void IsOnline()
        {
            // Uses only the HTTP check and writes IsOnLine directly, without the local connection
            // test that IsOnlineW applies first.
            BusunessResult ir = updateDataBusiness.CheckHttpOnline();
            IsOnLine = ir.Success;
        }

        private void ExitCommandClick() { Exit(); }

        /// <summary>
        /// 强制退出系统
        /// </summary>
        public void Exit()
        {
            // The work is queued on the UI dispatcher and runs after this handler returns, so this
            // catch only sees errors raised while queuing.
            try
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Environment.Exit(Environment.ExitCode);
                    Process[] allProcesses = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName); // 获得进程不变
                    if (allProcesses.Length > 0)
                    {
                        foreach (Process process in allProcesses)
                        {
                            if (!process.HasExited)
                            {
                                process.Kill();
                            }
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("强制退出系统出现异常" + ex.ToString());
            }
        }

        #endregion 登录界面命令

        #region 修改密码

        /// <summary>
        /// 申请验证码
        /// </summary>
        private void GetCodeCommandClick()
        {
            // Requires a mobile number. After a successful code request the button is disabled and
            // a one-second DispatcherTimer counts the shared clock down.
            if (string.IsNullOrWhiteSpace(Mobile))
            {
                CMessageBox.Show("手机号码不能为空!", 3);
                return;
            }

            BusunessResult mr = _loginBusiness.GetCode(Mobile, 6);

            if (!mr.Success)
            {
                CMessageBox.Show(mr.Message, 3);
                return;
            }

            IsEnabled = false;
            DispatcherTimer DispatcherTimer_1 = new DispatcherTimer();
            DispatcherTimer_1.Tick += delegate(object sender, EventArgs e)//采用匿名方法实现的事件响应
            {
                // Starting from 60, each tick shows 59, 58 and so on down to 0. The next tick
                // resets clock to 60, stops the timer, restores the caption and enables the
                // button, about 61 seconds in all.
                if (clock > 0)
                {
                    YZMContent = (--clock).ToString() + "秒后重发";
                }
                else
                {
                    clock = 60;//定时器清零
                    (sender as DispatcherTimer).Stop();
                    YZMContent = "获取验证码";//改变文字
                    IsEnabled = true;//触发可点击事件
                }
            };
            DispatcherTimer_1.Interval = new TimeSpan(0, 0, 1); //设置定时的间隔读秒1秒
            DispatcherTimer_1.Start();//开始定时。
        }

        private int _clock = 60;

        /// <summary>
        /// Countdown state outlives each timer and is reset to 60 only when a countdown finishes.
        /// </summary>
        public int clock
        {
            get { return _clock; }
            set { _clock = value; }
        }

        /// <summary>
        /// Returns from the reset form to the login form; the reset fields keep what was typed.
        /// </summary>
        private void GoBackCommandClick()
        {
            LoginVisibility = Visibility.Visible;
            ResetPwdVisibility = Visibility.Collapsed;
        }

        public ICommand GoBackCommand
        {
            get { return new RelayCommand(() => GoBackCommandClick(), false); }
        }

        public ICommand GetCodeCommand
        {
            get { return new RelayCommand(() => GetCodeCommandClick(), false); }
        }

        public ICommand ResetPwdCommand
        {
            get { return new RelayCommand(() => ResetPwdCommandClick(), false); }
        }

        public ICommand ForgotPassword
        {
            get { return new RelayCommand(() => ForgotPasswordClick(), false); }
        }

        private void ForgotPasswordClick()
        {
            LoginVisibility = Visibility.Collapsed;
            ResetPwdVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 重设密码
        /// </summary>
        private void ResetPwdCommandClick()
        {
            // Checks run in order: mobile, code, new password, then an exact, case-sensitive match
            // with the confirmation. A successful AuthMsmCode shows a message and returns to the
            // login form; a failed call shows its message and leaves the reset form open.
            if (string.IsNullOrWhiteSpace(Mobile))
            {
                CMessageBox.Show("手机号码不能为空修改密码前请先绑定或输入手机号码!", 3);
                return;
            }
            if (string.IsNullOrWhiteSpace(VCode))
            {
                CMessageBox.Show("验证码不能为空!", 3);
                return;
            }
            if (string.IsNullOrWhiteSpace(NewPwd))
            {
                CMessageBox.Show("新密码不能为空!", 3);
                return;
            }
            if (NewPwd != VerifyNewPwd)
            {
                CMessageBox.Show("输入的密码需要一致!", 3);
                return;
            }

            var resetResult = _loginBusiness.AuthMsmCode(Mobile, VCode, NewPwd);
            if (resetResult.Success)
            {
                CMessageBox.Show("修改成功!请使用新密码登录系统", 3);
                //修改成功之后把界面跳转到登录界面
                LoginVisibility = Visibility.Visible;
                ResetPwdVisibility = Visibility.Collapsed;
            }
            else
            {
                CMessageBox.Show(resetResult.Message, 3);
            }
        }

        #endregion 修改密码

        #region 登录方式
        /// <summary>
        /// Filled in the constructor and copied into Code each time phone mode is chosen, so
        /// anything already typed in Code is replaced.
        /// </summary>
        private string _lastLoginLastPhone = "";
        /// <summary>
        /// 手机登录
        /// </summary>
        private void PhoneCommandClick()
        {
            // Switches to phone mode: hides the merchant row, sets the method, hint, remembered
            // phone and image.
            MerchantHeight = 0;
            loginmethod = Constants.LOGIN_PHONE;
            PromptMsg = "输入编码";
            Code = _lastLoginLastPhone;
            DisplayImg = new BitmapImage(new Uri("/DravaTro;component/Image/1920X1080.png", UriKind.Relative));
        }

        private string _lastloginSyscode = "";

        private bool _Phone = true;

        public bool PhoneIsChecked
        {
            get { return _Phone; }
            set
            {
                _Phone = value;
                RaisePropertyChanged(() => PhoneIsChecked);

            }
        }

        private bool _Merchant = false;

        /// <summary>
        /// Read by the constructor to restore store-code mode and saved as "True" or "False" after
        /// an online login.
        /// </summary>
        public bool MerchantIsChecked
        {
            get { return _Merchant; }
            set
            {
                _Merchant = value;
                RaisePropertyChanged(() => MerchantIsChecked);

            }
        }

        /// <summary>
        /// Switches to store-code mode: shows the 70-high merchant row, sets the method, hint,
        /// remembered store code and second image.
        /// </summary>
        private void MerchantCommandClick()
        {
            MerchantHeight = 70;
            loginmethod = Constants.LOGIN_SYSTEM;
            PromptMsg = "输入手机号";
            Code = _lastloginSyscode;
            DisplayImg = new BitmapImage(new Uri("/DravaTro;component/Image/02.jpg", UriKind.Relative));
        }

        public ICommand MerchantCommand
        {
            get { return new RelayCommand(() => MerchantCommandClick(), false); }
        }

        public ICommand PhoneCommand
        {
            get { return new RelayCommand(() => PhoneCommandClick(), false); }
        }

        public ICommand ButtonBaseClickCommand
        {
            // Passes the CommandParameter through unchanged; the keypad handler acts only when it
            // is the clicked Button.
            get { return new RelayCommand<object>(a => ButtonBaseClickCommanClick(a), false); }
        }
        #endregion 登录方式

        #endregion  命令

        /// <summary>
        /// 登录界面左侧图片宽度
        /// </summary>
        private string _leftImgWeight = "-21*";

        /// <summary>
        /// Star-sized column width as text: "-21*" by default and "-3.1*" on a 1024-pixel-wide
        /// screen.
        /// </summary>
        public string LeftImgWeight
        {
            get { return _leftImgWeight; }
            set
            {
                _leftImgWeight = value;
                RaisePropertyChanged(() => LeftImgWeight);
            }
        }

        /// <summary>
        /// 登录框距离左边的宽度
        /// </summary>
        private int _loginWindowWeight;

        /// <summary>
        /// Set once in the constructor to the primary screen width in pixels.
        /// </summary>
        public int LoginWindowWeight
        {
            get { return _loginWindowWeight; }
            set
            {
                _loginWindowWeight = value;
                RaisePropertyChanged(() => LoginWindowWeight);
            }
        }
    }
}
