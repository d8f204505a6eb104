/*
 * Runs the main window of a point-of-sale client. It holds bindable status properties, swaps the
 * page shown in a Frame, and runs three periodic jobs. Init must be called once with the frame and
 * owner window. It loads parameters, sets up the machine role, then picks the start page (tables,
 * AI pos or plain pos) from store and parameter flags; BackDefaultPage repeats that same choice
 * later. A BackgroundWorker polls connectivity every three seconds into YunHostMachineStatus. A
 * one-second timer refreshes clock texts and turns that flag plus the host machine status into the
 * status image. A scale timer copies weight readings into CommBusiness members that other screens
 * read.
 */
using ComBusinessLayer.AIBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.BaseBusiness.PromBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using SeviceLayer;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace DravaTro.ViewModel
{
    /// <summary>
    /// 主逻辑处理
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// Machine record of this terminal, loaded by InitMachine from the machine code held in
        /// CommBusiness.MachNo.
        /// </summary>
        public Models.DtoModels.sys_machineDto m_Machine;
        /// <summary>
        /// InitMachine fills this only on the table-mode path that is not the host, either from the
        /// HostMachineCode parameter or from GetHostMachine. While it is null, SetMachineStatus
        /// drops host status messages and SetMainStatus leaves the table-mode status image
        /// unchanged.
        /// </summary>
        public Models.DtoModels.sys_machineDto m_HostMachine;
        private string _version;
        private System.Windows.Media.Imaging.BitmapImage _mainBgImgUrl;
        private View.TableManage.TableManageView _tableManageView;
        private View.TakeoutOrderManage.TakeoutOrderManageView _takeoutOrderManageView;
        private View.OrderManage.OrderListView _orderListManageView;
        private View.MemberManage.MemberManageView _memberManageView;
        private View.PosManage.PosManageView _posManageView;
        private View.HandOverManage.HandOverManageView _handOverManageView;
        private View.ReserveManage.ResevreManageView _resevreManageView;
        private View.ReportManage.ReportManageView _reportManageView;
        private View.PosManage.SellOutManageView _sellOutManageView;
        private UserControl _settingView;
        private View.VoiceCallManage.VoiceCallManageView _voiceCallManageView;
        private View.PosManage.AIPosManageView _aiPosManageView;
        private UserControl _currentPage;
        private View.IndexManage.SecondaryScreenView _secondaryScreenView;
        private Frame mainFrame;
        /// <summary>
        /// Manual online override read by CheckIsOnline. The value 2 forces the cloud status
        /// offline and skips both connectivity probes; any other value lets the probes decide.
        /// </summary>
        private int _isOnlineByHand;
        private bool _isOpen;
        private string _storeName;
        private string _dateTimeShorttimeText;
        private string _dateTimeShortDateText;
        private string _dateTimeWeekText;
        private string _loginUserName;
        private string _machNo;
        private Models.DBModels.sys_user _userInfo;
        private bool _machineIsOpen;
        private int _status0Count;
        /// <summary>
        /// Counts one-second ticks; it goes up by one at the start of each DispatcherTimer_Tick.
        /// </summary>
        private int aTimer_wait;
        /// <summary>
        /// Date of the previous clock tick. It is compared with the current date, so a day change
        /// is still noticed when the 23:59:59 tick is skipped or delayed.
        /// </summary>
        private DateTime _lastTickDate = DateTime.Now.Date;
        /// <summary>
        /// Created in Init from digitalScaleParam, after InitParam has loaded that parameter and
        /// set its ElecInitDLL flag; the scale timer reads weights through it.
        /// </summary>
        private IDigitalScaleBusiness _DigitalScaleBusiness;

        /// <summary>
        /// 电子秤读数定时器
        /// </summary>
        private DispatcherTimer elecTimer = new DispatcherTimer();
        private string _currElecWeight = "0";
        private Visibility _voiceCallVisibility = Visibility.Collapsed;
        private string _isOnlineImg = "1";
        /// <summary>
        /// 联网状态检测
        /// </summary>
        private BackgroundWorker bgWorker = new BackgroundWorker();
        private WindowState _windowState = WindowState.Maximized;
        /// <summary>
        /// Highlighted menu index. Init and BackDefaultPage use 1 for tables, 5 for pos and 13 for
        /// AI pos, and CheckPage forces it back to 1 when a switch is refused.
        /// </summary>
        private int _selectIndex = 1;
        private string _isOnlineTag = "正在联网";
        private Visibility _takeOutOrderVisibility = Visibility.Collapsed;
        private string _yunHostMachineStatusColor = "#3DA7FF";
        private string _yunHostMachineStatusContent = "机器已上线";
        /// <summary>
        /// These badge and status defaults match what SetYunMachineStatus(true) and SetMainStatus
        /// produce for an online machine. The window therefore shows online until the first tick
        /// and the first check say otherwise.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage _yunHostMachineStatusImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("./Resources/onlineAdmin.png", UriKind.Relative));
        private System.Windows.Media.Imaging.BitmapImage _mainStatusImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("./Resources/statusOnlineImg.png", UriKind.Relative));
        /// <summary>
        /// Cloud connection flag. CheckIsOnline writes it off the UI thread and SetMainStatus reads
        /// it every second. It starts true, so the online icons show before the first check
        /// finishes.
        /// </summary>
        private bool _yunHostMachineStatus = true;
        private int _zHeight = 210;
        private Visibility _fVisibility = Visibility.Collapsed;
        private Visibility _zVisibility = Visibility.Collapsed;
        private System.Windows.Media.Imaging.BitmapImage _serviceImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("./Resources/serviceNormal.png", UriKind.Relative));
        private string _serviceMsg = "服务运行正常";
        private string _serviceErrorMsg = "";
        /// <summary>
        /// Start page mode chosen in Init: 2 for tables, 3 for AI pos and 1 for plain pos.
        /// </summary>
        private int _tablePosShowModel = 1;
        /// <summary>
        /// 每秒计数定时器
        /// </summary>
        private DispatcherTimer aTimer = new DispatcherTimer();
        /// <summary>
        /// These business objects are created with the view model, so they are ready before Init
        /// calls InitMachine, InitParam and CreateShortcutkeyParam.
        /// </summary>
        private IUpdateDataBusiness _UpdateDataBusiness = new UpdateDataBusiness();
        private IParamBusiness _ParamBusiness = new ParamBusiness();
        private IPrintService _PrintService = new PrintService();
        private ILocalLoginBusiness _LocalLoginBusiness = new LocalLoginBusiness();

        /// <summary>
        /// Each bindable property stores the value and raises PropertyChanged, so bound controls
        /// refresh; setting the same value again still raises the event.
        /// </summary>
        public string CurrElecWeight
        {
            get { return _currElecWeight; }
            set
            {
                _currElecWeight = value;
                RaisePropertyChanged(() => CurrElecWeight);
            }
        }
        public Models.DtoModels.sys_machineDto Machine
        {
            get { return m_Machine; }
            set
            {
                m_Machine = value;
                RaisePropertyChanged(() => Machine);
            }
        }
        public Models.DtoModels.sys_machineDto HostMachine
        {
            get { return m_HostMachine; }
            set
            {
                m_HostMachine = value;
                RaisePropertyChanged(() => HostMachine);
            }
        }
        public string Version
        {
            get { return _version; }
            set
            {
                _version = value;
                RaisePropertyChanged(() => Version);
            }
        }
        public Visibility VoiceCallVisibility
        {
            get { return _voiceCallVisibility; }
            set
            {
                _voiceCallVisibility = value;
                RaisePropertyChanged(() => VoiceCallVisibility);
            }
        }
        public System.Windows.Media.Imaging.BitmapImage MainBgImgUrl
        {
            get { return _mainBgImgUrl; }
            set
            {
                _mainBgImgUrl = value;
                RaisePropertyChanged(() => MainBgImgUrl);
            }
        }
        /// <summary>
        /// Page caches. These are plain properties without change notification; ActionMenuCommand
        /// fills each on first use and reuses it on later visits.
        /// </summary>
        public View.TableManage.TableManageView TableManageView
        {
            get { return _tableManageView; }
            set { _tableManageView = value; }
        }
        public View.TakeoutOrderManage.TakeoutOrderManageView TakeoutOrderManageView
        {
            get { return _takeoutOrderManageView; }
            set { _takeoutOrderManageView = value; }
        }
        public View.OrderManage.OrderListView OrderListManageView
        {
            get { return _orderListManageView; }
            set { _orderListManageView = value; }
        }
        public View.MemberManage.MemberManageView MemberManageView
        {
            get { return _memberManageView; }
            set { _memberManageView = value; }
        }
        public View.PosManage.PosManageView posManageView
        {
            get { return _posManageView; }
            set { _posManageView = value; }
        }
        public View.HandOverManage.HandOverManageView HandOverManageView
        {
            get { return _handOverManageView; }
            set { _handOverManageView = value; }
        }
        public View.ReserveManage.ResevreManageView ResevreManageView
        {
            get { return _resevreManageView; }
            set { _resevreManageView = value; }
        }
        public View.ReportManage.ReportManageView ReportManageView
        {
            get { return _reportManageView; }
            set { _reportManageView = value; }
        }
        public View.PosManage.SellOutManageView sellOutManageView
        {
            get { return _sellOutManageView; }
            set { _sellOutManageView = value; }
        }
        public UserControl SettingView
        {
            get { return _settingView; }
            set { _settingView = value; }
        }
        public View.VoiceCallManage.VoiceCallManageView VoiceCallManageView
        {
            get { return _voiceCallManageView; }
            set { _voiceCallManageView = value; }
        }
        public View.PosManage.AIPosManageView AIPosManageView
        {
            get { return _aiPosManageView; }
            set { _aiPosManageView = value; }
        }
        /// <summary>
        /// The page last put into the frame. CheckPage and the tableManage case compare it by
        /// reference with the cached views to tell which page is showing.
        /// </summary>
        public UserControl CurrentPage
        {
            get { return _currentPage; }
            set { _currentPage = value; }
        }
        public View.IndexManage.SecondaryScreenView SecondaryScreenView
        {
            get { return _secondaryScreenView; }
            set { _secondaryScreenView = value; }
        }
        public virtual string IsOnlineImg
        {
            get { return _isOnlineImg; }
            set
            {
                _isOnlineImg = value;
                RaisePropertyChanged(() => IsOnlineImg);
            }
        }
        public virtual int IsOnlineByHand
        {
            get { return _isOnlineByHand; }
            set
            {
                _isOnlineByHand = value;
                RaisePropertyChanged(() => IsOnlineByHand);
            }
        }
        public virtual bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                _isOpen = value;
                RaisePropertyChanged(() => IsOpen);
            }
        }
        public string StoreName
        {
            get { return _storeName; }
            set
            {
                _storeName = value;
                RaisePropertyChanged(() => StoreName);
            }
        }
        public string DateTimeShorttimeText
        {
            get { return _dateTimeShorttimeText; }
            set
            {
                _dateTimeShorttimeText = value;
                RaisePropertyChanged(() => DateTimeShorttimeText);
            }
        }
        public string DateTimeShortDateText
        {
            get { return _dateTimeShortDateText; }
            set
            {
                _dateTimeShortDateText = value;
                RaisePropertyChanged(() => DateTimeShortDateText);
            }
        }
        public string DateTimeWeekText
        {
            get { return _dateTimeWeekText; }
            set
            {
                _dateTimeWeekText = value;
                RaisePropertyChanged(() => DateTimeWeekText);
            }
        }
        public string loginUserName
        {
            get { return _loginUserName; }
            set
            {
                _loginUserName = value;
                RaisePropertyChanged(() => loginUserName);
            }
        }
        public string MachNo
        {
            get { return _machNo; }
            set
            {
                _machNo = value;
                RaisePropertyChanged(() => MachNo);
            }
        }
        public Models.DBModels.sys_user userInfo
        {
            get { return _userInfo; }
            set
            {
                _userInfo = value;
                RaisePropertyChanged(() => userInfo);
            }
        }
        public WindowState WindowState
        {
            get { return _windowState; }
            set
            {
                _windowState = value;
                RaisePropertyChanged(() => WindowState);
            }
        }
        public int SelectIndex
        {
            get { return _selectIndex; }
            set
            {
                _selectIndex = value;
                RaisePropertyChanged(() => SelectIndex);
            }
        }
        public string IsOnlineTag
        {
            get { return _isOnlineTag; }
            set
            {
                _isOnlineTag = value;
                RaisePropertyChanged(() => IsOnlineTag);
            }
        }
        public Visibility TakeOutOrderVisibility
        {
            get { return _takeOutOrderVisibility; }
            set
            {
                _takeOutOrderVisibility = value;
                RaisePropertyChanged(() => TakeOutOrderVisibility);
            }
        }
        public string YunHostMachineStatusColor
        {
            get { return _yunHostMachineStatusColor; }
            set
            {
                _yunHostMachineStatusColor = value;
                RaisePropertyChanged(() => YunHostMachineStatusColor);
            }
        }
        public string YunHostMachineStatusContent
        {
            get { return _yunHostMachineStatusContent; }
            set
            {
                _yunHostMachineStatusContent = value;
                RaisePropertyChanged(() => YunHostMachineStatusContent);
            }
        }
        public System.Windows.Media.Imaging.BitmapImage YunHostMachineStatusImg
        {
            get { return _yunHostMachineStatusImg; }
            set
            {
                _yunHostMachineStatusImg = value;
                RaisePropertyChanged(() => YunHostMachineStatusImg);
            }
        }
        public System.Windows.Media.Imaging.BitmapImage MainStatusImg
        {
            get { return _mainStatusImg; }
            set
            {
                _mainStatusImg = value;
                RaisePropertyChanged(() => MainStatusImg);
            }
        }
        public bool YunHostMachineStatus
        {
            get { return _yunHostMachineStatus; }
            set
            {
                _yunHostMachineStatus = value;
                RaisePropertyChanged(() => YunHostMachineStatus);
            }
        }
        public bool MachineIsOpen
        {
            get { return _machineIsOpen; }
            set
            {
                _machineIsOpen = value;
                RaisePropertyChanged(() => MachineIsOpen);
            }
        }
        public int ZHeight
        {
            get { return _zHeight; }
            set
            {
                _zHeight = value;
                RaisePropertyChanged(() => ZHeight);
            }
        }
        public Visibility FVisibility
        {
            get { return _fVisibility; }
            set
            {
                _fVisibility = value;
                RaisePropertyChanged(() => FVisibility);
            }
        }
        public Visibility ZVisibility
        {
            get { return _zVisibility; }
            set
            {
                _zVisibility = value;
                RaisePropertyChanged(() => ZVisibility);
            }
        }
        public System.Windows.Media.Imaging.BitmapImage ServiceImg
        {
            get { return _serviceImg; }
            set
            {
                _serviceImg = value;
                RaisePropertyChanged(() => ServiceImg);
            }
        }
        public string ServiceMsg
        {
            get { return _serviceMsg; }
            set
            {
                _serviceMsg = value;
                RaisePropertyChanged(() => ServiceMsg);
            }
        }
        public string ServiceErrorMsg
        {
            get { return _serviceErrorMsg; }
            set
            {
                _serviceErrorMsg = value;
                RaisePropertyChanged(() => ServiceErrorMsg);
            }
        }
        public int Status0Count
        {
            get { return _status0Count; }
            set
            {
                _status0Count = value;
                RaisePropertyChanged(() => Status0Count);
            }
        }
        public int TablePosShowModel
        {
            get { return _tablePosShowModel; }
            set
            {
                _tablePosShowModel = value;
                RaisePropertyChanged(() => TablePosShowModel);
            }
        }

        /// <summary>
        /// Every getter builds a new RelayCommand each time the property is read. None of them
        /// supplies a can-execute check, so all these commands stay enabled.
        /// </summary>
        public ICommand MenuCommand
        {
            get { return new RelayCommand<string>(ActionMenuCommand); }
        }
        public ICommand DataExchangeCommand
        {
            get { return new RelayCommand(ActionDataExchangeCommand); }
        }
        public ICommand PrinterStatusCommand
        {
            get { return new RelayCommand(ActionPrinterStatusCommand); }
        }
        public ICommand MoreSetCommand
        {
            get { return new RelayCommand(ActionMoreSetCommand); }
        }
        public ICommand ExitCommand
        {
            get { return new RelayCommand(ActionExitCommand); }
        }
        public ICommand PopupCommand
        {
            get { return new RelayCommand(ActionPopupCommand); }
        }
        public ICommand WindowMinCommand
        {
            get { return new RelayCommand(ActionWindowMinCommand); }
        }
        public ICommand LockScreenCommand
        {
            get { return new RelayCommand(ActionLockScreenCommand); }
        }
        public ICommand UserinfoCommand
        {
            get { return new RelayCommand(ActionUserinfoCommand); }
        }
        public ICommand HelperCommand
        {
            get { return new RelayCommand(ActionHelperCommand); }
        }
        public ICommand TestCommand
        {
            get { return new RelayCommand(ActionTestCommand); }
        }
        /// <summary>
        /// Bound as the cancel action, it runs ActionMachineStatusCommand, which only closes the
        /// machine status popup.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(ActionMachineStatusCommand); }
        }
        public ICommand ServerLoginCommand
        {
            get { return new RelayCommand(ActionServerLoginCommand); }
        }

        public MainViewModel()
        {
        }

        /// <summary>
        /// 初始化主界面
        /// </summary>
        /// <param name="frame">页面容器</param>
        /// <param name="ownerWindow">所属窗口</param>
        public void Init(Frame frame, Window ownerWindow)
        {
            mainFrame = frame;
            OwnerWindow = ownerWindow;
            // These values come from the login state that CommBusiness.systemParam already holds,
            // so Init must run after that state is filled.
            loginUserName = CommBusiness.systemParam.SysUserModel.name;
            StoreName = CommBusiness.systemParam.StoreInfo.name;
            userInfo = CommBusiness.systemParam.SysUserModel;
            // Drops the first character of the version text, so "V2.1.0" becomes "2.1.0". An empty
            // version string makes Substring throw, because the start index 1 lies past the end.
            Version = CommBusiness.CurrentVersion.Substring(1, CommBusiness.CurrentVersion.Length - 1);
            // RunWorkerAsync returns at once and BgWorker_DoWork loops on a pool thread, so Init
            // carries on here on the UI thread.
            bgWorker.WorkerSupportsCancellation = true;
            bgWorker.DoWork += BgWorker_DoWork;
            bgWorker.RunWorkerCompleted += BgWorker_RunWorkerCompleted;
            bgWorker.RunWorkerAsync();
            // The one-second tick drives the clock texts, the cross-day flag, the status image and
            // the takeout status-0 count.
            aTimer.Tick += DispatcherTimer_Tick;
            aTimer.Interval = new TimeSpan(0, 0, 1);
            aTimer.Start();
            InitMachine();
            // InitParam must come before the start-page choice and the scale timer setup below. It
            // loads aiPosParam and digitalScaleParam and sets ElecInitDLL, and both of those
            // branches read these values.
            InitParam();
            CreateShortcutkeyParam();
            // Store flag miniverflag 2 opens tables; otherwise AI pos opens when its OpenFlag is
            // "1", else the plain pos page. The table branch leaves SelectIndex unchanged, which
            // is 1 at first start.
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                TablePosShowModel = 2;
                ActionMenuCommand("tableManage");
            }
            else if (CommBusiness.aiPosParam.OpenFlag == "1")
            {
                TablePosShowModel = 3;
                SelectIndex = 13;
                ActionMenuCommand("aiPosManage");
            }
            else
            {
                TablePosShowModel = 1;
                SelectIndex = 5;
                ActionMenuCommand("posManage");
            }
            CommViewModel.RabbitUpdate(true);
            // Flag "0" is the branch that InitMachine's log text marks as the host machine. Only
            // in that case are unfinished scan-code orders fetched, the takeout and scan-code
            // order services started, and the takeout menu shown further below.
            if (CommBusiness.GetMachGetMallOrderFlag() == "0")
            {
                CommBusiness.scanCodeOrderBusiness.GetUnFinishOrder();
                CommBusiness.takeOutOrderBusiness.Init();
                CommBusiness.scanCodeOrderBusiness.Init();
            }
            _DigitalScaleBusiness = new DigitalScaleBusiness(CommBusiness.digitalScaleParam);
            // No scale timer starts when the scale name is "TY-". A scale read through the DLL is
            // polled every 0.3 s and any other scale every 0.1 s; both call CalcCurrElecMaxWeight.
            if (CommBusiness.digitalScaleParam.ElecName != "TY-")
            {
                if (CommBusiness.digitalScaleParam.ElecInitDLL == "1")
                {
                    elecTimer.Tick += CalcCurrElecMaxWeight;
                    elecTimer.Interval = TimeSpan.FromSeconds(0.3);
                    elecTimer.Start();
                }
                else
                {
                    elecTimer.Tick += CalcCurrElecMaxWeight;
                    elecTimer.Interval = TimeSpan.FromSeconds(0.1);
                    elecTimer.Start();
                }
            }
            // Puts a default printer parameter object in place when none was loaded, so later
            // readers of sysPrnParam get an object rather than null.
            if (CommBusiness.sysPrnParam == null)
            {
                CommBusiness.sysPrnParam = new Models.PrintModels.PrinterParam();
            }
            if (CommBusiness.GetMachGetMallOrderFlag() == "0")
            {
                TakeOutOrderVisibility = Visibility.Visible;
            }
            else
            {
                TakeOutOrderVisibility = Visibility.Collapsed;
            }
            // A host address change message leads to a restart prompt. An outside-order message
            // refreshes the takeout page, if that page has been opened.
            MsgBusiness.UpdateHostIpAction += UpdateRestart;
            MsgBusiness.RefreshOutOrderAction += RefreshOutOrder;
            _PrintService.InitThreadByPrinter();
            // The voice call menu is shown only when the pickup call switch is "1". Otherwise it
            // keeps its collapsed default.
            if (CommBusiness.voiceCallParamDto.PickupCallSwitch == "1")
            {
                VoiceCallVisibility = Visibility.Visible;
            }
            // Loads the background once now, then again each time the EnablingNackgroundMsg string
            // message arrives. The message text itself is ignored.
            LoadMainBgImg("");
            Messenger.Default.Register<string>(this, Constants.EnablingNackgroundMsg, LoadMainBgImg);
        }
        /// <summary>
        /// 加载主界面背景图
        /// </summary>
        /// <param name="msg"></param>
        private void LoadMainBgImg(string msg)
        {
            // With ShowMainBGImg set to "1", the image is read from BgImages/mainbg.png under the
            // base directory; if that file is missing, the previous image stays. Any other flag
            // value clears the image.
            if (CommBusiness.mSystemParam.ShowMainBGImg == "1")
            {
                string imgPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory + "BgImages", "mainbg.png");
                if (File.Exists(imgPath))
                {
                    MainBgImgUrl = new System.Windows.Media.Imaging.BitmapImage(new Uri(imgPath, UriKind.Absolute));
                }
            }
            else
            {
                MainBgImgUrl = null;
            }
        }
        /// <summary>
        /// 初始化机器信息及主机服务
        /// </summary>
        private void InitMachine()
        {
            MachNo = CommBusiness.MachNo;
            Machine = _LocalLoginBusiness.GetMachineByCode(CommBusiness.MachNo);
            // Table mode (miniverflag 2) splits into host and terminal roles. Other modes only log
            // the role and hide both role panels; ZVisibility belongs to the host and FVisibility
            // to the terminal.
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                if (CommBusiness.GetMachGetMallOrderFlag() == "0")
                {
                    HostCommBusiness.InitHost();
                    Log4NetService.NotesToFile("开始启动本地主机服务");
                    // Starts the local web API at LocalHostServerURL. On failure, the service
                    // icon, message and error text change so the UI shows the reason, but startup
                    // continues.
                    Models.DtoModels.BusinessResult result = BelvaVo.InitOwinHost.InitializeWebApi(HostCommBusiness.LocalHostServerURL);
                    if (!result.Success)
                    {
                        ServiceImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("./Resources/serviceError.png", UriKind.Relative));
                        ServiceMsg = "服务启动失败";
                        ServiceErrorMsg = result.Message;
                    }
                    Log4NetService.NotesToFile("本机为主机，机器号：" + MachNo + "，本地服务初始化完成");
                    // The firewall check runs only once at least one machine record exists
                    // locally.
                    if (_LocalLoginBusiness.GetMachineCount() > 0)
                    {
                        HostOwinSynBusiness.CheckFirewall();
                    }
                    ZVisibility = Visibility.Visible;
                    FVisibility = Visibility.Collapsed;
                    return;
                }
                // Terminal side: host status messages update HostMachine through SetMachineStatus.
                // The host is looked up by the HostMachineCode parameter, falling back to
                // GetHostMachine when that parameter is missing or blank.
                Messenger.Default.Register<bool>(this, Constants.GetHostStatusMsg, SetMachineStatus);
                Models.DBModels.t_bi_parameter hostParam = _ParamBusiness.GetParameter(CommBusiness.SID, "HostMachineCode", "");
                if (hostParam == null || string.IsNullOrWhiteSpace(hostParam.value))
                {
                    HostMachine = _LocalLoginBusiness.GetHostMachine();
                }
                else
                {
                    HostMachine = _LocalLoginBusiness.GetMachineByCode(hostParam.value);
                }
                ZVisibility = Visibility.Collapsed;
                FVisibility = Visibility.Visible;
                Log4NetService.NotesToFile("本机为分机，机器号：" + MachNo + "，主机地址：" + HostCommBusiness.LocalHostServerURL + "，等待主机连接");
                return;
            }
            ZVisibility = Visibility.Collapsed;
            FVisibility = Visibility.Collapsed;
            if (CommBusiness.GetMachGetMallOrderFlag() == "0")
            {
                Log4NetService.NotesToFile("快餐模式主机，机器号：" + MachNo + "，启动完成");
                return;
            }
            Log4NetService.NotesToFile("快餐模式分机，机器号：" + MachNo + "，启动完成");
        }
        /// <summary>
        /// 读取电子秤当前重量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CalcCurrElecMaxWeight(object sender, EventArgs e)
        {
            // Polls the scale and publishes the reading to CommBusiness.GlobalCurrWeight and
            // GlobalWeightSuccess for other screens. Nothing happens when the parameters are null
            // or the scale name is "TY-".
            if (CommBusiness.digitalScaleParam != null && CommBusiness.digitalScaleParam.ElecName != "TY-")
            {
                if (CommBusiness.digitalScaleParam.ElecInitDLL == "1")//使用dll读取
                {
                    Models.DeviceModels.WeightData weightData = _DigitalScaleBusiness.ElecGetWeightDll();
                    // For these two models a second DLL read replaces the first, so only the later
                    // reading is published.
                    if (CommBusiness.digitalScaleParam.ElecName == "YC-390" || CommBusiness.digitalScaleParam.ElecName == "TK-FCS")
                    {
                        weightData = _DigitalScaleBusiness.ElecGetWeightDll();
                    }
                    CommBusiness.GlobalCurrWeight = weightData.ProductsWeight;
                    CommBusiness.GlobalWeightSuccess = weightData.WeightSuccess;
                }
                else
                {
                    CommBusiness.GlobalCurrWeight = _DigitalScaleBusiness.getGlobalCurrWeight();
                    CommBusiness.GlobalWeightSuccess = _DigitalScaleBusiness.getGlobalWeightSuccess();
                }
            }
        }
        /// <summary>
        /// 计时计数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            aTimer_wait++;
            string a1 = "";
            // ToLongTimeString and the "d" format follow the current culture, so the shown time
            // and date texts depend on the machine's regional settings.
            DateTimeShorttimeText = DateTime.Now.ToLongTimeString();
            DateTimeShortDateText = DateTime.Now.ToString("d");
            // DayOfWeek.ToString yields the English enum name whatever the culture, so the seven
            // cases cover every day and a1 is never left empty.
            switch (DateTime.Now.DayOfWeek.ToString())
            {
                case "Monday":
                    a1 = "星期一";
                    break;
                case "Tuesday":
                    a1 = "星期二";
                    break;
                case "Wednesday":
                    a1 = "星期三";
                    break;
                case "Thursday":
                    a1 = "星期四";
                    break;
                case "Friday":
                    a1 = "星期五";
                    break;
                case "Saturday":
                    a1 = "星期六";
                    break;
                case "Sunday":
                    a1 = "星期天";
                    break;
            }
            DateTimeWeekText = a1;

            DateTime tickNow = DateTime.Now;
            // Sets the day-change flag for other code. It fires on the tick showing 23:59:59, or
            // when the date differs from the last tick's date. For example, a last tick at
            // 23:59:58 followed after a delay by one at 00:00:01 the next day still sets it. This
            // method only ever sets the flag.
            if (tickNow.ToString("HH:mm:ss").Contains("23:59:59") || tickNow.Date != _lastTickDate)
            {
                CommBusiness.bHasAcrossDay = true;
            }
            _lastTickDate = tickNow.Date;
            //联机脱机图标显示
            SetMainStatus();
            //获取0状态
            Status0Count = CommBusiness.takeOutOrderBusiness.GetStatusNums(0, 0);

        }
        /// <summary>
        /// 切换检测
        /// </summary>
        /// <param name="mainName"></param>
        /// <returns></returns>
        public int CheckPage(string mainName)
        {
            // Refuses a page change while the table view exists, is not the current page, and its
            // view model's goTablePosFlag is set; it returns -1 then, else 1. The warning and the
            // reset to index 1 happen only when the menu had moved off tables. mainName is not
            // consulted.
            if (TableManageView != null && CurrentPage != TableManageView && TableManageView.vm.goTablePosFlag)
            {
                if (SelectIndex != 1)
                {
                    CMessageBox.Show("当前页面正在操作中,请稍等片刻，不要急于切换页面!", (int)CMessageBoxIcon.Warning);
                    SelectIndex = 1;
                }
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// 切换菜单
        /// </summary>
        /// <param name="mainName">菜单名称</param>
        public void ActionMenuCommand(string mainName)
        {
            if (CheckPage(mainName) < 0)
                return;

            // Pages are created on first use and cached. posManage and aiPosManage call Init only
            // when created, so their state survives switches; every other page calls Init on each
            // visit. An unknown name matches no case and just puts the current page back in the
            // frame.
            switch (mainName)
            {
                case "tableManage":
                    // Choosing tables while tables are already showing returns before Init would
                    // run a second time.
                    if (CurrentPage == TableManageView && TableManageView != null)
                        return;
                    if (null == TableManageView)
                    {
                        TableManageView = new View.TableManage.TableManageView();
                    }
                    TableManageView.Init(OwnerWindow);
                    CurrentPage = TableManageView;
                    break;
                case "posManage":
                    if (null == posManageView)
                    {
                        posManageView = new View.PosManage.PosManageView();
                        posManageView.Init(OwnerWindow);
                    }
                    CurrentPage = posManageView;
                    break;
                case "orderListManage":
                    if (null == OrderListManageView)
                    {
                        OrderListManageView = new View.OrderManage.OrderListView();
                    }
                    OrderListManageView.Init(OwnerWindow);
                    CurrentPage = OrderListManageView;
                    break;
                case "memberManage":
                    if (null == MemberManageView)
                    {
                        MemberManageView = new View.MemberManage.MemberManageView();
                    }
                    MemberManageView.Init(OwnerWindow);
                    CurrentPage = MemberManageView;
                    break;
                case "reserveManage":
                    if (null == ResevreManageView)
                    {
                        ResevreManageView = new View.ReserveManage.ResevreManageView();
                    }
                    ResevreManageView.Init(OwnerWindow);
                    CurrentPage = ResevreManageView;
                    break;
                case "reportManage":
                    if (null == ReportManageView)
                    {
                        ReportManageView = new View.ReportManage.ReportManageView();
                    }
                    ReportManageView.Init(OwnerWindow);
                    CurrentPage = ReportManageView;
                    break;
                case "handOverManage":
                    if (null == HandOverManageView)
                    {
                        HandOverManageView = new View.HandOverManage.HandOverManageView();
                    }
                    HandOverManageView.Init(OwnerWindow);
                    CurrentPage = HandOverManageView;
                    break;
                case "sellOutManage":
                    if (null == sellOutManageView)
                    {
                        sellOutManageView = new View.PosManage.SellOutManageView();
                    }
                    sellOutManageView.Init(OwnerWindow);
                    CurrentPage = sellOutManageView;
                    break;
                case "takeoutOrderManage":
                    if (null == TakeoutOrderManageView)
                    {
                        TakeoutOrderManageView = new View.TakeoutOrderManage.TakeoutOrderManageView();
                    }
                    TakeoutOrderManageView.Init(OwnerWindow);
                    CurrentPage = TakeoutOrderManageView;
                    break;
                case "voiceCallManage":
                    if (null == VoiceCallManageView)
                    {
                        VoiceCallManageView = new View.VoiceCallManage.VoiceCallManageView();
                    }
                    VoiceCallManageView.Init(OwnerWindow);
                    CurrentPage = VoiceCallManageView;
                    break;
                case "aiPosManage":
                    if (null == AIPosManageView)
                    {
                        AIPosManageView = new View.PosManage.AIPosManageView();
                        AIPosManageView.Init(OwnerWindow);
                    }
                    CurrentPage = AIPosManageView;
                    break;

            }
            // Invoke runs the frame update on the UI thread, so callers on other threads still
            // work; from the UI thread it runs directly.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                mainFrame.Content = CurrentPage;
            }));
        }
        /// <summary>
        /// 数据交换
        /// </summary>
        private void ActionDataExchangeCommand()
        {
            View.IndexManage.DataExchangeView another = new View.IndexManage.DataExchangeView();
            another.ShowDialog(OwnerWindow);
            // Promotions are reloaded after the modal exchange dialog closes, picking up any
            // change made while it was open.
            PromBusinessManage.LoadPromotion();
        }
        /// <summary>
        /// 打印机状态
        /// </summary>
        private void ActionPrinterStatusCommand()
        {
            View.IndexManage.IndexPrinterManageView index = new View.IndexManage.IndexPrinterManageView();
            index.ShowDialog(OwnerWindow);
        }
        /// <summary>
        /// 更多设置
        /// </summary>
        private void ActionMoreSetCommand()
        {
            // Uses the same guard as menu switching, so the settings dialog is blocked while the
            // table view is busy.
            if (CheckPage("") < 0)
                return;
            View.ParamSetManage.MoreSetView setting = new View.ParamSetManage.MoreSetView();
            setting.ShowDialog(OwnerWindow);
        }

        /// <summary>
        /// 切换菜单
        /// </summary>
        /// <param name="userControl">用户控价</param>
        public void ShowPage(UserControl userControl)
        {
            // Shows any control without storing it in a page cache. A later ActionMenuCommand for
            // that page builds or reuses its own cached view.
            CurrentPage = userControl;
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                mainFrame.Content = CurrentPage;
            }));
        }
        /// <summary>
        /// 联网
        /// </summary>
        public void OnlineDo()
        {
            // Sets the shared online flag that ActionServerLoginCommand reads, plus the bound icon
            // key "1" and the tag text. OutlineDo is the reverse with "0". CheckIsOnline calls
            // both from a pool thread.
            CommBusiness.systemParam.IsOnline = true;
            IsOnlineImg = "1";
            IsOnlineTag = "正在联网";
        }
        /// <summary>
        /// 脱机处理
        /// </summary>
        public void OutlineDo()
        {
            CommBusiness.systemParam.IsOnline = false;
            IsOnlineTag = "脱机工作";
            IsOnlineImg = "0";
        }

        private void BgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).CancelAsync();
        }
        /// <summary>
        /// 循环检测联网状态及清除数据标记
        /// </summary>
        private void BgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Endless three-second loop on the worker thread. Each pass starts CheckIsOnline on
            // the thread pool without waiting, so a slow check can overlap the next one. When
            // ClearDataBusiness reports its clear flag, a warning is shown and logged, the program
            // exits, and a new process of the same executable is started.
            while (true)
            {
                Task.Run(() =>
                {
                    CheckIsOnline();
                });
                if (ClearDataBusiness.GetClearFlag())
                {
                    CMessageBox.Show(Constants.RabbitDeleteAllDataWarning, (int)CMessageBoxIcon.Warning);
                    Log4NetService.NotesToFile(Constants.RabbitDeleteAllDataWarning);
                    Program.Exit();
                    Process.Start(Assembly.GetExecutingAssembly().Location);
                }
                Thread.Sleep(3000);
            }
        }
        /// <summary>
        /// The hand override comes first: value 2 sets only YunHostMachineStatus false and leaves
        /// the shared IsOnline flag as it was. Next comes the local link: when it is down,
        /// OutlineDo runs and the HTTP probe is skipped. Last, the HTTP probe decides between
        /// OnlineDo and OutlineDo.
        /// </summary>
        private void CheckIsOnline()
        {
            //增加手工控制联网脱机
            if (IsOnlineByHand == 2)//强制脱机
            {
                YunHostMachineStatus = false;
                return;
            }
            bool isLocalConncet = CommBusiness.LocalConnectionStatus();
            if (!isLocalConncet)
            {
                OutlineDo();
                YunHostMachineStatus = false;
                return;
            }
            bool isOnlineConnect = _UpdateDataBusiness.IsHttpOnline();
            if (isOnlineConnect)
            {
                OnlineDo();
                YunHostMachineStatus = true;
            }
            else
            {
                OutlineDo();
                YunHostMachineStatus = false;
            }
        }

        /// <summary>
        /// 退出系统
        /// </summary>
        public void ActionExitCommand()
        {
            View.IndexManage.ExitSystemView another = new View.IndexManage.ExitSystemView(ViewModel.IndexManage.EnumExitSystemType.General);
            another.ShowDialog(OwnerWindow);
        }
        /// <summary>
        /// 个人中心
        /// </summary>
        private void ActionPopupCommand()
        {
            IsOpen = true;
        }

        /// <summary>
        /// 修改预约的单子
        /// </summary>
        /// <param name="resevr">预约单</param>
        private void ActionUpdateResevreCommand(Models.DtoModels.ResevreModelDto resevr)
        {
            // The edit view is shown directly and not cached, so the next reserveManage menu
            // switch returns to the cached list view.
            View.ReserveManage.UpdateResevreView updateView = new View.ReserveManage.UpdateResevreView(resevr);
            CurrentPage = updateView;
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                mainFrame.Content = CurrentPage;
            }));
        }
        /// <summary>
        /// 新增预约的单子
        /// </summary>
        /// <param name="mainName">菜单名称</param>
        private void ActionNewResevreCommand(string mainName)
        {
            // Builds a fresh reservation view on every call instead of using the cached
            // ResevreManageView; mainName is not used.
            View.ReserveManage.ResevreManageView resView = new View.ReserveManage.ResevreManageView();
            resView.Init(OwnerWindow);
            CurrentPage = resView;
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                mainFrame.Content = CurrentPage;
            }));
        }
        /// <summary>
        /// 模块参数初始化
        /// </summary>
        public void InitParam()
        {
            // Fills each CommBusiness parameter object from the stored parameters of its type.
            // Init later reads the scale and AI pos parameters loaded here.
            _ParamBusiness.LoadParameter(CommBusiness.mSystemParam, ((int)ParamType.SystemParam).ToString());
            _ParamBusiness.LoadParameter(CommBusiness.tableParam, ((int)ParamType.TableParam).ToString());
            _ParamBusiness.LoadParameter(CommBusiness.orderDishesParam, ((int)ParamType.OrderParam).ToString());
            _ParamBusiness.LoadParameter(CommBusiness.cashRegisterParam, ((int)ParamType.BuildParam).ToString());
            _ParamBusiness.LoadParameter(CommBusiness.digitalScaleParam, Constants.SYS_DigitalScaleParam);
            _ParamBusiness.LoadParameter(CommBusiness.voiceCallParamDto, ((int)ParamType.VoiceCallParam).ToString());
            _ParamBusiness.LoadParameter(CommBusiness.aiPosParam, ((int)ParamType.SYS_AIAacParam).ToString());
            try
            {
                // For any scale other than "TY-", ElecInitDLL becomes "1" when IsDllElecMode
                // reports a DLL model, else "0", and automatic reading starts. Init and
                // CalcCurrElecMaxWeight choose their read path from this flag. Errors here are
                // logged and do not stop the rest of the setup.
                if (CommBusiness.digitalScaleParam.ElecName != "TY-")
                {
                    if (CommBusiness.IsDllElecMode(CommBusiness.digitalScaleParam.ElecName))
                    {
                        CommBusiness.digitalScaleParam.ElecInitDLL = "1";
                    }
                    else
                    {
                        CommBusiness.digitalScaleParam.ElecInitDLL = "0";
                    }
                    CommBusiness.StartAutoElc();
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取电子秤服务参数失败："+ ex.Message);
            }
            CommBusiness.displayCashboxParam = _ParamBusiness.GetDisplayCashBox();
            // XamlBindingHelper receives the table and order parameters just loaded above, so this
            // line must follow those LoadParameter calls.
            XamlBindingHelper.Init(CommBusiness.tableParam, CommBusiness.orderDishesParam);
            XamlBindingHelper.StoreModel = CommBusiness.systemParam.StoreInfo.miniverflag;
            CommBusiness.SetPaymentPlat();
            AIFoodBusiness.SetAIPlatfom();
            PromBusinessManage.LoadPromotion();
        }
        /// <summary>
        /// 初始化副屏
        /// </summary>
        public void InitSecondaryScreen()
        {
            // A missing parameter row is replaced by a default object. The window opens only when
            // isenable is "1", more than one screen is attached, and none was created before, so
            // repeated calls do not open a second window.
            Models.DtoModels.t_bi_secondaryscreen_parameterDto dto = _ParamBusiness.GetSecondaryscreenParameter();
            if (dto == null)
            {
                dto = new Models.DtoModels.t_bi_secondaryscreen_parameterDto();
            }
            System.Windows.Forms.Screen[] screens = System.Windows.Forms.Screen.AllScreens;
            if (dto.isenable == "1" && screens.Length > 1 && SecondaryScreenView == null)
            {
                SecondaryScreenView = new View.IndexManage.SecondaryScreenView(dto);
                SecondaryScreenView.Show();
            }
        }
        /// <summary>
        /// 个人信息
        /// </summary>
        private void ActionUserinfoCommand()
        {
            View.IndexManage.UserInfoView another = new View.IndexManage.UserInfoView();
            another.ShowDialog(OwnerWindow);
        }
        /// <summary>
        /// 帮助
        /// </summary>
        private void ActionHelperCommand()
        {
            // Minimizes the main window before opening the help page in the system's default
            // handler, so the page is not hidden behind it.
            WindowState = WindowState.Minimized;
            System.Diagnostics.Process.Start("http://help.example/a/jcfw/jxdc/");
        }
        /// <summary>
        /// 锁定系统
        /// </summary>
        private void ActionLockScreenCommand()
        {
            View.IndexManage.LockScreenView another = new View.IndexManage.LockScreenView();
            another.ShowDialog(OwnerWindow);
        }
        /// <summary>
        /// 最小化窗口
        /// </summary>
        private void ActionWindowMinCommand()
        {
            WindowState = WindowState.Minimized;
        }
        /// <summary>
        /// rabbiter更新后提示重启
        /// </summary>
        private void UpdateRestart()
        {
            // Runs when MsgBusiness raises UpdateHostIpAction. The restart follows the message
            // box.
            CMessageBox.Show("应用程序账户已变更，请重启应用程序。", "更新提示");
            Program.ReStart();
        }
        /// <summary>
        /// 主机状态
        /// </summary>
        /// <param name="status">主机是否在线</param>
        private void SetMachineStatus(bool status)
        {
            // Receives the host listening status on a terminal. True sets green with a listening
            // text; false sets orange with a disconnected text. SetMainStatus reads the stored
            // HostMachineStatus on the next tick. Messages that arrive while HostMachine is null
            // are dropped.
            if (HostMachine != null)
            {
                if (status)
                {
                    HostMachine.HostMachineStatusColor = "#65B75C";//rgb(101, 183, 92)
                    HostMachine.HostMachineStatusMsg = "正在监听";
                }
                else
                {
                    HostMachine.HostMachineStatusColor = "#FFA41C";//rgb(255, 164, 28)
                    HostMachine.HostMachineStatusMsg = "监听已断开";
                }
                HostMachine.HostMachineStatus = status;
            }

        }

        /// <summary>
        /// 设置主界面状态
        /// </summary>
        /// <param name="status"></param>
        private void SetYunMachineStatus(bool status)
        {
            // Maps the cloud flag to the color, label and icon of the machine badge. It runs every
            // second from SetMainStatus and creates a new BitmapImage each time.
            if (status)
            {
                YunHostMachineStatusColor = "#3DA7FF";
                YunHostMachineStatusContent = "机器已上线";
                YunHostMachineStatusImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("./Resources/onlineAdmin.png", UriKind.Relative));
            }
            else
            {
                YunHostMachineStatusColor = "#DFE4EA";
                YunHostMachineStatusContent = "机器已脱机";
                YunHostMachineStatusImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("./Resources/outlineAdmin.png", UriKind.Relative));
            }
        }
        /// <summary>
        /// 设置上半截系统状态图片
        /// </summary>
        private void SetMainStatus()
        {
            // For the host role, or outside table mode, only the cloud flag matters and the image
            // is online or offline. A table-mode terminal combines both flags: both up is online,
            // cloud down with host up is offline, cloud up with host down is error, and both down
            // is forced offline. With HostMachine null the image is left as it is.
            SetYunMachineStatus(YunHostMachineStatus);
            if ((CommBusiness.GetMachGetMallOrderFlag() == "0") || CommBusiness.systemParam.StoreInfo.miniverflag != 2)
            {
                if (YunHostMachineStatus)
                {
                    MainStatusImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("./Resources/statusOnlineImg.png", UriKind.Relative));
                }
                else if (!YunHostMachineStatus)
                {
                    MainStatusImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("./Resources/statusOfflineImg.png", UriKind.Relative));
                }
            }
            else
            {
                if (HostMachine != null)
                {
                    if (YunHostMachineStatus && HostMachine.HostMachineStatus)
                    {
                        MainStatusImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("./Resources/statusOnlineImg.png", UriKind.Relative));
                    }
                    else if (!YunHostMachineStatus && HostMachine.HostMachineStatus)
                    {
                        MainStatusImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("./Resources/statusOfflineImg.png", UriKind.Relative));
                    }
                    else if (YunHostMachineStatus && !HostMachine.HostMachineStatus)
                    {
                        MainStatusImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("./Resources/statusErrorImg.png", UriKind.Relative));
                    }
                    else
                    {
                        MainStatusImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("./Resources/statusForceOfflineImg.png", UriKind.Relative));
                    }
                }
            }

        }

        /// <summary>
        /// 测试生成已支付订单
        /// </summary>
        private void ActionTestCommand()
        {

            // Builds one paid sample order in code and passes it to HavePaidOrder on a new
            // ScanCodeOrderBusiness. It has one line of quantity 1 priced at i (15) and one
            // payment of 15 that matches it.
            int i = 15;
            IScanCodeOrderBusiness scanCodeOrderBusiness = new ScanCodeOrderBusiness();
            #region 气氛订单
            //第三方订单
            Models.DtoModels.OnlineOrder.app_sale_masterDto app_sale_Master = new Models.DtoModels.OnlineOrder.app_sale_masterDto();
            app_sale_Master.billno = "A13437490";
            app_sale_Master.tablecode = "100";
            app_sale_Master.tableid = "e86beef90a49415ea5733508579e3d28";
            app_sale_Master.saleid = "admin";
            app_sale_Master.paystatus = 0;
            app_sale_Master.flowno = "0060380084232965854";
            app_sale_Master.customername = "";
            app_sale_Master.tel = "";
            app_sale_Master.address = "";
            app_sale_Master.remark = "";
            app_sale_Master.bagamt = 2;
            app_sale_Master.tableid = "";
            //详情
            app_sale_Master.detail = new List<Models.DtoModels.OnlineOrder.app_sale_detailDto>();
            Models.DtoModels.OnlineOrder.app_sale_detailDto app_sale_Detail = new Models.DtoModels.OnlineOrder.app_sale_detailDto();
            app_sale_Detail.name = "回锅肉";
            app_sale_Detail.productid = "4284575df01a42bdb8bd6c0c3b52369b";
            app_sale_Detail.rrprice = i;
            app_sale_Detail.rramt = i;
            app_sale_Detail.qty = 1;
            app_sale_Master.detail.Add(app_sale_Detail);
            //支付方式
            app_sale_Master.payInfos = new List<Models.DtoModels.OnlineOrder.app_sale_paywayDto>();
            Models.DtoModels.OnlineOrder.app_sale_paywayDto app_Sale_Payway = new Models.DtoModels.OnlineOrder.app_sale_paywayDto();
            app_Sale_Payway.payamt = 15;
            app_Sale_Payway.payname = "微信";
            app_sale_Master.payInfos.Add(app_Sale_Payway);
            scanCodeOrderBusiness.HavePaidOrder(app_sale_Master);


            #endregion

        }
        /// <summary>
        /// 关闭机器状态弹窗
        /// </summary>
        private void ActionMachineStatusCommand()
        {
            MachineIsOpen = false;
        }
        /// <summary>
        /// 服务器登录
        /// </summary>
        private void ActionServerLoginCommand()
        {
            // Needs the ServerLogin menu right and the shared online flag; without the online flag
            // it returns quietly after the permission check.
            if (!ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("ServerLogin", OwnerWindow))
            {
                return;
            }
            if (!CommBusiness.systemParam.IsOnline)
            {
                return;
            }
            string guideUrl = Constants.SERVER_DOMAIN_NAME;
            var cur = BelvaVo.AppSettings["ServerLoginUrl"];
            // When ServerLoginUrl is set, only the text before its first slash is kept, so
            // "abc/def" becomes "abc". The setting must contain a slash: otherwise IndexOf returns
            // -1 and Substring throws.
            if (!string.IsNullOrWhiteSpace(cur))
            {
                var count = cur.IndexOf("/");
                guideUrl = cur.Substring(0,count);
            }
            var userName = CommBusiness.systemParam.StoreInfo.account;
            var code = CommBusiness.systemParam.SysUserModel.code;
            var pd = CommBusiness.systemParam.SysUserModel.pwd;
            // The store account, user code and stored user credential go into the query string of
            // the login page. That page opens in the default handler, and then the window
            // minimizes.
            guideUrl = string.Format("{0}/Login.aspx?auth={1}&code={2}&password={3}", guideUrl, userName, code, pd);
            Process.Start(guideUrl);
            WindowState = WindowState.Minimized;
        }
        /// <summary>
        /// 初始化快捷键参数
        /// </summary>
        private void CreateShortcutkeyParam()
        {
            // Seeds shortcut keys only when none are stored, so existing settings are not
            // overwritten. The properties of the table and pos shortcut DTOs are read by
            // reflection, both sets are appended to one list, and a single update call saves them.
            if (_ParamBusiness.GetShortcutkeyCount() == 0)
            {
                List<Models.DBModels.t_bi_shortcutkey> shortcutkeyParams = new List<Models.DBModels.t_bi_shortcutkey>();
                Models.DtoModels.t_bi_tableshortcutkeyDto shortcutParam = new Models.DtoModels.t_bi_tableshortcutkeyDto();
                Models.DtoModels.t_bi_posshortcutkeyDto shortcurPosParam = new Models.DtoModels.t_bi_posshortcutkeyDto();
                PropertyInfo[] tableshortcutkeys = shortcutParam.GetType().GetProperties();
                PropertyInfo[] posshortcutkeys = shortcurPosParam.GetType().GetProperties();
                _ParamBusiness.SetShortcutkeyParam(shortcutkeyParams, tableshortcutkeys, shortcutParam, Constants.SYS_TableshortcutKeyPARAMETER);
                _ParamBusiness.SetShortcutkeyParam(shortcutkeyParams, posshortcutkeys, shortcurPosParam, Constants.SYS_PoshortcutKeyPARAMETER);
                _ParamBusiness.UpdateShortcutkeyParameter(shortcutkeyParams);

            }
        }
        /// <summary>
        /// 消息刷新单个订单
        /// </summary>
        private void RefreshOutOrder()
        {
            // Does nothing until the takeout page has been opened once. Invoke puts the refresh on
            // the UI thread whichever thread raises the event. The DataContext is cast with as, so
            // a different context type yields null.
            if (TakeoutOrderManageView != null)
            {

                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var dc = TakeoutOrderManageView.DataContext as TakeoutOrderManage.TakeoutOrderManageViewModel;
                    dc.ActionRefreshOrderCommand();
                }));
            }
        }

        /// <summary>
        /// 返回默认页面
        /// </summary>
        public void BackDefaultPage()
        {
            // Makes the same choice as Init and shows the views Init cached. TablePosShowModel is
            // not changed here, and the pages are not initialized again.
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                SelectIndex = 1;
                ShowPage(TableManageView);
            }
            else if (CommBusiness.aiPosParam.OpenFlag == "1")
            {
                SelectIndex = 13;
                ShowPage(AIPosManageView);
            }
            else
            {
                SelectIndex = 5;
                ShowPage(posManageView);
            }
        }
    }
}
