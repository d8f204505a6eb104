/*
 * Runs the terminal's main window. Init loads shared parameters into CommBusiness, picks a start
 * page from the store mode and starts several timers: the clock, the scale, a five-minute
 * RabbitUpdate refresh and idle locking. It also launches a background loop that checks local and
 * cloud connectivity every three seconds. ActionMenuCommand and BackDefaultPage swap page views,
 * created on first use and then reused, into the hosting Frame, and CheckPage blocks leaving while
 * the table page has an unfinished operation. Connection results land in YunHostMachineStatus and
 * the HostMachine record, and each clock tick turns them into status images; tickets pushed
 * through MsgBusiness are printed locally and each job is reported with updatePrintJob.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DravaTro.View.HandOverManage;
using DravaTro.View.IndexManage;
using DravaTro.View.MemberManage;
using DravaTro.View.OrderManage;
using DravaTro.View.ParamSetManage;
using DravaTro.View.PosManage;
using DravaTro.View.ReportManage;
using DravaTro.View.ReserveManage;
using DravaTro.View.TableManage;
using DravaTro.View.TakeoutOrderManage;
using DravaTro.View.VoiceCallManage;
using DravaTro.ViewModel.IndexManage;
using DravaTro.ViewModel.PosManage;
using DravaTro.ViewModel.TableManage;
using DravaTro.ViewModel.TakeoutOrderManage;
using DravaTro.ViewModelHelper;
using BelvaVo;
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
using Models.DBModels;
using Models.DeviceModels;
using Models.DtoModels;
using Models.DtoModels.OnlineOrder;
using Models.PrintModels;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using Screen = System.Windows.Forms.Screen;
#endregion

namespace DravaTro.ViewModel
{
    /// <summary>
    ///     主界面视图模型
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        private string m_Version;

        /// <summary>
        ///     版本号
        /// </summary>
        public string Version
        {
            get => m_Version;
            set
            {
                m_Version = value;
                RaisePropertyChanged(() => Version);
            }
        }

        /// <summary>
        /// Set to Visible in Init only when the pickup call switch in voiceCallParamDto is 1;
        /// otherwise the pickup call entry stays hidden.
        /// </summary>
        private Visibility m_VoiceCallVisibility = Visibility.Collapsed;

        public Visibility VoiceCallVisibility
        {
            get => m_VoiceCallVisibility;
            set
            {
                m_VoiceCallVisibility = value;
                RaisePropertyChanged(() => VoiceCallVisibility);
            }
        }

        /// <summary>
        /// Started by Init only when a scale is named in digitalScaleParam. It polls every 0.3 s
        /// for DLL-driven scales and every 0.1 s for the others.
        /// </summary>
        private DispatcherTimer m_ElecTimer = new DispatcherTimer();

        private string m_CurrElecWeight = "";

        /// <summary>
        ///     当前电子秤重量
        /// </summary>
        public string CurrElecWeight
        {
            get => m_CurrElecWeight;
            set
            {
                m_CurrElecWeight = value;
                RaisePropertyChanged(() => CurrElecWeight);
            }
        }

        private BitmapImage m_MainBgImgUrl;

        /// <summary>
        ///     主界面背景图
        /// </summary>
        public BitmapImage MainBgImgUrl
        {
            get => m_MainBgImgUrl;
            set
            {
                m_MainBgImgUrl = value;
                RaisePropertyChanged(() => MainBgImgUrl);
            }
        }

        /// <summary>
        ///     台位机基本信息
        /// </summary>
        public sys_machineDto m_Machine;

        public sys_machineDto Machine
        {
            get => m_Machine;
            set
            {
                m_Machine = value;
                RaisePropertyChanged(() => Machine);
            }
        }

        /// <summary>
        ///     门店机基本信息
        /// </summary>
        public sys_machineDto m_HostMachine;

        public sys_machineDto HostMachine
        {
            get => m_HostMachine;
            set
            {
                m_HostMachine = value;
                RaisePropertyChanged(() => HostMachine);
            }
        }

        private bool m_MachineIsOpen;

        /// <summary>
        ///     台位机状态
        /// </summary>
        public bool MachineIsOpen
        {
            get => m_MachineIsOpen;
            set
            {
                m_MachineIsOpen = value;
                RaisePropertyChanged(() => MachineIsOpen);
            }
        }

        /// <summary>
        /// Starts true, so the first successful probe is not treated as a return online.
        /// OnBackOnline runs only when this flag changes from false to true.
        /// </summary>
        private bool m_YunHostMachineStatus = true;

        /// <summary>
        ///     云端通讯状态
        /// </summary>
        public bool YunHostMachineStatus
        {
            get => m_YunHostMachineStatus;
            set
            {
                m_YunHostMachineStatus = value;
                RaisePropertyChanged(() => YunHostMachineStatus);
            }
        }

        private int m_ZHeight = 210;

        /// <summary>
        ///     z轴的高度
        /// </summary>
        public int ZHeight
        {
            get => m_ZHeight;
            set
            {
                m_ZHeight = value;
                RaisePropertyChanged(() => ZHeight);
            }
        }

        /// <summary>
        /// Holds a Visibility name as a string. Init sets it to "Visible" only when the primary
        /// screen is exactly 1024 pixels wide.
        /// </summary>
        private string m_StoreFontSize = "Collapsed";

        /// <summary>
        ///     字体大小控制面板是否显示
        /// </summary>
        public string StoreFontSize
        {
            get => m_StoreFontSize;
            set
            {
                m_StoreFontSize = value;
                RaisePropertyChanged(() => StoreFontSize);
            }
        }

        /// <summary>
        /// Switched between "Visible" and "Collapsed" by OnlineDo and OutlineDo, together with the
        /// color in IsOnlineTag.
        /// </summary>
        private string m_IsOnlineImg = "Collapsed";

        /// <summary>
        ///     在线图标是否显示
        /// </summary>
        public virtual string IsOnlineImg
        {
            get => m_IsOnlineImg;
            set
            {
                m_IsOnlineImg = value;
                RaisePropertyChanged(() => IsOnlineImg);
            }
        }

        /// <summary>
        /// Does nothing. The frame, owner window, timers and start page are only set up once Init
        /// is called, so page switching needs Init first.
        /// </summary>
        public MainViewModel()
        {
        }

        /// <summary>
        ///     后台线程
        /// </summary>
        BackgroundWorker m_OnlineWorker = new BackgroundWorker();

        /// <summary>
        ///     页面承载框架
        /// </summary>
        private Frame m_Frame;

        /// <summary>
        ///     初始化
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="ownerWindow"></param>
        public void Init(Frame frame, Window ownerWindow)
        {
            // The frame must be stored before the start page is chosen below, because
            // ActionMenuCommand writes its content.
            m_Frame = frame;
            OwnerWindow = ownerWindow;
            loginUserName = CommBusiness.systemParam.SysUserModel.name;
            StoreName = CommBusiness.systemParam.StoreInfo.name;
            userInfo = CommBusiness.systemParam.SysUserModel;
            // Drops the first character of CurrentVersion. An empty CurrentVersion would make
            // Substring throw, because the requested length becomes -1.
            Version = CommBusiness.CurrentVersion.Substring(1, CommBusiness.CurrentVersion.Length - 1);

            // The worker runs OnlineWorker_DoWork, an endless probe loop, on a pool thread, so the
            // UI thread never waits for network checks.
            m_OnlineWorker.WorkerSupportsCancellation = true;
            m_OnlineWorker.DoWork += OnlineWorker_DoWork;
            m_OnlineWorker.RunWorkerCompleted += OnlineWorker_RunWorkerCompleted;
            m_OnlineWorker.RunWorkerAsync();

            // Ticks every second on the UI thread. Besides the date and time text, each tick
            // refreshes the status images and the pending takeout count.
            m_ClockTimer.Tick += ClockTimer_Tick;
            m_ClockTimer.Interval = new TimeSpan(0, 0, 1);
            m_ClockTimer.Start();

            // Every five minutes RabbitTimer_Tick calls RabbitUpdate with false and then true;
            // Init makes the first call with true once the start page is chosen.
            m_RabbitTimer.Tick += RabbitTimer_Tick;
            m_RabbitTimer.Interval = new TimeSpan(0, 5, 0);
            m_RabbitTimer.Start();

            // Polls for idleness every second so that the auto-lock timer can be re-armed at the
            // start of each idle period; see IdleTimer_Tick.
            m_IdleTimer.Tick += IdleTimer_Tick;
            m_IdleTimer.Interval = new TimeSpan(0, 0, 1);
            m_IdleTimer.Start();
            //判断是否是OEM
            if (OEMService.OEMID > 0)
            {
                // A positive OEM id swaps the standard branding elements for the OEM ones.
                OEMVisibility = Visibility.Visible;
                StandVisibility = Visibility.Collapsed;
            }


            // InitMachine runs before InitParam. It reads only the store info and the cloud-order
            // flag, while the start-page choice below needs aiPosParam, which InitParam loads.
            InitMachine();
            InitParam();

            // Writes default shortcut keys only when none are stored yet.
            InitShortcutkeys();


            //除自身外的打印操作
            MsgBusiness.PrintTicketAction = null;
            // Clearing the delegate first means exactly one handler stays attached, even if Init
            // runs again.
            MsgBusiness.PrintTicketAction += printallticketinfo;

            //判断门店一体机营业模式
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                // Start page by store mode. miniverflag 2 opens table service (model 2). Otherwise
                // aiPosParam.OpenFlag 1 opens AI checkout (model 3, menu 13), and anything else
                // opens quick sale (model 1, menu 5). BackDefaultPage repeats this choice.
                TablePosShowModel = 2;
                ActionMenuCommand("top_TablePos");
            }
            else
            {
                if (CommBusiness.aiPosParam.OpenFlag == 1)
                {
                    TablePosShowModel = 3;
                    SelectIndex = 13;
                    ActionMenuCommand("top_AIPos");
                }
                else
                {
                    TablePosShowModel = 1;
                    SelectIndex = 5;
                    ActionMenuCommand("top_QuicklyPos");
                }
            }

            CommViewModel.RabbitUpdate(true);


            // Takeout and scan-code order services start only when this machine takes cloud
            // orders; the same flag decides whether the takeout button is shown a few lines below.
            if (CommBusiness.GetMachGetMallOrderFlag() == (int) EnumYesOrNo.YES)
            {
                CommBusiness.takeOutOrderBusiness.Init();
                CommBusiness.scanCodeOrderBusiness.Init();
            }

            // The scale business is always created, but ElecTimer_Tick is hooked and started only
            // when a scale is named. InitParam has already set ElecInitDLL, which picks the poll
            // interval.
            m_DigitalScaleBusiness = new DigitalScaleBusiness(CommBusiness.digitalScaleParam);
            if (CommBusiness.digitalScaleParam.ElecName != "None")
            {
                if (CommBusiness.digitalScaleParam.ElecInitDLL == "true")
                {
                    m_ElecTimer.Tick += ElecTimer_Tick;
                    m_ElecTimer.Interval = TimeSpan.FromSeconds(0.3);
                    m_ElecTimer.Start();
                }
                else
                {
                    m_ElecTimer.Tick += ElecTimer_Tick;
                    m_ElecTimer.Interval = TimeSpan.FromSeconds(0.1);
                    m_ElecTimer.Start();
                }
            }

            // Gives later printing code a default PrinterParam whenever no printer parameters were
            // loaded.
            if (CommBusiness.sysPrnParam == null) CommBusiness.sysPrnParam = new PrinterParam();
            if (CommBusiness.GetMachGetMallOrderFlag() == (int) EnumYesOrNo.YES)
                TakeOutOrderVisibility = Visibility.Visible;
            else
                TakeOutOrderVisibility = Visibility.Collapsed;

            //当机器IP变化时候
            MsgBusiness.UpdateHostIpAction += OnUpdateHostIp;
            //外卖刷新按钮
            MsgBusiness.RefreshOutOrderAction += OnRefreshOutOrder;

            Log4NetService.NotesToFile("定制对象初始化开始");
            //首先初始化对象
            m_PrintService.InitThreadByPrinter();
            Log4NetService.NotesToFile("定制对象初始化结束");

            if (CommBusiness.voiceCallParamDto.PickupCallSwitch == 1) VoiceCallVisibility = Visibility.Visible;

            CommBusiness.bprnbusy = false;

            // Other screens can send these messages to re-read the background image setting or the
            // lock-screen parameters. The handlers take a string only to fit the Messenger
            // signature.
            Messenger.Default.Register<string>(this, Constants.EnablingNackgroundMsg, RefreshMainBgImg);

            Messenger.Default.Register<string>(this, Constants.AutomaticLockScreenMsg, InitAutoLockScreen);

            // Only a primary screen exactly 1024 pixels wide shows the font size panel; any other
            // width leaves it collapsed.
            if (Screen.PrimaryScreen.Bounds.Width == 1024)
                StoreFontSize = "Visible";

            // Images used by the print templates are downloaded only when at least one print
            // detail exists.
            List<t_print_detailDto> printDetails = m_PrnModelBusiness.GetMultiPrintDetailModel();
            if (printDetails != null && printDetails.Count() > 0)
            {
                m_ImgBusiness.DownRepModelImage(printDetails);
            }

            // Applies the background image setting once at start-up. The argument is ignored.
            RefreshMainBgImg("");
        }

        /// <summary>
        ///     营业模式
        ///     1：快餐
        ///     2：餐台
        ///     3：AI收银
        /// </summary>
        private int m_TablePosShowModel = 1;

        public int TablePosShowModel
        {
            get => m_TablePosShowModel;
            set
            {
                m_TablePosShowModel = value;
                RaisePropertyChanged(() => TablePosShowModel);
            }
        }

        private DispatcherTimer m_ClockTimer = new DispatcherTimer();

        private DispatcherTimer m_RabbitTimer = new DispatcherTimer();

        private DispatcherTimer m_IdleTimer = new DispatcherTimer();

        private Visibility m_TakeOutOrderVisibility = Visibility.Collapsed;

        public Visibility TakeOutOrderVisibility
        {
            get => m_TakeOutOrderVisibility;
            set
            {
                m_TakeOutOrderVisibility = value;
                RaisePropertyChanged(() => TakeOutOrderVisibility);
            }
        }


        #region 线下请求

        private IUpdateDataBusiness m_UpdateDataBusiness = new UpdateDataBusiness();

        private string m_YunHostMachineStatusColor = "Green";

        /// <summary>
        ///     自检通讯中状态
        /// </summary>
        public string YunHostMachineStatusColor
        {
            get => m_YunHostMachineStatusColor;
            set
            {
                m_YunHostMachineStatusColor = value;
                RaisePropertyChanged(() => YunHostMachineStatusColor);
            }
        }

        private string m_YunHostMachineStatusContent = "自检通讯中";

        /// <summary>
        ///     自检通讯中内容
        /// </summary>
        public string YunHostMachineStatusContent
        {
            get => m_YunHostMachineStatusContent;
            set
            {
                m_YunHostMachineStatusContent = value;
                RaisePropertyChanged(() => YunHostMachineStatusContent);
            }
        }

        private BitmapImage m_YunHostMachineStatusImg =
            new BitmapImage(new Uri("/Images/HostDisOnlineImage.png", UriKind.Relative));

        /// <summary>
        ///     自检通讯状态
        /// </summary>
        public BitmapImage YunHostMachineStatusImg
        {
            get => m_YunHostMachineStatusImg;
            set
            {
                m_YunHostMachineStatusImg = value;
                RaisePropertyChanged(() => YunHostMachineStatusImg);
            }
        }

        private BitmapImage m_MainStatusImg =
            new BitmapImage(new Uri("/Images/IsDisOnlineImage.png", UriKind.Relative));

        public BitmapImage MainStatusImg
        {
            get => m_MainStatusImg;
            set
            {
                m_MainStatusImg = value;
                RaisePropertyChanged(() => MainStatusImg);
            }
        }

        #endregion

        #region 主菜单切换

        /// <summary>
        /// Handler registered on MsgBusiness.PrintTicketAction. A null list is ignored; otherwise
        /// every received job is printed in list order.
        /// </summary>
        public void printallticketinfo(List<ReceivePrintInfoDto> printinfo)
        {
            if (printinfo != null) prtticketForList(printinfo);
        }


        /// <summary>
        /// 打印小票
        /// </summary>
        /// <param name="ticketinfolist"></param>
        private void prtticketForList(List<ReceivePrintInfoDto> ticketinfolist)
        {
            // One task DTO is reused for every job. Only pono and jobno change before each
            // updatePrintJob call.
            printTaskDto ttt = new printTaskDto();
            foreach (ReceivePrintInfoDto item in ticketinfolist)
            {
                // Print type 17 also opens the cash drawer. It has no copy-count case below, so
                // any content it carries prints a single copy.
                if (item.print.printtype == 17)
                    m_CashBoxBusiness.PushCashBoxHandle();
                PrinterParam PrintInfo = new PrinterParam();
                PrnSendModel SendModel = new PrnSendModel();
                // One copy is the default for types without a case. The switch replaces it with
                // the per-type count from the print settings, e.g. type 2 uses jzorder and type 18
                // uses ztorder.
                SendModel.PrnTicketNums = 1;
                var cpnum = Convert.ToInt16(item.print.cporder);
                //JZORDER YJORDER CPORDER
                switch (Convert.ToInt16(item.print.printtype))
                {
                    case 1: SendModel.PrnTicketNums = Convert.ToInt16(item.print.yjorder); break;
                    case 2: SendModel.PrnTicketNums = Convert.ToInt16(item.print.jzorder); break;
                    case 3: SendModel.PrnTicketNums = Convert.ToInt16(item.print.cporder); break;
                    case 4: SendModel.PrnTicketNums = Convert.ToInt16(item.print.tcorder); break;
                    case 5: SendModel.PrnTicketNums = Convert.ToInt16(item.print.ccorder); break;
                    case 6: SendModel.PrnTicketNums = Convert.ToInt16(item.print.gqorder); break;
                    case 7: SendModel.PrnTicketNums = Convert.ToInt16(item.print.qcorder); break;
                    case 8: SendModel.PrnTicketNums = Convert.ToInt16(item.print.ydaorder); break;
                    case 9: SendModel.PrnTicketNums = Convert.ToInt16(item.print.czorder); break;
                    case 10: SendModel.PrnTicketNums = Convert.ToInt16(item.print.jborder); break;
                    case 11: SendModel.PrnTicketNums = Convert.ToInt16(item.print.ydorder); break;
                    case 12: SendModel.PrnTicketNums = Convert.ToInt16(item.print.jcorder); break;
                    case 13: SendModel.PrnTicketNums = Convert.ToInt16(item.print.yajorder); break;
                    case 14: SendModel.PrnTicketNums = Convert.ToInt16(item.print.btorder); break;
                    case 15: SendModel.PrnTicketNums = Convert.ToInt16(item.print.kdorder); break;
                    case 18: SendModel.PrnTicketNums = Convert.ToInt16(item.print.ztorder); break;
                }

                // printflag chooses the connection. 1 is USB with PrnDrvByUSB "0"; 2 is a named
                // driver with "1"; 3 is serial and 6 is COM, both using comno; 7 is network on
                // port 9100. Any other value leaves PrintInfo at its defaults.
                switch (Convert.ToInt16(item.print.printflag))
                {
                    case 1:
                        {
                            PrintInfo.PrnPortType = "USB";
                            PrintInfo.PrnName = item.print.divername;
                            PrintInfo.PrnDrvByUSB = "0";
                        }
                        break;
                    case 2:
                        {
                            PrintInfo.PrnPortType = "DRIVER";
                            PrintInfo.PrnName = item.print.divername;
                            PrintInfo.PrnDrvByUSB = "1";
                        }
                        break;
                    case 3:
                        {
                            PrintInfo.PrnPortType = "SERIAL";
                            PrintInfo.PrnPort = item.print.comno;
                        }
                        break;
                    case 6:
                        {
                            PrintInfo.PrnPortType = "COM";
                            PrintInfo.PrnPort = item.print.comno;
                        }
                        break;
                    case 7:
                        {
                            PrintInfo.PrnPortType = "NET";
                            PrintInfo.PrnIPAddress = item.print.ip;
                            PrintInfo.PrnPort = "9100";
                        }
                        break;
                }

                // Converts paper width into characters per line: 76 gives 40, 58 gives 32, and 80
                // or anything else gives 42.
                int minifont = 42;
                switch (Convert.ToInt16(item.print.width))
                {
                    case 76:
                        minifont = 40;
                        break;
                    case 58:
                        minifont = 32;
                        break;
                    case 80:
                        minifont = 42;
                        break;
                    default:
                        minifont = 42;
                        break;
                }

                Log4NetService.NotesToFile("改变了打印机小票宽度" + minifont);
                if (item.list != null && item.list.Count > 0)
                {
                    foreach (var item1 in item.list)
                    {
                        if (item1.list != null && item1.list.Count > 0)
                        {
                            // Only the first two lines of each job are adjusted, because lineNo
                            // starts at 1 and the loop breaks at 3. Those lines are trimmed, and
                            // lines with a font number above 15 are recentred over half the width,
                            // e.g. 16 characters for width 58.
                            int lineNo = 1;
                            foreach (PrnTicketInfo ticketInfo in item1.list)
                            {
                                if (lineNo >= 3) break;
                                ticketInfo.sPrnLineStr = ticketInfo.sPrnLineStr?.Trim();
                                if (ticketInfo.iPrnFontNo > 15)
                                    ticketInfo.sPrnLineStr = StringExtensions.SubStringByCharCenter(ticketInfo.sPrnLineStr,
                                        minifont / 2, "", 1);
                                lineNo++;
                            }

                            // The printer model receives a deep clone of the adjusted lines. After
                            // each print call the job is reported with the ticket code and job
                            // number.
                            m_PrnModelBusiness.AllPrnContent(item1.list.DeepClone(), PrintInfo,
                                SendModel, 1, 0);
                            ttt.pono = item.print.code;
                            ttt.jobno = item1.jobno;
                            m_ApiPrintBusiness.updatePrintJob(ttt, false);
                        }

                    }
                }
            }
        }
        #endregion

        #region 最小化窗口，放大窗口

        /// <summary>
        /// Bound to the window state. The minimize command, help, server login and remote minimize
        /// requests all set Minimized, and the lock-screen ticks do nothing while the window is
        /// minimized.
        /// </summary>
        public WindowState WindowState
        {
            get => m_WindowState;
            set
            {
                m_WindowState = value;
                RaisePropertyChanged(() => WindowState);
            }
        }

        #endregion

        #region 属性以及字段

        /// <summary>
        ///     菜单焦点切换
        /// </summary>
        public int SelectIndex
        {
            // Menu highlight. The code uses 1 for table service, 5 for quick sale and 13 for AI
            // checkout.
            get => m_SelectIndex;
            set
            {
                m_SelectIndex = value;
                RaisePropertyChanged(() => SelectIndex);
            }
        }

        private int m_SelectNZIndex;

        /// <summary>
        ///     菜单序号
        /// </summary>
        public int SelectNZIndex
        {
            // Read by BackDefaultPage to choose the page to return to: 0 for the store default, 1
            // for table service, 5 for quick sale. BackDefaultPage resets it to 0 after each use,
            // and this setter raises no change notification.
            get => m_SelectNZIndex;
            set => m_SelectNZIndex = value;
        }

        /// <summary>
        ///     在线状态颜色
        /// </summary>
        public string IsOnlineTag
        {
            get => m_IsOnlineTag;
            set
            {
                m_IsOnlineTag = value;
                RaisePropertyChanged(() => IsOnlineTag);
            }
        }

        /// <summary>
        /// Each page view is created on its first menu visit by ActionMenuCommand and then reused.
        /// BackDefaultPage expects the view it shows to exist already.
        /// </summary>
        public TableManageView TableManageView { get; set; }

        public TakeoutOrderManageView TakeoutOrderManageView { get; set; }

        public OrderListView OrderListManageView { get; set; }

        public MemberManageView MemberManageView { get; set; }

        public PosManageView posManageView { get; set; }

        public HandOverManageView HandOverManageView { get; set; }

        public ResevreManageView ResevreManageView { get; set; }

        public ReportManageView ReportManageView { get; set; }

        public SellOutManageView sellOutManageView { get; set; }

        public UserControl SettingView { get; set; }

        public VoiceCallManageView VoiceCallManageView { get; set; }

        public AIPosManageView AIPosManageView { get; set; }

        /// <summary>
        ///     当前显示页面
        /// </summary>
        public UserControl CurrentPage { get; set; }

        /// <summary>
        ///     副屏
        /// </summary>
        public SecondaryScreenView SecondaryScreenView { get; set; }

        /// <summary>
        ///     声明本地数据库连接对象（线下用来登录）
        /// </summary>
        ILocalLoginBusiness m_LocalLoginBusiness = new LocalLoginBusiness();

        private IParamBusiness m_ParamBusiness = new ParamBusiness();

        private IPrintService m_PrintService = new PrintService();

        private IPrnModelBusiness m_PrnModelBusiness = new PrnModelBusiness();

        private IApiPrintBusiness m_ApiPrintBusiness = new ApiPrintBusiness();

        private IimgBusiness m_ImgBusiness = new ImgBusiness();

        private ICashBoxBusiness m_CashBoxBusiness = new CashBoxBusiness();

        /// <summary>
        /// Created in Init from digitalScaleParam and read on every ElecTimer_Tick.
        /// </summary>
        private IDigitalScaleBusiness m_DigitalScaleBusiness;

        /// <summary>
        ///     自动锁屏计时器
        /// </summary>
        private DispatcherTimer m_LockScreenTimer;

        /// <summary>
        ///     空闲期间是否已启动锁屏计时
        /// </summary>
        private bool m_IdleLockArmed;

        /// <summary>
        /// Color name of the online indicator, switched between Green and Gray by OnlineDo and
        /// OutlineDo.
        /// </summary>
        string m_IsOnlineTag = "Gray";

        /// <summary>
        ///     初始化参数设置
        /// </summary>
        public void InitParam()
        {
            // Each call fills one shared CommBusiness parameter object from the stored parameter
            // group named by its key. Init reads aiPosParam and digitalScaleParam right after this
            // method returns.
            m_ParamBusiness.LoadParameter(CommBusiness.mSystemParam, EnumSysParam.SYS_SystemParam.ToString());
            m_ParamBusiness.LoadParameter(CommBusiness.tableParam, EnumSysParam.SYS_TableParam.ToString());
            m_ParamBusiness.LoadParameter(CommBusiness.orderDishesParam, EnumSysParam.SYS_OrderDishesParam.ToString());
            m_ParamBusiness.LoadParameter(CommBusiness.cashRegisterParam, EnumSysParam.SYS_CashRegisterParam.ToString());
            m_ParamBusiness.LoadParameter(CommBusiness.digitalScaleParam, Constants.SYS_DigitalScaleParam);
            m_ParamBusiness.LoadParameter(CommBusiness.voiceCallParamDto, EnumSysParam.SYS_VoiceCallParameter.ToString());
            m_ParamBusiness.LoadParameter(CommBusiness.aiPosParam, EnumSysParam.SYS_AIPOSParam.ToString());

            try
            {
                // ElecInitDLL records whether the named scale is read through a DLL; both
                // ElecTimer_Tick and the poll interval in Init branch on it. An exception here is
                // logged and the rest of the parameter setup continues.
                if (CommBusiness.digitalScaleParam.ElecName != "None")
                {
                    if (CommBusiness.IsDllElecMode(CommBusiness.digitalScaleParam.ElecName))
                        CommBusiness.digitalScaleParam.ElecInitDLL = "true";
                    else
                        CommBusiness.digitalScaleParam.ElecInitDLL = "false";
                    CommBusiness.StartAutoElc();
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("读取电子秤dll参数与启动电子秤出错：" + ex.Message);
            }

            CommBusiness.displayCashboxParam = m_ParamBusiness.GetDisplayCashBox();
            // XAML bindings receive the table, ordering and cash register parameters, plus the
            // store mode.
            XamlBindingHelper.Init(CommBusiness.tableParam, CommBusiness.orderDishesParam,
                CommBusiness.cashRegisterParam);
            XamlBindingHelper.StoreModel = (int) CommBusiness.systemParam.StoreInfo.miniverflag;
            CommBusiness.SetPaymentPlat();
            AIFoodBusiness.SetAIPlatfom();
            PromBusinessManage.LoadPromotion();

            // Resetting the delegate before subscribing keeps a single minimize handler if
            // InitParam runs more than once.
            MsgBusiness.RepModelMinWindowState = null;
            MsgBusiness.RepModelMinWindowState += OnRepModelMinWindowState;
        }

        /// <summary>
        ///     初始化副屏
        /// </summary>
        public void InitSecondaryScreen()
        {
            // A missing parameter row becomes a fresh default object. The second screen opens only
            // when isenable is 1, more than one monitor is attached and no secondary view exists
            // yet, so repeated calls create at most one.
            t_bi_secondaryscreen_parameterDto parameter = m_ParamBusiness.GetSecondaryscreenParameter();
            if (parameter == null) parameter = new t_bi_secondaryscreen_parameterDto();
            Screen[] screens = Screen.AllScreens;
            if (parameter.isenable == 1 && screens.Length > 1 && SecondaryScreenView == null)
            {
                SecondaryScreenView = new SecondaryScreenView(parameter);
                SecondaryScreenView.Show();
            }
        }

        /// <summary>
        ///     显示某个页面
        /// </summary>
        /// <param name="userControl"></param>
        public void ShowPage(UserControl userControl)
        {
            // CurrentPage is updated before the frame, so CheckPage sees the new page. The frame
            // is set through the dispatcher so that callers on other threads can switch pages.
            CurrentPage = userControl;
            Application.Current.Dispatcher.Invoke(new Action(() => m_Frame.Content = CurrentPage));
        }

        /// <summary>
        ///     正常响应事件
        /// </summary>
        public void OnlineDo()
        {
            // Sets the shared IsOnline flag that other features read; for example,
            // ActionServerLogin returns early when it is false.
            CommBusiness.systemParam.IsOnline = true;
            IsOnlineImg = "Visible";
            IsOnlineTag = "Green";
        }

        /// <summary>
        ///     离线时执行
        /// </summary>
        public void OutlineDo()
        {
            // Called by CheckOnlineStatus when either the local check or the HTTP check fails, but
            // not in manual offline mode.
            CommBusiness.systemParam.IsOnline = false;
            IsOnlineTag = "Gray";
            IsOnlineImg = "Collapsed";
        }

        /// <summary>
        ///     请求后台完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnlineWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker) sender).CancelAsync();
        }


        private int m_OnlineChecking;

        /// <summary>
        ///     线上请求后台线程方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnlineWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Never leaves the loop by itself. Every three seconds it starts a connectivity check
            // on a separate task, unless the previous check is still running, and does not wait
            // for the check to finish.
            while (true)
            {
                if (Interlocked.CompareExchange(ref m_OnlineChecking, 1, 0) == 0)
                    Task.Run(() =>
                    {
                        try { CheckOnlineStatus(); }
                        finally { Interlocked.Exchange(ref m_OnlineChecking, 0); }
                    });


                // When the clear-data flag is set, a warning is shown and logged, the program
                // exits, and a new instance of the executing assembly is started.
                if (ClearDataBusiness.GetClearFlag())
                {
                    CMessageBox.Show(Constants.RabbitDeleteAllDataWarning, 3, "");
                    Log4NetService.NotesToFile(Constants.RabbitDeleteAllDataWarning);
                    Program.Exit();
                    Process.Start(Assembly.GetExecutingAssembly().Location);
                }

                Thread.Sleep(3000);
            }
        }

        /// <summary>
        /// An IsOnlineByHand value of 2 means manual offline. Only the cloud status is set to
        /// false; the shared IsOnline flag and the indicator keep their last values.
        /// </summary>
        void CheckOnlineStatus()
        {
            //手动离线
            if (IsOnlineByHand == 2)
            {
                YunHostMachineStatus = false;
                return;
            }

            // The local connection is checked first, and the HTTP probe runs only when it
            // succeeds; either failure takes the offline path.
            bool localConnected = CommBusiness.LocalConnectionStatus();
            if (!localConnected)
            {
                OutlineDo();
                YunHostMachineStatus = false;
            }
            else
            {
                if (m_UpdateDataBusiness.IsHttpOnline())
                {
                    OnlineDo();
                    // The old value is read before it is overwritten, so OnBackOnline runs once
                    // per change from offline to online, not on every successful probe.
                    if (!YunHostMachineStatus) OnBackOnline();
                    YunHostMachineStatus = true;
                }
                else
                {
                    OutlineDo();
                    YunHostMachineStatus = false;
                }
            }
        }

        /// <summary>
        /// After the cloud link comes back, unfinished scan-code orders are fetched again, but only
        /// on machines that take cloud orders.
        /// </summary>
        void OnBackOnline()
        {
            if (CommBusiness.GetMachGetMallOrderFlag() == (int) EnumYesOrNo.YES)
            {
                CommBusiness.scanCodeOrderBusiness.GetUnFinishOrder();
            }
        }

        #endregion

        #region 最小化 退出

        /// <summary>
        ///     退出操作
        /// </summary>
        public void ActionExitCommand()
        {
            new ExitSystemView(EnumExitSystemType.General).ShowDialog(OwnerWindow);
        }

        #endregion

        #region 关闭弹窗POPUP

        /// <summary>
        ///     显示弹窗
        /// </summary>
        void ActionPopup()
        {
            IsOpen = true;
        }

        #endregion

        /// <summary>
        /// The value 2 marks manual offline for CheckOnlineStatus; any other value lets the probes
        /// decide the state.
        /// </summary>
        private int m_IsOnlineByHand;

        /// <summary>
        ///     手动离线标识
        /// </summary>
        public virtual int IsOnlineByHand
        {
            get => m_IsOnlineByHand;
            set
            {
                m_IsOnlineByHand = value;
                RaisePropertyChanged(() => IsOnlineByHand);
            }
        }

        private bool m_IsOpen;

        /// <summary>
        ///     主按钮打开关闭
        /// </summary>
        public virtual bool IsOpen
        {
            get => m_IsOpen;
            set
            {
                m_IsOpen = value;
                RaisePropertyChanged(() => IsOpen);
            }
        }

        private string m_StoreName;

        /// <summary>
        ///     商铺名称
        /// </summary>
        public string StoreName
        {
            get => m_StoreName;
            set
            {
                m_StoreName = value;
                RaisePropertyChanged(() => StoreName);
            }
        }

        private string m_DateTimeShorttimeText;

        /// <summary>
        ///     时间STRING（只有时间）
        /// </summary>
        public string DateTimeShorttimeText
        {
            get => m_DateTimeShorttimeText;
            set
            {
                m_DateTimeShorttimeText = value;
                RaisePropertyChanged(() => DateTimeShorttimeText);
            }
        }

        private string m_DateTimeShortDateText;

        /// <summary>
        ///     时间STRING（只有日期）
        /// </summary>
        public string DateTimeShortDateText
        {
            get => m_DateTimeShortDateText;
            set
            {
                m_DateTimeShortDateText = value;
                RaisePropertyChanged(() => DateTimeShortDateText);
            }
        }

        private string m_DateTimeWeekText;

        /// <summary>
        ///     时间STRING（只有星期）
        /// </summary>
        public string DateTimeWeekText
        {
            get => m_DateTimeWeekText;
            set
            {
                m_DateTimeWeekText = value;
                RaisePropertyChanged(() => DateTimeWeekText);
            }
        }

        private string m_loginUserName;

        /// <summary>
        ///     登录的账号名称保存
        /// </summary>
        public string loginUserName
        {
            get => m_loginUserName;
            set
            {
                m_loginUserName = value;
                RaisePropertyChanged(() => loginUserName);
            }
        }

        private string m_MachNo;

        /// <summary>
        ///     台位号
        /// </summary>
        public string MachNo
        {
            get => m_MachNo;
            set
            {
                m_MachNo = value;
                RaisePropertyChanged(() => MachNo);
            }
        }


        sys_user m_userInfo;

        /// <summary>
        ///     用户信息
        /// </summary>
        public sys_user userInfo
        {
            get => m_userInfo;
            set
            {
                m_userInfo = value;
                RaisePropertyChanged(() => userInfo);
            }
        }

        private WindowState m_WindowState = WindowState.Maximized;

        private int m_TickCount;

        private int m_SelectIndex = 1;

        #region 命令

        /// <summary>
        ///     菜单切换命令
        /// </summary>
        public ICommand MenuCommand
        {
            // Each getter returns a new RelayCommand. The string parameter is the page key, such
            // as top_TablePos, that ActionMenuCommand switches on.
            get { return new RelayCommand<string>(ActionMenuCommand); }
        }

        /// <summary>
        ///     数据交换命令
        /// </summary>
        public ICommand DataExchangeCommand
        {
            get { return new RelayCommand(ActionDataExchange); }
        }

        /// <summary>
        ///     打印机状态命令
        /// </summary>
        public ICommand PrinterStatusCommand
        {
            get { return new RelayCommand(printerstatus); }
        }

        /// <summary>
        ///     更多设置命令
        /// </summary>
        public ICommand MoreSetCommand
        {
            get { return new RelayCommand(ActionMoreSet); }
        }

        /// <summary>
        ///     退出命令
        /// </summary>
        public ICommand ExitCommand
        {
            get { return new RelayCommand(ActionExitCommand); }
        }


        /// <summary>
        ///     弹窗命令
        /// </summary>
        public ICommand PopupCommand
        {
            get { return new RelayCommand(ActionPopup); }
        }

        /// <summary>
        ///     最小化
        /// </summary>
        public ICommand WindowMinCommand
        {
            get { return new RelayCommand(ActionWindowMin); }
        }

        /// <summary>
        ///     锁定屏幕
        /// </summary>
        public ICommand LockScreenCommand
        {
            get { return new RelayCommand(ActionLockScreen); }
        }

        /// <summary>
        ///     个人信息
        /// </summary>
        public ICommand UserinfoCommand
        {
            get { return new RelayCommand(ActionUserinfo); }
        }

        /// <summary>
        ///     帮助中心
        /// </summary>
        public ICommand HelperCommand
        {
            get { return new RelayCommand(ActionHelper); }
        }

        /// <summary>
        ///     测试
        /// </summary>
        public ICommand TestCommand
        {
            get { return new RelayCommand(ActionTest); }
        }

        /// <summary>
        ///     关闭机台健康检查窗体
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(ActionCancel); }
        }

        /// <summary>
        ///     打开云启语服务控制台
        /// </summary>
        public ICommand ServerLoginCommand
        {
            get { return new RelayCommand(ActionServerLogin); }
        }

        #endregion

        #region 跳转外卖

        void OnRefreshOutOrder()
        {
            // Refreshes only if the takeout page has already been opened. The call goes through
            // Dispatcher.Invoke, so the event can be raised from any thread.
            if (TakeoutOrderManageView != null)
                Application.Current.Dispatcher.Invoke(new Action(() =>
                    (TakeoutOrderManageView.DataContext as TakeoutOrderManageViewModel).ActionRefreshOrderCommand()));
        }

        #endregion


        #region 将当前页面跳转到默认页面

        /// <summary>
        ///     跳转到默认页面
        /// </summary>
        public void BackDefaultPage()
        {
            // SelectNZIndex 0 picks the store's start page by the same rules as Init, while 1 and
            // 5 force table service or quick sale; other values show nothing. In every case the
            // button grid of the shown page is rebuilt, and the index is reset to 0 at the end.
            if (SelectNZIndex == 0)
            {
                if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
                {
                    SelectIndex = 1;
                    ShowPage(TableManageView);
                    (TableManageView.DataContext as TableManageViewModel)?.InitTableButton();
                }
                else if (CommBusiness.aiPosParam.OpenFlag == 1)
                {
                    SelectIndex = 13;
                    ShowPage(AIPosManageView);
                }
                else
                {
                    SelectIndex = 5;
                    ShowPage(posManageView);
                    (posManageView.DataContext as PosManageViewModel)?.InitPosTableButton();
                }
            }
            else if (SelectNZIndex == 1)
            {
                SelectIndex = 1;
                ShowPage(TableManageView);
                (TableManageView.DataContext as TableManageViewModel)?.InitTableButton();
            }
            else if (SelectNZIndex == 5)
            {
                SelectIndex = 5;
                ShowPage(posManageView);
                (posManageView.DataContext as PosManageViewModel)?.InitPosTableButton();
            }

            SelectNZIndex = 0;
        }

        #endregion

        void RefreshMainBgImg(string obj)
        {
            // When ShowMainBGImg is "1", signIn1.png from the Images folder beside the executable
            // is shown if the file exists; if it is missing, the previous image stays. Any other
            // setting clears the image.
            if (CommBusiness.mSystemParam.ShowMainBGImg == "1")
            {
                string imagePath =
                    Path.Combine(AppDomain.CurrentDomain.BaseDirectory + @"\Images\", "signIn1.png");
                if (File.Exists(imagePath))
                {
                    MainBgImgUrl = new BitmapImage(new Uri(imagePath, UriKind.Absolute));
                    return;
                }
            }
            else
            {
                MainBgImgUrl = null;
            }
        }

        /// <summary>
        ///     合并初始化
        ///     门店机页面只能通过此方法进行调用
        /// </summary>
        private void InitMachine()
        {
            // Machine is the local record for this machine number; it is loaded for every store
            // mode.
            MachNo = CommBusiness.MachNo;
            Machine = m_LocalLoginBusiness.GetMachineByCode(CommBusiness.MachNo);
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 2) //为1体机
            {
                if (CommBusiness.GetMachGetMallOrderFlag() == (int) EnumYesOrNo.YES) //体机部署云端点单 （UI直接在台位执行）
                {
                    // All-in-one that takes cloud orders: this machine hosts the local web API at
                    // LocalHostServerURL. If the host fails to start, the service status switches
                    // to the offline image and shows the returned error message.
                    HostCommBusiness.InitHost();
                    Log4NetService.NotesToFile("门店部署云端点单");
                    BusinessResult BusinessResult = InitOwinHost.InitializeWebApi(HostCommBusiness.LocalHostServerURL);
                    if (!BusinessResult.Success)
                    {
                        ServiceImg = new BitmapImage(new Uri("/Images/HostDisOnlineImage.png", UriKind.Relative));
                        ServiceMsg = "门店点单本地服务";
                        ServiceErrorMsg = BusinessResult.Message;
                    }

                    Log4NetService.NotesToFile("门店点单暂停上线" + MachNo + "设置为门店机标识");

                    // The firewall check runs only when the local database holds at least one
                    // machine record.
                    if (m_LocalLoginBusiness.GetMachineCount() > 0) HostOwinSynBusiness.CheckFirewall();
                    // The Z panel marks the hosting role and the F panel marks a machine that
                    // reports a host machine. Machines that are not all-in-ones show neither
                    // panel.
                    ZVisibility = Visibility.Visible;
                    FVisibility = Visibility.Collapsed;
                }
                else //体机部署线下点单 （UI直接在门店机执行）
                {
                    // Only this branch listens for host status messages. HostMachine comes from
                    // the BUS_HOSTMACHCODE parameter when it is set, otherwise from the default
                    // host record, and RefreshMainStatus combines its status with the cloud
                    // status.
                    Messenger.Default.Register<bool>(this, Constants.GetHostStatusMsg, SetHostMachineStatus);
                    t_bi_parameter machCode =
                        m_ParamBusiness.GetParameter(CommBusiness.SID, "BUS_HOSTMACHCODE", "");
                    if (machCode == null || string.IsNullOrWhiteSpace(machCode.value))
                        HostMachine = m_LocalLoginBusiness.GetHostMachine();
                    else
                        HostMachine = m_LocalLoginBusiness.GetMachineByCode(machCode.value);
                    ZVisibility = Visibility.Collapsed;
                    FVisibility = Visibility.Visible;
                    Log4NetService.NotesToFile("门店机启动" + MachNo + "请求地址：" +
                                               HostCommBusiness.LocalHostServerURL + "作为台位机");
                }
            }
            else
            {
                ZVisibility = Visibility.Collapsed;
                FVisibility = Visibility.Collapsed;
                //台位机启动
                if (CommBusiness.GetMachGetMallOrderFlag() == (int) EnumYesOrNo.YES) //台位点单
                {
                    Log4NetService.NotesToFile("台位机启动" + MachNo + "启机");
                }
                else //门店点单
                {
                    Log4NetService.NotesToFile("台位机启动" + MachNo + "等待初始化。。。。。");
                }
            }
        }

        /// <summary>
        /// Each tick copies the scale reading into CommBusiness.GlobalCurrWeight and
        /// GlobalWeightSuccess, where other screens can read it.
        /// </summary>
        void ElecTimer_Tick(object sender, EventArgs e)
        {
            if (CommBusiness.digitalScaleParam != null)
            {
                if (CommBusiness.digitalScaleParam.ElecName != "None")
                {
                    if (CommBusiness.digitalScaleParam.ElecInitDLL == "true")
                    {
                        WeightData weightData = m_DigitalScaleBusiness.ElecGetWeightDll();
                        // For AILICONST and Sinocan3120 a second DLL read follows the first, and
                        // only the second result is kept.
                        if (CommBusiness.digitalScaleParam.ElecName == "AILICONST" ||
                            CommBusiness.digitalScaleParam.ElecName == "Sinocan3120")
                            weightData = m_DigitalScaleBusiness.ElecGetWeightDll();
                        //读秤
                        CommBusiness.GlobalCurrWeight = weightData.ProductsWeight;
                        CommBusiness.GlobalWeightSuccess = weightData.WeightSuccess;
                    }
                    else
                    {
                        // Without a DLL, the weight and success values that the scale business
                        // already holds are copied into the shared fields.
                        CommBusiness.GlobalCurrWeight = m_DigitalScaleBusiness.getGlobalCurrWeight();
                        CommBusiness.GlobalWeightSuccess = m_DigitalScaleBusiness.getGlobalWeightSuccess();
                    }
                }
            }
        }

        void RabbitTimer_Tick(object sender, EventArgs e)
        {
            CommViewModel.RabbitUpdate(false);
            CommViewModel.RabbitUpdate(true);
        }

        /// <summary>
        /// Runs once a second and keeps the date, time and weekday texts current.
        /// </summary>
        void ClockTimer_Tick(object sender, EventArgs e)
        {
            m_TickCount += 1;

            DateTimeShorttimeText = DateTime.Now.ToLongTimeString();
            //日期
            DateTimeShortDateText = DateTime.Now.ToString(@"yyyy年MM月dd日");
            //星期
            string week = DateTime.Now.DayOfWeek.ToString();
            // DayOfWeek.ToString() gives the English enum name whatever the culture, so the switch
            // can map each name to its short Chinese weekday label.
            switch (week)
            {
                case "Monday":
                    week = "周一";
                    break;
                case "Tuesday":
                    week = "周二";
                    break;
                case "Wednesday":
                    week = "周三";
                    break;
                case "Thursday":
                    week = "周四";
                    break;
                case "Friday":
                    week = "周五";
                    break;
                case "Saturday":
                    week = "周六";
                    break;
                case "Sunday":
                    week = "周日";
                    break;
            }

            DateTimeWeekText = week;

            // The across-day flag is set only when a tick falls within the 00:00:00 second;
            // nothing in this method clears it.
            if (DateTime.Now.ToString(@"yyyy-MM-dd  HH:mm:ss").Contains("00:00:00"))
                CommBusiness.bHasAcrossDay = true;

            // The status images and the GetStatusNums(0, 0) takeout count are refreshed on the
            // same one-second tick.
            RefreshMainStatus();

            Status0Count = CommBusiness.takeOutOrderBusiness.GetStatusNums(0, 0);
        }

        /// <summary>
        /// Returns -1 to block navigation when the table page exists, is not the current page, and
        /// its view model has goTablePosFlag set. The warning is shown, and menu 1 highlighted
        /// again, only when the highlight had moved away from menu 1. Otherwise it returns 1;
        /// mainName is not used.
        /// </summary>
        public int CheckPage(string mainName)
        {
            if (TableManageView != null && CurrentPage != TableManageView)
            {
                if (TableManageView.vm.goTablePosFlag)
                {
                    if (SelectIndex != 1)
                    {
                        CMessageBox.Show("请优先完成餐台端当前操作，再进入其他界面！", 3);
                        SelectIndex = 1;
                    }

                    return -1;
                }
            }

            return 1;
        }

        public void ActionMenuCommand(string mainName)
        {
            // Pages are created on first use and reused afterwards. Most are re-initialised on
            // every visit, while quick sale and AI checkout initialise once and later only call
            // RefreshFastFood.
            if (CheckPage(mainName) < 0) return;

            switch (mainName)
            {
                case "top_TablePos":
                    // Choosing the table page while it is already showing returns before the frame
                    // is touched.
                    if (CurrentPage == TableManageView && TableManageView != null)
                        return;
                    if (TableManageView == null) TableManageView = new TableManageView();
                    TableManageView.Init(OwnerWindow);
                    CurrentPage = TableManageView;
                    break;
                case "top_QuicklyPos":
                    if (posManageView == null)
                    {
                        posManageView = new PosManageView();
                        posManageView.Init(OwnerWindow);
                    }
                    else
                    {
                        posManageView.RefreshFastFood();
                    }

                    CurrentPage = posManageView;
                    break;
                case "top_OrderManager":
                    if (OrderListManageView == null)
                        OrderListManageView = new OrderListView();
                    OrderListManageView.Init(OwnerWindow);
                    CurrentPage = OrderListManageView;
                    break;
                case "top_MemberManager":
                    if (MemberManageView == null) MemberManageView = new MemberManageView();
                    MemberManageView.Init(OwnerWindow);
                    CurrentPage = MemberManageView;
                    break;
                case "top_Reserve":
                    if (ResevreManageView == null) ResevreManageView = new ResevreManageView();
                    ResevreManageView.Init(OwnerWindow);
                    CurrentPage = ResevreManageView;
                    break;
                case "top_Report":
                    if (ReportManageView == null) ReportManageView = new ReportManageView();
                    ReportManageView.Init(OwnerWindow);
                    CurrentPage = ReportManageView;
                    break;
                case "top_HandOver":
                    if (HandOverManageView == null) HandOverManageView = new HandOverManageView();
                    // The cash drawer is opened every time the handover page is entered.
                    m_CashBoxBusiness.PushCashBoxHandle();
                    HandOverManageView.Init(OwnerWindow);
                    CurrentPage = HandOverManageView;
                    break;
                case "top_QuickSell":
                    if (sellOutManageView == null) sellOutManageView = new SellOutManageView();
                    sellOutManageView.Init(OwnerWindow);
                    CurrentPage = sellOutManageView;
                    break;
                case "top_TKOrder":
                    if (TakeoutOrderManageView == null)
                        TakeoutOrderManageView = new TakeoutOrderManageView();
                    TakeoutOrderManageView.Init(OwnerWindow);
                    CurrentPage = TakeoutOrderManageView;
                    break;
                case "top_VoiceCall":
                    if (VoiceCallManageView == null)
                        VoiceCallManageView = new VoiceCallManageView();
                    VoiceCallManageView.Init(OwnerWindow);
                    CurrentPage = VoiceCallManageView;
                    break;
                case "top_AIPos":
                    if (AIPosManageView == null)
                    {
                        AIPosManageView = new AIPosManageView();
                        AIPosManageView.Init(OwnerWindow);
                    }
                    else
                    {
                        AIPosManageView.RefreshFastFood();
                    }

                    CurrentPage = AIPosManageView;
                    break;
            }



            // An unknown key leaves CurrentPage unchanged, but the frame is still set to it.
            Application.Current.Dispatcher.Invoke(new Action(() => m_Frame.Content = CurrentPage));
        }





        /// <summary>
        ///     窗口最小化处理逻辑
        /// </summary>
        void ActionWindowMin()
        {
            WindowState = WindowState.Minimized;
        }

        void ActionHelper()
        {
            WindowState = WindowState.Minimized;
            Process.Start("http://shop.example/help/st_client.php");
        }

        /// <summary>
        ///     执行数据交换操作
        /// </summary>
        void ActionDataExchange()
        {
            // Promotions are reloaded after the modal exchange dialog closes, so the promotion
            // cache reflects the exchanged data.
            new DataExchangeView().ShowDialog(OwnerWindow);

            PromBusinessManage.LoadPromotion();
        }

        /// <summary>
        ///     打印机状态
        /// </summary>
        void printerstatus()
        {
            IndexPrinterManageView v = new IndexPrinterManageView();
            v.ShowDialog(OwnerWindow);
        }

        /// <summary>
        ///     更多设置
        /// </summary>
        void ActionMoreSet()
        {
            // Uses the same guard as the menu, so the settings dialog cannot open while the table
            // page has an unfinished operation.
            if (CheckPage("") < 0) return;
            new MoreSetView().ShowDialog(OwnerWindow);
        }

        /// <summary>
        ///     个人信息
        /// </summary>
        void ActionUserinfo()
        {
            new UserInfoView().ShowDialog(OwnerWindow);
        }

        /// <summary>
        ///     锁定屏幕
        /// </summary>
        void ActionLockScreen()
        {
            // Manual locking asks for confirmation first; the idle lock ticks call ShowLockScreen
            // without asking.
            if (CMessageBox.Show("确定要锁定屏幕吗？", "提示", CMessageBoxButton.OKCancel) == CMessageBoxResult.OK)
                ShowLockScreen();
        }

        void ShowLockScreen()
        {
            new LockScreenView().ShowDialog(OwnerWindow);
        }

        void ActionTest()
        {
            int stintValue = 15;
            int amountValue = 30;

            IScanCodeOrderBusiness scanCodeOrderBusiness = new ScanCodeOrderBusiness();
            app_sale_masterDto orderModel = new app_sale_masterDto();
            orderModel.billno = "2020041500001132";
            orderModel.tablecode = "1010";
            orderModel.tableid = 1010;
            orderModel.saleid = 106;
            orderModel.paystatus = 0;
            orderModel.flowno = "1111111111111111";
            orderModel.customername = "优速配送员";
            orderModel.tel = "13800000000";
            orderModel.address = "上海市徐汇区";
            orderModel.remark = "要辣少盐";
            orderModel.bagamt = 2;
            orderModel.tableid = 0;
            orderModel.detail = new List<app_sale_detailDto>();
            app_sale_detailDto detail = new app_sale_detailDto();
            detail.name = "美式红茶";
            detail.productid = "1000320289";
            detail.rrprice = stintValue;
            detail.id = 6;
            detail.rramt = amountValue;
            detail.qty = 2;
            orderModel.detail.Add(detail);
            orderModel.payInfos = new List<app_sale_paywayDto>();
            app_sale_paywayDto payway = new app_sale_paywayDto();
            payway.payamt = 15;
            payway.payname = "微信扫码";
            orderModel.payInfos.Add(payway);
            scanCodeOrderBusiness.HavePaidOrder(orderModel);
        }

        #region 首页Static状态模块

        private Visibility m_ZVisibility = Visibility.Collapsed;

        public Visibility ZVisibility
        {
            get => m_ZVisibility;
            set
            {
                m_ZVisibility = value;
                RaisePropertyChanged(() => ZVisibility);
            }
        }

        private Visibility m_FVisibility = Visibility.Collapsed;

        public Visibility FVisibility
        {
            get => m_FVisibility;
            set
            {
                m_FVisibility = value;
                RaisePropertyChanged(() => FVisibility);
            }
        }

        private BitmapImage m_ServiceImg =
            new BitmapImage(new Uri("/Images/HostDisOnlineImage.png", UriKind.Relative));

        public BitmapImage ServiceImg
        {
            get => m_ServiceImg;
            set
            {
                m_ServiceImg = value;
                RaisePropertyChanged(() => ServiceImg);
            }
        }

        private string m_ServiceMsg = "门店点单：云启语□正常";

        public string ServiceMsg
        {
            get => m_ServiceMsg;
            set
            {
                m_ServiceMsg = value;
                RaisePropertyChanged(() => ServiceMsg);
            }
        }

        private string m_ServiceErrorMsg = "";

        public string ServiceErrorMsg
        {
            get => m_ServiceErrorMsg;
            set
            {
                m_ServiceErrorMsg = value;
                RaisePropertyChanged(() => ServiceErrorMsg);
            }
        }

        private int m_Status0Count;

        /// <summary>
        ///     持久化下单的台位机数量
        /// </summary>
        public int Status0Count
        {
            get => m_Status0Count;
            set
            {
                m_Status0Count = value;
                RaisePropertyChanged(() => Status0Count);
            }
        }

        private Visibility m_StandVisibility;

        private Visibility m_OEMVisibility = Visibility.Collapsed;

        public Visibility StandVisibility
        {
            get => m_StandVisibility;
            set
            {
                m_StandVisibility = value;
                RaisePropertyChanged(() => StandVisibility);
            }
        }

        public Visibility OEMVisibility
        {
            get => m_OEMVisibility;
            set
            {
                m_OEMVisibility = value;
                RaisePropertyChanged(() => OEMVisibility);
            }
        }

        #endregion

        #region  模拟操作

        /// <summary>
        /// The JObject payload is ignored; any request simply minimizes the window.
        /// </summary>
        void OnRepModelMinWindowState(JObject values)
        {
            WindowState = WindowState.Minimized;
        }

        #endregion

        #region 门店机台位机通讯

        /// <summary>
        /// Tells the user that the LAN IP address changed and restarts the program, so the login
        /// starts again with the new address.
        /// </summary>
        void OnUpdateHostIp()
        {
            CMessageBox.Show("检测到本机局域网IP变化，请重新登录", "t");

            Program.ReStart();
        }

        /// <summary>
        /// Updates the color, message and flag of the HostMachine record, and does nothing when no
        /// host machine was found. RefreshMainStatus reads HostMachineStatus on the next clock
        /// tick.
        /// </summary>
        void SetHostMachineStatus(bool onlineStatus)
        {
            if (HostMachine != null)
            {
                if (onlineStatus)
                {
                    HostMachine.HostMachineStatusColor = "Green";
                    HostMachine.HostMachineStatusMsg = "门开-通讯正常";
                }
                else
                {
                    HostMachine.HostMachineStatusColor = "Red";
                    HostMachine.HostMachineStatusMsg = "门关-通讯中断";
                }

                HostMachine.HostMachineStatus = onlineStatus;
            }
        }

        #endregion


        #region 云启语状态通用方法

        /// <summary>
        /// Maps the cloud flag to the green or red status text and its icon in the status area; it
        /// is called on every clock tick.
        /// </summary>
        void SetYunHostMachineStatus(bool yn)
        {
            if (yn)
            {
                YunHostMachineStatusColor = "Green";
                YunHostMachineStatusContent = "云启语-通讯正常";
                YunHostMachineStatusImg = new BitmapImage(new Uri("/Images/HostDisOnlineImage.png", UriKind.Relative));
            }
            else
            {
                YunHostMachineStatusColor = "Red";
                YunHostMachineStatusContent = "云启语-通讯中断";
                YunHostMachineStatusImg = new BitmapImage(new Uri("/Images/IsDisOnlineImage.png", UriKind.Relative));
            }
        }

        #endregion


        /// <summary>
        /// Machines that take cloud orders, or that are not all-in-ones, show only the cloud state.
        /// An all-in-one that reports to a host combines both states: both up shows the online
        /// image, host only the red speaker, cloud only the offline image, and neither the grey
        /// speaker. Without a HostMachine the image stays unchanged.
        /// </summary>
        void RefreshMainStatus()
        {
            SetYunHostMachineStatus(YunHostMachineStatus);

            if (CommBusiness.GetMachGetMallOrderFlag() == 1 || CommBusiness.systemParam.StoreInfo.miniverflag != 2)
            {
                if (YunHostMachineStatus)
                {
                    MainStatusImg = new BitmapImage(new Uri("/Images/HostDisOnlineImage.png", UriKind.Relative));
                }
                else if (!YunHostMachineStatus)
                {
                    MainStatusImg = new BitmapImage(new Uri("/Images/IsDisOnlineImage.png", UriKind.Relative));
                }
            }
            else
            {
                if (HostMachine != null)
                {
                    if (YunHostMachineStatus && HostMachine.HostMachineStatus)
                    {
                        MainStatusImg = new BitmapImage(new Uri("/Images/HostDisOnlineImage.png", UriKind.Relative));
                    }
                    else if (!YunHostMachineStatus && HostMachine.HostMachineStatus)
                    {
                        MainStatusImg = new BitmapImage(new Uri("/Images/volume-speaker-red.png", UriKind.Relative));
                    }
                    else if (YunHostMachineStatus && !HostMachine.HostMachineStatus)
                    {
                        MainStatusImg = new BitmapImage(new Uri("/Images/IsDisOnlineImage.png", UriKind.Relative));
                    }
                    else
                    {
                        MainStatusImg = new BitmapImage(new Uri("/Images/volume-speaker-gray.png", UriKind.Relative));
                    }
                }
            }
        }

        /// <summary>
        ///     关闭机台健康检查窗体
        /// </summary>
        void ActionCancel()
        {
            MachineIsOpen = false;
        }

        /// <summary>
        ///     打开云启语服务控制台
        /// </summary>
        void ActionServerLogin()
        {
            // Requires the sys_029 menu permission first, then the shared online flag; if either
            // is missing, nothing opens.
            if (!UserAuthManageHelper.CheckMenuAuth("sys_029", OwnerWindow)) return; //检查权限
            if (!CommBusiness.systemParam.IsOnline) return;
            string path = Constants.SERVER_DOMAIN_NAME;
            // The base address defaults to SERVER_DOMAIN_NAME. A non-empty configured API address
            // replaces it with everything before its first "/api", e.g. a value ending in
            // "/api/pos" loses that suffix.
            string configPath = BelvaVo.AppSettings["oRwT5VEdgU"];
            if (!string.IsNullOrWhiteSpace(configPath))
            {
                int index = configPath.IndexOf("/api");
                if (index >= 0) path = configPath.Substring(0, index);
            }

            string sn = CommBusiness.systemParam.StoreInfo.account;
            string userCode = CommBusiness.systemParam.SysUserModel.code;
            string pwd = Uri.EscapeDataString(CommBusiness.systemParam.SysUserModel.pwd ?? "");
            // The store account, user code and stored password are appended as query values. The
            // address is opened with the shell's default handler, and then the terminal is
            // minimized.
            path = string.Format("{0}/login?sn={1}&usercode={2}&pwd={3}", path, sn, userCode, pwd);

            Process.Start(path);
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        ///     首次运行时初始化快捷键参数
        /// </summary>
        void InitShortcutkeys()
        {
            // Seeds defaults only when no shortcut rows exist. Reflection over fresh table and
            // quick-sale shortcut DTOs fills a single list with both groups, which is saved in one
            // update.
            if (m_ParamBusiness.GetShortcutkeyCount() == 0)
            {
                List<t_bi_shortcutkey> shortcutkeys = new List<t_bi_shortcutkey>();
                t_bi_tableshortcutkeyDto tableShortcutkey = new t_bi_tableshortcutkeyDto();
                t_bi_posshortcutkeyDto posShortcutkey = new t_bi_posshortcutkeyDto();
                PropertyInfo[] tableProperties = tableShortcutkey.GetType().GetProperties();
                PropertyInfo[] posProperties = posShortcutkey.GetType().GetProperties();
                m_ParamBusiness.SetShortcutkeyParam(shortcutkeys, tableProperties, tableShortcutkey,
                    Constants.SYS_TableshortcutKeyPARAMETER);
                m_ParamBusiness.SetShortcutkeyParam(shortcutkeys, posProperties, posShortcutkey,
                    Constants.SYS_PoshortcutKeyPARAMETER);
                m_ParamBusiness.UpdateShortcutkeyParameter(shortcutkeys);
            }
        }

        #region 自动锁屏

        /// <summary>
        ///     按参数启动自动锁屏计时
        /// </summary>
        void InitAutoLockScreen(string obj = "")
        {
            // Both times are parsed as integers, so unparsable text counts as 0, and a type of "1"
            // multiplies by 60, e.g. ScreenlockTime 5 with type "1" becomes 300 seconds.
            int lockTime;
            int.TryParse(CommBusiness.mSystemParam.ScreenlockTime, out lockTime);
            int remainingTime;
            int.TryParse(CommBusiness.mSystemParam.RemainingTime, out remainingTime);
            if (CommBusiness.mSystemParam.ScreenlockTimeType == "1") lockTime *= 60;
            if (CommBusiness.mSystemParam.RemainingTimeType == "1") remainingTime *= 60;

            // A lock time of 0 turns the feature off by stopping any running timer.
            if (lockTime == 0 && m_LockScreenTimer != null)
            {
                m_LockScreenTimer.Stop();
                return;
            }

            // Without a warning period shorter than the lock time, the timer ticks every lockTime
            // seconds and LockScreen_Tick
            // locks the screen if no use was detected. Each branch stops and replaces the old
            // timer, so only one lock timer runs at a time.
            if (lockTime > 0 && (remainingTime == 0 || remainingTime >= lockTime))
            {
                if (m_LockScreenTimer != null) m_LockScreenTimer.Stop();
                m_LockScreenTimer = new DispatcherTimer();
                m_LockScreenTimer.Tick += LockScreen_Tick;
                m_LockScreenTimer.Interval = new TimeSpan(0, 0, lockTime);
                m_LockScreenTimer.Start();
                return;
            }

            // With a warning period, the timer ticks that much earlier, e.g. a 300 s lock and a 30
            // s warning tick every 270 s; the countdown dialog then covers the remaining time.
            if (lockTime > 0 && remainingTime > 0)
            {
                if (m_LockScreenTimer != null) m_LockScreenTimer.Stop();
                m_LockScreenTimer = new DispatcherTimer();
                m_LockScreenTimer.Tick += LockScreenWithKeepTime_Tick;
                m_LockScreenTimer.Interval = new TimeSpan(0, 0, lockTime - remainingTime);
                m_LockScreenTimer.Start();
            }
        }

        void LockScreenWithKeepTime_Tick(object sender, EventArgs e)
        {
            // Acts only when no input was detected and the window is not minimized. The dialog
            // receives RemainingTime in seconds, and only a false result locks the screen.
            if (!MouseCommandHelper.HaveUsedTo() && WindowState != WindowState.Minimized)
            {
                int remainingTime;
                int.TryParse(CommBusiness.mSystemParam.RemainingTime, out remainingTime);
                if (CommBusiness.mSystemParam.RemainingTimeType == "1") remainingTime *= 60;
                LockScreenKeepTimeView keepTimeView = new LockScreenKeepTimeView(remainingTime);
                if (keepTimeView.ShowDialog() == false) ShowLockScreen();
            }
        }

        void LockScreen_Tick(object sender, EventArgs e)
        {
            if (!MouseCommandHelper.HaveUsedTo() && WindowState != WindowState.Minimized)
                ShowLockScreen();
        }

        /// <summary>
        /// The first idle tick after any activity re-runs InitAutoLockScreen, which restarts the
        /// lock timer so its count begins when idleness begins. Activity clears the flag, so the
        /// next idle period re-arms it; e.g. a user stops, the next second arms a 270 s timer, and
        /// the warning appears about 270 s later if no use is detected.
        /// </summary>
        void IdleTimer_Tick(object sender, EventArgs e)
        {
            if (!MouseCommandHelper.HaveUsedTo())
            {
                if (!m_IdleLockArmed)
                {
                    InitAutoLockScreen("");
                    m_IdleLockArmed = true;
                }
            }
            else
            {
                m_IdleLockArmed = false;
            }
        }

        #endregion
    }
}
