/*
 * Runs the main cash-register window. Init binds the view model to a Frame and an owner window. It
 * loads the parameter groups into the shared CommBusiness state. It then starts a background loop
 * that checks local and cloud connectivity every three seconds, plus dispatcher timers for the
 * clock and status icons, a five-minute refresh, idle detection and scale polling. Menu commands
 * pass CheckPage and a per-menu permission check, then reuse or create a cached page view and put
 * it in the frame on the UI thread. Print jobs pushed through MsgBusiness.PrintTicketAction become
 * printer settings and are sent to the print model business. Idle detection arms an auto-lock
 * timer whose settings are reread each time it is armed.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.BaseBusiness.PromBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DeviceModels;
using Models.DtoModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace DravaTro.ViewModel
{
	public class MainViewModel : BaseViewModel
	{
		/// <summary>
		/// Bound weight text. The scale timer in this class writes CommBusiness.GlobalCurrWeight
		/// and GlobalWeightSuccess, not this property, so the text keeps its initial value unless
		/// other code sets it.
		/// </summary>
		private string _CurrElecWeight = "0.0000";
		/// <summary>
		/// 当前重量
		/// </summary>
		public string CurrElecWeight
		{
			get { return this._CurrElecWeight; }
			set
			{
				this._CurrElecWeight = value;
				this.RaisePropertyChanged(() => this.CurrElecWeight);
			}
		}
		/// <summary>
		/// Local machine record, looked up by MachNo in InitMachineStatus when Init runs.
		/// </summary>
		public sys_machineDto m_Machine;
		public sys_machineDto Machine
		{
			get
			{
				return m_Machine;
			}
			set
			{
				m_Machine = value;
				this.RaisePropertyChanged(() => this.Machine);
			}
		}

		private Visibility _helperVisibility;

		public Visibility HelperVisibility
		{
			get { return _helperVisibility; }
			set { _helperVisibility = value; RaisePropertyChanged(() => this.HelperVisibility); }
		}


		/// <summary>
		/// Host machine record. It is set only on the extension-machine path of InitMachineStatus,
		/// and SetHostMachineStatus updates its status fields later. On every other path it stays
		/// null, and both SetHostMachineStatus and UpdateStatusImages then leave the host status
		/// alone.
		/// </summary>
		public sys_machineDto m_HostMachine;
		public sys_machineDto HostMachine
		{
			get
			{
				return m_HostMachine;
			}
			set
			{
				m_HostMachine = value;
				this.RaisePropertyChanged(() => this.HostMachine);
			}
		}
		public string Version
		{
			get { return _Version; }
			set { _Version = value; this.RaisePropertyChanged(() => this.Version); }
		}
		private string _Version;
		public Visibility VoiceCallVisibility
		{
			get { return _VoiceCallVisibility; }
			set { _VoiceCallVisibility = value; this.RaisePropertyChanged(() => this.VoiceCallVisibility); }
		}
		private Visibility _VoiceCallVisibility = Visibility.Collapsed;

		public Visibility TestVisibility
		{
			get { return _TestVisibility; }
			set { _TestVisibility = value; this.RaisePropertyChanged(() => this.TestVisibility); }
		}
		private Visibility _TestVisibility = Visibility.Collapsed;

		private BitmapImage _MainBgImgUrl = null;
		public BitmapImage MainBgImgUrl
		{
			get { return _MainBgImgUrl; }
			set { _MainBgImgUrl = value; RaisePropertyChanged(() => this.MainBgImgUrl); }
		}

		private string _StoreFontSize = "24";
		public string StoreFontSize
		{
			get { return _StoreFontSize; }
			set { _StoreFontSize = value; RaisePropertyChanged(() => this.StoreFontSize); }
		}

		/// <summary>
		/// Cached page instances. ActionMenuCommand creates each one on first use and keeps it, so
		/// a later visit reuses the same control and its state. The setters raise no change
		/// notification because only the frame content is displayed.
		/// </summary>
		private View.TableManage.TableManageView _tableManageView;
		public View.TableManage.TableManageView TableManageView
		{
			get { return _tableManageView; }
			set { _tableManageView = value; }
		}
		private View.TakeoutOrderManage.TakeoutOrderManageView _takeoutOrderManageView;
		public View.TakeoutOrderManage.TakeoutOrderManageView TakeoutOrderManageView
		{
			get { return _takeoutOrderManageView; }
			set { _takeoutOrderManageView = value; }
		}
		private View.OrderManage.OrderListView _orderListManageView;
		public View.OrderManage.OrderListView OrderListManageView
		{
			get { return _orderListManageView; }
			set { _orderListManageView = value; }
		}
		private View.MemberManage.MemberManageView _memberManageView;
		public View.MemberManage.MemberManageView MemberManageView
		{
			get { return _memberManageView; }
			set { _memberManageView = value; }
		}
		private View.PosManage.PosManageView _posManageView;
		public View.PosManage.PosManageView posManageView
		{
			get { return _posManageView; }
			set { _posManageView = value; }
		}
		private View.HandOverManage.HandOverManageView _handOverManageView;
		public View.HandOverManage.HandOverManageView HandOverManageView
		{
			get { return _handOverManageView; }
			set { _handOverManageView = value; }
		}
		private View.ReserveManage.ResevreManageView _resevreManageView;
		public View.ReserveManage.ResevreManageView ResevreManageView
		{
			get { return _resevreManageView; }
			set { _resevreManageView = value; }
		}
		private View.ReportManage.ReportManageView _reportManageView;
		public View.ReportManage.ReportManageView ReportManageView
		{
			get { return _reportManageView; }
			set { _reportManageView = value; }
		}
		private View.PosManage.SellOutManageView _sellOutManageView;
		public View.PosManage.SellOutManageView sellOutManageView
		{
			get { return _sellOutManageView; }
			set { _sellOutManageView = value; }
		}
		private System.Windows.Controls.UserControl _settingView;
		public System.Windows.Controls.UserControl SettingView
		{
			get { return _settingView; }
			set { _settingView = value; }
		}
		private DravaTro.View.VoiceCallManage.VoiceCallManageView _voiceCallManageView;
		public DravaTro.View.VoiceCallManage.VoiceCallManageView VoiceCallManageView
		{
			get { return _voiceCallManageView; }
			set { _voiceCallManageView = value; }
		}
		private DravaTro.View.PosManage.AIPosManageView _aiPosManageView;
		public DravaTro.View.PosManage.AIPosManageView AIPosManageView
		{
			get { return _aiPosManageView; }
			set { _aiPosManageView = value; }
		}

		/// <summary>
		/// Page most recently placed in the frame. CheckPage, ActionPrinterStatus and the table
		/// case of ActionMenuCommand compare it against TableManageView by reference.
		/// </summary>
		private System.Windows.Controls.UserControl _currentPage;
		public System.Windows.Controls.UserControl CurrentPage
		{
			get { return _currentPage; }
			set { _currentPage = value; }
		}
		private View.IndexManage.SecondaryScreenView _secondaryScreenView;
		public View.IndexManage.SecondaryScreenView SecondaryScreenView
		{
			get { return _secondaryScreenView; }
			set { _secondaryScreenView = value; }
		}

		/// <summary>
		/// Frame passed to Init. Every page switch writes its Content through the application
		/// dispatcher.
		/// </summary>
		private System.Windows.Controls.Frame _frame;

		/// <summary>
		/// Started only when a scale is configured. Init sets its interval from the scale mode
		/// chosen in InitParam.
		/// </summary>
		private System.Windows.Threading.DispatcherTimer _elecScaleTimer = new System.Windows.Threading.DispatcherTimer();

		/// <summary>
		/// Starts on the offline image until OnlineDo or OutlineDo runs from the first connectivity
		/// check.
		/// </summary>
		private string _isOnlineImg = "ConnectionNoOn.png";

		/// <summary>
		/// 联网运营还是单机运营
		/// </summary>
		public virtual string IsOnlineImg
		{
			get { return _isOnlineImg; }
			set { _isOnlineImg = value; this.RaisePropertyChanged(() => this.IsOnlineImg); }
		}

		/// <summary>
		/// A value of 2 makes CheckOnlineStatus skip all probing and force the cloud status to
		/// false. Any other value lets the local and HTTP checks run.
		/// </summary>
		private int _isOnlineByHand;
		public virtual int IsOnlineByHand
		{
			get { return _isOnlineByHand; }
			set { _isOnlineByHand = value; this.RaisePropertyChanged(() => this.IsOnlineByHand); }
		}

		private bool _isOpen;
		public virtual bool IsOpen
		{
			get { return _isOpen; }
			set { _isOpen = value; this.RaisePropertyChanged(() => this.IsOpen); }
		}

		/// <summary>
		/// Runs OnlineWorker_DoWork for the whole session, off the UI thread.
		/// </summary>
		private System.ComponentModel.BackgroundWorker _onlineWorker = new System.ComponentModel.BackgroundWorker();

		private string _storeName;
		public string StoreName
		{
			get { return _storeName; }
			set { _storeName = value; this.RaisePropertyChanged(() => this.StoreName); }
		}
		private string _dateTimeShorttimeText;
		public string DateTimeShorttimeText
		{
			get { return _dateTimeShorttimeText; }
			set { _dateTimeShorttimeText = value; this.RaisePropertyChanged(() => this.DateTimeShorttimeText); }
		}
		private string _dateTimeShortDateText;
		public string DateTimeShortDateText
		{
			get { return _dateTimeShortDateText; }
			set { _dateTimeShortDateText = value; this.RaisePropertyChanged(() => this.DateTimeShortDateText); }
		}
		private string _dateTimeWeekText;
		public string DateTimeWeekText
		{
			get { return _dateTimeWeekText; }
			set { _dateTimeWeekText = value; this.RaisePropertyChanged(() => this.DateTimeWeekText); }
		}
		private string _loginUserName;
		public string loginUserName
		{
			get { return _loginUserName; }
			set { _loginUserName = value; this.RaisePropertyChanged(() => this.loginUserName); }
		}
		private string _machNo;
		public string MachNo
		{
			get { return _machNo; }
			set { _machNo = value; this.RaisePropertyChanged(() => this.MachNo); }
		}
		private sys_user _userInfo;
		public sys_user userInfo
		{
			get { return _userInfo; }
			set { _userInfo = value; RaisePropertyChanged(() => this.userInfo); }
		}
		/// <summary>
		/// 记录窗体展示状态
		/// </summary>
		private WindowState _windowState = WindowState.Maximized;
		public WindowState WindowState
		{
			get { return _windowState; }
			set { _windowState = value; RaisePropertyChanged(() => this.WindowState); }
		}

		/// <summary>
		/// Selected menu tab. This class uses 1 for tables, 5 for POS and 13 for AI POS, and
		/// CheckPage forces it back to 1 while the table page is in its POS mode.
		/// </summary>
		private int _selectIndex = 1;
		public int SelectIndex
		{
			get { return _selectIndex; }
			set { _selectIndex = value; this.RaisePropertyChanged(() => this.SelectIndex); }
		}
		/// <summary>
		/// Read, then reset to 0, by BackDefaultPage, which handles the values 0, 1 and 5. It
		/// raises no change notification.
		/// </summary>
		private int _selectNZIndex;
		public int SelectNZIndex
		{
			get { return _selectNZIndex; }
			set { _selectNZIndex = value; }
		}

		private string _isOnlineTag = "联网运营";
		public string IsOnlineTag
		{
			get { return _isOnlineTag; }
			set { _isOnlineTag = value; this.RaisePropertyChanged(() => this.IsOnlineTag); }
		}
		private Visibility _takeOutOrderVisibility = Visibility.Collapsed;
		public Visibility TakeOutOrderVisibility
		{
			get { return _takeOutOrderVisibility; }
			set { _takeOutOrderVisibility = value; this.RaisePropertyChanged(() => this.TakeOutOrderVisibility); }
		}

		/// <summary>
		/// Green colour string, the same one SetYunStatus uses for the online state.
		/// </summary>
		private string _yunHostMachineStatusColor = "#FFB9D87F";
		public string YunHostMachineStatusColor
		{ get { return _yunHostMachineStatusColor; } set { _yunHostMachineStatusColor = value; RaisePropertyChanged(() => this.YunHostMachineStatusColor); } }
		private string _yunHostMachineStatusContent = "";
		public string YunHostMachineStatusContent
		{ get { return _yunHostMachineStatusContent; } set { _yunHostMachineStatusContent = value; RaisePropertyChanged(() => this.YunHostMachineStatusContent); } }
		private System.Windows.Media.Imaging.BitmapImage _yunHostMachineStatusImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("../Image/mes-online.png", UriKind.Relative));
		/// <summary>
		/// 云主机状态
		/// </summary>
		public System.Windows.Media.Imaging.BitmapImage YunHostMachineStatusImg
		{ get { return _yunHostMachineStatusImg; } set { _yunHostMachineStatusImg = value; RaisePropertyChanged(() => this.YunHostMachineStatusImg); } }
		/// <summary>
		/// 状态图片
		/// </summary>
		private System.Windows.Media.Imaging.BitmapImage _mainStatusImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("../Image/local-online.png", UriKind.Relative));
		public System.Windows.Media.Imaging.BitmapImage MainStatusImg
		{ get { return _mainStatusImg; } set { _mainStatusImg = value; RaisePropertyChanged(() => this.MainStatusImg); } }

		/// <summary>
		/// 记录分机连接云状态
		/// </summary>
		private bool _yunHostMachineStatus = true;
		/// <summary>
		/// Written by the background connectivity loop and read every second by UpdateStatusImages
		/// through the clock timer. It starts true, so the icons show online until the first failed
		/// check.
		/// </summary>
		public bool YunHostMachineStatus
		{ get { return _yunHostMachineStatus; } set { _yunHostMachineStatus = value; RaisePropertyChanged(() => this.YunHostMachineStatus); } }
		private bool _machineIsOpen = false;
		/// <summary>
		/// 记录网络通道
		/// </summary>
		public bool MachineIsOpen
		{
			get { return _machineIsOpen; }
			set { _machineIsOpen = value; this.RaisePropertyChanged(() => this.MachineIsOpen); }
		}
		private int _zHeight = 210;
		public int ZHeight
		{
			get { return _zHeight; }
			set { _zHeight = value; this.RaisePropertyChanged(() => this.ZHeight); }
		}
		private Visibility _fVisibility = Visibility.Collapsed;
		public Visibility FVisibility
		{
			get { return _fVisibility; }
			set { _fVisibility = value; this.RaisePropertyChanged(() => this.FVisibility); }
		}
		private Visibility _zVisibility = Visibility.Collapsed;
		public Visibility ZVisibility
		{
			get { return _zVisibility; }
			set { _zVisibility = value; this.RaisePropertyChanged(() => this.ZVisibility); }
		}
		private System.Windows.Media.Imaging.BitmapImage _serviceImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("../Image/mes-reiceve.png", UriKind.Relative));
		/// <summary>
		/// 消息服务器图片
		/// </summary>
		public System.Windows.Media.Imaging.BitmapImage ServiceImg
		{ get { return _serviceImg; } set { _serviceImg = value; RaisePropertyChanged(() => this.ServiceImg); } }
		private string _serviceMsg;
		/// <summary>
		/// 消息服务器状态
		/// </summary>
		public string ServiceMsg
		{ get { return _serviceMsg; } set { _serviceMsg = value; RaisePropertyChanged(() => this.ServiceMsg); } }
		private string _serviceErrorMsg = "";
		/// <summary>
		/// 消息服务器异常信息
		/// </summary>
		public string ServiceErrorMsg
		{ get { return _serviceErrorMsg; } set { _serviceErrorMsg = value; RaisePropertyChanged(() => this.ServiceErrorMsg); } }

		private int _status0Count;
		public int Status0Count
		{ get { return _status0Count; } set { _status0Count = value; RaisePropertyChanged(() => this.Status0Count); } }

		private Visibility _standVisibility;
		public Visibility StandVisibility
		{ get { return _standVisibility; } set { _standVisibility = value; RaisePropertyChanged(() => this.StandVisibility); } }

		private Visibility _oemVisibility = Visibility.Collapsed;
		public Visibility OEMVisibility
		{ get { return _oemVisibility; } set { _oemVisibility = value; RaisePropertyChanged(() => this.OEMVisibility); } }

		/// <summary>
		/// Landing mode chosen in Init: 2 when the store flag selects the table page, 3 for AI POS,
		/// 1 for the plain POS page.
		/// </summary>
		private int _tablePosShowModel = 1;
		public int TablePosShowModel
		{ get { return _tablePosShowModel; } set { _tablePosShowModel = value; RaisePropertyChanged(() => this.TablePosShowModel); } }

		private string _warncheck;
		public string warncheck
		{
			get { return _warncheck; }
			set { _warncheck = value; RaisePropertyChanged(() => this.warncheck); }
		}

		DispatcherTimer _clockTimer = new System.Windows.Threading.DispatcherTimer();
		DispatcherTimer _refreshTimer = new System.Windows.Threading.DispatcherTimer();

		DispatcherTimer _idleTimer = new System.Windows.Threading.DispatcherTimer();

		IUpdateDataBusiness _updateDataBusiness = new ComBusinessLayer.WebApiBusiness.UpdateDataBusiness();

		/// <summary>
		/// 断线次数
		/// </summary>
		public int DisconnectionCounter
		{
			get { return _disconnectionCounter; }
			set { _disconnectionCounter = value; }
		}
		/// <summary>
		/// Consecutive failed connectivity checks. Only a successful HTTP probe in
		/// CheckOnlineStatus resets it to 0, after any reconnection prompt has been decided.
		/// </summary>
		int _disconnectionCounter;

		int _tickCount;

		/// <summary>
		/// Each getter builds a new RelayCommand on every read. None of them has a CanExecute, so
		/// every command is always enabled.
		/// </summary>
		public ICommand MenuCommand
		{
			get { return new RelayCommand<string>(ActionMenuCommand); }
		}
		public ICommand DataExchangeCommand
		{
			get { return new RelayCommand(ActionDataExchange); }
		}
		public ICommand PrinterStatusCommand
		{
			get { return new RelayCommand(ActionPrinterStatus); }
		}
		public ICommand MoreSetCommand
		{
			get { return new RelayCommand(ActionMoreSet); }
		}
		public ICommand ExitCommand
		{
			get { return new RelayCommand(ActionExitCommand); }
		}
		public ICommand PopupCommand
		{
			get { return new RelayCommand(ActionPopup); }
		}
		public ICommand WindowMinCommand
		{
			get { return new RelayCommand(ActionWindowMin); }
		}
		public ICommand LockScreenCommand
		{
			get { return new RelayCommand(ActionLockScreen); }
		}
		public ICommand UserinfoCommand
		{
			get { return new RelayCommand(ActionUserInfo); }
		}
		public ICommand HelperCommand
		{
			get { return new RelayCommand(ActionHelper); }
		}
		public ICommand TestCommand
		{
			get { return new RelayCommand(ActionTest); }
		}
		public ICommand CancelCommand
		{
			get { return new RelayCommand(ActionCancel); }
		}
		public ICommand ServerLoginCommand
		{
			get { return new RelayCommand(ActionServerLogin); }
		}

		IParamBusiness _paramBusiness = new ParamBusiness();
		IDigitalScaleBusiness _digitalScaleBusiness;
		/// <summary>
		/// 打印机管理业务类
		/// </summary>
		IPrintService _printService = new PrintService();
		IPrnModelBusiness _prnModelBusiness = new PrnModelBusiness();
		IApiPrintBusiness _apiPrintBusiness = new ApiPrintBusiness();

		IimgBusiness _imgBusiness = new ImgBusiness();

		IProductBusiness _productBusiness = new ProductBusiness();
		ILocalLoginBusiness _localLoginBusiness = new LocalLoginBusiness();
		ICashBoxBusiness _cashBoxBusiness = new CashBoxBusiness();
		ISaleDetailTmpBusiness _saleDetailTmpBusiness = new SaleDetailTmpBusiness();
		IHostTableMasterTmpBusiness _hostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();
		ITableBusiness _tableBusiness = new TableBusiness();
		IHostTableDetailTmpBusiness _hostTableDetailTmpBusiness = new HostTableDetailTmpBusiness();
		IReasonBusiness _reasonBusiness = new ReasonBusiness();
		ISaleMasterTmpBusiness _saleMasterTmpBusiness = new SaleMasterTmpBusiness();

		IMealOrderBusiness _mealOrderBusiness = new MealOrderBusiness();
		/// <summary>
		/// True once SetupAutoLock has run for the current idle stretch. IdleTimer_Tick clears it
		/// as soon as input is seen again, so the lock timer is rebuilt only once per idle period.
		/// </summary>
		private bool _autoLockArmed = false;
		public MainViewModel()
		{

		}

		/// <param name="frame">载入框架</param>
		/// <param name="ownerWindow">所属窗口</param>
		public void Init(System.Windows.Controls.Frame frame, System.Windows.Window ownerWindow)
		{
			// Reads identity from CommBusiness.systemParam, which must already be loaded by login
			// before Init runs.
			_frame = frame;
			OwnerWindow = ownerWindow;

			loginUserName = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.SysUserModel.name;
			StoreName = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.name;
			userInfo = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.SysUserModel;
			// Drops the first character of the version string, so "v3.2" is shown as "3.2".
			Version = ComBusinessLayer.BaseBusiness.CommBusiness.CurrentVersion.Substring(1, ComBusinessLayer.BaseBusiness.CommBusiness.CurrentVersion.Length - 1);

			// The worker loops forever, checking connectivity and the clear-data flag every three
			// seconds, so it starts before any page is shown.
			_onlineWorker.WorkerSupportsCancellation = true;//设置支持中断当前操作

			_onlineWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(OnlineWorker_DoWork);
			_onlineWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(OnlineWorker_RunWorkerCompleted);
			_onlineWorker.RunWorkerAsync();
			//离线时钟连接与版本版本服务器
			_clockTimer.Tick += new EventHandler(ClockTimer_Tick);
			// One-second clock that also refreshes the status icons and the takeout count. The
			// five-minute refresh timer reconnects messaging and pulls unfinished scan orders. The
			// one-second idle timer arms auto-lock.
			_clockTimer.Interval = new System.TimeSpan(0, 0, 1);
			_clockTimer.Start();
			_refreshTimer.Tick += new EventHandler(RefreshTimer_Tick);
			_refreshTimer.Interval = new System.TimeSpan(0, 5, 0);
			_refreshTimer.Start();
			_idleTimer.Tick += new EventHandler(IdleTimer_Tick);
			_idleTimer.Interval = new System.TimeSpan(0, 0, 1);
			_idleTimer.Start();
			// A positive OEM id swaps the standard toolbar items for the OEM ones and hides the
			// helper button.
			if (ComBusinessLayer.BaseBusiness.OEMService.OEMID > 0)
			{
				//teamviewer是隐藏的
				OEMVisibility = Visibility.Visible;
				StandVisibility = Visibility.Collapsed;
				HelperVisibility = Visibility.Collapsed;
			}
			TestVisibility = Visibility.Collapsed;

			// InitParam must run before the landing-page choice below and before the scale setup,
			// because it loads aiPosParam and digitalScaleParam and decides ElecInitDLL, which
			// both of those read.
			InitMachineStatus();

			InitParam();
			InitShortcutKeys();
			// Clearing the delegate before adding to it leaves exactly one print handler, even if
			// Init runs again.
			ComBusinessLayer.BaseBusiness.MsgBusiness.PrintTicketAction = null;
			ComBusinessLayer.BaseBusiness.MsgBusiness.PrintTicketAction += printallticketinfo;//绑定打印方法
			// Store flag 2 lands on the table page. Otherwise the AI POS page is used when its
			// OpenFlag is "1", and the plain POS page in every other case. BackDefaultPage repeats
			// the same choice.
			if (ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.miniverflag == 2)
			{
				TablePosShowModel = 2;
				ActionMenuCommand("TableManageView");//默认切换到餐台界面
			}
			else
			{
				if (ComBusinessLayer.BaseBusiness.CommBusiness.aiPosParam.OpenFlag == "1")
				{
					TablePosShowModel = 3;
					SelectIndex = 13;
					ActionMenuCommand("btn_aipos");
				}
				else
				{
					TablePosShowModel = 1;
					SelectIndex = 5;
					ActionMenuCommand("btn_pos");
				}
			}
			warncheck = ComBusinessLayer.BaseBusiness.CommBusiness.orderDishesParam.warncheck;
			// Starts the message connection once the pages exist. RefreshPos later restarts it by
			// passing false and then true.
			CommViewModel.RabbitUpdate(true);

			// Takeout and scan-code order handling starts only when the machine's mall-order flag
			// is "1". The same flag later shows the takeout tab.
			if (ComBusinessLayer.BaseBusiness.CommBusiness.GetMachGetMallOrderFlag() == "1")
			{
				ComBusinessLayer.BaseBusiness.CommBusiness.takeOutOrderBusiness.Init();
				ComBusinessLayer.BaseBusiness.CommBusiness.scanCodeOrderBusiness.Init();
			}
			// The scale business is built even when the scale is disabled, because
			// ElecScaleTimer_Tick only calls into it after checking ElecName again.
			_digitalScaleBusiness = new DigitalScaleBusiness(ComBusinessLayer.BaseBusiness.CommBusiness.digitalScaleParam);

			// DLL mode is polled every 0.3 s and serial mode every 0.1 s, and both use the same
			// tick handler. If ElecName is "不启用", no timer starts.
			if (ComBusinessLayer.BaseBusiness.CommBusiness.digitalScaleParam.ElecName != "不启用")
			{
				//电子秤读取内容
				if (ComBusinessLayer.BaseBusiness.CommBusiness.digitalScaleParam.ElecInitDLL == "1")//dll模式
				{
					_elecScaleTimer.Tick += new EventHandler(ElecScaleTimer_Tick);
					_elecScaleTimer.Interval = TimeSpan.FromSeconds(0.3);
					_elecScaleTimer.Start();
				}
				else//串口模式
				{
					_elecScaleTimer.Tick += new EventHandler(ElecScaleTimer_Tick);
					_elecScaleTimer.Interval = TimeSpan.FromSeconds(0.1);
					_elecScaleTimer.Start();
				}
			}
			// Ensures later print code always finds a printer parameter object, even when none was
			// loaded.
			if (ComBusinessLayer.BaseBusiness.CommBusiness.sysPrnParam == null)
			{
				ComBusinessLayer.BaseBusiness.CommBusiness.sysPrnParam = new Models.PrintModels.PrinterParam();
			}
			if (ComBusinessLayer.BaseBusiness.CommBusiness.GetMachGetMallOrderFlag() == "1")
			{
				TakeOutOrderVisibility = Visibility.Visible;
			}
			else
			{
				TakeOutOrderVisibility = Visibility.Collapsed;
			}
			// Unlike the print action, these handlers are added without clearing first, so each
			// extra call to Init would attach another copy.
			ComBusinessLayer.BaseBusiness.MsgBusiness.UpdateHostIpAction += OnHostIpUpdated;

			ComBusinessLayer.BaseBusiness.MsgBusiness.ReStartAction += OnRemoteRestart;

			ComBusinessLayer.BaseBusiness.MsgBusiness.RefreshOutOrderAction += OnRefreshOutOrder;

			Log4NetService.NotesToFile("printinit");
			_printService.InitThreadByPrinter();//初始化打印机通道
			Log4NetService.NotesToFile("printinited");

			if (ComBusinessLayer.BaseBusiness.CommBusiness.voiceCallParamDto.PickupCallSwitch == "1")
			{
				VoiceCallVisibility = Visibility.Visible;
			}

			// Clears the printer-busy flag before printing can begin.
			ComBusinessLayer.BaseBusiness.CommBusiness.bprnbusy = false;

			// Both messages are handled on demand. LoadMainBackground ignores its string argument,
			// and SetupAutoLock rereads the lock settings from mSystemParam.
			GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<string>(this, ComBusinessLayer.BaseBusiness.Constants.EnablingNackgroundMsg, LoadMainBackground);
			GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<string>(this, ComBusinessLayer.BaseBusiness.Constants.AutomaticLockScreenMsg, SetupAutoLock);
			// Screens exactly 1024 pixels wide get a smaller store-name font.
			if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width == 1024)
			{
				StoreFontSize = "22";
			}
			ComBusinessLayer.BaseBusiness.OEMService.LoadOEM();

			// Downloads images for the multi-print templates, but only when at least one template
			// exists.
			var _reps = _prnModelBusiness.GetMultiPrintDetailModel();
			if (_reps != null && _reps.Count() > 0)
			{
				_imgBusiness.DownRepModelImage(_reps);
			}
			// Applies the background setting once at startup. The messenger registration above
			// reapplies it whenever the setting changes.
			LoadMainBackground(string.Empty);
		}

		/// <summary>
		/// Handler bound to MsgBusiness.PrintTicketAction. A null list is ignored, and any other
		/// list is printed in full.
		/// </summary>
		public void printallticketinfo(List<Models.PrintModels.ReceivePrintInfoDto> printinfo)
		{
			if (printinfo != null)
			{
				PrintAllTicketInfo(printinfo);
			}
		}

		/// <summary>
		/// Each received item carries one printer definition and a list of tables, and each table
		/// carries print lines and a job number. For every table that has lines, the method builds
		/// printer settings, hands deep-cloned lines to AllPrnContent and then reports the job
		/// through updatePrintJob. Convert.ToInt16 and int.Parse throw on non-numeric fields, which
		/// ends the whole batch.
		/// </summary>
		private void PrintAllTicketInfo(List<Models.PrintModels.ReceivePrintInfoDto> receprintinfo)
		{
			// One task object is shared by all items. pono and jobno are overwritten before every
			// updatePrintJob call.
			Models.PrintModels.printTaskDto _task = new Models.PrintModels.printTaskDto();
			foreach (Models.PrintModels.ReceivePrintInfoDto _item in receprintinfo)
			{
				// Print model "4" also triggers the cash box before the printer settings are
				// built.
				if (_item.print.printmodel == "4")
				{
					_cashBoxBusiness.PushCashBoxHandle();
				}
				Models.PrintModels.PrinterParam _printerinfo = new Models.PrintModels.PrinterParam();
				Models.PrintModels.PrnSendModel _printContent = new Models.PrintModels.PrnSendModel();
				// Copy count defaults to 1. The switch below replaces it with the per-model copy
				// field, so models without a case, such as 16, 17, 19, 20 and 22, print one copy.
				_printContent.PrnTicketNums = 1;
				short cporder = System.Convert.ToInt16(_item.print.cporder);
				//序号（1预结单2结账专用打印3产品打印（厨房打印） 4退菜单5撤消单6估清单7区域产品变更单8约定信息 9赠菜单10交班信息11用单（发卡单12叫号打印13本地单据 14本地财务聚合打印机15快递单16排队17电子围栏18查询结账单19审核单20异常产品单21暂存单22登记单）
				switch (System.Convert.ToInt16(_item.print.printmodel))
				{
					case 1: _printContent.PrnTicketNums = System.Convert.ToInt16(_item.print.yjorder); break;  //预结单 
					case 2: _printContent.PrnTicketNums = System.Convert.ToInt16(_item.print.jzorder); break;//账专用打印
					case 3: _printContent.PrnTicketNums = System.Convert.ToInt16(_item.print.cporder); break; //3产品打印（厨房打印） 
					case 4: _printContent.PrnTicketNums = System.Convert.ToInt16(_item.print.tcorder); break; //退菜单 
					case 5: _printContent.PrnTicketNums = System.Convert.ToInt16(_item.print.ccorder); break;//撤消单  
					case 6: _printContent.PrnTicketNums = System.Convert.ToInt16(_item.print.gqorder); break; //估清单 
					case 7: _printContent.PrnTicketNums = System.Convert.ToInt16(_item.print.qcorder); break;//qy区域产品变更单8约定信息 
					case 8: _printContent.PrnTicketNums = System.Convert.ToInt16(_item.print.ydaorder); break;
					case 9: _printContent.PrnTicketNums = System.Convert.ToInt16(_item.print.czorder); break; //赠菜单 
					case 10: _printContent.PrnTicketNums = System.Convert.ToInt16(_item.print.jborder); break;  //交班信息 
					case 11: _printContent.PrnTicketNums = System.Convert.ToInt16(_item.print.ydorder); break; //用单（发卡单 
					case 12: _printContent.PrnTicketNums = System.Convert.ToInt16(_item.print.jcorder); break; //叫号打印 
					case 13: _printContent.PrnTicketNums = System.Convert.ToInt16(_item.print.yajorder); break;//本地单据 
					case 14: _printContent.PrnTicketNums = System.Convert.ToInt16(_item.print.btorder); break; //本地财务聚合打印机 
					case 15: _printContent.PrnTicketNums = System.Convert.ToInt16(_item.print.kdorder); break; //快递单 
					case 18: _printContent.PrnTicketNums = System.Convert.ToInt16(_item.print.ztorder); break;  //查询结账单 
					case 21: _printContent.PrnTicketNums = System.Convert.ToInt16(_item.print.zcorder); break; //核单 
				}
				// Maps the print flag to a port type. Flags 1 and 2 name a driver printer, 3 and 6
				// use the COM or LPT port field, and 7 sends over the network to port 9100. Any
				// other flag leaves the new PrinterParam at its defaults.
				switch (System.Convert.ToInt16(_item.print.printflag))
				{  //注:串行需要加上波特率
					case 1://系统打印机 
						_printerinfo.PrnPortType = "PTWin";
						_printerinfo.PrnName = _item.print.divername;//wPrinter
						_printerinfo.PrnDrvByUSB = "USB001";
						break;
					case 2://RAW打印机 
						_printerinfo.PrnPortType = "PTDRV";
						_printerinfo.PrnName = _item.print.divername;//printermapcode
						_printerinfo.PrnDrvByUSB = "";
						break;
					case 3://本地串行口
						_printerinfo.PrnPortType = "PTCOM";
						_printerinfo.PrnPort = _item.print.comno;
						break;
					case 6://本地并行口 
						_printerinfo.PrnPortType = "PTLPT";
						_printerinfo.PrnPort = _item.print.comno;
						break;
					case 7: 	//Net端口 
						_printerinfo.PrnPortType = "PTNET";
						_printerinfo.PrnIPAddress = _item.print.ip;
						_printerinfo.PrnPort = "9100";
						break;
				}
				// Maps paper width to characters per line: 76 gives 40, 58 gives 32, and 80 or
				// anything else gives 42.
				Int32 _printW = 42;
				switch (System.Convert.ToInt16(_item.print.width))
				{
					case 76: _printW = 40; break;
					case 58: _printW = 32; break;
					case 80:
						_printW = 42; break;
					default: _printW = 42; break;
				}
				Log4NetService.NotesToFile("printfont" + _printW);
				if (_item.list != null && _item.list.Count > 0)
				{
					foreach (Models.PrintModels.ReceivePrintInfoListDto _itemtable in _item.list)
					{
						if (_itemtable.list != null && _itemtable.list.Count > 0)
						{
							// The counter starts at 1 and breaks at 3, so only the first two lines
							// of each table are trimmed and checked for centering.
							int _changetype = 1;
							foreach (var _itemline in _itemtable.list)
							{
								if (_changetype >= 3)
								{
									break;
								}
								_itemline.sPrnLineStr = _itemline.sPrnLineStr?.Trim();
								// Font numbers above 15 are treated as double width, so such a
								// line is centered within half the columns, padded with "-". For
								// example, 80 mm paper gives 42 columns and a centering width of
								// 21.
								if (_itemline.iPrnFontNo > 15)
								{
									_itemline.sPrnLineStr = StringExtensions.SubStringByCharCenter(_itemline.sPrnLineStr, _printW / 2, "-", 1);
								}
								_changetype++;
							}
							// These fields are refilled for every table. The per-item port
							// settings from the switch above stay the same across the item's
							// tables.
							_printerinfo.fmflag = _item.print.fmflag;
							_printerinfo.fmcount = _item.print.fmcount;
							_printerinfo.fmtime = _item.print.fmtime;
							_printerinfo.printercode = _item.print.code;
							_printerinfo.printername = _item.print.name;
							_printerinfo.tablename = "";
							_printerinfo.sendtime = DateTime.Now;
							_printerinfo.printtime = DateTime.Now;
							_printerinfo.billno = "";
							_printerinfo.ireptype = int.Parse(_item.print.printmodel);
							_printerinfo.printername = _item.print.name;
							_printerinfo.printstatus = 0;
							_printerinfo.printmode = 2;
							_printerinfo.reprintnums = 0;
							_printerinfo.printnums = _printContent.PrnTicketNums;
							_printerinfo.dishid = "";
							_printContent.RepType = int.Parse(_item.print.printmodel);
							Log4NetService.NotesToFile("printnums" + _printerinfo.printnums);
							// Lines are deep-cloned before printing, so AllPrnContent cannot
							// change the list that was received. The copy count goes in both
							// inside the settings and as its own argument.
							_prnModelBusiness.AllPrnContent(_itemtable.list.DeepClone(), _printerinfo, _printContent, _printerinfo.printnums, 0, false);
							_task.pono = _item.print.code;
							_task.jobno = _itemtable.jobno;
							// Reports the job by printer code and job number after it is handed to
							// the print model business, once per table.
							_apiPrintBusiness.updatePrintJob(_task, false);
						}
					}
				}
			}
		}



		/// <summary>
		/// Shows Image\mainbg.jpg under the application folder when ShowMainBGImg is "1" and the
		/// file exists. If the file is missing, the current background is kept, and any other
		/// setting clears the background.
		/// </summary>
		void LoadMainBackground(string v)
		{
			if (ComBusinessLayer.BaseBusiness.CommBusiness.mSystemParam.ShowMainBGImg == "1")
			{
				string _Bgimg = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory + @"Image\", "mainbg.jpg");
				if (System.IO.File.Exists(_Bgimg))
				{
					MainBgImgUrl = new BitmapImage(new Uri(_Bgimg, UriKind.Absolute));
				}
			}
			else
			{
				MainBgImgUrl = null;
			}
		}


		/// <summary>
		/// 本地数据及服务器云状态
		/// </summary>
		private void InitMachineStatus()
		{
			// Resolves the local machine record before the host or extension role is decided
			// below.
			MachNo = ComBusinessLayer.BaseBusiness.CommBusiness.MachNo;
			Machine = _localLoginBusiness.GetMachineByCode(ComBusinessLayer.BaseBusiness.CommBusiness.MachNo);

			// With store flag 2, mall-order flag "1" makes this machine the host and any other
			// flag makes it an extension. Any other store flag hides both host and extension
			// indicators and only writes a log line.
			if (ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.miniverflag == 2)
			{
				if (ComBusinessLayer.BaseBusiness.CommBusiness.GetMachGetMallOrderFlag() == "1")
				{
					ComBusinessLayer.HostBusiness.HostCommBusiness.InitHost();
					Log4NetService.NotesToFile("******3.正常启动本地服务2******");
					// Starts the local web API at the host URL. On failure, the message-service
					// icon, text and error detail show the returned message, but startup
					// continues.
					var _ret = BelvaVo.InitOwinHost.InitializeWebApi(ComBusinessLayer.HostBusiness.HostCommBusiness.LocalHostServerURL);
					if (!_ret.Success)
					{
						ServiceImg = new BitmapImage(new Uri("../Image/mes-reiceve.png", UriKind.Relative));
						ServiceMsg = "异常";
						ServiceErrorMsg = _ret.Message;
					}
					Log4NetService.NotesToFile("******3.正常启动本地服务5******" + MachNo + "机器");
					// The firewall check runs only when at least one machine is registered
					// locally.
					if (_localLoginBusiness.GetMachineCount() > 0)
					{
						ComBusinessLayer.ClientWebApiBusiness.HostOwinSynBusiness.CheckFirewall();
					}
					ZVisibility = Visibility.Visible;
					FVisibility = Visibility.Collapsed;
				}
				else
				{
					// Extensions get host status through the messenger, and SetHostMachineStatus
					// writes it onto HostMachine.
					GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<bool>(this, ComBusinessLayer.BaseBusiness.Constants.GetHostStatusMsg, new Action<bool>(SetHostMachineStatus));//分机获取主机状态消息
					// Parameter type "11" may name a specific host machine code. When it is
					// missing or blank, the host recorded in the local database is used.
					var config = _paramBusiness.GetParameter(ComBusinessLayer.BaseBusiness.CommBusiness.SID, "11", "");
					if (config == null || string.IsNullOrWhiteSpace(config.value))
					{
						HostMachine = _localLoginBusiness.GetHostMachine();//主机数据库内相关信息
					}
					else
					{
						HostMachine = _localLoginBusiness.GetMachineByCode(config.value);
					}
					ZVisibility = Visibility.Collapsed;
					FVisibility = Visibility.Visible;
					Log4NetService.NotesToFile("******3.正常启动本地服务3******" + MachNo + "分机" + ComBusinessLayer.HostBusiness.HostCommBusiness.LocalHostServerURL + "******3.正常启动本地服务4******");
				}
			}
			else
			{
				ZVisibility = Visibility.Collapsed;
				FVisibility = Visibility.Collapsed;
				if (ComBusinessLayer.BaseBusiness.CommBusiness.GetMachGetMallOrderFlag() == "0")
				{
					Log4NetService.NotesToFile("******3.正常启动本地服务3******" + MachNo + "******3.正常启动本地服务4******");
				}
				else
				{
					Log4NetService.NotesToFile("******3.正常启动本地服务0******" + MachNo + "******3.正常启动本地服务5******");
				}
			}
		}


		/// <summary>
		/// Copies the latest reading into CommBusiness.GlobalCurrWeight and GlobalWeightSuccess for
		/// other pages to read. DLL mode reads through ElecGetWeightDll, while serial mode takes
		/// the values the scale business already holds.
		/// </summary>
		void ElecScaleTimer_Tick(object sender, EventArgs e)
		{
			if (ComBusinessLayer.BaseBusiness.CommBusiness.digitalScaleParam != null && ComBusinessLayer.BaseBusiness.CommBusiness.digitalScaleParam.ElecName != "不启用")
			{
				if (ComBusinessLayer.BaseBusiness.CommBusiness.digitalScaleParam.ElecInitDLL == "1")//dll模式
				{
					WeightData _calcWeightData = _digitalScaleBusiness.ElecGetWeightDll();
					// For these two models a second DLL reading is taken, and only the second
					// result is stored.
					if (ComBusinessLayer.BaseBusiness.CommBusiness.digitalScaleParam.ElecName == "in_a12" || ComBusinessLayer.BaseBusiness.CommBusiness.digitalScaleParam.ElecName == "m201C")
					{
						_calcWeightData = _digitalScaleBusiness.ElecGetWeightDll();
					}
					ComBusinessLayer.BaseBusiness.CommBusiness.GlobalCurrWeight = _calcWeightData.ProductsWeight;
					ComBusinessLayer.BaseBusiness.CommBusiness.GlobalWeightSuccess = _calcWeightData.WeightSuccess;
				}
				else//串口模式
				{
					ComBusinessLayer.BaseBusiness.CommBusiness.GlobalCurrWeight = _digitalScaleBusiness.getGlobalCurrWeight();
					ComBusinessLayer.BaseBusiness.CommBusiness.GlobalWeightSuccess = _digitalScaleBusiness.getGlobalWeightSuccess();
				}
			}
		}

		/// <summary>
		/// 定时检测网络 刷新Pos销售按钮
		/// </summary>
		private void RefreshTimer_Tick(object sender, EventArgs e)
		{
			RefreshPos();
		}
		/// <summary>
		/// 刷新pos
		/// </summary>
		private void RefreshPos()
		{
			// Restarts the message connection by stopping and then starting it, and then fetches
			// unfinished scan orders when mall orders are enabled.
			CommViewModel.RabbitUpdate(false);
			CommViewModel.RabbitUpdate(true);
			GetUnFinishScanOrders();
		}

		private void ClockTimer_Tick(object sender, EventArgs e)
		{
			// Runs every second on the UI thread. It updates the date, time and weekday text, the
			// status icons and the pending-order badge.
			_tickCount += 1;
			DateTimeShorttimeText = DateTime.Now.ToLongTimeString();
			DateTimeShortDateText = DateTime.Now.ToString("yyyy-MM-dd");
			// DayOfWeek.ToString gives the English enum name whatever the culture, so the string
			// switch always matches exactly one case.
			string _tempweekstr = "";
			//星期
			switch (DateTime.Now.DayOfWeek.ToString())
			{
				case "Monday":
					_tempweekstr = "星期一";
					break;
				case "Tuesday":
					_tempweekstr = "星期二";
					break;
				case "Wednesday":
					_tempweekstr = "星期三";
					break;
				case "Thursday":
					_tempweekstr = "星期四";
					break;
				case "Friday":
					_tempweekstr = "星期五";
					break;
				case "Saturday":
					_tempweekstr = "星期六";
					break;
				case "Sunday":
					_tempweekstr = "星期日";
					break;
			}
			DateTimeWeekText = _tempweekstr;
			// The "dd-HH-mm" text contains "01-00" at 01:00 on any day, for example "17-01-00". It
			// also matches on the first of the month during hour 00. Since this runs each second,
			// the flag is set repeatedly for that minute, and this class never clears it.
			if (DateTime.Now.ToString("dd-HH-mm").Contains("01-00"))
			{
				//跨天
				ComBusinessLayer.BaseBusiness.CommBusiness.bHasAcrossDay = true;
			}
			// Icons are redrawn from YunHostMachineStatus, which the background loop updates every
			// three seconds.
			UpdateStatusImages();
			//统计外卖订单数目
			Status0Count = ComBusinessLayer.BaseBusiness.CommBusiness.takeOutOrderBusiness.GetStatusNums(0,0) + ComBusinessLayer.BaseBusiness.CommBusiness.scanCodeOrderBusiness.GetStatusNums(1);
		}
		/// <summary>
		/// 检测当前页面是否退出pos
		/// </summary>
		/// <param name="mainName">准备执行的页面</param>
		/// <returns></returns>
		public int CheckPage(string mainName)
		{
			// Returns -1 to block navigation while the table page is hidden behind another page
			// but its view model still has goTablePosFlag set. If SelectIndex is not 1, it also
			// shows a warning and moves the tab back to 1. Returns 1 in every other case,
			// including before the table page exists.
			if (TableManageView != null)
			{
				if (CurrentPage != TableManageView)
				{
					if (TableManageView.vm != null)
					{
						if (TableManageView.vm.goTablePosFlag)
						{
							if (SelectIndex != 1)
							{
								StyleCommon.CommControls.CMessageBox.CMessageBox.Show("请先退出pos!", 3, "");
								SelectIndex = 1;
							}
							return -1;
						}
					}
				}
			}
			return 1;
		}

		public void ActionMenuCommand(string mainName)
		{
			// Every case checks menu permission against the owner window first. A denied check
			// returns before the frame changes, and the AI POS case reuses the btn_pos permission.
			if (CheckPage(mainName) < 0)
			{
				return;
			}
			switch (mainName)
			{

				case "TableManageView":
					//点击了餐台
					if (!ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("btn_Table", OwnerWindow))
					{
						return;
					}
					// Selecting the table page again while it is already shown does nothing. This
					// skips ReInit.
					if (CurrentPage == TableManageView)
					{
						if (TableManageView != null)
						{
							return;
						}
					}

					// The table and POS pages are built and initialised once, then refreshed
					// through ReInit or RefreshFastFood. The other pages are also built once but
					// have Init called on every visit.
					if (TableManageView == null)
					{
						TableManageView = new View.TableManage.TableManageView();
						TableManageView.Init(OwnerWindow);
					}
					else
					{
						TableManageView.ReInit();
					}
					CurrentPage = TableManageView;
					break;
				case "btn_pos":
					if (!ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("btn_pos", OwnerWindow))
					{
						return;
					}
					if (posManageView == null)
					{
						posManageView = new View.PosManage.PosManageView();
						posManageView.Init(OwnerWindow);
					}
					else
					{
						posManageView.RefreshFastFood();
					}
					CurrentPage = posManageView;
					break;
				case "btn_zaixiandingdan":
					//点击了在线订单
					if (!ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("btn_zaixiandingdan", OwnerWindow))
					{
						return;
					}
					if (OrderListManageView == null)
					{
						OrderListManageView = new View.OrderManage.OrderListView();
					}
					OrderListManageView.Init(OwnerWindow);
					CurrentPage = OrderListManageView;
					break;
				case "btn_huiyuanguanli":
					//	点击了会员管理
					if (!ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("btn_huiyuanguanli", OwnerWindow))
					{
						return;
					}
					if (MemberManageView == null)
					{
						MemberManageView = new View.MemberManage.MemberManageView();
					}
					MemberManageView.Init(OwnerWindow);
					CurrentPage = MemberManageView;
					break;
				case "btn_yuding":
					//	点击了预订管理
					if (!ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("btn_yuding", OwnerWindow))
					{
						return;
					}
					if (ResevreManageView == null)
					{
						ResevreManageView = new View.ReserveManage.ResevreManageView();
					}
					ResevreManageView.Init(OwnerWindow);
					CurrentPage = ResevreManageView;
					break;
				case "btn_baobiao":
					//点击了报表管理
					if (!ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("btn_baobiao", OwnerWindow))
					{
						return;
					}
					if (ReportManageView == null)
					{
						ReportManageView = new View.ReportManage.ReportManageView();
					}
					ReportManageView.Init(OwnerWindow);
					CurrentPage = ReportManageView;
					break;
				case "btn_jiaojieban":
					//点击了交接班
					if (!ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("btn_jiaojieban", OwnerWindow))
					{
						return;
					}

					if (HandOverManageView == null)
					{
						HandOverManageView = new View.HandOverManage.HandOverManageView();
					}
					HandOverManageView.Init(OwnerWindow);
					CurrentPage = HandOverManageView;
					break;
				case "btn_quchuguanli"://估清取消
					if (!ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("btn_quchuguanli", OwnerWindow))
					{
						return;
					}
					if (sellOutManageView == null)
					{
						sellOutManageView = new View.PosManage.SellOutManageView();
					}
					sellOutManageView.Init(OwnerWindow);
					CurrentPage = sellOutManageView;
					break;
				case "btn_waimaidindang":
					if (!ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("btn_waimaidindang", OwnerWindow))
					{
						return;
					}

					if (TakeoutOrderManageView == null)
					{
						TakeoutOrderManageView = new View.TakeoutOrderManage.TakeoutOrderManageView();
					}
					TakeoutOrderManageView.Init(OwnerWindow);
					CurrentPage = TakeoutOrderManageView;

					break;
				case "btn_dialog":
					//语音拨号
					if (VoiceCallManageView == null)
					{
						VoiceCallManageView = new View.VoiceCallManage.VoiceCallManageView();
					}
					VoiceCallManageView.Init(OwnerWindow);
					CurrentPage = VoiceCallManageView;
					break;
				case "btn_aipos":
					if (!ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("btn_pos", OwnerWindow))
					{
						return;
					}
					if (AIPosManageView == null)
					{
						AIPosManageView = new DravaTro.View.PosManage.AIPosManageView();
						AIPosManageView.Init(OwnerWindow);
					}
					else
					{
						AIPosManageView.RefreshFastFood();
					}
					CurrentPage = AIPosManageView;
					break;
			}
			// A name that matches no case still reaches this point and puts the current page back
			// in the frame.
			System.Windows.Application.Current.Dispatcher.Invoke(() =>
			{
				_frame.Content = CurrentPage;
			});
		}


		/// <summary>
		/// 数据交换触发命令
		/// </summary>
		private void ActionDataExchange()
		{
			//先弹出数据交换
			var _dataFrozView = new View.IndexManage.DataExchangeView();
			// Promotions are reloaded after the data-exchange dialog closes, whatever it returns,
			// so new promotion data takes effect.
			var _ret = _dataFrozView.ShowDialog(OwnerWindow);
			PromBusinessManage.LoadPromotion();
		}
		/// <summary>
		/// 打印机查看触发命令
		/// </summary>
		private void ActionPrinterStatus()
		{
			// Unlike CheckPage, this blocks the printer dialog only when SelectIndex is already 1
			// while the table page's POS mode is active. In every other case the dialog opens.
			if (TableManageView != null)
			{
				if (CurrentPage != TableManageView)
				{
					if (TableManageView.vm != null)
					{
						if (TableManageView.vm.goTablePosFlag)
						{
							//pos界面刷新不更新
							if (SelectIndex == 1)
							{
								StyleCommon.CommControls.CMessageBox.CMessageBox.Show("请先退出pos!", 3, "");
								SelectIndex = 1;
								return;
							}
						}
					}
				}
			}

			var _viewview = new View.IndexManage.IndexPrinterManageView();
			var _ret = _viewview.ShowDialog(OwnerWindow);
		}

		/// <summary>
		/// 更多设置触发命令
		/// </summary>
		private void ActionMoreSet()
		{
			// CheckPage ignores its argument, so an empty name is enough for the POS-mode guard.
			if (CheckPage("") < 0)
			{
				return;
			}
			var _viewview = new View.ParamSetManage.MoreSetView();
			var _ret = _viewview.ShowDialog(OwnerWindow);
		}

		/// <summary>
		/// Shows a page that is already built without running its Init, and updates CurrentPage so
		/// later CheckPage comparisons see it.
		/// </summary>
		public void ShowPage(System.Windows.Controls.UserControl userControl)
		{
			CurrentPage = userControl;
			System.Windows.Application.Current.Dispatcher.Invoke(() =>
			{
				_frame.Content = CurrentPage;
			});
		}

		/// <summary>
		/// OnlineDo and OutlineDo set the global IsOnline flag that ActionServerLogin reads, and
		/// they update the toolbar image and label to match.
		/// </summary>
		public void OnlineDo()
		{
			ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.IsOnline = true;
			IsOnlineImg = "ConnectionOn.png";
			IsOnlineTag = "联网运营";
		}
		public void OutlineDo()
		{
			ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.IsOnline = false;
			IsOnlineTag = "单机运营";
			IsOnlineImg = "ConnectionNoOn.png";
		}
		/// <summary>
		/// The DoWork loop has no exit, so completion only happens if DoWork throws.
		/// </summary>
		private void OnlineWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			BackgroundWorker worker = (BackgroundWorker)sender;
			worker.CancelAsync();
		}

		private void OnlineWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Each pass checks connectivity and then the clear-data flag, then sleeps three
			// seconds. This runs on the worker thread, so the bound properties change from there.
			while (true)
			{
				CheckOnlineStatus();
				// When a clear-all-data flag is raised, a warning is shown and the application
				// restarts.
				if (ComBusinessLayer.BaseBusiness.ClearDataBusiness.GetClearFlag())
				{
					StyleCommon.CommControls.CMessageBox.CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.RabbitDeleteAllDataWarning, 3, "");
					Log4NetService.NotesToFile(ComBusinessLayer.BaseBusiness.Constants.RabbitDeleteAllDataWarning);
					Program.ReStart();
				}
				System.Threading.Thread.Sleep(3000);

			}
		}
		/// <summary>
		/// Order of checks: a manual offline setting wins, then the local connection, then an HTTP
		/// probe of the cloud. Each failed check adds one to DisconnectionCounter. Only a
		/// successful HTTP probe sets the online state and resets the counter.
		/// </summary>
		private void CheckOnlineStatus()
		{
			if (IsOnlineByHand == 2)
			{
				YunHostMachineStatus = false;
				return;
			}
			// A failed local connection marks the machine offline without trying the HTTP probe.
			if (ComBusinessLayer.BaseBusiness.CommBusiness.LocalConnectionStatus() == false)
			{
				OutlineDo();
				YunHostMachineStatus = false;
				DisconnectionCounter++;
				Log4NetService.NotesToFile("断开连接ll:" + DisconnectionCounter);
				return;
			}
			if (_updateDataBusiness.IsHttpOnline())
			{
				OnlineDo();
				// The catch-up work runs only on the switch from offline to online. Unfinished
				// scan orders are fetched here and again inside RefreshPos.
				if (!YunHostMachineStatus)
				{
					GetUnFinishScanOrders();
					RefreshPos();
					//门店服务器重连断网15分钟内刷新,(只有主机才能重启）
					if (DisconnectionCounter >= 3 && ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.miniverflag == 2 && ComBusinessLayer.BaseBusiness.CommBusiness.mSystemParam.NetworkReconnection == "1")
					{
						// At least three consecutive failures, which is about nine seconds at
						// three seconds per check, on a store-flag-2 machine with
						// NetworkReconnection "1", asks the user whether to resync. Accepting
						// opens the data update view. The dialog is run through the dispatcher
						// because this code runs on the worker thread.
						System.Windows.Application.Current.Dispatcher.Invoke(() =>
						{
							var _wview = new View.NetworkingTipsView();
							var _bretr = _wview.ShowDialog();
							if (_bretr == true)
							{
								var _viewview1 = new View.IndexManage.UpdateDataView(1);

								var _ret = _viewview1.ShowDialog(OwnerWindow);
							}
						});
					}
				}
				// Set after the transition check above, so that check sees the previous state.
				YunHostMachineStatus = true;
				DisconnectionCounter = 0;
			}
			else
			{
				OutlineDo();
				YunHostMachineStatus = false;
				DisconnectionCounter++;
				Log4NetService.NotesToFile("断开连接:" + DisconnectionCounter);
			}
		}

		/// <summary>
		/// Pulls unfinished scan-code orders only when the mall-order flag is "1".
		/// </summary>
		private void GetUnFinishScanOrders()
		{
			if (ComBusinessLayer.BaseBusiness.CommBusiness.GetMachGetMallOrderFlag() == "1")
			{
				ComBusinessLayer.BaseBusiness.CommBusiness.scanCodeOrderBusiness.GetUnFinishOrder();
			}
		}

		/// <summary>
		/// Opens the general exit dialog modally. Any actual exit or logoff is handled inside that
		/// view.
		/// </summary>
		public void ActionExitCommand()
		{
			var win = new View.IndexManage.ExitSystemView(ViewModel.IndexManage.EnumExitSystemType.General);
			var ret = win.ShowDialog(this.OwnerWindow);
		}

		private void ActionPopup()
		{
			IsOpen = true;
		}

		/// <summary>
		/// 修改预订
		/// </summary>
		/// <param name="e"></param>
		private void ShowUpdateReserve(Models.DtoModels.ResevreModelDto e)
		{
			// Builds a fresh edit page for the given reservation and shows it without caching it.
			View.ReserveManage.UpdateResevreView v = new View.ReserveManage.UpdateResevreView(e);
			CurrentPage = v;
			System.Windows.Application.Current.Dispatcher.Invoke(() =>
			{
				_frame.Content = CurrentPage;
			});
		}

		/// <summary>
		/// 预订预改取消传参
		/// </summary>
		private void ShowReserveManage(string a)
		{
			// Builds a new reservation page rather than reusing ResevreManageView, so the cached
			// page is not changed.
			View.ReserveManage.ResevreManageView v = new View.ReserveManage.ResevreManageView();
			v.Init(OwnerWindow);
			CurrentPage = v;
			System.Windows.Application.Current.Dispatcher.Invoke(() =>
			{
				_frame.Content = CurrentPage;
			});
		}

		/// <summary>
		/// Loads each parameter group into its shared CommBusiness object by type code. Init relies
		/// on this running before it reads the scale, AI POS and order-dish settings.
		/// </summary>
		public void InitParam()
		{
			_paramBusiness.LoadParameter(ComBusinessLayer.BaseBusiness.CommBusiness.mSystemParam, "8");
			_paramBusiness.LoadParameter(ComBusinessLayer.BaseBusiness.CommBusiness.tableParam, "9");
			_paramBusiness.LoadParameter(ComBusinessLayer.BaseBusiness.CommBusiness.orderDishesParam, "10");
			_paramBusiness.LoadParameter(ComBusinessLayer.BaseBusiness.CommBusiness.cashRegisterParam, "11");
			_paramBusiness.LoadParameter(ComBusinessLayer.BaseBusiness.CommBusiness.digitalScaleParam, ComBusinessLayer.BaseBusiness.Constants.SYS_DigitalScaleParam);
			_paramBusiness.LoadParameter(ComBusinessLayer.BaseBusiness.CommBusiness.voiceCallParamDto, "18");
			_paramBusiness.LoadParameter(ComBusinessLayer.BaseBusiness.CommBusiness.aiPosParam, "21");
			_paramBusiness.LoadParameter(ComBusinessLayer.BaseBusiness.CommBusiness.versionServiceParamDto, ComBusinessLayer.BaseBusiness.Constants.VersionServiceParaType);
			_paramBusiness.LoadParameter(ComBusinessLayer.BaseBusiness.CommBusiness.scanCodeOrderParamDto, "3");
			_paramBusiness.LoadParameter(ComBusinessLayer.BaseBusiness.CommBusiness.stockParamDto, "7");
			// Decides DLL or serial mode from the scale name and starts automatic reading. A
			// failure is only logged, so startup continues without a scale.
			try
			{
				if (ComBusinessLayer.BaseBusiness.CommBusiness.digitalScaleParam.ElecName != "不启用")
				{
					if (ComBusinessLayer.BaseBusiness.CommBusiness.IsDllElecMode(ComBusinessLayer.BaseBusiness.CommBusiness.digitalScaleParam.ElecName))
					{
						ComBusinessLayer.BaseBusiness.CommBusiness.digitalScaleParam.ElecInitDLL = "1";
					}
					else
					{
						ComBusinessLayer.BaseBusiness.CommBusiness.digitalScaleParam.ElecInitDLL = "0";
					}
					ComBusinessLayer.BaseBusiness.CommBusiness.StartAutoElc();
				}
			}
			catch (Exception ex)
			{
				Log4NetService.NotesToFile("StartAutoElc error:" + ex.Message);
			}
			// Cash-box display settings are replaced from the database on every call.
			ComBusinessLayer.BaseBusiness.CommBusiness.displayCashboxParam = _paramBusiness.GetDisplayCashBox();

			// Shares the loaded table, order and cash settings and the store flag with the XAML
			// binding helper, so styled controls read the same values.
			StyleCommon.CommControls.XamlBindingHelper.Init(ComBusinessLayer.BaseBusiness.CommBusiness.tableParam, ComBusinessLayer.BaseBusiness.CommBusiness.orderDishesParam, ComBusinessLayer.BaseBusiness.CommBusiness.cashRegisterParam);
			StyleCommon.CommControls.XamlBindingHelper.StoreModel = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.miniverflag;
			ComBusinessLayer.BaseBusiness.CommBusiness.SetPaymentPlat();
			ComBusinessLayer.AIBusiness.AIFoodBusiness.SetAIPlatfom();


			PromBusinessManage.LoadPromotion();


			// Clearing before adding keeps a single minimise handler.
			MsgBusiness.RepModelMinWindowState = null;
			MsgBusiness.RepModelMinWindowState += OnRepModelMinWindowState;
		}

		/// <summary>
		/// Opens the customer display only when it is enabled with "1", more than one screen is
		/// attached and no secondary view exists yet. A missing configuration is treated as
		/// disabled.
		/// </summary>
		public void InitSecondaryScreen()
		{
			var _config = _paramBusiness.GetSecondaryscreenParameter();
			if (_config == null)
			{
				_config = new Models.DtoModels.t_bi_secondaryscreen_parameterDto();
			}
			var _screens = System.Windows.Forms.Screen.AllScreens;
			if (_config.isenable == "1")
			{
				if (_screens.Length > 1)
				{
					if (SecondaryScreenView == null)
					{
						SecondaryScreenView = new View.IndexManage.SecondaryScreenView(_config);
						SecondaryScreenView.Show();
					}
				}
			}
		}

		private void ActionUserInfo()
		{
			var win = new View.IndexManage.UserInfoView();
			var _ret = win.ShowDialog(this.OwnerWindow);
		}

		/// <summary>
		/// Minimises the main window before starting the helper program so the helper is visible.
		/// </summary>
		private void ActionHelper()
		{
			WindowState = System.Windows.WindowState.Minimized;
			System.Diagnostics.Process.Start(@"Helper.exe");
		}


		private void ActionLockScreen()
		{
			if (StyleCommon.CommControls.CMessageBox.CMessageBox.Show("您是否需要锁定屏幕？", "锁定提示", StyleCommon.CommControls.CMessageBox.CMessageBoxButton.OKCancel) == StyleCommon.CommControls.CMessageBox.CMessageBoxResult.OK)
			{
				LockScreen();
			}
		}
		/// <summary>
		/// Shows the lock view modally over the owner window. This call blocks until the view
		/// closes, and its result is not used.
		/// </summary>
		private void LockScreen()
		{
			var _view = new DravaTro.View.IndexManage.LockScreenView();
			var _bRet = _view.ShowDialog(OwnerWindow);

		}
		private void ActionWindowMin()
		{
			WindowState = System.Windows.WindowState.Minimized;
		}



		/// <summary>
		/// Minimises the window on request. The JSON payload is not read.
		/// </summary>
		private void OnRepModelMinWindowState(Newtonsoft.Json.Linq.JObject obj)
		{
			WindowState = System.Windows.WindowState.Minimized;
		}

		/// <summary>
		/// A host address change takes effect only after a restart, so the app restarts right after
		/// the notice.
		/// </summary>
		private void OnHostIpUpdated()
		{
			StyleCommon.CommControls.CMessageBox.CMessageBox.Show("主机地址更新成功！请重新启动收银系统。", "重启提示");
			Program.ReStart();
		}

		/// <summary>
		/// A remote restart request logs, shows the clear-data warning and then restarts.
		/// </summary>
		private void OnRemoteRestart()
		{
			Log4NetService.NotesToFile("远程重启");
			StyleCommon.CommControls.CMessageBox.CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.RabbitDeleteAllDataWarning, 3, "");
			Program.ReStart();
		}

		public async void TestMsg()
		{
			BelvaVo.TestHub.NotifyStatusChange("banben");
		}
		private void ActionTest()
		{
			TestMsg();
			for (var m = 1; m <= 10; m++)
			{
			}
		}
		/// <summary>
		/// Passes a sale detail to the temp-sale business, which computes its totals.
		/// </summary>
		public void CalcDetail(t_sale_detail_tmpDto _detailDto)
		{
			_saleDetailTmpBusiness.DetailCalc(_detailDto); //计算明细出去
		}

		/// <summary>
		/// 设置分机连接云状态
		/// </summary>
		/// <param name="restatus"></param>
		void SetHostMachineStatus(bool restatus)
		{
			//连接主机成功
			string a = "#FFB9D87F";
			string b = "#FFF93129";
			// Applies only when a host record is loaded. Green with a connected message, or red
			// with a not-connected message, plus the flag that UpdateStatusImages reads on its
			// next tick.
			if (HostMachine != null)
			{
				if (restatus)
				{
					HostMachine.HostMachineStatusColor = a;
					HostMachine.HostMachineStatusMsg = "连接主机成功";
				}
				else
				{
					HostMachine.HostMachineStatusColor = b;
					HostMachine.HostMachineStatusMsg = "未连接主机";
				}
				HostMachine.HostMachineStatus = restatus;
			}


		}
		/// <summary>
		/// 设置云连接状态
		/// </summary>
		/// <param name="restatus"></param>
		void SetYunStatus(bool restatus)
		{

			// The cloud indicator uses green, "联网运营" and the online image when true, and red,
			// "单机运营" and the offline image when false.
			if (restatus)
			{
				YunHostMachineStatusColor = "#FFB9D87F";
				YunHostMachineStatusContent = "联网运营";
				YunHostMachineStatusImg = new BitmapImage(new Uri("../Image/mes-online.png", UriKind.Relative));
			}
			else
			{
				YunHostMachineStatusColor = "#FFF93129";
				YunHostMachineStatusContent = "单机运营";
				YunHostMachineStatusImg = new BitmapImage(new Uri("../Image/mes-offline.png", UriKind.Relative));
			}
		}

		/// <summary>
		/// 设置图片状态
		/// </summary>
		void UpdateStatusImages()
		{
			// Rebuilt every second from cached flags, so this makes no network calls.
			SetYunStatus(YunHostMachineStatus);
			// Single-machine and mall-order setups show only cloud status. Store setups combine
			// cloud and host status: both up gives online, host only gives no-cloud, cloud only
			// gives no-network, and neither gives offline. With no host record the image is left
			// as it was.
			if (ComBusinessLayer.BaseBusiness.CommBusiness.GetMachGetMallOrderFlag() == "1" || ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.miniverflag != 2)
			{
				//一机版或者单机运行
				//主机判断是否本地数据库是否正常和消息服务是否连接
				if (YunHostMachineStatus)
				{
					MainStatusImg = new BitmapImage(new Uri("../Image/local-online.png", UriKind.Relative));
				}
				else if (YunHostMachineStatus == false)
				{
					MainStatusImg = new BitmapImage(new Uri("../Image/local-offline.png", UriKind.Relative));
				}
			}
			else
			{
				if (HostMachine != null)
				{
					//门店版本
					if (YunHostMachineStatus && HostMachine.HostMachineStatus)
					{
						//分机判断访问其它门店云是否成功
						MainStatusImg = new BitmapImage(new Uri("../Image/local-online.png", UriKind.Relative));
					}
					else if (YunHostMachineStatus == false && HostMachine.HostMachineStatus)
					{
						//分机判断访问其它门店云是否成功
						MainStatusImg = new BitmapImage(new Uri("../Image/local-noyun.png", UriKind.Relative));
					}
					else if (YunHostMachineStatus && HostMachine.HostMachineStatus == false)
					{
						//分机判断访问其它门店云是否成功
						MainStatusImg = new BitmapImage(new Uri("../Image/local-nonet.png", UriKind.Relative));
					}
					else
					{
						MainStatusImg = new BitmapImage(new Uri("../Image/local-offline.png", UriKind.Relative));
					}
				}
			}
		}

		/// <summary>
		/// Closing the network-channel panel only clears its visibility flag.
		/// </summary>
		private void ActionCancel()
		{
			MachineIsOpen = false;
		}
		/// <summary>
		/// 跳转POS
		/// </summary>
		private void ActionServerLogin()
		{
			//判断权限	
			if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("btn_epost", OwnerWindow))
			{
				return;
			}
			// The back-office jump needs the btn_epost permission and an online state. Otherwise
			// it returns without any message.
			if (!ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.IsOnline)
			{
				return;
			}
			string _tempurl = ComBusinessLayer.BaseBusiness.Constants.SERVER_DOMAIN_NAME;
			string DOMAIN_NAME = System.Configuration.ConfigurationManager.AppSettings["DOMAIN_NAME"];
			// When DOMAIN_NAME is configured, the base address is everything before
			// "/GateWayFunc.1.ashx". Otherwise the built-in server domain is used.
			if (!String.IsNullOrWhiteSpace(DOMAIN_NAME))
			{
				int index = DOMAIN_NAME.IndexOf("/GateWayFunc.1.ashx");
				_tempurl = DOMAIN_NAME.Substring(0, index);
			}
			string sid = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.account;
			string code = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.SysUserModel.code;
			string pwd = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.SysUserModel.pwd;
			// The session token goes into the single sign-on redirect template, so no password is
			// added to the address.
			_tempurl = String.Format(ComBusinessLayer.BaseBusiness.Constants.SERVER_SSO_REDIRECT, _tempurl, ComBusinessLayer.BaseBusiness.CommBusiness.stoken);
			// An OEM model with a prefix replaces the address with the OEM redirect built from
			// that prefix, while keeping the same token.
			if (ComBusinessLayer.BaseBusiness.OEMService.OemModel != null)
			{
				if (!string.IsNullOrWhiteSpace(ComBusinessLayer.BaseBusiness.OEMService.OemModel.prefix))
				{
					string _thisuseroemmark = @"@";
					_tempurl = @"http://www.desk.example/" + ComBusinessLayer.BaseBusiness.OEMService.OemModel.prefix + _thisuseroemmark;//OEM版
					_tempurl = String.Format(ComBusinessLayer.BaseBusiness.Constants.OEM_SERVER_SSO_REDIRECT, _tempurl + CPOS_255.MAIN_SERVER_URL_OEM, ComBusinessLayer.BaseBusiness.CommBusiness.stoken);
				}
			}
			// Opens the address with the shell's default handler, then minimises the register
			// window.
			System.Diagnostics.Process.Start(_tempurl);
			WindowState = System.Windows.WindowState.Minimized;
		}

		private void InitShortcutKeys()
		{
			// Defaults are written only when the shortcut table is empty, so user-edited keys are
			// never overwritten here.
			if (_paramBusiness.GetShortcutkeyCount() == 0) //查询数据库是否存在参数，无参数则默认加上

			{
				var _shortcutlist = new List<Models.DBModels.t_bi_shortcutkey>();   //参数数组
				var _tableshortcutkeyparam = new Models.DtoModels.t_bi_tableshortcutkeyDto();
				var _posshortcutkeyparam = new Models.DtoModels.t_bi_posshortcutkeyDto();
				var _orderdisheskeyparam = new Models.DtoModels.t_bi_orderdisheskeyDto();
				// Each property of the three default DTOs becomes one shortcut row under its
				// parameter type, and all rows are saved in one update.
				var _tabletype = _tableshortcutkeyparam.GetType().GetProperties();   //反射获取对象的类型并返
				var _postype = _posshortcutkeyparam.GetType().GetProperties();
				var _orderdishestype = _orderdisheskeyparam.GetType().GetProperties();
				_paramBusiness.SetShortcutkeyParam(_shortcutlist, _tabletype, _tableshortcutkeyparam, Constants.SYS_TableshortcutKeyPARAMETER);
				_paramBusiness.SetShortcutkeyParam(_shortcutlist, _postype, _posshortcutkeyparam, Constants.SYS_PoshortcutKeyPARAMETER);
				_paramBusiness.SetShortcutkeyParam(_shortcutlist, _orderdishestype, _orderdisheskeyparam, Constants.SYS_OrderDishesKeyPARAMETER);
				_paramBusiness.UpdateShortcutkeyParameter(_shortcutlist);
			}
			// Payment shortcut keys are initialised on every start, whether or not defaults were
			// just written.
			_paramBusiness.InitPayShortKey();
		}
		/// <summary>
		/// 打开外卖订单
		/// </summary>
		private void OnRefreshOutOrder()
		{
			// Refreshes the takeout list only if that page has been opened, and runs on the UI
			// thread because the message may arrive from elsewhere.
			if (TakeoutOrderManageView != null)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					(TakeoutOrderManageView.DataContext as TakeoutOrderManage.TakeoutOrderManageViewModel).ActionRefreshOrderCommand();
				});
			}
		}
		public void BackDefaultPage()
		{
			// Mode 0 repeats Init's landing choice, mode 1 forces the table page and mode 5 forces
			// the POS page. The chosen page must already exist, because ShowPage does not build
			// it.
			if (SelectNZIndex == 0)
			{
				if (ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.StoreInfo.miniverflag == 2)
				{
					SelectIndex = 1;
					ShowPage(TableManageView);
					(TableManageView.DataContext as TableManage.TableManageViewModel)?.InitTableButton();
				}
				else
				{
					if (ComBusinessLayer.BaseBusiness.CommBusiness.aiPosParam.OpenFlag == "1")
					{
						SelectIndex = 13;
						ShowPage(AIPosManageView);
					}
					else
					{
						SelectIndex = 5;
						ShowPage(posManageView);
						(posManageView.DataContext as PosManage.PosManageViewModel)?.InitPosTableButton();
					}
				}
			}
			else if (SelectNZIndex == 1)
			{
				//界面切换到了餐台界面
				SelectIndex = 1;
				ShowPage(TableManageView);
				(TableManageView.DataContext as TableManage.TableManageViewModel)?.InitTableButton();
			}
			else if (SelectNZIndex == 5)
			{
				SelectIndex = 5;
				ShowPage(posManageView);
				(posManageView.DataContext as PosManage.PosManageViewModel)?.InitPosTableButton();
			}
			// Resetting to 0 makes the next call use the default landing choice unless a caller
			// sets a mode again.
			SelectNZIndex = 0;
		}

		//自动锁屏消息
		private void SetupAutoLock(string message = "")
		{
			// Rereads both settings each time the lock is armed. A type of "1" means minutes, so
			// the value is multiplied by 60, and any other type means seconds. Unparsable text
			// becomes 0.
			int Timeout = 0;
			int.TryParse(ComBusinessLayer.BaseBusiness.CommBusiness.mSystemParam.ScreenlockTime, out Timeout);
			int RemainingTime = 0;
			int.TryParse(ComBusinessLayer.BaseBusiness.CommBusiness.mSystemParam.RemainingTime, out RemainingTime);
			if (ComBusinessLayer.BaseBusiness.CommBusiness.mSystemParam.ScreenlockTimeType == "1")
			{
				Timeout = Timeout * 60;
			}
			if (ComBusinessLayer.BaseBusiness.CommBusiness.mSystemParam.RemainingTimeType == "1")
			{
				RemainingTime = RemainingTime * 60;
			}
			// A zero timeout turns auto-lock off. A negative timeout matches no branch and leaves
			// any existing timer as it is.
			if (Timeout == 0)
			{
				//停止
				if (_lockScreenTimer != null)
				{
					_lockScreenTimer.Stop();
				}
				return;
			}
			else if (Timeout > 0 && (RemainingTime == 0 || RemainingTime >= Timeout))
			{
				// With no warning period shorter than Timeout, the screen locks directly after
				// Timeout seconds of the repeating timer.
				if (_lockScreenTimer != null)
				{
					_lockScreenTimer.Stop();
				}
				_lockScreenTimer = new DispatcherTimer();
				_lockScreenTimer.Tick += new EventHandler(LockScreenTimer_Tick);
				_lockScreenTimer.Interval = new System.TimeSpan(0, 0, Timeout);
				_lockScreenTimer.Start();
				return;
			}
			else if (Timeout > 0 && RemainingTime > 0)
			{
				// With a warning period, the warning dialog appears early by that amount. For
				// example, a 5-minute lock with 30 seconds of warning gives 300 - 30 = 270 seconds
				// before the dialog starts its countdown.
				if (_lockScreenTimer != null)
				{
					_lockScreenTimer.Stop();
				}
				_lockScreenTimer = new DispatcherTimer();
				_lockScreenTimer.Tick += new EventHandler(LockScreenKeepTimer_Tick);
				_lockScreenTimer.Interval = new System.TimeSpan(0, 0, Timeout - RemainingTime);
				_lockScreenTimer.Start();
			}
		}

		/// <summary>
		/// Rebuilt by every SetupAutoLock call. The previous timer is stopped first, so only one
		/// lock timer is active.
		/// </summary>
		DispatcherTimer _lockScreenTimer;
		/// <summary>
		/// Shows the countdown dialog only if no input has been seen and the window is not
		/// minimised. A false result locks the screen, while any other result keeps the session
		/// open until the next tick.
		/// </summary>
		private void LockScreenKeepTimer_Tick(object sender, EventArgs e)
		{
			if (!ComBusinessLayer.BaseBusiness.MouseCommandHelper.HaveUsedTo())
			{
				if (WindowState != System.Windows.WindowState.Minimized)
				{
					int Timeout = 0;
					int.TryParse(ComBusinessLayer.BaseBusiness.CommBusiness.mSystemParam.ScreenlockTime, out Timeout);
					int RemainingTime = 0;
					int.TryParse(ComBusinessLayer.BaseBusiness.CommBusiness.mSystemParam.RemainingTime, out RemainingTime);
					if (ComBusinessLayer.BaseBusiness.CommBusiness.mSystemParam.RemainingTimeType == "1")
					{
						RemainingTime = RemainingTime * 60;
					}
					var _view = new DravaTro.View.IndexManage.LockScreenKeepTimeView(RemainingTime);
					bool? bRet = _view.ShowDialog();
					if (bRet == false)
					{
						LockScreen();
					}
				}
			}
		}

		/// <summary>
		/// Locks directly, but only if no input has been seen and the window is not minimised.
		/// </summary>
		private void LockScreenTimer_Tick(object sender, EventArgs e)
		{
			if (!ComBusinessLayer.BaseBusiness.MouseCommandHelper.HaveUsedTo())
			{
				if (WindowState != System.Windows.WindowState.Minimized)
				{
					LockScreen();
				}
			}
		}

		/// <summary>
		/// Polled every second. While MouseCommandHelper.HaveUsedTo returns false, auto-lock is
		/// armed once, and a true result disarms it so the next idle stretch starts a fresh timer.
		/// </summary>
		private void IdleTimer_Tick(object sender, EventArgs e)
		{
			if (!ComBusinessLayer.BaseBusiness.MouseCommandHelper.HaveUsedTo())
			{
				if (!_autoLockArmed)
				{
					SetupAutoLock();
					_autoLockArmed = true;
				}
			}
			else
			{
				_autoLockArmed = false;
			}
		}
	}
}
