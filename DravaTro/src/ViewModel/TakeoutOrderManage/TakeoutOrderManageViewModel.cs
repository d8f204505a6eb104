/*
 * Runs the order screen for two order sources, chosen by TopTabSelectedIndex: at index 1, platform
 * delivery orders are synced by the takeout business into OrderList, then filtered and paged in
 * memory; on the other tab, table scan orders are fetched page by page for a date range from the
 * scan-order business. Both paths share currentpage, pagesize, pages and total, so every filter or
 * tab action resets currentpage to 1 before it queries. Order actions (accept, reject, cancel,
 * refund, reminder, blacklist, reprint) call the business layer and then query again, so the list
 * and the per-status counters follow the server state. The constructor hooks the push-refresh
 * action, and Init must run afterwards to register the scan refresh callback, load the first page
 * and read the phoneinput parameter.
 */
using AutoMapper;
using DravaTro.View.TakeoutOrderManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.ServiceHelper;
using GalaSoft.MvvmLight.Command;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.OnlineOrder;
using Models.DtoModels.ScanOrder;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.TakeoutOrderManage
{
    /// <summary>
    /// View model behind the order management view; most commands branch on TopTabSelectedIndex, so
    /// the same button acts on the delivery tab or the scan tab depending on which tab is showing.
    /// </summary>
    public class TakeoutOrderManageViewModel : BaseViewModel
    {
        /// <summary>
        /// Each instance creates its own print and takeout business objects; only
        /// OrderRePrintCommandFun uses them, to rebuild a sale for reprinting.
        /// </summary>
        private IPrnModelBusiness _printModelBusiness = new PrnModelBusiness();
        private ComBusinessLayer.IWebApiBusiness.ITakeOutBusiness _takeOutBusiness = new ComBusinessLayer.BaseBusiness.TakeOutBusiness();
        /// <summary>
        /// Platform filter for delivery orders: 0 means all platforms, and any other value keeps
        /// only orders whose takeout field equals it, both in QueryTakeOutMasterList and in the
        /// GetStatusNums counts.
        /// </summary>
        private int takeout;

        /// <summary>
        /// Has no change notification, because nothing in the view binds to it; it is set from the
        /// platform button flag.
        /// </summary>
        public int Takeout
        {
            get => takeout;
            set
            {
                takeout = value;
            }
        }

        /// <summary>
        /// Service status text set by SelectPlatformCommandFun from GetTakeOutStatus: an iRetValue
        /// of 0 gives the running message, any other value gives the closed message, and a failed
        /// call leaves the previous text.
        /// </summary>
        private string takeOutStatusFlag = "";
        public string TakeOutStatusFlag
        {
            get
            {
                return this.takeOutStatusFlag;
            }
            set
            {
                this.takeOutStatusFlag = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The page of delivery orders the grid shows; QueryTakeOutMasterList and
        /// QueryFinishedTakeOut replace the whole collection rather than editing it.
        /// </summary>
        private ObservableCollection<t_takeout_order_master_ModelDto> bindTakeOutOrderMasterList
            = new ObservableCollection<t_takeout_order_master_ModelDto>();
        public ObservableCollection<t_takeout_order_master_ModelDto> BindTakeOutOrderMasterList
        {
            get { return bindTakeOutOrderMasterList; }
            set
            {
                bindTakeOutOrderMasterList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Every active delivery order loaded by TakeOutQueyFunc; platform and status filters and
        /// paging all run over this list in memory, so a filter change makes no server call until
        /// the next refresh.
        /// </summary>
        private List<t_takeout_order_master_ModelDto> OrderList = new List<t_takeout_order_master_ModelDto>();

        /// <summary>
        /// Row the delivery actions work on; QueryTakeOutMasterList resets it to the first row of
        /// each new page.
        /// </summary>
        private t_takeout_order_master_ModelDto selectOrder;
        public t_takeout_order_master_ModelDto SelectOrder
        {
            get { return selectOrder; }
            set
            {
                selectOrder = value;
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<t_takeout_order_detail_Model> takeOutOrderDetailList
            = new ObservableCollection<t_takeout_order_detail_Model>();
        public ObservableCollection<t_takeout_order_detail_Model> TakeOutOrderDetailList
        {
            get { return takeOutOrderDetailList; }
            set
            {
                takeOutOrderDetailList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Rows per page for both tabs; the scan query and the finished-order query send it to the
        /// server, and the active delivery list uses it to slice OrderList.
        /// </summary>
        private int _pagesize = 8;
        public int pagesize
        {
            get { return _pagesize; }
            set
            {
                _pagesize = value;
            }
        }

        /// <summary>
        /// One-based page index shared by both tabs; for example, page 3 with size 8 skips 16 rows.
        /// </summary>
        private int _currentpage = 1;
        public int currentpage
        {
            get { return _currentpage; }
            set
            {
                _currentpage = value;
            }
        }

        /// <summary>
        /// Page count with no change notification; the view sees it only through displaypaytext,
        /// which the total setter builds.
        /// </summary>
        private int _pages;
        public int pages
        {
            get { return _pages; }
            set
            {
                _pages = value;
            }
        }

        /// <summary>
        /// The total setter rebuilds the pager text from currentpage and pages as they stand at
        /// that moment, so callers set pages first and total last.
        /// </summary>
        private int _total;
        public int total
        {
            get { return _total; }
            set
            {
                _total = value;
                // For example, page 2 of 3 with 20 rows gives "当前2 / 共3页/共20条记录".
                displaypaytext = "当前" + currentpage.ToString() + " / 共" + pages.ToString() + "页/共" + value.ToString() + "条记录";
            }
        }

        private string _displaypaytext = "";
        public string displaypaytext
        {
            get { return _displaypaytext; }
            set
            {
                _displaypaytext = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Status filter for the in-memory delivery list; -1 leaves every status in, and any other
        /// value must equal the order's orderstatus.
        /// </summary>
        private int _orderstatus = -1;
        public virtual int orderstatus
        {
            get { return _orderstatus; }
            set
            {
                _orderstatus = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Mirrors the auto-accept switch into the shared takeout business as the string "1" or "0"
        /// each time it is set, so every holder of that business object sees the change.
        /// </summary>
        private bool orderTakingFlag;
        public bool OrderTakingFlag
        {
            get
            {
                return this.orderTakingFlag;
            }
            set
            {
                this.orderTakingFlag = value;

                if (value)
                {
                    ComBusinessLayer.BaseBusiness.CommBusiness.takeOutOrderBusiness.OrderAutoGetFlag = "1";
                }
                else
                {
                    ComBusinessLayer.BaseBusiness.CommBusiness.takeOutOrderBusiness.OrderAutoGetFlag = "0";
                }

                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// While true, setting OrderScanFlag only stores the value and skips writing parameters, so
        /// a stored setting can be loaded into the switch without being sent back.
        /// </summary>
        public bool init { get; set; }

        /// <summary>
        /// Up and Down read this to choose between paging the finished-order query and paging the
        /// active in-memory list.
        /// </summary>
        private bool finishedQueryFlag;

        /// <summary>
        /// Start of the finished-order query range, sent to QueryFinishOrder with enddate.
        /// </summary>
        public DateTime m_startdate = DateTime.Now;
        public DateTime startdate
        {
            get { return m_startdate; }
            set
            {
                m_startdate = value;
                RaisePropertyChanged();
            }
        }

        private DateTime _enddate = DateTime.Now;
        public DateTime enddate
        {
            get { return _enddate; }
            set
            {
                //判断是否当天，如果是的话，自动填充至23时59分59秒
                if (value == value.Date)
                {
                    _enddate = new DateTime(value.Year, value.Month, value.Day, 23, 59, 59);
                }
                else
                {
                    _enddate = value;
                }

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Height of the completed-order filter area: QueryCompleted sets it to 60 and
        /// SelectOrderStatusCommandFun sets it back to 0.
        /// </summary>
        private int height = 0;
        public int Height
        {
            get { return height; }
            set
            {
                height = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Set to true once the first delivery load has run, which shows the per-status counters.
        /// </summary>
        private bool showCountTips;
        public virtual bool ShowCountTips
        {
            get { return showCountTips; }
            set
            {
                showCountTips = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This counter and the ones below are filled only by GetAllStatus, for the current Takeout
        /// platform filter.
        /// </summary>
        private int status0Count;
        /// <summary>
        /// 新订单数量
        /// </summary>
        public virtual int Status0Count
        {
            get { return status0Count; }
            set
            {
                status0Count = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Holds the sum of the status 1 and status 2 counts, not status 1 alone.
        /// </summary>
        private int status1Count;
        /// <summary>
        /// 新接单数量
        /// </summary>
        public virtual int Status1Count
        {
            get { return status1Count; }
            set
            {
                status1Count = value;
                RaisePropertyChanged();
            }
        }

        private int status10Count;
        /// <summary>
        /// 处理中
        /// </summary>
        public virtual int Status10Count
        {
            get { return status10Count; }
            set
            {
                status10Count = value;
                RaisePropertyChanged();
            }
        }

        private int status5Count;
        /// <summary>
        /// 申请退款数量
        /// </summary>
        public virtual int Status5Count
        {
            get { return status5Count; }
            set
            {
                status5Count = value;
                RaisePropertyChanged();
            }
        }

        private int status4Count;
        /// <summary>
        /// 退单数量
        /// </summary>
        public virtual int Status4Count
        {
            get { return status4Count; }
            set
            {
                status4Count = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Shown for the active status lists and collapsed for the completed-order view, so action
        /// buttons are hidden while finished orders are listed.
        /// </summary>
        private Visibility optionVisibility;
        public Visibility OptionVisibility
        {
            get { return optionVisibility; }
            set
            {
                optionVisibility = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Each getter returns a new RelayCommand on every read and has no CanExecute, so buttons
        /// stay enabled and every check happens inside the handler; the string parameter comes from
        /// the button's command parameter.
        /// </summary>
        public ICommand SelectPlatformCommand
        {
            get
            {
                return new RelayCommand<string>((flag) =>
                {
                    SelectPlatformCommandFun(flag);
                });
            }
        }

        /// <summary>
        /// The flag is a status number on the delivery tab and a raw filter string on the scan tab;
        /// see SelectOrderStatusCommandFun.
        /// </summary>
        public ICommand SelectOrderStatusCommand
        {
            get
            {
                return new RelayCommand<string>((flag) =>
                {
                    SelectOrderStatusCommandFun(flag);
                });
            }
        }

        public ICommand RefreshOrderCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ActionRefreshOrderCommand();
                });
            }
        }

        public ICommand CheckPhoneCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    CheckPhoneCommandFun();
                });
            }
        }

        public ICommand IgnoreTakeOutCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    IgnoreTakeOutCommandFun();
                });
            }
        }

        public ICommand RefundAgreeOrderCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    RefundAgreeOrderCommandFun();
                });
            }
        }

        public ICommand ReplyReminderCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ReplyReminderCommandFun();
                });
            }
        }

        public ICommand RefusalOfRefundCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    RefusalOfRefundCommandFun();
                });
            }
        }

        public ICommand OrderRePrintCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    OrderRePrintCommandFun();
                });
            }
        }

        public ICommand CancelOrderCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    CancelOrderCommandFun();
                });
            }
        }

        public ICommand NotConfirmOrderCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    NotConfirmOrderCommandFun();
                });
            }
        }

        public ICommand ConfirmOrderCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ConfirmOrderCommandFun();
                });
            }
        }

        public ICommand ConfirmAllOrderCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ConfirmAllOrderCommandFun();
                });
            }
        }

        /// <summary>
        /// Switches the delivery list to finished orders for the startdate to enddate range.
        /// </summary>
        public ICommand CompletedCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    QueryCompleted();
                });
            }
        }

        public ICommand UpCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    Up(); ;
                });
            }
        }

        public ICommand DownCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    Down();
                });
            }
        }

        /// <summary>
        /// Opens the local bill check dialog; it does not depend on the selected order or the
        /// current tab.
        /// </summary>
        public ICommand CheckGenLocalBillCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    CheckGenLocalBillCommandFun();
                });
            }
        }

        /// <summary>
        /// Scan status filter passed unchanged to GetAllScanOrderList; the empty default adds no
        /// status condition of its own here.
        /// </summary>
        private string scanOrderStatusFlag = "";
        public string ScanOrderStatusFlag
        {
            get
            {
                return this.scanOrderStatusFlag;
            }
            set
            {
                this.scanOrderStatusFlag = value;

                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Scan meal-type filter, taken from the platform button flag when the scan tab is showing.
        /// </summary>
        private string _mealtype = "";
        public string mealtype
        {
            get { return _mealtype; }
            set
            {
                _mealtype = value;
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<app_sale_masterDto> scanOrderList
            = new ObservableCollection<app_sale_masterDto>();
        public ObservableCollection<app_sale_masterDto> ScanOrderList
        {
            get { return scanOrderList; }
            set
            {
                scanOrderList = value;
                RaisePropertyChanged();
            }
        }

        private app_sale_masterDto selectScanOrder;
        /// <summary>
        /// Setting the selected scan order fills the detail list and recalculates which buttons the
        /// detail pane shows, so the view has no logic of its own for this.
        /// </summary>
        public app_sale_masterDto SelectScanOrder
        {
            get { return selectScanOrder; }
            set
            {
                selectScanOrder = value;

                if (value != null)
                {
                    var scandetails = value.detail.ToObservableCollection();
                    ScandetailList = scandetails;

                    #region ui设置
                    // A selected order opens the detail area at a height of 60, and a null
                    // selection closes it to 0.
                    UserHeight = 60;
                    // Orders with status 2 or 10 hide the accept and reject options, so those
                    // actions are not offered for them.
                    if (value.orderstatus == 2 || value.orderstatus == 10)
                    {
                        ScanOpitonVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        ScanOpitonVisibility = Visibility.Visible;
                    }
                    // The blacklist button is collapsed for an order that already has a blocktime
                    // when phoneinput is "1", and shown again for other orders in that case;
                    // otherwise this setter leaves the button's current visibility as it is.
                    if (!string.IsNullOrWhiteSpace(value.blocktime) && this.phoneinput == "1")
                    {
                        BlacklistAuthorityVisibitity = Visibility.Collapsed;
                    }
                    else if (this.phoneinput == "1")
                    {
                        BlacklistAuthorityVisibitity = Visibility.Visible;
                    }
                    // Reprint is offered only for status 2 orders.
                    if (value.orderstatus == 2)
                    {
                        ScanOrderRePrintVisibility = Visibility.Visible;
                    }
                    else
                    {
                        ScanOrderRePrintVisibility = Visibility.Collapsed;
                    }

                    // Meal type 2 shows the bag fee field and meal type 3 shows the ps fee field;
                    // any other type hides both.
                    if (value.mealtype == 2)
                    {
                        BagVisibilitity = Visibility.Visible;
                        PsVisibilitity = Visibility.Collapsed;
                    }
                    else if (value.mealtype == 3)
                    {
                        BagVisibilitity = Visibility.Collapsed;
                        PsVisibilitity = Visibility.Visible;
                    }
                    else
                    {
                        BagVisibilitity = Visibility.Collapsed;
                        PsVisibilitity = Visibility.Collapsed;
                    }

                    #endregion
                }
                else
                {
                    // The null-conditional guards the case where ScandetailList was already
                    // cleared by QueryScanOrder, which sets it to null before replacing the list.
                    ScandetailList?.Clear();
                    UserHeight = 0;
                }

                // Raised by name, not through the caller-name form, after all the visibility
                // fields above have been updated.
                RaisePropertyChanged("SelectScanOrder");
            }
        }

        /// <summary>
        /// Public field backing ScandetailList; writing to it directly skips the change
        /// notification.
        /// </summary>
        public ObservableCollection<app_sale_detailDto> m_ScandetailList;
        public ObservableCollection<app_sale_detailDto> ScandetailList
        {
            get { return m_ScandetailList; }
            set
            {
                m_ScandetailList = value;
                RaisePropertyChanged();
            }
        }

        private int topTabSelectedIndex;
        /// <summary>
        /// Selecting index 1 loads delivery orders at once, and any assignment of 1, including one
        /// made from code, runs that load again.
        /// </summary>
        public int TopTabSelectedIndex
        {
            get
            {
                return this.topTabSelectedIndex;
            }
            set
            {
                this.topTabSelectedIndex = value;

                if (value == 1)
                {
                    TakeOutQueyFunc();
                }

                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The scan range defaults to today, from midnight to 23:59:59, and the push-refresh
        /// handler in the constructor resets it to these values.
        /// </summary>
        public DateTime m_scanstartdate = DateTime.Now.Date;
        public DateTime scanstartdate
        {
            get { return m_scanstartdate; }
            set
            {
                m_scanstartdate = value;
                RaisePropertyChanged();
            }
        }

        private DateTime m_scanenddate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
        public DateTime scanenddate
        {
            get { return m_scanenddate; }
            set
            {
                m_scanenddate = value;
                RaisePropertyChanged();
            }
        }

        private int userHeight = 0;
        public int UserHeight
        {
            get { return userHeight; }
            set
            {
                userHeight = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Every set forwards the value to the scan-order business, so the background auto-fetch
        /// follows this switch.
        /// </summary>
        private bool scanOrderAutoGetFlag = true;
        public bool ScanOrderAutoGetFlag
        {
            get
            {
                return this.scanOrderAutoGetFlag;
            }
            set
            {
                this.scanOrderAutoGetFlag = value;

                ComBusinessLayer.BaseBusiness.CommBusiness.scanCodeOrderBusiness.SetScanOrderAutoGetFlag(value);

                this.RaisePropertyChanged();
            }
        }

        private bool orderScanFlag = true;
        public bool OrderScanFlag
        {
            get
            {
                return this.orderScanFlag;
            }
            set
            {
                this.orderScanFlag = value;

                // Outside initialisation, one switch writes the same "1" or "0" into all four scan
                // parameters and then updates the business auto-get flag; for example, turning it
                // off sends "0" for OrderScanFlag, OrderPackFlag, PreOrderFlag and TakeOutFlag.
                if (!this.init)
                {
                    string newFlag = value ? "1" : "0";

                    var allParam = new Models.SetModels.AllParamDto()
                    {
                        scanParamDto = new Models.SetModels.ScanParamDto()
                        {
                            OrderScanFlag = newFlag,
                            OrderPackFlag = newFlag,
                            PreOrderFlag = newFlag,
                            TakeOutFlag = newFlag
                        }
                    };

                    apiParameterBusiness.SetParams(allParam);
                    ComBusinessLayer.BaseBusiness.CommBusiness.scanCodeOrderBusiness.SetScanBusinessAutoGetFlag(value);
                }

                this.RaisePropertyChanged();
            }
        }

        private Visibility scanOpitonVisibility = Visibility.Visible;
        public Visibility ScanOpitonVisibility
        {
            get { return scanOpitonVisibility; }
            set
            {
                scanOpitonVisibility = value;
                RaisePropertyChanged();
            }
        }

        private Visibility bagVisibilitity = Visibility.Collapsed;
        public Visibility BagVisibilitity
        {
            get
            {
                return this.bagVisibilitity;
            }
            set
            {
                this.bagVisibilitity = value;
                this.RaisePropertyChanged();
            }
        }

        private Visibility psVisibilitity = Visibility.Collapsed;
        public Visibility PsVisibilitity
        {
            get
            {
                return this.psVisibilitity;
            }
            set
            {
                this.psVisibilitity = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Starts visible; Init then sets it from the phoneinput parameter, and SelectScanOrder may
        /// collapse it.
        /// </summary>
        private Visibility blacklistAuthorityVisibitity = Visibility.Visible;
        public Visibility BlacklistAuthorityVisibitity
        {
            get { return blacklistAuthorityVisibitity; }
            set
            {
                blacklistAuthorityVisibitity = value;
                RaisePropertyChanged();
            }
        }

        private Visibility scanOrderRePrintVisibility;
        public Visibility ScanOrderRePrintVisibility
        {
            get { return scanOrderRePrintVisibility; }
            set
            {
                scanOrderRePrintVisibility = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 1 允许
        /// 0 不允许
        /// </summary>
        private string phoneinput;

        public ICommand QueryScanOrderCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    QueryScanOrderCommandFun();
                });
            }
        }

        public ICommand ConfirmScanAllOrderCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ConfirmScanAllOrderCommandFun();
                });
            }
        }

        public ICommand ConfirmScanOrderCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ConfirmScanOrderCommandFun();
                });
            }
        }

        public ICommand GoToBlackManageCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    GoToBlackManageCommandFun();
                });
            }
        }

        public ICommand AddBlackCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    AddBlackCommandFun();
                });
            }
        }

        public ICommand ScanOrderRePrintCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ScanOrderRePrintCommandFun();
                });
            }
        }

        /// <summary>
        /// Business objects used by CheckCanTakeMasterTableState to find and clear the temporary
        /// master bill of a table.
        /// </summary>
        ComBusinessLayer.IBaseBusiness.ISaleMasterTmpBusiness saleMasterTmpBusiness =
            new ComBusinessLayer.BaseBusiness.SaleMasterTmpBusiness();

        ComBusinessLayer.IHostBusiness.IHostTableMasterTmpBusiness tableMasterTmpBusiness =
            new ComBusinessLayer.HostBusiness.HostTableMasterTmpBusiness();

        /// <summary>
        /// Used only by the OrderScanFlag setter to save the scan parameters.
        /// </summary>
        ComBusinessLayer.IWebApiBusiness.IApiParameterBusiness apiParameterBusiness =
            new ComBusinessLayer.WebApiBusiness.ApiParameterBusiness();

        /// <summary>
        /// Used by Init to read the phoneinput parameter.
        /// </summary>
        ComBusinessLayer.IBaseBusiness.IParamBusiness paramBusiness =
            new ComBusinessLayer.BaseBusiness.ParamBusiness();

        /// <summary>
        /// Nulls the shared static refresh action before subscribing, so only the handler of the
        /// newest view model runs; without this, every instance ever created would query again on
        /// each push.
        /// </summary>
        public TakeoutOrderManageViewModel()
        {
            //订单推送刷新
            ComBusinessLayer.BaseBusiness.MsgBusiness.RefreshScanOrderAction = null;
            ComBusinessLayer.BaseBusiness.MsgBusiness.RefreshScanOrderAction +=
                () =>
                {
                    //默认展示当天数据
                    scanstartdate = DateTime.Now.Date;
                    // A push refresh drops any date range the user picked and reloads today's scan
                    // orders, while keeping the current page and filters.
                    scanenddate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
                    QueryScanOrder();
                };
        }

        /// <summary>
        /// Must run after construction; it registers QueryScanOrder as the scan refresh callback,
        /// starts the first load and reads the phoneinput parameter.
        /// </summary>
        public void Init()
        {
            //注册消息刷新页面事件
            ComBusinessLayer.BaseBusiness.CommBusiness.scanCodeOrderBusiness.RefreshScanOrder(QueryScanOrder);

            //这里不需要等接口完毕
            Task.Run(() =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    QueryScanOrder();
                });
            });

            // If the parameter is missing, the blacklist button keeps its default of Visible and
            // phoneinput stays null, so the blocktime check in SelectScanOrder never matches.
            t_bi_parameter parameter = paramBusiness.GetParameter(CommBusiness.SID, "phoneinput", "");

            if (parameter != null)
            {
                this.BlacklistAuthorityVisibitity = parameter.value == "1" ? Visibility.Visible : Visibility.Collapsed;
                this.phoneinput = parameter.value;
            }
        }

        /// <summary>
        /// 扫码点单
        /// </summary>
        /// <param name="flag"></param>
        private void RefreshOrderCashierCodeCommandFun(string flag)
        {
            QueryScanOrder();
        }

        /// <summary>
        /// Runs on the dispatcher thread through Invoke, so push callbacks from other threads can
        /// call it and the bound collections are still replaced on the UI thread.
        /// </summary>
        public void QueryScanOrder()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                DateTime startDate = this.scanstartdate;
                DateTime endDate = this.scanenddate;

                var oResult = CommBusiness.scanCodeOrderBusiness.GetAllScanOrderList(
                    scanOrderStatusFlag, startDate, endDate, currentpage, pagesize, mealtype);

                // If the call fails, nothing changes: the previous list, selection and pager text
                // stay as they were.
                if (oResult.Success)
                {
                    // The detail list is cleared before the list is replaced; the first row of the
                    // new list is then selected, which fills the details again.
                    ScandetailList = null;
                    ScanOrderDto dto = oResult.Data as ScanOrderDto;
                    // A null ScanOrderList in the result makes the bound list null, and the
                    // selection is then left unchanged.
                    ScanOrderList = dto.ScanOrderList?.ToObservableCollection();

                    if (ScanOrderList != null)
                    {
                        SelectScanOrder = ScanOrderList.FirstOrDefault();
                    }

                    // pages is set before total, because the total setter builds the pager text
                    // from the current page count.
                    pages = dto.pages;
                    total = dto.total;
                }
            });
        }

        private void QueryScanOrderCommandFun()
        {
            // A new search always starts again at the first page.
            currentpage = 1;

            QueryScanOrder();
        }

        /// <summary>
        /// Cancels the selected scan order by billno and reports the result; it does not reload the
        /// list, so the row stays until the next refresh.
        /// </summary>
        private void CancelTakeOut()
        {
            if (SelectScanOrder == null)
            {
                CMessageBox.Show("请选择要退订的订单", 3);
                return;
            }

            BusinessResult result = CommBusiness.scanCodeOrderBusiness.CancelOrder(SelectScanOrder.billno);

            if (result.Success)
            {
                CMessageBox.Show("退订成功", 3);
            }
            else
            {
                CMessageBox.Show(result.Message, 3);
            }
        }

        /// <summary>
        /// 批量接单
        /// </summary>
        private void ConfirmScanAllOrderCommandFun()
        {
            // The query is lazy: it is evaluated again at each Count() call and in the foreach, so
            // it reads each order's IsSelected and autogenedflag values at that moment.
            var orderList = ScanOrderList
                .Where(i => i.IsSelected
                && i.autogenedflag == 0);   //订单生成未完成的不允许接单

            if (orderList.Count() == 0)
            {
                CMessageBox.Show("请先勾选需要接单的扫码订单", 3);
            }
            else
            {
                int successNum = 0;

                foreach (var order in orderList)
                {
                    if (!CheckCanTakeMasterTableState(order))
                    {
                        //有一个订单失效就中断，刷新订单后再试
                        return;
                    }

                    var result = CommBusiness.scanCodeOrderBusiness.ConfirmScanOrder(order);

                    if (result.Success)
                    {
                        successNum++;
                    }
                }

                // For example, 3 checked orders with 2 successes show the partial-success message,
                // and 0 successes show the all-failed message.
                if (successNum == orderList.Count())
                {
                    CMessageBox.Show("全部接单成功", 3);
                }
                else if (successNum > 0)
                {
                    CMessageBox.Show("部分接单成功", 3);
                }
                else
                {
                    CMessageBox.Show("全部接单失败", 3);
                }
            }

            // Reached even when nothing was checked, so the list is reloaded in every case except
            // the early return above.
            QueryScanOrder();
        }

        private void ConfirmScanOrderCommandFun()
        {
            if (SelectScanOrder == null)
            {
                CMessageBox.Show("请选择要接单的订单", 3);
            }
            else
            {
                if (!CheckCanTakeMasterTableState(SelectScanOrder))
                {
                    return;
                }

                var result = CommBusiness.scanCodeOrderBusiness.ConfirmScanOrder(SelectScanOrder);

                if (result.Success)
                {
                    // On success the view jumps back to page 1, where the refreshed list starts.
                    this.currentpage = 1;
                    QueryScanOrder();
                    CMessageBox.Show("接单成功", 3);
                }
                else
                {
                    CMessageBox.Show(result.Message, 3);
                }
            }
        }

        /// <summary>
        /// Decides whether a scan order may take its table: true when the table has no temporary
        /// master bill or its status is not Empty; when it is Empty, the user is asked to clear it,
        /// and true is returned only if they agree and TableClear succeeds.
        /// </summary>
        private bool CheckCanTakeMasterTableState(app_sale_masterDto saleMaster)
        {
            var masterTable = saleMasterTmpBusiness.GetSaleMasterTmpDtoByTableID(saleMaster.tableid);

            //检查主单
            if (masterTable != null)
            {
                //如果是空桌才弹窗提示继续
                if (masterTable.tablestatus == Models.DtoModels.EnumTableStatus.Free)
                {
                    if (CMessageBox.Show("已存在"
                        + masterTable.tableid
                        + " 桌台状态 只有在【空桌】才会覆盖当前桌台\n是否继续清理主单？"
                        , "提示"
                        , CMessageBoxButton.YesNO)
                        == CMessageBoxResult.Yes)
                    {
                        // The attempt to clear the master bill is logged before TableClear runs,
                        // so the log keeps it even if the clear fails.
                        SeviceLayer.Log4NetService.NotesToFile("扫码点单 出菜接单尝试删除主单");

                        var opearteTable = new tableMasterTmpDto();

                        opearteTable.tmp = masterTable;

                        var oResult = tableMasterTmpBusiness.TableClear(opearteTable, true);

                        if (oResult.Success)
                        {
                            //继续接单功能
                            return true;
                        }
                    }

                    //失败情况下和不删除主单，一律返回
                    return false;
                }
            }
            
            //没有主单的情况下可以直接接单
            return true;
        }

        /// <summary>
        /// Opens the blacklist settings page inside the main window, with this view's OwnerWindow
        /// as its owner.
        /// </summary>
        private void GoToBlackManageCommandFun()
        {
            View.TakeoutOrderManage.BlacklistSettingView view = new View.TakeoutOrderManage.BlacklistSettingView();
            view.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(view);
        }

        private void AddBlackCommandFun()
        {
            if (SelectScanOrder == null)
            {
                CMessageBox.Show("请选择要添加黑名单的订单", 3);
                return;
            }

            // The block is tied to the customer's openid and to the bill that caused it.
            var oResult = CommBusiness.scanCodeOrderBusiness.BlockByAppOrder(SelectScanOrder.openid, SelectScanOrder.billno);

            if (oResult.Success)
            {
                CMessageBox.Show("加入黑名单成功", 3);
            }
            else
            {
                CMessageBox.Show(oResult.Message, 3);
            }

            // Reloads in both outcomes, so blocktime and the blacklist button match the server.
            QueryScanOrder();
        }

        private void ScanOrderRePrintCommandFun()
        {
            if (SelectScanOrder == null)
            {
                CMessageBox.Show("请选择要补打的订单", 3);
                return;
            }

            // The reprint result is not checked here, so a failed reprint shows no message.
            CommBusiness.scanCodeOrderBusiness.ReprintPrintScanOrder(SelectScanOrder);
        }

        //切换美团饿了么信息
        private void SelectPlatformCommandFun(string flag)
        {
            // On the delivery tab the flag is a platform number, parsed with int.Parse, so a
            // non-numeric flag throws; "0" means all platforms. On the scan tab the same flag is
            // stored as the meal type.
            this.currentpage = 1;

            if (TopTabSelectedIndex == 1)
            {
                Takeout = int.Parse(flag);

                Models.ClientModels.BusunessResult oResult =
                    CommBusiness.takeOutOrderBusiness.GetTakeOutStatus();

                if (oResult.Success)
                {
                    TakeOutStatusFlag = oResult.iRetValue == 0 ? "远程外卖服务正常运行" : "远程外卖服务已关闭，请检查外卖服务或联系服务商010-55550100！";
                }

                // Filters the cached OrderList; no new sync happens here.
                QueryTakeOutMasterList();
            }
            else
            {
                this.mealtype = flag;

                QueryScanOrder();
            }
        }

        //切换订单状态信息
        private void SelectOrderStatusCommandFun(string flag)
        {
            // Leaving the completed view: the option buttons come back and the date filter area
            // closes before the status list loads.
            this.currentpage = 1;
            this.Height = 0;
            this.OptionVisibility = Visibility.Visible;

            if (this.TopTabSelectedIndex == 1)
            {
                // The flag must be numeric on this tab; -1 removes the status condition in
                // QueryTakeOutMasterList.
                this.orderstatus = int.Parse(flag);

                QueryTakeOutMasterList();
            }
            else
            {
                this.ScanOrderStatusFlag = flag;

                QueryScanOrder();
            }
        }

        /// <summary>
        /// Loads the item lines of one delivery order into TakeOutOrderDetailList and shows the
        /// business message on failure.
        /// </summary>
        private void SelectTakeOutOrderCommandFun(t_takeout_order_master_ModelDto order)
        {
            BusinessResult oResult = CommBusiness.takeOutOrderBusiness.GetTakeOutOrderDetail(order);

            if (oResult.Success)
            {
                TakeOutOrderDetailList = (oResult.Data as List<t_takeout_order_detail_Model>).ToObservableCollection();
            }
            else
            {
                CMessageBox.Show(oResult.Message, 3);
            }
        }

        #region 功能方法区

        //顶部刷新按键
        public void ActionRefreshOrderCommand()
        {
            // The refresh button and every successful delivery action come through here, so the
            // view always returns to page 1 after an action.
            currentpage = 1;

            if (TopTabSelectedIndex == 1)
            {
                CommBusiness.takeOutOrderBusiness.GetOrderAutoGetFlag();

                TakeOutQueyFunc();
            }
            else
            {
                QueryScanOrder();
            }
        }

        /// <summary>
        /// If the delivery service flag is "1", the screen shows a message instead of loading and
        /// then, after 500 ms on a pool thread, switches the tab back to 0; only index 1 triggers a
        /// load, so that switch loads nothing.
        /// </summary>
        private void TakeOutQueyFunc()
        {
            if (CommBusiness.GetTakeOutDeliveryServiceFlag() == "1")
            {
                CMessageBox.Show("外卖服务已开启\n开始获取订单...", 3);

                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(500);
                    
                    this.TopTabSelectedIndex = 0;
                });
            }
            else
            {
                //从接口获取最新的订单列表
                CommBusiness.takeOutOrderBusiness.Syn();

                //先查询状态，然后刷新列表
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // This is the only place OrderList is reloaded; platform and status switches
                    // after this point work from the copy held here.
                    OrderList = CommBusiness.takeOutOrderBusiness.GetOrderList();

                    ShowCountTips = true;

                    // Resets the platform filter to all, which also refreshes the service status
                    // text and fills the first page.
                    SelectPlatformCommandFun("0");

                    //获取每个状态的单数
                    GetAllStatus();
                }, System.Windows.Threading.DispatcherPriority.Background);
            }
        }

        //查询和刷新订单列表
        private void QueryTakeOutMasterList()
        {
            // Starts from an always-true predicate and adds a condition for each active filter;
            // for example, platform 2 and status 0 keep only orders with takeout == 2 and
            // orderstatus == 0.
            Expression<Func<t_takeout_order_master_ModelDto, bool>> exp = PredicateBuilder.True<t_takeout_order_master_ModelDto>();

            if (Takeout != 0)
            {
                exp = exp.And(i => i.takeout == Takeout);
            }

            if (this.orderstatus != -1)
            {
                // The lambda reads this.orderstatus while filtering, not when the condition is
                // built.
                exp = exp.And(i => i.orderstatus == this.orderstatus);
            }

            var result = OrderList.Where(exp.Compile());
            // The page is sliced from the filtered result; for example, 19 matches with a page
            // size of 8 give 8, 8 and 3 rows on pages 1 to 3.
            BindTakeOutOrderMasterList = result.Skip((currentpage - 1) * pagesize).Take(pagesize).ToObservableCollection();

            // The first row of the page is selected whenever any orders are loaded; an empty page
            // makes SelectOrder null.
            if (OrderList != null && OrderList.Count > 0)
            {
                SelectOrder = BindTakeOutOrderMasterList.FirstOrDefault();
            }
            else
            {
                SelectOrder = null;
            }

            finishedQueryFlag = false;

            // Dividing as decimals avoids integer truncation: 19 / 8 = 2.375, which rounds up to 3
            // pages.
            pages = (int)Math.Ceiling(result.Count() / (decimal)pagesize);
            total = result.Count();

            //页面的按钮，操作过后，主动重新计算各状态的单数
            GetAllStatus();
        }

        //查看手机号
        private void CheckPhoneCommandFun()
        {
            if (SelectOrder == null)
            {
                CMessageBox.Show("请先选择要查询电话的外卖订单", 3);
                return;
            }

            // The real number is fetched on demand for the selected order; the list rows do not
            // carry it.
            var result = CommBusiness.takeOutOrderBusiness.GetRealMobile(SelectOrder);

            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 3);
                return;
            }

            // A successful call with null or blank data shows a fixed empty-number message instead
            // of a blank box.
            if (result.Data != null && !string.IsNullOrWhiteSpace(result.Data.ToString()))
            {
                CMessageBox.Show(result.Data.ToString(), 3);
            }
            else
            {
                CMessageBox.Show("电话号码为空值", 3);
            }
        }

        //忽略该外卖订单
        private void IgnoreTakeOutCommandFun()
        {
            // The permission check runs first, then the selection check, then the confirmation
            // prompt; refusing any of them ends the action without a server call.
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("StoreIgnoreOrder", OwnerWindow))
            {
                return;
            }

            if (this.SelectOrder == null)
            {
                CMessageBox.Show("请选择需要操作的订单", 3);
                return;
            }

            if (CMessageBox.Show("确定要忽略该订单号" + this.SelectOrder.orderview + "吗？", "确定", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }

            var result = CommBusiness.takeOutOrderBusiness.IgnoreTakeOutOrder(this.SelectOrder);

            if (result.Success)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.OperSuccess, 3);
                ActionRefreshOrderCommand();
            }
            else
            {
                CMessageBox.Show(result.Message, 3);
            }
        }

        //同意退款
        private void RefundAgreeOrderCommandFun()
        {
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("StoreATakeout", OwnerWindow))
            {
                return;
            }

            if (this.SelectOrder == null)
            {
                CMessageBox.Show("请选择需要操作的订单", 3);
                return;
            }

            // Only an explicit Cancel stops here; any other result of the dialog goes on to the
            // refund.
            if (CMessageBox.Show("确认是否同意退款？", CMessageBoxButton.OKCancel) == CMessageBoxResult.Cancel)
            {
                return;
            }

            var result = CommBusiness.takeOutOrderBusiness.RefundAgreeOrder(this.SelectOrder);

            if (result.Success)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.OperSuccess, 3);
                ActionRefreshOrderCommand();
            }
            else
            {
                CMessageBox.Show(result.Message, 3);
            }
        }
        
        //回复催单
        private void ReplyReminderCommandFun()
        {
            // After the permission check, the reason dialog runs in reminder-reply mode, and the
            // entered remark is sent as the reply.
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("StoreRefund", OwnerWindow))
            {
                return;
            }

            OperOrderHelper("2");
        }

        //拒绝退款
        private void RefusalOfRefundCommandFun()
        {
            // After the permission check, the reason dialog runs in refund-refusal mode, and the
            // remark is sent as the reason.
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("StoreDRefund", OwnerWindow))
            {
                return;
            }

            OperOrderHelper("3");
        }
        
        //补打订单
        private void OrderRePrintCommandFun()
        {
            // Rebuilds the sale from the business layer (master, details, payways, flow info, cook
            // data), converts it to temporary DTOs and prints it on a pool thread as a reprint.
            var sale = SelectOrder;

            if (sale == null)
            {
                CMessageBox.Show("选中订单为空值", 3);

                return;
            }

            try
            {
                var result = _takeOutBusiness.GetSaleMaster(sale);

                var detailList = _takeOutBusiness.GetSaleDetailList(sale, result);

                // Payways are looked up from the master's payment and saleid, so this line depends
                // on GetSaleMaster having returned a master.
                List<t_sale_payway> PaywayList = _takeOutBusiness.GetSalePaywayList(sale, result.payment, result.saleid);

                _takeOutBusiness.NewTakeOutFlowInfo(sale, result);

                _takeOutBusiness.GetSaleCook(sale, detailList);

                List<t_sale_detail_tmpDto> ListDetailTmp = new List<t_sale_detail_tmpDto>();
                List<t_sale_paywayDto> PaywaysTmp = new List<t_sale_paywayDto>();
                tableMasterTmpDto tmpDto = new tableMasterTmpDto();

                // A conversion failure is only logged, and printing still goes on with whatever
                // was built up to that point; a null master leaves tmpDto.tmp null, and the first
                // field assignment below then throws into this catch.
                try
                {
                    if (detailList != null)
                    {
                        foreach (t_sale_detail sDetail in detailList)
                        {
                            ListDetailTmp.Add(DtoMapper.Convert<t_sale_detail, t_sale_detail_tmpDto>(sDetail));
                        }
                    }

                    if (result != null)
                    {
                        tmpDto.tmp = DtoMapper.Convert<t_sale_master, t_sale_master_tmpDto>(result);
                    }

                    // Every detail line is marked with printflag 1 before it is handed to the
                    // ticket printer.
                    if (ListDetailTmp != null)
                    {
                        foreach (t_sale_detail_tmpDto dt in ListDetailTmp)
                        {
                            dt.printflag = 1;
                        }
                    }

                    // Delivery fee, packaging amount, customer and contact fields are copied from
                    // the platform order onto the rebuilt master, so the ticket shows the
                    // platform's figures.
                    tmpDto.tmp.psprice = sale.deliverfee;
                    tmpDto.tmp.bagamt = sale.packageamt;

                    tmpDto.tmp.customername = sale.customer;
                    tmpDto.tmp.tel = sale.phonelist;
                    tmpDto.tmp.address = sale.address;

                    tmpDto.tmp.takecode = sale.sort.ToString();

                    tmpDto.tableid = "b";

                    tmpDto.tmp.takeoutfavour = sale.takeoutfavour;
                    tmpDto.tmp.shopfavour = sale.shopfavour;
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("外卖订单，打印工序单实体转换转换出错-个数有问题了；" + ex.Message);
                }

                SeviceLayer.Log4NetService.NotesToFile("外卖订单，新外卖打印流程开始");

                // Printing runs on a pool thread; the outer catch covers only the lookups and
                // conversions that run before the task starts.
                Task.Run(() =>
                {
                    // With no payways, nothing is printed and only a log line is written.
                    if (PaywayList != null && PaywayList.Count() > 0)
                    {
                        foreach (t_sale_payway du in PaywayList)
                        {
                            PaywaysTmp.Add(DtoMapper.Convert<t_sale_payway, t_sale_paywayDto>(du));
                        }

                        var printParams = new object[]
                        {
                            tmpDto.tmp,
                            ListDetailTmp,
                            PaywaysTmp
                        };

                        var regSendData = new Models.PrintModels.PrnSendModel();

                        regSendData.TicketRePrint = true;

                        // The bill type decides the ticket template: billtype 5 prints with
                        // template 16 and billtype 6 with template 17; any other type prints
                        // nothing.
                        if (result.billtype == 5)
                        {
                            var prnTick = _printModelBusiness.PrintAllTicketInfo(regSendData, 16, null, null, printParams, 0);

                            if (!prnTick.Success)
                            {
                                SeviceLayer.Log4NetService.NotesToFile("外卖订单，打印工序单出现异常情况---" + prnTick.Message);
                            }
                        }

                        if (result.billtype == 6)
                        {
                            var prnTicks = _printModelBusiness.PrintAllTicketInfo(regSendData, 17, null, null, printParams, 0);
                            if (!prnTicks.Success)
                            {
                                SeviceLayer.Log4NetService.NotesToFile("外卖订单，打印快餐工序单出现异常情况---" + prnTicks.Message);
                                return;
                            }
                        }
                    }
                    else
                    {
                        SeviceLayer.Log4NetService.NotesToFile("外卖订单，打印工序单实体转换转换出错-【payway获取的资料为空】");
                    }
                });
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("补打小票出错-" + ex.Message);
            }
        }

        //拒单操作
        private void NotConfirmOrderCommandFun()
        {
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("StoreCTakeout", OwnerWindow))
            {
                return;
            }

            // On the delivery tab a rejection goes through the reason dialog in mode "1", which
            // cancels the order with the entered remark.
            if (this.TopTabSelectedIndex == 1)
            {
                OperOrderHelper("1");
                return;
            }

            // On the scan tab every checked order is cancelled; only when none are checked is the
            // single selected order used, and each failure shows its own message.
            if (ScanOrderList.Where(i => i.IsSelected).Count() > 0)
            {
                foreach (var order in ScanOrderList.Where(i => i.IsSelected))
                {
                    var result = CommBusiness.scanCodeOrderBusiness.CancelOrder(order.billno);

                    if (!result.Success)
                    {
                        CMessageBox.Show(result.Message, 3);
                    }
                }
            }
            else if (SelectScanOrder != null)
            {
                var result = CommBusiness.scanCodeOrderBusiness.CancelOrder(SelectScanOrder.billno);

                if (!result.Success)
                {
                    CMessageBox.Show(result.Message, 3);
                }
            }

            // The scan list is reloaded even when nothing was selected.
            QueryScanOrder();
        }

        //退单操作
        private void CancelOrderCommandFun()
        {
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("StoreTTakeout", OwnerWindow))
            {
                return;
            }

            // Cancelling on the delivery tab uses the same reason dialog mode "1" as rejecting; on
            // the scan tab it cancels the selected order without a reason and without reloading.
            if (this.TopTabSelectedIndex == 1)
            {
                OperOrderHelper("1");
                return;
            }

            CancelTakeOut();
        }

        //接单操作
        private void ConfirmOrderCommandFun()
        {
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("StoreRTakeOut", OwnerWindow))
            {
                return;
            }

            if (SelectOrder != null)
            {
                // Only status 0 orders can be accepted; any other status is refused here before a
                // server call.
                if (SelectOrder.orderstatus != 0)
                {
                    CMessageBox.Show("该订单的状态不是未接单状态，不允许做接单操作!", 3);
                    return;
                }

                var result = CommBusiness.takeOutOrderBusiness.AutomaticOrderTaking(SelectOrder);

                if (result.Success)
                {
                    CMessageBox.Show("接单成功", 3);

                    // The refresh runs before the upload is started.
                    ActionRefreshOrderCommand();

                    //自动接单，触发一下上传，否则到30s的时候才触发一次，可能会有被修改的情况
                    ComBusinessLayer.WebApiBusiness.UpSaleOrderBusiness.Run();
                }
                else
                {
                    CMessageBox.Show(result.Message, 3);
                }
            }
            else
            {
                CMessageBox.Show("请选择需要操作的订单", 3);
            }
        }

        private void ConfirmAllOrderCommandFun()
        {
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("StoreBRTakeOut", OwnerWindow))
            {
                return;
            }

            // Only checked rows on the current page are taken, not checked orders on other pages.
            var orderList = BindTakeOutOrderMasterList.Where(i => i.IsSelected);

            if (orderList == null || orderList.Count() == 0)
            {
                CMessageBox.Show("请选择需要操作的订单", 3);
                return;
            }

            int successNum = 0;

            foreach (var order in orderList)
            {
                // A row that is not in status 0 shows a message and is not counted, so the summary
                // can then only be partial.
                if (order.orderstatus != 0)
                {
                    CMessageBox.Show("外卖订单不是未接单状态不能接单：" + order.orderview, 3);
                }
                else
                {
                    // Orders with paytype 1 are counted as successes without calling
                    // AutomaticOrderTaking.
                    if (order.paytype == 1)
                    {
                        successNum++;
                        continue;
                    }

                    var result = CommBusiness.takeOutOrderBusiness.AutomaticOrderTaking(order);

                    if (result.Success)
                    {
                        successNum++;
                    }
                    else
                    {
                        CMessageBox.Show(result.Message, 3);
                    }
                }
            }

            // For example, 4 checked rows with one of status 1, one of paytype 1 and two accepted
            // give 3 successes out of 4, which is a partial success; with no successes, no summary
            // is shown and nothing is refreshed.
            if (successNum == orderList.Count())
            {
                CMessageBox.Show("全部接单成功", 3);

                ActionRefreshOrderCommand();

                //自动接单，触发一下上传，否则到30s的时候才触发一次，可能会有被修改的情况
                ComBusinessLayer.WebApiBusiness.UpSaleOrderBusiness.Run();
            }
            else if (successNum > 0)
            {
                CMessageBox.Show("部分接单成功", 3);

                ActionRefreshOrderCommand();

                //自动接单，触发一下上传，否则到30s的时候才触发一次，可能会有被修改的情况
                ComBusinessLayer.WebApiBusiness.UpSaleOrderBusiness.Run();
            }
        }

        /// <summary>
        /// Makes sure a local bill exists for a delivery order: the bill type comes from the
        /// platform (takeout 1 gives 6, takeout 2 gives 5, others 0), and an existing local bill
        /// returns true at once without saving again.
        /// </summary>
        private bool BillIsSave(t_takeout_order_master_ModelDto masterDto)
        {
            int billType = 0;

            if (masterDto.takeout == 1)
            {
                billType = 6;
            }
            else if (masterDto.takeout == 2)
            {
                billType = 5;
            }

            if (CommBusiness.takeOutOrderBusiness.getLocalBillCount(masterDto.orderview, billType) > 0)
            {
                SeviceLayer.Log4NetService.NotesToFile(
                    "外卖订单" + masterDto.orderview + "已生成本地主单无需重新生成，订单状态为" + masterDto.orderstatusText);
                return true;
            }

            // An order with no detail lines cannot produce a local bill, so false is returned
            // after a message.
            if (masterDto.detail == null || masterDto.detail.Count <= 0)
            {
                CMessageBox.Show("外卖订单" + SelectOrder.orderview + "无订单菜品不能生成本地账。", 3);
                return false;
            }

            //生成主单
            if (CommBusiness.takeOutOrderBusiness.SaveBill(SelectOrder))
            {
                return true;
            }

            CMessageBox.Show("外卖订单接单生成主单失败：" + SelectOrder.orderview, 3);

            return false;
        }

        /// <summary>
        /// Shared by the reason-based actions: "0" or "1" cancels, "2" replies to a reminder and
        /// "3" refuses a refund, each sending the remark entered in the reason dialog, which is
        /// shown with the same flag.
        /// </summary>
        private void OperOrderHelper(string flag)
        {
            if (SelectOrder == null)
            {
                CMessageBox.Show("请选择需要操作的订单", 3);

                return;
            }

            TakeoutOrderReasonView odlg = new TakeoutOrderReasonView(flag);
            bool? dgok = odlg.ShowDialog(OwnerWindow);

            // Closing the dialog in any way other than OK ends the action without a server call.
            if (dgok == true)
            {
                TakeoutOrderReasonViewModel vm = odlg.DataContext as TakeoutOrderReasonViewModel;
                BusunessResult result = null;

                if (flag == "2")
                {
                    result = CommBusiness.takeOutOrderBusiness.ReplyReminderOrder(SelectOrder, vm.Remark);
                }
                else if (flag == "3")
                {
                    result = CommBusiness.takeOutOrderBusiness.RefundDisAgreeOrder(SelectOrder, vm.Remark);
                }
                else if (flag == "0" || flag == "1")
                {
                    result = CommBusiness.takeOutOrderBusiness.CancelOrder(SelectOrder, vm.Remark);
                }

                if (result.Success)
                {
                    CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.OperSuccess, 3);

                    if (result.Data != null)
                    {
                        var masterDto = (t_takeout_order_master_ModelDto)result.Data;

                        // After a mode "1" cancel, if the returned order has status 10, a return
                        // bill is saved locally by AddSaveReturnBill.
                        if (flag == "1" && masterDto.orderstatus == 10)
                        {
                            CommBusiness.takeOutOrderBusiness.AddSaveReturnBill(masterDto);
                        }
                    }

                    // Reloads the delivery list and counters so the changed order moves to its new
                    // status group.
                    ActionRefreshOrderCommand();
                }
                else
                {
                    CMessageBox.Show(result.Message, 3);
                }
            }
        }

        //查询已完成订单
        private void QueryCompleted()
        {
            // Resets to the first page, hides the option buttons and opens the date filter before
            // querying the finished orders.
            currentpage = 1;

            this.OptionVisibility = Visibility.Collapsed;
            this.Height = 60;

            //查询已完成的外卖订单
            QueryFinishedTakeOut();
        }

        //查询已完成的外卖订单
        private void QueryFinishedTakeOut()
        {
            // The server pages the finished orders: ArrayData[0] holds the total count and
            // ArrayData[1] holds the rows of the requested page.
            finishedQueryFlag = true;

            var result = CommBusiness.takeOutOrderBusiness.QueryFinishOrder(startdate, enddate, currentpage, pagesize);

            if (result.Success)
            {
                // For example, 17 finished orders with a page size of 8 give ceiling(2.125) = 3
                // pages.
                pages = (int)Math.Ceiling(Convert.ToDecimal(result.ArrayData[0]) / pagesize);
                BindTakeOutOrderMasterList = (result.ArrayData[1] as List<t_takeout_order_master_ModelDto>).ToObservableCollection();
                total = Convert.ToInt32(result.ArrayData[0]);
            }
        }

        //向下查询订单
        private void Down()
        {
            // The page number stops at pages, but the query still runs again on the last page, so
            // Down there only reloads it.
            if (currentpage < pages)
            {
                currentpage++;
            }

            if (TopTabSelectedIndex == 1)
            {
                if (finishedQueryFlag)
                {
                    //查询已完成的外卖订单
                    QueryFinishedTakeOut();
                }
                else
                {
                    //查询正在进行的外卖订单
                    QueryTakeOutMasterList();
                }
            }
            else
            {
                QueryScanOrder();
            }
        }

        //向上查询订单
        private void Up()
        {
            // The page number does not go below 1; on the first page Up just reloads it.
            if (currentpage > 1)
            {
                currentpage--;
            }

            if (TopTabSelectedIndex == 1)
            {
                if (finishedQueryFlag)
                {
                    //查询已完成的外卖订单
                    QueryFinishedTakeOut();
                }
                else
                {
                    //查询正在进行的外卖订单
                    QueryTakeOutMasterList();
                }
            }
            else
            {
                QueryScanOrder();
            }
        }

        //查询各状态的单数
        private void GetAllStatus()
        {
            // One server count per status for the current platform filter; Takeout 0 is passed as
            // is.
            Status0Count = CommBusiness.takeOutOrderBusiness.GetStatusNums(0, Takeout);

            Status1Count = CommBusiness.takeOutOrderBusiness.GetStatusNums(1, Takeout);
            // Status 2 orders are added to the status 1 badge, so both show under one counter.
            Status1Count = Status1Count + CommBusiness.takeOutOrderBusiness.GetStatusNums(2, Takeout);

            Status10Count = CommBusiness.takeOutOrderBusiness.GetStatusNums(10, Takeout);

            Status5Count = CommBusiness.takeOutOrderBusiness.GetStatusNums(5, Takeout);

            Status4Count = CommBusiness.takeOutOrderBusiness.GetStatusNums(4, Takeout);
        }

        //生成外卖本地账检查
        private void CheckGenLocalBillCommandFun()
        {
            // Shown modal with no owner set; it does not depend on the selected order.
            View.TakeoutOrderManage.TakeOutCheckLocalBillView takeOutCheckLocalBillView = new View.TakeoutOrderManage.TakeOutCheckLocalBillView();
            takeOutCheckLocalBillView.ShowDialog();
        }

        #endregion

    }
}
