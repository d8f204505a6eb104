/*
 * Backs the takeout order screen by keeping a local list of synced orders, filtering and paging it
 * in memory by platform and status, and passing each operator action on the selected order to the
 * shared takeout business object. Init syncs on a worker thread, then reloads OrderList, the
 * visible page and the status counters on the UI thread. Most successful actions call
 * ActionRefreshOrderCommand, which runs Init again. IsBind picks the paging mode: in-memory
 * filtering of OrderList, or server-side queries of finished orders between startdate and enddate.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.ServiceHelper;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Models.PrintModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DravaTro.View.TakeoutOrderManage;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using DravaTro.ViewModelHelper;
using DtoModels = Models.DtoModels;
using DBModels = Models.DBModels;

namespace DravaTro.ViewModel.TakeoutOrderManage
{
    /// <summary>
    /// 外卖管理
    /// </summary>
    public class TakeoutOrderManageViewModel : BaseViewModel
    {
        #region 成员变量

        /// <summary>
        /// Platform filter read by GetOrderToList and LoadStatusNums; 0 means no platform filter,
        /// and any other value, including the -1 that Init sets, must match an order's takeout
        /// exactly.
        /// </summary>
        private int takeout;
        private IPrnModelBusiness _IPrnModelBusiness = new PrnModelBusiness();
        /// <summary>
        /// Used by reprint to read the local sale master, detail, payway and cook records for a
        /// takeout order.
        /// </summary>
        private ITakeOutBusiness _ITakeOutBusiness = new TakeOutBusiness();
        /// <summary>
        /// Label for the platform's order-taking state, set by SelectPlatform from
        /// GetTakeOutStatus.
        /// </summary>
        private string _TakeOutStatusFlag = "";


        /// <summary>
        /// Full synced order list, replaced on each Init; GetOrderToList filters and pages it
        /// without querying again.
        /// </summary>
        List<t_takeout_order_master_ModelDto> OrderList = new List<t_takeout_order_master_ModelDto>();

        private t_takeout_order_master_ModelDto _SelectOrder;

        private ObservableCollection<t_takeout_order_master_ModelDto> _BindTakeOutOrderMasterList = new ObservableCollection<t_takeout_order_master_ModelDto>();

        private ObservableCollection<t_takeout_order_detail_Model> _TakeOutOrderDetailList = new ObservableCollection<t_takeout_order_detail_Model>();

        /// <summary>
        /// Rows per page in both paging modes; also the divisor of the page count, so it must stay
        /// above zero.
        /// </summary>
        private int m_PageSize = 8;
        private int m_CurrentPage = 1;
        private int m_Pages;
        private int m_Total;
        private string _displaypaytext = "";

        /// <summary>
        /// Status filter; -1 means every status, any other value must match an order's orderstatus
        /// exactly.
        /// </summary>
        private int _orderstatus = -1;
        private bool _OrderTakingFlag;

        /// <summary>
        /// Public field behind startdate; writing it directly skips the change notification that
        /// the property raises.
        /// </summary>
        public DateTime m_startdate = DateTime.Now;
        private DateTime m_enddate = DateTime.Now;
        private int height;
        private bool _ShowCountTips;
        private int _Status0Count;
        private int _Status1Count;
        private int _Status10Count;
        private int _Status5Count;
        private int _Status4Count;
        private System.Windows.Visibility _OptionVisibility;
        /// <summary>
        /// True after ActionCompleted, so the page buttons call QueryFinishOrder; SelectPlatform
        /// and SelectOrderStatus set it back to false so paging filters OrderList again.
        /// </summary>
        private bool IsBind;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public TakeoutOrderManageViewModel()
        {

        }
        #endregion
        #region 外部调用
        /// <summary>
        /// Returns at once. The sync runs on a thread pool thread, and Dispatcher.Invoke at
        /// Background priority moves the reload back to the UI thread, where OrderList and the
        /// bound collections may be replaced. Each run resets the platform filter to -1 and the
        /// page to 1 and keeps the status filter.
        /// </summary>
        public void Init()
        {
            Task.Run(() =>
            {
                CommBusiness.takeOutOrderBusiness.Syn();

                // Sync must finish before GetOrderList, so the reload reads the freshly synced
                // orders.
                Application.Current.Dispatcher.Invoke(() => {
                    OrderList = CommBusiness.takeOutOrderBusiness.GetOrderList();
                    ShowCountTips = true;

                    // Reapplies the filter and page over the new list and also refreshes the
                    // platform status label.
                    SelectPlatform("-1");

                    // GetOrderToList inside SelectPlatform has already loaded the counters, so
                    // this second load repeats the same queries.
                    LoadStatusNums();
                }, DispatcherPriority.Background);
            });
        }

        #endregion

        #region 绑定属性

        public int Takeout { get { return takeout; } set { takeout = value; } }

        public string TakeOutStatusFlag
        {
            get
            {
                return _TakeOutStatusFlag;
            }

            set
            {
                _TakeOutStatusFlag = value;
                RaisePropertyChanged(nameof(TakeOutStatusFlag));
            }
        }

        public ObservableCollection<t_takeout_order_master_ModelDto> BindTakeOutOrderMasterList
        {
            get { return _BindTakeOutOrderMasterList; }
            set { _BindTakeOutOrderMasterList = value; RaisePropertyChanged("BindTakeOutOrderMasterList"); }
        }

        /// <summary>
        /// 当前选中的外卖订单
        /// </summary>
        public t_takeout_order_master_ModelDto SelectOrder
        {
            get { return _SelectOrder; }
            set { _SelectOrder = value; RaisePropertyChanged("SelectOrder"); }
        }

        /// <summary>
        /// 外卖订单明细
        /// </summary>
        public ObservableCollection<t_takeout_order_detail_Model> TakeOutOrderDetailList
        {
            get { return _TakeOutOrderDetailList; }
            set { _TakeOutOrderDetailList = value; RaisePropertyChanged("TakeOutOrderDetailList"); }
        }

        /// <summary>
        /// 页行数
        /// </summary>
        public int pagesize
        {
            get
            {
                return m_PageSize;
            }
            set
            {
                m_PageSize = value;
            }
        }


        /// <summary>
        /// 当前页
        /// </summary>
        public int currentpage
        {
            get
            {
                return m_CurrentPage;
            }
            set
            {
                m_CurrentPage = value;
            }
        }

        /// <summary>
        /// 总页
        /// </summary>
        public int pages
        {
            get
            {
                return m_Pages;
            }
            set
            {
                m_Pages = value;
            }
        }

        /// <summary>
        /// 总记录
        /// </summary>
        public int total
        {
            get
            {
                return m_Total;
            }
            set
            {
                m_Total = value;
                // Reads currentpage and pages as they are now, so callers must set pages before
                // total or the text shows the old page count. With 17 matches and 8 per page on
                // page 2, it becomes "第 2 页／共 3 页 共 17 条 ".
                displaypaytext = "第 " + currentpage.ToString() + " 页／共 " + pages.ToString() + " 页 共 " + value.ToString() + " 条 ";
            }
        }

        /// <summary>
        /// 分页显示文本
        /// </summary>
        public string displaypaytext
        {
            get
            {
                return _displaypaytext;
            }
            set
            {
                _displaypaytext = value;
                RaisePropertyChanged("displaypaytext");

            }
        }

        /// <summary>
        /// 订单状态
        /// </summary>
        public virtual int orderstatus
        {
            get
            {
                return _orderstatus;
            }
            set
            {
                _orderstatus = value;
                RaisePropertyChanged("orderstatus");
            }
        }

        public bool OrderTakingFlag
        {
            get
            {
                return _OrderTakingFlag;
            }
            set
            {
                _OrderTakingFlag = value;
                // Also pushes the switch into the shared business object as "1" or "0", so turning
                // it on or off in the view changes that object's auto-get flag at once.
                CommBusiness.takeOutOrderBusiness.OrderAutoGetFlag = value ? "1" : "0";
                RaisePropertyChanged("OrderTakingFlag");
            }
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime startdate
        {
            get
            {
                return m_startdate;
            }
            set
            {
                m_startdate = value;
                RaisePropertyChanged("startdate");
            }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime enddate
        {
            get
            {
                return m_enddate;
            }
            set
            {

                // A value with no time of day is stretched to 23:59:59 of the same day, so a
                // whole-day query includes that day's late orders; a value with any time part is
                // kept unchanged.
                if (value == value.Date)
                {
                    m_enddate = new DateTime(value.Year, value.Month, value.Day, 23, 59, 59);
                }
                else
                {
                    m_enddate = value;
                }

                RaisePropertyChanged("enddate");
            }
        }

        public int Height
        {
            get { return height; }
            set
            {
                height = value;

                RaisePropertyChanged("Height");
            }
        }

        /// <summary>
        /// 是否显示订单统计
        /// </summary>
        public virtual bool ShowCountTips
        {
            get
            {
                return _ShowCountTips;
            }
            set
            {
                _ShowCountTips = value;
                RaisePropertyChanged("ShowCountTips");
            }
        }

        public virtual int Status0Count
        {
            get
            {
                return _Status0Count;
            }
            set
            {
                _Status0Count = value;
                RaisePropertyChanged("Status0Count");
            }
        }

        public virtual int Status1Count
        {
            get
            {
                return _Status1Count;
            }
            set
            {
                _Status1Count = value;
                RaisePropertyChanged("Status1Count");
            }
        }

        public virtual int Status10Count
        {
            get
            {
                return _Status10Count;
            }
            set
            {
                _Status10Count = value;
                RaisePropertyChanged("Status10Count");
            }
        }

        public virtual int Status5Count
        {
            get
            {
                return _Status5Count;
            }
            set
            {
                _Status5Count = value;
                RaisePropertyChanged("Status5Count");
            }
        }

        public virtual int Status4Count
        {
            get
            {
                return _Status4Count;
            }
            set
            {
                _Status4Count = value;
                RaisePropertyChanged("Status4Count");
            }
        }

        public System.Windows.Visibility OptionVisibility
        {
            get
            {
                return _OptionVisibility;
            }
            set
            {
                _OptionVisibility = value;
                RaisePropertyChanged("OptionVisibility");
            }
        }

        #endregion

        #region 绑定命令
        /// <summary>
        /// 选择外卖平台(绑定命令)
        /// </summary>
        public ICommand SelectPlatformCommand
        {
            get
            {
                // Each read builds a new RelayCommand; false is MvvmLight's keepTargetAlive, so
                // the command holds this view model through a weak reference. The same holds for
                // every command property below.
                return new RelayCommand<string>(SelectPlatform, false);
            }
        }

        /// <summary>
        /// 查询条件订单状态
        /// </summary>
        public ICommand SelectOrderStatusCommand
        {
            get
            {
                return new RelayCommand<string>(SelectOrderStatus, false);
            }
        }


        /// <summary>
        /// 刷新未结订单(绑定命令)
        /// </summary>
        public ICommand RefreshOrderCommand
        {
            get
            {
                return new RelayCommand(ActionRefreshOrderCommand, false);
            }
        }


        /// <summary>
        /// 查看订单手机号(绑定命令)
        /// </summary>
        public ICommand CheckPhoneCommand
        {
            get
            {
                return new RelayCommand(ActionCheckPhoneCommand, false);
            }
        }

        /// <summary>
        /// 忽略订单(绑定命令)
        /// </summary>
        public ICommand IgnoreTakeOutCommand
        {
            get
            {
                return new RelayCommand(ActionIgnoreTakeOutCommand, false);
            }
        }

        /// <summary>
        /// 退款商品成功(绑定命令)
        /// </summary>
        public ICommand RefundAgreeOrderCommand
        {
            get
            {
                return new RelayCommand(ActionRefundAgreeOrderCommand, false);
            }
        }

        /// <summary>
        /// 商家催单(绑定命令)
        /// </summary>
        public ICommand ReplyReminderCommand
        {
            get
            {
                return new RelayCommand(ActionReplyReminderCommand, false);
            }
        }

        /// <summary>
        /// 商家拒绝退款(绑定命令)
        /// </summary>
        public ICommand RefusalOfRefundCommand
        {
            get
            {
                return new RelayCommand(ActionRefusalOfRefundCommand, false);
            }
        }


        /// <summary>
        /// 重打(绑定命令)
        /// </summary>
        public ICommand OrderRePrintCommand
        {
            get
            {
                return new RelayCommand(ActionOrderRePrintCommand, false);
            }
        }


        /// <summary>
        /// 取消订单(绑定命令)
        /// </summary>
        public ICommand CancelOrderCommand
        {
            get
            {
                return new RelayCommand(ActionCancelOrderCommand, false);
            }
        }


        /// <summary>
        /// 拒绝接单(绑定命令)
        /// </summary>
        public ICommand NotConfirmOrderCommand
        {
            get
            {
                return new RelayCommand(ActionNotConfirmOrderCommand, false);
            }
        }


        /// <summary>
        /// 当前订单接单(绑定命令)
        /// </summary>
        public ICommand ConfirmOrderCommand
        {
            get
            {
                return new RelayCommand(ActionAcceptOrder, false);
            }
        }


        /// <summary>
        /// 批量订单接单(绑定命令)
        /// </summary>
        public ICommand ConfirmAllOrderCommand
        {
            get
            {
                return new RelayCommand(ActionAcceptAllOrder, false);
            }
        }

        /// <summary>
        /// 完结订单(绑定命令)
        /// </summary>
        public ICommand CompletedCommand
        {
            get
            {
                return new RelayCommand(ActionCompleted, false);
            }
        }

        /// <summary>
        /// 上一页(绑定命令)
        /// </summary>
        public ICommand UpCommand
        {
            get
            {
                return new RelayCommand(ActionUpCommand, false);
            }
        }

        /// <summary>
        /// 下一页(绑定命令)
        /// </summary>
        public ICommand DownCommand
        {
            get
            {
                return new RelayCommand(ActionDownCommand, false);
            }
        }
        #endregion

        #region 绑定事件

        /// <summary>
        /// 选择外卖平台(绑定事件)
        /// </summary>
        /// <param name="para"></param>
        private void SelectPlatform(string para)
        {




            // Leaves finished-order mode, so later paging filters the local list again.
            IsBind = false;
            // Throws FormatException if the view passes a non-numeric parameter.
            Takeout = int.Parse(para);

            var map = CommBusiness.takeOutOrderBusiness.GetTakeOutStatus();
            if (map.Success)
            {
                // A failed status query leaves the previous label in place.
                TakeOutStatusFlag = map.iRetValue == 0 ? "已接单" : "未接单";
            }

            // A new filter can hold fewer pages, so paging restarts at 1 before the list is
            // rebuilt.
            currentpage = 1;
            GetOrderToList();//表单过滤
        }



        private void SelectOrderStatus(string para)
        {
            // Undoes the layout ActionCompleted sets (Height 60, options collapsed), restoring the
            // normal order view.
            Height = 0;
            OptionVisibility = System.Windows.Visibility.Visible;

            IsBind = false;
            // Throws FormatException on a non-numeric parameter; -1 clears the status filter.
            orderstatus = int.Parse(para);
            currentpage = 1;
            GetOrderToList();//表单过滤
        }

        private void GetTakeOutOrderDetailByMaster(t_takeout_order_master_ModelDto SelectTakeOutOrderMaster)
        {
            // On failure the current detail list stays as it is and the message is shown.
            DtoModels.BusinessResult bm = CommBusiness.takeOutOrderBusiness.GetTakeOutOrderDetail(SelectTakeOutOrderMaster);
            if (bm.Success)
            {
                // Data is cast with as, so a result whose Data is not a List of detail models
                // gives a null source to the conversion helper.
                TakeOutOrderDetailList = BaseHelper.ToObservableCollection<t_takeout_order_detail_Model>(bm.Data as List<t_takeout_order_detail_Model>);
            }
            else
            {
                CMessageBox.Show(bm.Message, 3, "");
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void ActionRefreshOrderCommand()
        {

            // The page reset here is repeated by Init through SelectPlatform; the refresh itself
            // completes later on the UI thread, after this method returns.
            CommBusiness.takeOutOrderBusiness.GetOrderAutoGetFlag();
            currentpage = 1;

            Init();
        }


        /// <summary>
        /// 表单过滤
        /// </summary>
        void GetOrderToList()
        {
            //根据条件查询and语句
            System.Linq.Expressions.Expression<Func<t_takeout_order_master_ModelDto, bool>> filterExpression = PredicateBuilder.True<t_takeout_order_master_ModelDto>();

            // Starts from an always-true predicate and adds And clauses only for active filters,
            // so with Takeout 0 and orderstatus -1 every order matches.
            if (Takeout != 0)
            {
                filterExpression = filterExpression.And(i => i.takeout == Takeout);
            }

            if (orderstatus != -1)
            {
                filterExpression = filterExpression.And(i => i.orderstatus == orderstatus);
            }

            // The predicate is compiled and run in memory over OrderList; tblList is lazy, so
            // every Count below filters the list again.
            IEnumerable<t_takeout_order_master_ModelDto> tblList = OrderList.Where(filterExpression.Compile());

            //绑定表单
            BindTakeOutOrderMasterList = BaseHelper.ToObservableCollection(tblList.Skip((currentpage - 1) * pagesize).Take(pagesize));
            // Checks the full list, not the filtered page; when orders exist but the page is
            // empty, FirstOrDefault still sets SelectOrder to null.
            if (OrderList != null && OrderList.Count > 0)
            {
                SelectOrder = BindTakeOutOrderMasterList.FirstOrDefault();
            }
            else
            {
                SelectOrder = null;
            }
            // Paging example: 17 matches with 8 per page gives Ceiling(17/8) = 3 pages; page 2
            // skips 8 and takes 8, page 3 holds 1. Zero matches gives 0 pages.
            pages = (int)Math.Ceiling((decimal)tblList.Count() / (decimal)pagesize);
            // Set after pages because the total setter builds the page text from pages.
            total = tblList.Count();
            // The counters query the business object by platform and ignore the status filter and
            // the page.
            LoadStatusNums();
        }


        /// <summary>
        /// 查看订单手机号(绑定命令)
        /// </summary>
        private void ActionCheckPhoneCommand()
        {

            if (SelectOrder == null) { CMessageBox.Show("请选择一行订单", 3, ""); return; }

            // Three outcomes: the call's error message, the returned number when Data is
            // non-blank, or a fixed notice that no real number was obtained.
            BusunessResult b = CommBusiness.takeOutOrderBusiness.GetRealMobile(SelectOrder);
            if (!b.Success) { CMessageBox.Show(b.Message, 3, ""); return; }
            if (b.Data != null && !String.IsNullOrWhiteSpace(b.Data.ToString())) { CMessageBox.Show(b.Data.ToString(), 3, ""); return; }
            CMessageBox.Show("没有获取到顾客真实手机号", 3, "");
        }

        /// <summary>
        /// 忽略订单(绑定命令)
        /// </summary>
        private void ActionIgnoreTakeOutCommand()
        {

            // Each permission check takes a menu code and the owner window; a false result returns
            // with no further message from this method.
            if (!UserAuthManageHelper.CheckMenuAuth("F_940", OwnerWindow))
            {
                return;
            }

            if (SelectOrder == null) { CMessageBox.Show("请选择一行订单", 3, ""); return; }

            // The quoted order number lets the operator confirm the right order; anything but Yes
            // cancels.
            CMessageBoxResult result = CMessageBox.Show("是否忽略订单“" + SelectOrder.orderview + "”", "提示", CMessageBoxButton.YesNo);
            if (result != CMessageBoxResult.Yes) { return; }

            DtoModels.BusinessResult b = CommBusiness.takeOutOrderBusiness.IgnoreTakeOutOrder(SelectOrder);
            // Refreshes only on success, so a failed ignore keeps the list and the selection as
            // they were.
            if (b.Success) { CMessageBox.Show(Constants.OperSuccess, 3, ""); ActionRefreshOrderCommand(); }
            else { CMessageBox.Show(b.Message, 3, ""); }

        }

        /// <summary>
        /// 退款商品成功(绑定命令)
        /// </summary>
        private void ActionRefundAgreeOrderCommand()
        {
            if (!UserAuthManageHelper.CheckMenuAuth("F_3260", OwnerWindow))
            {
                return;
            }

            if (SelectOrder == null) { CMessageBox.Show("请选择一行订单", 3, ""); return; }

            // The check is against Cancel only; any other result carries on to the refund call.
            if (CMessageBox.Show("是否确定同意退款?", CMessageBoxButton.OKCancel) == CMessageBoxResult.Cancel) { return; }

            BusunessResult b = CommBusiness.takeOutOrderBusiness.RefundAgreeOrder(SelectOrder);
            if (b.Success) { CMessageBox.Show(Constants.OperSuccess, 3, ""); ActionRefreshOrderCommand(); }
            else { CMessageBox.Show(b.Message, 3, ""); }
        }

        /// <summary>
        /// 商家催单(绑定命令)
        /// </summary>
        private void ActionReplyReminderCommand()
        {
            if (!UserAuthManageHelper.CheckMenuAuth("F_3240", OwnerWindow))
            {
                return;
            }

            // The title passed here selects both the dialog caption and the business call in
            // TODisAgreeOrder.
            TODisAgreeOrder("商家催单");
        }

        /// <summary>
        /// 商家拒绝退款(绑定命令)
        /// </summary>
        private void ActionRefusalOfRefundCommand()
        {

            if (!UserAuthManageHelper.CheckMenuAuth("F_3270", OwnerWindow))
            {
                return;
            }

            TODisAgreeOrder("商家拒绝退款");
        }

        /// <summary>
        /// 重打(绑定命令)
        /// </summary>
        private void ActionOrderRePrintCommand()
        {
            // Prints from the local sale records made when the order was accepted, not from the
            // takeout order itself.
            if (SelectOrder == null) { CMessageBox.Show("请选择一行订单！", 3, ""); return; }


            t_takeout_order_master_ModelDto m = SelectOrder;
            List<DBModels.t_sale_detail> _details = null;
            List<DBModels.t_sale_payway> _paylist = null;
            DBModels.t_sale_master Master = _ITakeOutBusiness.GetSaleMaster(m);
            // Without a local sale master nothing can be printed, so the method stops before any
            // detail or payway lookup.
            if (Master == null) { CMessageBox.Show("未找到本地销售记录！", 3, ""); return; }
            _details = _ITakeOutBusiness.GetSaleDetailList(m, Master);
            _paylist = _ITakeOutBusiness.GetSalePaywayList(m, Master.payment, Master.saleid);
            // Runs on the UI thread before printing, together with the cook lookup on the same
            // details, while the ticket data is built.
            _ITakeOutBusiness.NewTakeOutFlowInfo(m, Master);
            _ITakeOutBusiness.GetSaleCook(m, _details);

            List<DtoModels.t_sale_detail_tmpDto> _ItemArray = new List<t_sale_detail_tmpDto>();
            List<t_sale_paywayDto> _Payways = new List<t_sale_paywayDto>();
            DtoModels.tableMasterTmpDto tmp = new tableMasterTmpDto();
            try
            {
                if (_details != null)
                {
                    foreach (DBModels.t_sale_detail item in _details)
                    {
                        _ItemArray.Add(DtoMapper.Convert<DBModels.t_sale_detail, DtoModels.t_sale_detail_tmpDto>(item));
                    }
                }
                if (Master != null)
                {
                    tmp.tmp = DtoMapper.Convert<DBModels.t_sale_master, DtoModels.t_sale_master_tmpDto>(Master);
                }
                if (_ItemArray != null)
                {
                    foreach (DtoModels.t_sale_detail_tmpDto item in _ItemArray)
                    {
                        // Every detail line is marked printed before the ticket data reaches the
                        // printer service.
                        item.printflag = 1;
                    }
                }
                // Takeout-only figures (delivery fee, package amount, customer, phone, address,
                // pickup code, discounts) are copied from the takeout order onto the converted
                // master, because the sale master does not carry them. If the master conversion
                // failed, tmp.tmp is null and these lines throw into the catch below, which logs
                // the error and moves on.
                tmp.tmp.psprice = m.deliverfee;
                tmp.tmp.bagamt = m.packageamt;
                tmp.tmp.customername = m.customer;
                tmp.tmp.tel = m.phonelist;
                tmp.tmp.address = m.address;
                tmp.tmp.takecode = m.sort.ToString();
                tmp.tmp.takeoutfavour = m.takeoutfavour;
                tmp.tmp.shopfavour = m.shopfavour;
                tmp.tableid = "updateprinttimesdispatch";//设置标记避免调用远程接口更新打印次数
            }
            catch (Exception e) { Log4NetService.NotesToFile("收银主记录转换打印记录异常：" + e.Message); }
            try
            {
                Log4NetService.NotesToFile("外卖打印");

                // Payway conversion and printing run on a separate thread so the UI is not held
                // up; exceptions inside the thread are not caught by the try around its start.
                Thread th = new Thread(() =>
                {
                    if (_paylist != null && _paylist.Count() > 0)
                    {
                        foreach (DBModels.t_sale_payway item in _paylist)
                        {
                            _Payways.Add(DtoMapper.Convert<Models.DBModels.t_sale_payway, Models.DtoModels.t_sale_paywayDto>(item));
                        }
                        // The printer service takes this array in this order: master, detail
                        // lines, payways.
                        object[] obj = new object[] { tmp.tmp, _ItemArray, _Payways };
                        PrnSendModel model = new PrnSendModel();
                        model.TicketRePrint = true;
                        //打印厨打和打印小票（收银大票）
                        if (Master.billtype == (int)DBModels.EnumType.RecordState.normal)
                        {
                            var map_ = _IPrnModelBusiness.PrintAllTicketInfo(model, (int)DBModels.EnumType.PrintServiceType.OrderTakeOut, null, null, obj);
                            if (!map_.Success)
                            {
                                Log4NetService.NotesToFile("PrintAllTicketInfo" + map_.Message);
                            }
                        }

                        // 外卖小票（特殊处理）
                        if (Master.billtype == (int)DBModels.EnumType.RecordState.greenback)
                        {
                            var map_ = _IPrnModelBusiness.PrintAllTicketInfo(model, (int)DBModels.EnumType.PrintServiceType.OrderTakeOutTicket, null, null, obj);
                            if (!map_.Success)
                            {
                                Log4NetService.NotesToFile("PrintAllTicketInfo" + map_.Message);
                                return;
                            }
                        }
                    }
                    else
                    {
                        // With no payways nothing is printed; the log entry is the only trace.
                        Log4NetService.NotesToFile("支付方式列表为空！");
                    }

                });
                // A single-threaded apartment for the print work; as a background thread it does
                // not keep the process alive on exit.
                th.SetApartmentState(ApartmentState.STA);
                th.IsBackground = true;
                th.Start();
            }
            catch { }
        }


        /// <summary>
        /// 拒绝接单(绑定命令)
        /// </summary>
        private void ActionNotConfirmOrderCommand()
        {

            if (!UserAuthManageHelper.CheckMenuAuth("F_20", OwnerWindow))
            {
                return;
            }

            TODisAgreeOrder("拒绝接单");
        }


        /// <summary>
        /// 取消订单(绑定命令)
        /// </summary>
        private void ActionCancelOrderCommand()
        {

            if (!UserAuthManageHelper.CheckMenuAuth("F_2600", OwnerWindow))
            {
                return;
            }

            TODisAgreeOrder("取消");
        }




        /// <summary>
        /// 当前订单接单(绑定命令)
        /// </summary>
        private void ActionAcceptOrder()
        {

            if (!UserAuthManageHelper.CheckMenuAuth("F_20_1", OwnerWindow))
            {
                return;
            }

            if (SelectOrder == null) { CMessageBox.Show("请选择一行订单", 3, ""); return; }
            // Only status 0 can be accepted; other orders are refused with a message that the page
            // refreshes every 10 seconds.
            if (SelectOrder.orderstatus != 0) { CMessageBox.Show("该订单已经处理，请等待页面刷新，刷新时间为10秒", 3, ""); return; }


            DtoModels.BusinessResult b = CommBusiness.takeOutOrderBusiness.AutomaticOrderTaking(SelectOrder);
            if (b.Success)
            {
                CMessageBox.Show("接单成功！", 3, "");
                // The refresh is asynchronous, so the upload run below starts before the reloaded
                // list appears.
                ActionRefreshOrderCommand();//刷新数据
                UpSaleOrderBusiness.Run();
            }
            else
            {
                CMessageBox.Show(b.Message, 3, "");
            }
        }


        /// <summary>
        /// 批量订单接单(绑定命令)
        /// </summary>
        private void ActionAcceptAllOrder()
        {

            if (!UserAuthManageHelper.CheckMenuAuth("F_66", OwnerWindow))
            {
                return;
            }

            // Selection is read from the current page only; rows ticked on other pages are not
            // included, and the Where is run again by each Count call.
            IEnumerable<t_takeout_order_master_ModelDto> result = BindTakeOutOrderMasterList.Where(i => i.IsSelected == true);
            if (result == null || result.Count() == 0) { CMessageBox.Show("请选择需要自动接单的订单", 3, ""); return; }

            int r = 0;




            foreach (t_takeout_order_master_ModelDto x in result)
            {
                // Orders not in status 0 are skipped with a message showing their number and are
                // not counted, which turns the result into partial success.
                if (x.orderstatus != 0)
                {
                    CMessageBox.Show("单号：" + x.orderview, 3, ""); continue;
                }
                // Orders with paytype 1 count as accepted without calling the business object.
                if (x.paytype == 1)
                {
                    r++; continue;
                }

                DtoModels.BusinessResult b = CommBusiness.takeOutOrderBusiness.AutomaticOrderTaking(x);
                if (b.Success) { r++; }
                else { CMessageBox.Show(b.Message, 3, ""); }
            }

            // Example: three selected, one in status 1, one with paytype 1 and one accepted by the
            // server gives r = 2, so the partial message is shown. With r = 0 only the per-order
            // messages appear and nothing is refreshed.
            if (r == result.Count())
            {
                CMessageBox.Show("接单成功！", 3, "");
                ActionRefreshOrderCommand();//刷新数据

                UpSaleOrderBusiness.Run();
            }
            else if (r > 0)
            {
                CMessageBox.Show("批量接单中部分订单接单成功！", 3, "");
                ActionRefreshOrderCommand();//刷新数据

                UpSaleOrderBusiness.Run();
            }
        }
        #endregion


        #region 订单状态流程处理

        #region 账单保存&接单

        /// <summary>
        /// 保存账单
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        bool ExecuteAutomaticOrderTaking(t_takeout_order_master_ModelDto o)
        {
            // Maps platform to local bill type: takeout 1 gives 6, takeout 2 gives 5, any other
            // platform keeps 0.
            int billtype = 0;
            if (o.takeout == 1)
            {
                billtype = 6;//美团单据
            }
            else if (o.takeout == 2)
            {
                billtype = 5;
            }

            // An existing local bill for this order number and bill type means the bill was
            // already saved, so it returns true without saving a second one.
            if (CommBusiness.takeOutOrderBusiness.getLocalBillCount(o.orderview, billtype) > 0)
            {
                Log4NetService.NotesToFile("保存账单:直接接单.订单号" + o.orderview + "订单状态:" + o.orderstatusText + "");
                return true;
            }


            // An order with no detail lines cannot be saved as a bill.
            if (o.detail == null || o.detail.Count <= 0)
            {
                CMessageBox.Show("“" + SelectOrder.orderview + "”没有菜品，不能接单", 3, "");
                return false;
            }

            // SaveBill and the messages use SelectOrder, not the order passed in, so the result
            // rests on the screen's current selection.
            if (CommBusiness.takeOutOrderBusiness.SaveBill(SelectOrder, null))
            {
                return true;
            }
            else
            {
                CMessageBox.Show("本地保存Đơn hàng“" + SelectOrder.orderview, 3, "");
                return false;
            }
        }
        #endregion


        /// <summary>
        /// 同意、拒绝、取消、催单页面
        /// </summary>
        /// <param name="title"></param>
        void TODisAgreeOrder(string title)
        {

            // Shared flow for reminder reply, refund refusal, order rejection and cancellation:
            // the operator enters a reason in a modal dialog, and the title picks which business
            // call receives it.
            if (SelectOrder == null) { CMessageBox.Show("请选择一行订单", 3, ""); return; }

            TakeoutOrderReasonView tablewindow = new TakeoutOrderReasonView(title);

            // Only a true dialog result goes on; closing or cancelling the dialog leaves the order
            // unchanged.
            bool? result = tablewindow.ShowDialog(OwnerWindow);

            if (result == true)
            {
                TakeoutOrderReasonViewModel vm = tablewindow.DataContext as TakeoutOrderReasonViewModel;
                BusunessResult b = null;
                if (title == "商家催单")
                {
                    b = CommBusiness.takeOutOrderBusiness.ReplyReminderOrder(SelectOrder, vm.Remark);
                }
                else if (title == "商家拒绝退款")
                {
                    b = CommBusiness.takeOutOrderBusiness.RefundDisAgreeOrder(SelectOrder, vm.Remark);
                }
                else if (title == "拒绝接单" || title == "取消")
                {
                    b = CommBusiness.takeOutOrderBusiness.CancelOrder(SelectOrder, vm.Remark);
                }

                // A title outside the four handled ones leaves b null here.
                if (b.Success)
                {
                    CMessageBox.Show(Constants.OperSuccess, 3, "");
                    if (b.Data != null)
                    {
                        // Data, when present, is read as the updated order, so its status after
                        // the call decides whether a return bill is needed.
                        t_takeout_order_master_ModelDto order = (t_takeout_order_master_ModelDto)b.Data;
                        //拒绝接单回款
                        if (title == "拒绝接单" && order.orderstatus == (int)EnumType.OrderTakeOutStatus.yes)
                        {
                            // A rejected order whose status is still yes gets a return bill saved
                            // locally.
                            CommBusiness.takeOutOrderBusiness.AddSaveReturnBill(order);
                        }
                    }
                    ActionRefreshOrderCommand();//刷新数据
                }
                else { CMessageBox.Show(b.Message, 3, ""); }
            }
        }





        /// <summary>
        /// 完结（完结扫描出来的是已结账的订单）
        /// </summary>
        private void ActionCompleted()
        {
            // Switches to finished-order mode: page 1, the status options hidden, the extra 60 of
            // height, and paging routed to the server query.
            currentpage = 1;
            OptionVisibility = System.Windows.Visibility.Collapsed;
            Height = 60;
            IsBind = true;
            QueryFinishOrder();
        }

        /// <summary>
        /// 完结订单（已结账订单)
        /// </summary>
        void QueryFinishOrder()
        {

            // The server does the paging, using the date range and the current page and size.
            BusunessResult _BusunessResult = CommBusiness.takeOutOrderBusiness.QueryFinishOrder(startdate, enddate, currentpage, pagesize);
            if (_BusunessResult.Success)
            {
                // ArrayData holds the total count at index 0 and the page of orders at index 1.
                // Example: a total of 20 with 8 per page gives 3 pages. pages is set before total
                // so the page text uses the new count.
                pages = (int)Math.Ceiling(Convert.ToDecimal(((object[])_BusunessResult.ArrayData)[0]) / (decimal)pagesize);
                // A failed query skips this block and leaves the previous page and counts on
                // screen.
                BindTakeOutOrderMasterList = BaseHelper.ToObservableCollection((((object[])_BusunessResult.ArrayData)[1] as List<t_takeout_order_master_ModelDto>));
                total = Convert.ToInt32(((object[])_BusunessResult.ArrayData)[0]);
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        private void ActionDownCommand()
        {
            // Stays on the last page but still reloads it; with 0 pages the page does not move.
            if (currentpage < pages) { currentpage++; }

            if (IsBind)
            {
                QueryFinishOrder();
            }
            else
            {
                GetOrderToList();//表单过滤
            }
        }



        /// <summary>
        /// 上一页
        /// </summary>
        private void ActionUpCommand()
        {
            // Page 1 is the floor; the current page is reloaded even when it does not move.
            if (currentpage > 1) { currentpage--; }

            if (IsBind)
            {
                QueryFinishOrder();
            }
            else
            {
                GetOrderToList();//表单过滤
            }
        }

        #endregion


        /// <summary>
        /// Each counter is a separate business query for the current platform; the view reads these
        /// through the StatusNCount properties.
        /// </summary>
        void LoadStatusNums()
        {
            Status0Count = CommBusiness.takeOutOrderBusiness.GetStatusNums(0, Takeout);
            Status1Count = CommBusiness.takeOutOrderBusiness.GetStatusNums(1, Takeout);
            // Status 2 is added to the status 1 counter, so that counter shows both statuses
            // together.
            Status1Count += CommBusiness.takeOutOrderBusiness.GetStatusNums(2, Takeout);
            Status10Count = CommBusiness.takeOutOrderBusiness.GetStatusNums(10, Takeout);
            Status5Count = CommBusiness.takeOutOrderBusiness.GetStatusNums(5, Takeout);
            Status4Count = CommBusiness.takeOutOrderBusiness.GetStatusNums(4, Takeout);
        }


    }
}
