/*
 * Runs the takeout order management screen for WPF. Orders are synced in the background and loaded
 * into the cached OrderList on the UI thread. They are then filtered by platform and status and
 * paged into BindTakeOutOrderMasterList. Commands send the selected order, or checked orders, to
 * takeOutOrderBusiness for accepting, cancelling, refunding or answering reminders, and each
 * success re-runs the refresh. A second mode, set by Completed and flagged by IsDataBase, pages
 * completed orders from a date-ranged query instead of the cache, and Up and Down read that flag
 * to choose a source.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.ServiceHelper;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Google.Protobuf.WellKnownTypes;
using Models.ClientModels;
using Models.DtoModels;
using Newtonsoft.Json;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using YuTooAiFoodPb;
using static ComBusinessLayer.BaseBusiness.CommBusiness;

namespace DravaTro.ViewModel.TakeoutOrderManage
{
    /// <summary>
    /// Holds the whole screen state: filters, paging, selection and per-status counts. OrderList
    /// and IsDataBase decide where each page of rows comes from.
    /// </summary>
    public class TakeoutOrderManageViewModel : BaseViewModel
    {
        #region 属性
        /// <summary>
        /// 外卖类型
        /// </summary>
        private int _Takeout = 0;
        /// <summary>
        /// A value of 0 means all platforms, because ReloadData adds no platform condition for 0.
        /// The setter raises no change notification.
        /// </summary>
        public int Takeout { get { return _Takeout; } set { _Takeout = value; } }
        private string _TakeOutStatusFlag = "";
        /// <summary>
        /// 外卖状态
        /// </summary>
        public string TakeOutStatusFlag
        {
            // SelectPlatform sets this to "2" when GetTakeOutStatus succeeds with iRetValue 0, and
            // to "1" for any other successful value.
            set { _TakeOutStatusFlag = value; RaisePropertyChanged("TakeOutStatusFlag"); }
            get { return _TakeOutStatusFlag; }
        }
        private IPrnModelBusiness _PrnModelBusiness = new PrnModelBusiness();
        /// <summary>
        /// 当前列表
        /// </summary>
        private ObservableCollection<t_takeout_order_master_ModelDto> _BindTakeOutOrderMasterList = new ObservableCollection<t_takeout_order_master_ModelDto>();
        /// <summary>
        /// 绑定显示列表
        /// </summary>
        public ObservableCollection<t_takeout_order_master_ModelDto> BindTakeOutOrderMasterList
        {
            // Each reload assigns a new collection instead of editing the old one, so the setter's
            // notification is what makes the grid rebind.
            set { _BindTakeOutOrderMasterList = value;RaisePropertyChanged("BindTakeOutOrderMasterList"); }
            get { return _BindTakeOutOrderMasterList; }
        }
        /// <summary>
        /// 选中的
        /// </summary>
        private List<t_takeout_order_master_ModelDto> OrderList = new List<t_takeout_order_master_ModelDto>();
        /// <summary>
        /// Target of every single-order command. ReloadData points it at the first row of the
        /// current page, so changing pages or filters moves the selection.
        /// </summary>
        private t_takeout_order_master_ModelDto _SelectOrder = null;
        /// <summary>
        /// 选中的订单
        /// </summary>
        public t_takeout_order_master_ModelDto SelectOrder
        {
            set { _SelectOrder = value;RaisePropertyChanged("SelectOrder"); }
            get { return _SelectOrder; }
        }
        /// <summary>
        /// 选中的订单详情
        /// </summary>
        private ObservableCollection<t_takeout_order_detail_Model> _TakeOutOrderDetailList = new ObservableCollection<t_takeout_order_detail_Model>();
        /// <summary>
        /// Bound collection for the selected order's lines, replaced whole on each assignment.
        /// </summary>
        public ObservableCollection<t_takeout_order_detail_Model> TakeOutOrderDetailList
        {
            set { _TakeOutOrderDetailList = value;RaisePropertyChanged("TakeOutOrderDetailList"); }
            get { return _TakeOutOrderDetailList; }
        }

        /// <summary>
        /// Rows per page, used both for slicing the cached list and for the completed-order query.
        /// </summary>
        private int _pagesize = 8;
        /// <summary>
        /// One-based. Every filter or mode change resets it to 1 before reloading.
        /// </summary>
        private int _currentpage = 1;
        /// <summary>
        /// 总数
        /// </summary>
        private int _pages = 0;
        private int _total = 0;
        public int pagesize { get { return _pagesize; } set { _pagesize = value; } }
        public int currentpage { get { return _currentpage; } set { _currentpage = value; } }
        public int pages { get { return _pages; } set { _pages = value; } }
        public int total
        {
            get { return _total; }
            set
            {
                _total = value;
                // The text is built from currentpage and pages as they stand, so callers set pages
                // before total. For example, page 2 of 3 with 20 rows shows 当前：2/3页，共20条.
                displaypaytext = "当前：" + currentpage.ToString() + "/" + pages.ToString() + "页，共" + value.ToString() + "条";
            }
        }
        private string _displaypaytext = "";
        public string displaypaytext
        {
            get { return _displaypaytext; }
            set { _displaypaytext = value; RaisePropertyChanged("displaypaytext"); }
        }
        /// <summary>
        /// -1 means no status filter, and ReloadData skips the status condition for it.
        /// </summary>
        private int _orderstatus = -1;
        public virtual int orderstatus
        {
            get { return _orderstatus; }
            set { _orderstatus = value; RaisePropertyChanged("orderstatus"); }
        }
        private bool _OrderTakingFlag = false;
        /// <summary>
        /// 自动接单
        /// </summary>
        public bool OrderTakingFlag
        {
            set
            {
                _OrderTakingFlag = value;
                // Mirrors the toggle onto the business object as "1" when on and "0" when off.
                takeOutOrderBusiness.OrderAutoGetFlag = value == true ? "1" : "0";
                RaisePropertyChanged("OrderTakingFlag");
            }
            get { return _OrderTakingFlag; }
        }
        public DateTime m_startdate = System.DateTime.Now;   //开始日期
        private DateTime _enddate = System.DateTime.Now;    //结束日期
        public DateTime startdate { get { return m_startdate; } set { m_startdate = value; RaisePropertyChanged("startdate"); } }
        public DateTime enddate
        {
            get { return _enddate; }
            set
            {
                // A value at exactly midnight is taken as a date picked without a time and is
                // moved to 23:59:59 that day, so the completed-order query covers the whole end
                // day. Any other time is kept as given.
                if (value == value.Date)
                {
                    _enddate = new DateTime(value.Year, value.Month, value.Day, 23, 59, 59);
                }
                else
                {
                    _enddate = value;
                }
                RaisePropertyChanged("enddate");
            }
        }
        /// <summary>
        /// Set to 0 in the normal view and to 60 by Completed. It is bound for layout only.
        /// </summary>
        private int _Height = 0;
        public int Height { get { return _Height; } set { _Height = value; RaisePropertyChanged("Height"); } }
        private bool _ShowCountTips = false;
        /// <summary>
        /// Init turns this on once the first load has run.
        /// </summary>
        public virtual bool ShowCountTips
        {
            get { return _ShowCountTips; }
            set { _ShowCountTips = value; RaisePropertyChanged("ShowCountTips"); }
        }
        private int _Status0Count = 0;
        /// <summary>
        /// These count properties are filled by GetOrderCount for the current platform filter.
        /// </summary>
        public virtual int Status0Count
        {
            get { return _Status0Count; }
            set { _Status0Count = value; RaisePropertyChanged("Status0Count"); }
        }
        private int _Status1Count = 0;
        public virtual int Status1Count
        {
            get { return _Status1Count; }
            set { _Status1Count = value; RaisePropertyChanged("Status1Count"); }
        }

        private int _Status10Count = 0;
        public virtual int Status10Count
        {
            get { return _Status10Count; }
            set { _Status10Count = value; RaisePropertyChanged("Status10Count"); }
        }
        private int _Status5Count = 0;
        public virtual int Status5Count
        {
            get { return _Status5Count; }
            set { _Status5Count = value; RaisePropertyChanged("Status5Count"); }
        }

        private int _Status4Count = 0;
        public virtual int Status4Count
        {
            get { return _Status4Count; }
            set { _Status4Count = value; RaisePropertyChanged("Status4Count"); }
        }
        /// <summary>
        /// Collapsed in completed-order mode and made visible again by SelectOrderStatus.
        /// </summary>
        private Visibility _OptionVisibility = Visibility.Visible;
        public Visibility OptionVisibility
        {
            set { _OptionVisibility = value; RaisePropertyChanged("OptionVisibility"); }
            get { return _OptionVisibility; }
        }
        /// <summary>
        /// 是否查询已完成订单
        /// </summary>
        private bool IsDataBase = false;
        #endregion

        #region 命令
        /// <summary>
        /// 选中外卖平台
        /// </summary>
        public ICommand SelectPlatformCommand
        {
            // Every read of a command property builds a new RelayCommand. The string parameter
            // goes through int.Parse, so the view must pass a numeric string.
            get { return new RelayCommand<string>(SelectPlatform); }
        }
        /// <summary>
        /// 选中外卖订单状态
        /// </summary>
        public ICommand SelectOrderStatusCommand
        {
            // The parameter becomes orderstatus, where "-1" clears the status filter.
            get { return new RelayCommand<string>(SelectOrderStatus); }
        }
        /// <summary>
        /// 刷新订单
        /// </summary>
        public ICommand RefreshOrderCommand
        {
            get { return new RelayCommand(ActionRefreshOrderCommand); }
        }
        /// <summary>
        /// 联系骑手
        /// </summary>
        public ICommand CheckPhoneCommand
        {
            get { return new RelayCommand(CheckPhone); }
        }
        /// <summary>
        /// 取消订单
        /// </summary>
        public ICommand IgnoreTakeOutCommand
        {
            get { return new RelayCommand(IgnoreTakeOut); }
        }
        /// <summary>
        /// 是否退款
        /// </summary>
        public ICommand RefundAgreeOrderCommand
        {
            get { return new RelayCommand(RefundAgreeOrder); }
        }

        /// <summary>
        /// 催单
        /// </summary>
        public ICommand ReplyReminderCommand
        {
            get { return new RelayCommand(ReplyReminder); }
        }
        /// <summary>
        /// 拒绝退款
        /// </summary>
        public ICommand RefusalOfRefundCommand
        {
            get { return new RelayCommand(RefusalOfRefund); }
        }
         /// <summary>
         /// 取消订单 
         /// </summary>
        public ICommand CancelOrderCommand
        {
            get { return new RelayCommand(CancelOrder); }
        }
        /// <summary>
        /// 订单拒收
        /// </summary>
        public ICommand NotConfirmOrderCommand
        {
            get { return new RelayCommand(NotConfirmOrder); }
        }
        /// <summary>
        /// 订单接收
        /// </summary>
        public ICommand ConfirmOrderCommand
        {
            get { return new RelayCommand(ConfirmOrder); }
        }
        /// <summary>
        /// 订单全部接收
        /// </summary>
        public ICommand ConfirmAllOrderCommand
        {
            get { return new RelayCommand(ConfirmAllOrder); }
        }
        /// <summary>
        /// 查询已完成订单
        /// </summary>
        public ICommand CompletedCommand
        {
            get { return new RelayCommand(Completed); }
        }
        public ICommand UpCommand
        {
            get { return new RelayCommand(Up); }
        }
        public ICommand DownCommand
        {
            get { return new RelayCommand(Down); }
        }
        #endregion

        #region Ctor
        /// <summary>
        /// The constructor loads nothing, so Init must be called before the lists hold data.
        /// </summary>
        public TakeoutOrderManageViewModel()
        {
        }
        #endregion

        /// <summary>
        /// Syn runs on a thread-pool thread so the UI stays responsive. The updates to bound
        /// properties are then marshalled back through the dispatcher at Background priority,
        /// because collections bound to WPF controls must be changed on the UI thread.
        /// </summary>
        public void Init()
        {
            Task.Run(delegate ()
            {
                takeOutOrderBusiness.Syn();
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Replaces the cache wholesale. Every later filter and page change reads this
                    // list until the next Init.
                    OrderList = takeOutOrderBusiness.GetOrderList();
                    ShowCountTips = true;
                    // Resets the platform filter to all but keeps any chosen order status. It
                    // reloads the first page, which also recomputes the counts.
                    SelectPlatform("0");
                    GetOrderCount();
                }), DispatcherPriority.Background);
            });
        }

        /// <summary>
        /// 主页面查询
        /// </summary>
        /// <param name="a"></param>
        private void SelectPlatform(string a)
        {
            // Choosing a platform always leaves completed-order mode and goes back to the cached
            // list.
            IsDataBase = false;
            Takeout = int.Parse(a);
            BusunessResult result = takeOutOrderBusiness.GetTakeOutStatus();
            if (result.Success)
            {
                // Only a successful status query changes the flag. On failure the previous value
                // stays.
                TakeOutStatusFlag = result.iRetValue == 0 ? "2" : "1";
            }
            currentpage = 1;
            ReloadData();
        }
        /// <summary>
        /// 订单状态查询
        /// </summary>
        /// <param name="a"></param>
        private void SelectOrderStatus(string a)
        {
            IsDataBase = false;
            // Undoes the layout changes made by Completed, because status selection returns to the
            // normal view.
            Height = 0;
            OptionVisibility = Visibility.Visible;
            orderstatus = int.Parse(a);
            currentpage = 1;
            ReloadData();
        }
        /// <summary>
        /// 查询订单详情
        /// </summary>
        /// <param name="a"></param>
        private void SelectOrderDetail(t_takeout_order_master_ModelDto a)
        {
            BusinessResult result = takeOutOrderBusiness.GetTakeOutOrderDetail(a);
            if (result.Success)
            {
                TakeOutOrderDetailList = (result.Data as List<t_takeout_order_detail_Model>).ToObservableCollection();
            }
            else
            {
                CMessageBox.Show(result.Message, 3);
            }
        }
        /// <summary>
        /// Reloads the auto-accept flag, then re-runs Init. Init finishes asynchronously, so this
        /// returns before the list is refreshed, and every action that ends with this call sees old
        /// data until the dispatcher work runs.
        /// </summary>
        public void ActionRefreshOrderCommand()
        {
            takeOutOrderBusiness.GetOrderAutoGetFlag();
            currentpage = 1;
            Init();
        }

        private void ReloadData()
        {
            // Starts from an always-true predicate and adds one condition for each active filter.
            // For example, Takeout 2 with orderstatus -1 keeps only platform 2 orders of any
            // status.
            var where = PredicateBuilder.True<t_takeout_order_master_ModelDto>();
            if (Takeout != 0)
            {
                where = where.And(r => r.takeout == Takeout);
            }
            if (orderstatus != -1)
            {
                where = where.And(r => r.orderstatus == orderstatus);
            }
            // This is a deferred query over the cache. It is enumerated again by the page slice
            // and by both Count calls below.
            var list = OrderList.Where(where.Compile());
            // The page slice skips (currentpage − 1) × pagesize rows. For example, page 3 with
            // size 8 skips 16 rows and takes up to 8.
            BindTakeOutOrderMasterList = list.Skip((currentpage - 1) * pagesize).Take(pagesize).ToObservableCollection();
            // When the cache has orders but the filtered page is empty, FirstOrDefault still
            // yields null.
            if (OrderList != null && OrderList.Count > 0)
            {
                SelectOrder = BindTakeOutOrderMasterList.FirstOrDefault();
            }
            else
            {
                SelectOrder = null;
            }
            // Uses decimal division so a partial page counts. For example, 17 matches with size 8
            // gives ceil(2.125) = 3 pages, and 0 matches gives 0 pages.
            pages = (int)Math.Ceiling((decimal)list.Count() / (decimal)pagesize);
            // Set after pages so the paging text uses the new page count.
            total = list.Count();
            GetOrderCount();
        }
        /// <summary>
        /// 骑手电话
        /// </summary>
        private void CheckPhone()
        {
            if (SelectOrder == null)
            {
                CMessageBox.Show("请选中要操作的订单", 3);
            }
            else
            {
                // Looks up the rider's contact number for the selected order. A failed lookup
                // shows the business message.
                var result = takeOutOrderBusiness.GetRealMobile(SelectOrder);
                if (!result.Success)
                {
                    CMessageBox.Show(result.Message, 3);
                }
                else
                {
                    // A null or whitespace result is treated as no rider contact and shows a fixed
                    // notice instead.
                    if (result.Data != null && !String.IsNullOrWhiteSpace(result.Data.ToString()))
                    {
                        CMessageBox.Show($"{result.Data.ToString()}", 3);
                    }
                    else
                    {

                        CMessageBox.Show("暂无骑手联系方式", 3);
                    }
                }
            }
        }
        /// <summary>
        /// 忽略，取消
        /// </summary>
        private void IgnoreTakeOut()
        {
            // Each action first checks the user's menu permission under its own key, and returns
            // silently when CheckMenuAuth returns false.
            if (!UserAuthManageHelper.CheckMenuAuth("Ignore", OwnerWindow))
            {
                return;
            }
            if (SelectOrder == null)
            {
                CMessageBox.Show("请选中要操作的订单", 3);
            }
            else
            {
                // Only an explicit Yes goes on to ignore the order. The prompt includes the
                // order's orderview value.
                var resul = CMessageBox.Show("确定要取消选中的订单" + SelectOrder.orderview + "吗?", "提示", CMessageBoxButton.YesNo);
                if (resul == CMessageBoxResult.Yes)
                {
                    var result = takeOutOrderBusiness.IgnoreTakeOutOrder(SelectOrder);
                    if (result.Success)
                    {
                        CMessageBox.Show(Constants.OperSuccess, 3);
                        ActionRefreshOrderCommand();
                    }
                    else
                    {
                        CMessageBox.Show(result.Message, 3);
                    }
                }
            }
        }
        /// <summary>
        /// 退款处理
        /// </summary>
        private void RefundAgreeOrder()
        {
            if (!UserAuthManageHelper.CheckMenuAuth("RefundYesNo", OwnerWindow))
            {
                return;
            }

            if (SelectOrder == null)
            {
                CMessageBox.Show("请选中要操作的订单", 3);
            }
            else
            {
                // Only Cancel aborts, so any other result of the OK/Cancel box goes on to the
                // refund.
                var resul = CMessageBox.Show("确定要退款选中的订单吗?", CMessageBoxButton.OKCancel);
                if (resul != CMessageBoxResult.Cancel)
                {
                    var result = takeOutOrderBusiness.RefundAgreeOrder(SelectOrder);
                    if (result.Success)
                    {
                        CMessageBox.Show(Constants.OperSuccess, 3);
                        ActionRefreshOrderCommand();
                    }
                    else
                    {
                        CMessageBox.Show(result.Message, 3);
                    }
                }
            }
        }
        /// <summary>
        /// 催单
        /// </summary>
        private void ReplyReminder()
        {
            if (!UserAuthManageHelper.CheckMenuAuth("Reminder", OwnerWindow))
            {
                return;
            }

            // The prompt text also picks the business call inside OptionOrder, so it must match
            // the strings compared there exactly.
            OptionOrder("催单理由");
        }
        /// <summary>
        /// 拒绝退款
        /// </summary>
        private void RefusalOfRefund()
        {
            if (!UserAuthManageHelper.CheckMenuAuth("RefundRefuse", OwnerWindow))
            {
                return;
            }
            // Goes through the same reason dialog, and the reason is sent with the refund refusal.
            OptionOrder("拒绝退款原因");
        }
        /// <summary>
        /// 订单拒收
        /// </summary>
        private void NotConfirmOrder()
        {
            if (!UserAuthManageHelper.CheckMenuAuth("No", OwnerWindow))
            {
                return;
            }
            // Rejection uses the same CancelOrder call as cancellation. Only cancellation can add
            // a return bill afterwards.
            OptionOrder("订单拒绝原因");
        }
        /// <summary>
        /// 取消订单
        /// </summary>
        private void CancelOrder()
        {
            if (!UserAuthManageHelper.CheckMenuAuth("OrderCancel", OwnerWindow))
            {
                return;
            }
            // Cancellation reason, and the prompt decides the return-bill step in OptionOrder.
            OptionOrder("取消订单原因");
        }
        /// <summary>
        /// 接单
        /// </summary>
        private void ConfirmOrder()
        {
            if (!UserAuthManageHelper.CheckMenuAuth("Yes", OwnerWindow))
            {
                return;
            }
            if (SelectOrder == null)
            {
                CMessageBox.Show("请选中要操作的订单", 3);
            }
            else if (SelectOrder.orderstatus != (int)Models.Utils.Enums.EnumOrderStatus.预订单)
            {
                CMessageBox.Show("请选择预定订单", 3);
            }
            else
            {
                var result = takeOutOrderBusiness.AutomaticOrderTaking(SelectOrder);
                if (result.Success)
                {
                    CMessageBox.Show("操作成功", 3);
                    ActionRefreshOrderCommand();
                    // After a successful acceptance, UpSaleOrderBusiness.Run is started in
                    // addition to the refresh.
                    ComBusinessLayer.WebApiBusiness.UpSaleOrderBusiness.Run();
                }
                else
                {
                    CMessageBox.Show(result.Message, 3);
                }
            }
        }
        /// <summary>
        /// 全部接单
        /// </summary>
        private void ConfirmAllOrder()
        {
            if (!UserAuthManageHelper.CheckMenuAuth("AllYes", OwnerWindow))
            {
                return;
            }
            // Only rows checked on the current page are considered. Checked orders on other pages
            // are not in the bound collection.
            var a = BindTakeOutOrderMasterList.Where(i => i.IsSelected);
            if (a == null || a.Count() == 0)
            {
                CMessageBox.Show("请勾选需要接单的订单", 3);
            }
            else
            {
                int tip = 0;
                // Each order is handled on its own, and every failure shows its own message box,
                // so one bad order does not stop the rest.
                foreach (var v in a)
                {
                    // Non-预订单 rows are reported and not counted, which turns the overall result
                    // into partial.
                    if (v.orderstatus != (int)Models.Utils.Enums.EnumOrderStatus.预订单)
                    {
                        CMessageBox.Show("请勿选择非待接单订单" + v.orderview, 3);
                    }
                    //支付方式：1=现金支付
                    else if (v.paytype == (int)Models.Utils.Enums.EnumTakeOutPayType.现金支付)
                    {
                        // Orders paid in cash (现金支付) are counted as handled without calling
                        // AutomaticOrderTaking.
                        tip++;
                    }
                    else
                    {
                        var result = takeOutOrderBusiness.AutomaticOrderTaking(v);
                        if (result.Success)
                        {
                            tip++;
                        }
                        else
                        {
                            CMessageBox.Show(result.Message, 3);
                        }
                    }
                }
                // With 3 checked and 3 counted, the full-success path runs. With 2 counted, the
                // partial message runs. With 0 counted, there is no summary and no refresh.
                if (tip == a.Count())
                {
                    CMessageBox.Show("操作成功，待打印已接单数量：", 3);
                    ActionRefreshOrderCommand();
                    ComBusinessLayer.WebApiBusiness.UpSaleOrderBusiness.Run();
                }
                else if (tip > 0)
                {
                    CMessageBox.Show("操作成功，部分选中订单处理失败", 3);
                    ActionRefreshOrderCommand();
                    ComBusinessLayer.WebApiBusiness.UpSaleOrderBusiness.Run();
                }
            }
        }
        /// <summary>
        /// 是否保存单据成功
        /// </summary>
        /// <param name="ret"></param>
        /// <returns></returns>
        private bool CheckSaveBillStatus(t_takeout_order_master_ModelDto ret)
        {
            int booktype = 0;
            if (ret.takeout == (int)Models.Utils.Enums.EnumTakeOutType.饿了么)
            {
                booktype = (int)Models.Utils.Enums.EnumBillBookType.饿了么;
            }
            else if (ret.takeout == (int)Models.Utils.Enums.EnumTakeOutType.美团)
            {
                booktype = (int)Models.Utils.Enums.EnumBillBookType.美团;
            }
            //先看下点单机、人工添加的是否保存了
            if (takeOutOrderBusiness.getLocalBillCount(ret.orderview, booktype) > 0)
            {
                Log4NetService.NotesToFile("订单：" + ret.orderview + "，下单状态：" + ret.orderstatusText + "，无需重新生成单据");
                return true;
            }
            if (ret.detail == null || ret.detail.Count <= 0)
            {
                CMessageBox.Show("订单：" + SelectOrder.orderview + "，详情无效.", 3);
                return false;
            }
            if (takeOutOrderBusiness.SaveBill(SelectOrder, null))
            {
                return true;
            }
            else
            {
                CMessageBox.Show("保存账单失败，请等后台数据同步完成后再结账.订单：" + SelectOrder.orderview, 3);
                return false;
            }
        }
        /// <summary>
        /// 订单操作信息
        /// </summary>
        /// <param name="text"></param>
        private void OptionOrder(string text)
        {
            // Shared handler for the four actions that need a typed reason. It shows the reason
            // dialog, then dispatches on the prompt text.
            if (SelectOrder == null)
            {
                CMessageBox.Show("请选择要操作的订单", 3);
            }
            else
            {
                View.TakeoutOrderManage.TakeoutOrderReasonView child = new View.TakeoutOrderManage.TakeoutOrderReasonView(text);
                // ShowDialog returns a nullable bool, and only true continues. Closing or
                // cancelling the dialog does nothing.
                var result = child.ShowDialog(OwnerWindow);
                if (result == true)
                {
                    // The entered reason is read from the dialog's view model Remark after it
                    // closes.
                    TakeoutOrderReasonViewModel vm = child.DataContext as TakeoutOrderReasonViewModel;
                    BusunessResult busunessResult = null;
                    // Each prompt string maps to one business call. Both cancellation and
                    // rejection use CancelOrder.
                    if (text == "催单理由")
                    {
                        busunessResult = takeOutOrderBusiness.ReplyReminderOrder(SelectOrder, vm.Remark);
                    }
                    else if (text == "拒绝退款原因")
                    {
                        busunessResult = takeOutOrderBusiness.RefundDisAgreeOrder(SelectOrder, vm.Remark);
                    }
                    else if (text == "取消订单原因" || text == "订单拒绝原因")
                    {
                        busunessResult = takeOutOrderBusiness.CancelOrder(SelectOrder, vm.Remark);
                    }
                    if (busunessResult.Success)
                    {
                        CMessageBox.Show(Constants.OperSuccess, 3);

                        // A successful result may carry the updated order, and its returned status
                        // decides any follow-up bill.
                        if (busunessResult.Data != null)
                        {
                            var rs = (t_takeout_order_master_ModelDto)busunessResult.Data;
                            // Only a cancellation whose returned order is in the 已送达 status gets a
                            // return bill. Rejections and other statuses get none.
                            if (text == "取消订单原因")
                            {
                                //取消订单后，按返回的订单状态产生一笔负的反结算单据，供操作人员处理。 
                                if (rs.orderstatus == (int)Models.Utils.Enums.EnumOrderStatus.已送达)
                                {
                                    takeOutOrderBusiness.AddSaveReturnBill(rs);
                                }
                            }
                        }


                        // Runs after any successful action, whether or not a return bill was
                        // added.
                        ActionRefreshOrderCommand();
                    }
                    else
                    {
                        CMessageBox.Show(busunessResult.Message, 3);
                    }
                }
            }
        }

        #region 已完成订单
        /// <summary>
        /// Switches to completed-order mode. The date range picks the rows and paging goes to the
        /// server, not the cache.
        /// </summary>
        private void Completed()
        {
            IsDataBase = true;
            currentpage = 1;
            OptionVisibility = Visibility.Collapsed;
            Height = 60;
            QueryFinishOrder();
        }
        private void QueryFinishOrder()
        {
            // Server-side paging: startdate, enddate, the one-based page and the page size go to
            // QueryFinishOrder. On failure the displayed list is left as it was.
            BusunessResult busunessResult = takeOutOrderBusiness.QueryFinishOrder(startdate, enddate, currentpage, pagesize);
            if (busunessResult.Success)
            {
                // ArrayData holds the total row count at index 0 and the page's orders at index 1.
                // For example, a total of 25 with size 8 gives 4 pages.
                pages = (int)Math.Ceiling(Convert.ToDecimal(((object[])busunessResult.ArrayData)[0]) / (decimal)pagesize);
                BindTakeOutOrderMasterList = (((object[])busunessResult.ArrayData)[1] as List<t_takeout_order_master_ModelDto>).ToObservableCollection();
                // Assigned after pages so the paging text shows the new count.
                total = Convert.ToInt32(((object[])busunessResult.ArrayData)[0]);
            }
        }
        private void Down()
        {
            // On the last page the index stays put, but the current source is still reloaded.
            if (currentpage < pages)
            {
                currentpage++;
            }
            // IsDataBase picks the source: the server query in completed mode, or the cached list
            // otherwise.
            if (IsDataBase)
            {
                QueryFinishOrder();
            }
            else
            {
                ReloadData();
            }
        }
        private void Up()
        {
            // Stops at page 1 and still reloads, so pressing Up repeatedly on the first page just
            // refreshes it.
            if (currentpage > 1)
            {
                currentpage--;
            }
            if (IsDataBase)
            {
                QueryFinishOrder();
            }
            else
            {
                ReloadData();
            }
        }
        #endregion

        /// <summary>
        /// 统计
        /// </summary>
        private void GetOrderCount()
        {
            // Counts are queried per status for the current platform filter only, and ignore the
            // order status filter and paging.
            Status0Count = takeOutOrderBusiness.GetStatusNums((int)Models.Utils.Enums.EnumOrderStatus.预订单, Takeout);
            Status1Count = takeOutOrderBusiness.GetStatusNums((int)Models.Utils.Enums.EnumOrderStatus.已接单, Takeout);
            // Status1Count is the sum of the 已接单 and 已完成 counts.
            Status1Count += takeOutOrderBusiness.GetStatusNums((int)Models.Utils.Enums.EnumOrderStatus.已完成, Takeout);
            Status10Count = takeOutOrderBusiness.GetStatusNums((int)Models.Utils.Enums.EnumOrderStatus.已送达, Takeout);
            Status5Count = takeOutOrderBusiness.GetStatusNums((int)Models.Utils.Enums.EnumOrderStatus.客户取消, Takeout);
            Status4Count = takeOutOrderBusiness.GetStatusNums((int)Models.Utils.Enums.EnumOrderStatus.配送中, Takeout);
        }
    }
}
