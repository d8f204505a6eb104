/*
 * Lists past orders, loads the detail of the chosen one, and runs refund, reverse-checkout and
 * reprint actions on it. Init sizes the page and runs the first query, and selecting a row runs
 * the SelectOrder setter. That setter loads OrderDetail, fills the shared CurrentTable and sets
 * which buttons show. Refunds call ReturnMoney on the API, then save a negated mirror record
 * through SavePayInfo and upload it. After that they update the original bill's flags and
 * re-query. Reverse checkout first reopens the order on its table, then refunds it, and clears the
 * table again if the refund fails. Print actions run on worker threads and read CurrentTable.tmp
 * and OrderDetail as they stand when the thread runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DravaTro.View.OrderManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.DtoModels;
using Models.PrintModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.OrderManage
{
    /// <summary>
    /// Every action below reads the current selection from SelectOrder, OrderDetail and
    /// CurrentTable, which the SelectOrder setter refreshes together; dialogs are parented to
    /// OwnerWindow.
    /// </summary>
    public class OrderListViewModel : BaseViewModel
    {
        #region 参数

        /// <summary>
        /// 订单状态列表
        /// </summary>
        public Dictionary<string, string> StatusList
        {
            // Maps each status code sent as a query filter to the text shown in the picker; the
            // backing field is prefilled below.
            get { return m_StatusList; }
            set
            {
                m_StatusList = value;
                RaisePropertyChanged(() => StatusList);
            }
        }

        /// <summary>
        /// 来源
        /// </summary>
        public Dictionary<string, string> SourceList
        {
            // Maps each bill source code used by the query filter to its picker text.
            get { return m_SourceList; }
            set
            {
                m_SourceList = value;
                RaisePropertyChanged(() => SourceList);
            }
        }
        /// <summary>
        /// 日期类型列表
        /// </summary>
        public Dictionary<string, string> DateTypeList
        {
            // Keys name the date field the query filters on; values are the picker text.
            get { return m_DateTypeList; }
            set
            {
                m_DateTypeList = value;
                RaisePropertyChanged(() => DateTypeList);
            }
        }

        /// <summary>
        /// 查询订单参数
        /// </summary>
        public QueryOrderParameter QueryOrderParameter
        {
            // Shared with paging and querying: currentpage, pages and pagesize live here, and
            // Reset swaps in a new instance but carries pagesize over.
            get { return m_QueryOrderParameter; }
            set
            {
                m_QueryOrderParameter = value;
                RaisePropertyChanged(() => QueryOrderParameter);
            }
        }

        /// <summary>
        /// 历史订单
        /// </summary>
        public ObservableCollection<t_sale_masterDto> OrderList
        {
            // QueryOrderList replaces the whole collection on each query, while Reset clears it in
            // place so bound views empty at once.
            get { return m_OrderList; }
            set
            {
                m_OrderList = value;
                RaisePropertyChanged(() => OrderList);
            }
        }

        /// <summary>
        /// 当前选择中的订单
        /// </summary>
        public t_sale_masterDto SelectOrder
        {
            get { return m_SelectOrder; }
            set
            {
                // The field is stored before loading detail because the local branch of
                // GetOrderDetailBySaleid builds orderinfo from SelectOrder's table and bill
                // fields.
                m_SelectOrder = value;
                if (value != null)
                {
                    // Detail must load before visibility is set, since SetVisibilityByBillflag
                    // reads OrderDetail.prolist for part-returned bills.
                    GetOrderDetailBySaleid(value.saleid);
                    SetVisibilityByBillflag(value.billflag);
                    // Runs after SetVisibilityByBillflag so this collapse overrides it: a
                    // non-blank tableid under five characters, such as "T12", selects Amt and
                    // hides FJZ; a blank or longer id selects RetailAmt and leaves FJZ as set.
                    if (!string.IsNullOrWhiteSpace(value.tableid) && value.tableid.Length < 5)
                    {
                        DisplayTotalAmountType = "Amt";
                        FJZVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        DisplayTotalAmountType = "RetailAmt";
                    }
                }

                // A null value clears the selection but leaves OrderDetail, CurrentTable and the
                // button flags from the previous order in place.
                RaisePropertyChanged(() => SelectOrder);
            }
        }

        /// <summary>
        /// 当前选中桌台
        /// </summary>
        public tableMasterTmpDto CurrentTable
        {
            // One instance lives as long as the view model; GetOrderDetailBySaleid overwrites its
            // fields, while the print and part-return paths replace only its tmp.
            get { return m_CurrentTable; }
            set
            {
                m_CurrentTable = value;
                RaisePropertyChanged(() => CurrentTable);
            }
        }

        /// <summary>
        /// 订单详情
        /// </summary>
        public OrderDetailDto OrderDetail
        {
            // Set to null at the start of each query; its prolist, paylist, cooklist and orderinfo
            // feed every refund, reverse and print path.
            get { return m_OrderDetail; }
            set
            {
                m_OrderDetail = value;
                RaisePropertyChanged(() => OrderDetail);
            }
        }

        /// <summary>
        /// 显示打印按钮
        /// </summary>
        public Visibility DDRZVisibility
        {
            // This and the five button flags after it are all reset and then set by
            // SetVisibilityByBillflag on each selection.
            get { return m_DDRZVisibility; }
            set
            {
                m_DDRZVisibility = value;
                RaisePropertyChanged(() => DDRZVisibility);
            }
        }

        /// <summary>
        /// 显示开发票按钮
        /// </summary>
        public Visibility KFPVisibility
        {
            get { return m_KFPVisibility; }
            set
            {
                m_KFPVisibility = value;
                RaisePropertyChanged(() => KFPVisibility);
            }
        }


        /// <summary>
        /// 显示打印小票按钮
        /// </summary>
        public Visibility GetTicketVisibility
        {
            // Set only by Init from the PrnTicketQrCode setting, not by the selected order.
            get { return m_GetTicketVisibility; }
            set
            {
                m_GetTicketVisibility = value;
                RaisePropertyChanged(() => GetTicketVisibility);
            }
        }

        /// <summary>
        /// 显示整单退款按钮
        /// </summary>
        public Visibility ZDTKVisibility
        {
            get { return m_ZDTKVisibility; }
            set
            {
                m_ZDTKVisibility = value;
                RaisePropertyChanged(() => ZDTKVisibility);
            }
        }

        /// <summary>
        /// 显示部分退账按钮
        /// </summary>
        public Visibility BFTKVisibility
        {
            get { return m_BFTKVisibility; }
            set
            {
                m_BFTKVisibility = value;
                RaisePropertyChanged(() => BFTKVisibility);
            }
        }

        /// <summary>
        /// 补打小票
        /// </summary>
        public Visibility CDXPVisibility
        {
            get { return m_CDXPVisibility; }
            set
            {
                m_CDXPVisibility = value;
                RaisePropertyChanged(() => CDXPVisibility);
            }
        }

        /// <summary>
        /// 显示反结账按钮
        /// </summary>
        public Visibility FJZVisibility
        {
            // Shown only for Normal bills on a store whose miniverflag equals Recipt; the
            // SelectOrder setter may hide it again.
            get { return m_FJZVisibility; }
            set
            {
                m_FJZVisibility = value;
                RaisePropertyChanged(() => FJZVisibility);
            }
        }

        /// <summary>
        /// 显示总金额
        /// </summary>
        public string DisplayTotalAmountType
        {
            // Holds "Amt" or "RetailAmt", chosen by the SelectOrder setter from the length of the
            // order's tableid.
            get { return m_DisplayTotalAmountType; }
            set
            {
                m_DisplayTotalAmountType = value;
                RaisePropertyChanged(() => DisplayTotalAmountType);
            }
        }

        /// <summary>
        /// 选择的日期时间
        /// </summary>
        public string SelectDateTime
        {
            get { return m_SelectDateTime; }
            set
            {
                m_SelectDateTime = value;
                RaisePropertyChanged(() => SelectDateTime);
            }
        }

        /// <summary>
        /// 是否通过网络查询
        /// </summary>
        public bool NetworkQueryFlag
        {
            // Chooses between the web API and the local store for the list and detail only;
            // refunds always go through ReturnMoney and the local save.
            get { return m_NetworkQueryFlag; }
            set
            {
                m_NetworkQueryFlag = value;
                RaisePropertyChanged(() => NetworkQueryFlag);
            }
        }

        /// <summary>
        /// 整单退款备注
        /// </summary>
        public string AllReturnOrderRemark { get; set; }

        private ObservableCollection<t_sale_masterDto> m_OrderList;
        private t_sale_masterDto m_SelectOrder;
        private OrderDetailDto m_OrderDetail;
        private Visibility m_DDRZVisibility;
        private Visibility m_KFPVisibility;
        private Visibility m_ZDTKVisibility;
        private Visibility m_BFTKVisibility;
        private Visibility m_CDXPVisibility;
        private Visibility m_FJZVisibility;
        private string m_DisplayTotalAmountType;
        private string m_SelectDateTime;
        private bool m_NetworkQueryFlag;

        /// <summary>
        /// Each service object is created once with this view model and reused by every call below.
        /// </summary>
        private ApiOrderBusiness m_ApiOrderBusiness = new ApiOrderBusiness();
        private ApiReturnBusiness m_ApiReturnBusiness = new ApiReturnBusiness();
        private IPayBusiness m_PayBusiness = new PayBusiness();
        private ISaleMasterBusiness m_SaleMasterBusiness = new SaleMasterBusiness();
        private IOrderLogBusiness m_OrderLogBusiness = new OrderLogBusiness();
        private IPrnModelBusiness m_PrnModelBusiness = new PrnModelBusiness();
        private ISaleMasterTmpBusiness m_SaleMasterTmpBusiness = new SaleMasterTmpBusiness();
        private IHostTableMasterTmpBusiness m_HostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();
        private IPrintService m_PrintService = new PrintService();
        private IApiPrintBusiness m_ApiPrintBusiness = new ApiPrintBusiness();
        private IApiDouYinPayBusiness m_ApiDouYinPayBusiness = new ApiDouYinPayBusiness();
        private IHandOverBusiness m_IHandOverBusiness = new HandOverBusiness();
        private IApiMemberBusiness m_IApiMemberBusiness = new ApiMemberBusiness();
        private ISaleDetailTmpBusiness m_SaleDetailTmpBusiness = new SaleDetailTmpBusiness();

        private ComBusinessLayer.IBaseBusiness.IDevBusiness.ICashBoxBusiness cashBoxBusiness = new ComBusinessLayer.BaseBusiness.DevBusiness.CashBoxBusiness();

        /// <summary>
        /// Keys are the status codes sent as the filter; values are the text shown for them.
        /// </summary>
        public Dictionary<string, string> m_StatusList = new Dictionary<string, string>{
            {"","全部"},
            {"1","结账"},
            {"2","挂单"},
            {"3","退单"}
        };

        /// <summary>
        /// Keys are bill source codes used by the filter; values are their picker text.
        /// </summary>
        public Dictionary<string, string> m_SourceList = new Dictionary<string, string>{
            {"","全部"},
            {"1","收银"},
            {"2","批零正单"},
            {"4","点单宝"},
            {"5","点菜"},
            {"6","外卖"},
            {"7","扫码点单"},
            {"9","批零退单"}
        };

        /// <summary>
        /// Keys are the names of the date fields the query can filter on.
        /// </summary>
        public Dictionary<string, string> m_DateTypeList = new Dictionary<string, string>{
            {"BillDate","营业日期"},
            {"CreateTime","创建时间"}
        };

        /// <summary>
        /// Created here so bindings never read null; Reset replaces it.
        /// </summary>
        private QueryOrderParameter m_QueryOrderParameter = new QueryOrderParameter();
        /// <summary>
        /// Created here because GetOrderDetailBySaleid writes into this object and its tmp without
        /// creating them.
        /// </summary>
        private tableMasterTmpDto m_CurrentTable = new tableMasterTmpDto();
        /// <summary>
        /// Starts hidden until Init reads the ticket setting.
        /// </summary>
        private Visibility m_GetTicketVisibility = Visibility.Collapsed;

        #region 是否重打退账小票参数

        /// <summary>
        /// Both default to true and are overwritten from each part-return dialog before
        /// SaveReturnSalesInfo reads them, so they carry the dialog's print choices into that call.
        /// </summary>
        private bool m_PartReturnPrintFlag = true;
        private bool m_PartReturnRetPrintFlag = true;

        #endregion
        #endregion



        /// <summary>
        /// 构造函数
        /// </summary>
        public OrderListViewModel() { }

        #region 事件
        public void Init(double datagridheight)
        {
            // Only the exact text "1" shows the ticket button; any other value, null included,
            // hides it.
            if (CommBusiness.cashRegisterParam.PrnTicketQrCode == "1")
            {
                GetTicketVisibility = Visibility.Visible;
            }
            else
            {
                GetTicketVisibility = Visibility.Collapsed;
            }
            // The cast binds before the division, so a grid 600.7 units tall gives 600 / 55 = 10
            // rows per page; a grid under 55 units gives a page size of 0.
            QueryOrderParameter.pagesize = (int)datagridheight / 55;
            QueryOrderList();
        }
        /// <summary>
        /// 历史订单查询
        /// </summary>
        private void QueryOrderList()
        {
            // Cleared first; if the query fails or returns no rows, SelectOrder keeps its old
            // value while OrderDetail stays null, so actions that test OrderDetail do nothing
            // until a new selection.
            OrderDetail = null;
            if (NetworkQueryFlag)
            {
                // The result's Data must be an ObservableCollection of t_sale_masterDto; any other
                // type makes the as-cast give null and the grid empties.
                BusinessResult ret = m_ApiOrderBusiness.GetOrderList(QueryOrderParameter);
                if (ret.Success)
                {
                    OrderList = ret.Data as ObservableCollection<t_sale_masterDto>;
                    if (OrderList != null && OrderList.Count > 0)
                    {
                        // Picking the first row runs the SelectOrder setter, which loads that
                        // order's detail and button flags.
                        SelectOrder = OrderList.FirstOrDefault();
                    }
                }
                else
                {
                    CMessageBox.Show(ret.Message, CMessageBoxIcon.Warning);
                    Log4NetService.NotesToFile(ret.Message);
                }
            }
            else
            {
                // The local store answers with the same parameter object, so paging and filters
                // work the same way in both modes.
                var list = m_SaleMasterBusiness.QuerySaleMasterList(QueryOrderParameter);
                OrderList = list.ToObservableCollection();
                if (OrderList != null && OrderList.Count > 0)
                {
                    SelectOrder = OrderList.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Each getter builds a new RelayCommand with no CanExecute test, so the buttons are always
        /// enabled and each action does its own checks.
        /// </summary>
        public ICommand QueryCommand { get { return new RelayCommand(QueryOrderList); } }
        public ICommand UpCommand { get { return new RelayCommand(UpQueryOrderList); } }
        public ICommand DownCommand { get { return new RelayCommand(DownQueryOrderList); } }
        public ICommand ReverseOrderCommand { get { return new RelayCommand(ReverseOrder); } }
        public ICommand OrderAllReturnCommand { get { return new RelayCommand(OrderAllReturn); } }
        public ICommand OrderPartReturnCommand { get { return new RelayCommand(OrderPartReturn); } }

        public ICommand ResetCommand { get { return new RelayCommand(Reset); } }

        public ICommand OrderLogCommand { get { return new RelayCommand(OrderLog); } }

        public ICommand ReprintOrderCommand { get { return new RelayCommand(ReprintOrder); } }

        public ICommand OrderReceiptCommand { get { return new RelayCommand(OrderReceiptPrint); } }

        public ICommand GetTicketCommand { get { return new RelayCommand(GetTicket); } }

        /// <summary>
        /// 向下翻页
        /// </summary>
        private void DownQueryOrderList()
        {
            // Stops at the last page: with currentpage 3 and pages 3, nothing changes and no query
            // runs.
            if (QueryOrderParameter.currentpage >= QueryOrderParameter.pages)
            {
                return;
            }
            QueryOrderParameter.currentpage++;
            QueryOrderList();
        }

        /// <summary>
        /// 向上翻页
        /// </summary>
        private void UpQueryOrderList()
        {
            // Stops at the first page; from page 2 it moves to 1 and re-queries.
            if (QueryOrderParameter.currentpage <= 1)
            {
                return;
            }
            QueryOrderParameter.currentpage--;
            QueryOrderList();
        }

        /// <summary>
        /// 获取订单详情
        /// </summary>
        /// <param name="saleid"></param>
        private void GetOrderDetailBySaleid(string saleid)
        {

            // The take code always comes from the local store, even when the detail itself comes
            // from the API.
            var takeCode = m_SaleMasterBusiness.GetTakeCodeBySaleID(saleid);
            if (NetworkQueryFlag)
            {
                // On failure the message is shown and OrderDetail is cleared, so the code after
                // this branch does not reuse the previous order's detail.
                var result = m_ApiOrderBusiness.GetOrderDetail(saleid);
                if (result.Success)
                {
                    var orderDetail = result.Data as OrderDetailDto;
                    OrderDetail = orderDetail;
                }
                else
                {
                    OrderDetail = null;
                    CMessageBox.Show(result.Message, CMessageBoxIcon.Warning);
                    Log4NetService.NotesToFile(result.Message);
                }

            }
            else
            {
                // The local branch rebuilds orderinfo from the selected list row, which is why the
                // setter stores m_SelectOrder before calling here.
                OrderDetail = m_SaleMasterBusiness.QueryMasterDetail(saleid);
                if (OrderDetail != null)
                {
                    OrderDetail.orderinfo = new OrderInfo()
                    {
                        tableno = SelectOrder.tableno,
                        tablename = SelectOrder.tablename,
                        tableid = SelectOrder.tableid,
                        personnum = SelectOrder.personnum,
                        billno = SelectOrder.billno,
                        servername = SelectOrder.servername,
                        remark = SelectOrder.remark
                    };
                }

            }

            // Rows are grouped by combid in order of each group's first row, then sorted inside a
            // group by combflag descending; for group A with flags 0 and 1, the row flagged 1
            // moves to the front.
            if (OrderDetail != null)
            {
                //菜品合并组内相同菜品相关数据
                OrderDetail.prolist = OrderDetail.prolist
                    .GroupBy(i => { return i.combid; })
                    .Select(g => g.OrderByDescending(i => i.combflag))
                    .SelectMany(sortedGroup => sortedGroup)
                    .ToObservableCollection();
                //构造桌台信息
                CurrentTable.code = OrderDetail.orderinfo.tableno;
                // CurrentTable and its tmp are filled from orderinfo so the reverse and print
                // paths can treat the settled order like an open table; createtime and billdate
                // come from the list row.
                CurrentTable.name = OrderDetail.orderinfo.tablename;
                CurrentTable.tableid = OrderDetail.orderinfo.tableid;
                CurrentTable.tmp.personnum = OrderDetail.orderinfo.personnum;
                CurrentTable.tmp.tablecode = OrderDetail.orderinfo.tableno;
                CurrentTable.tmp.tablename = OrderDetail.orderinfo.tablename;
                CurrentTable.tmp.tableid = OrderDetail.orderinfo.tableid;
                CurrentTable.tmp.billno = OrderDetail.orderinfo.billno;
                CurrentTable.tmp.servername = OrderDetail.orderinfo.servername;
                CurrentTable.tmp.remark = OrderDetail.orderinfo.remark;
                CurrentTable.tmp.createtime = SelectOrder.createtime;
                CurrentTable.tmp.billdate = SelectOrder.billdate;
            }
            // When no take code is found, CurrentTable.tmp keeps the take code of whichever order
            // set it last.
            if (!string.IsNullOrWhiteSpace(takeCode))
            {
                CurrentTable.tmp.takecode = takeCode;
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void Reset()
        {
            // Clears the bound collections in place without running a new query.
            OrderList?.Clear();
            if (OrderDetail != null)
            {
                OrderDetail.prolist?.Clear();
                OrderDetail.paylist?.Clear();
            }

            // A new parameter object resets the filters and paging, but the page size computed by
            // Init is kept.
            var size = QueryOrderParameter.pagesize;
            QueryOrderParameter = new QueryOrderParameter();
            QueryOrderParameter.pagesize = size;
        }

        /// <summary>
        /// 反结与挂起
        /// </summary>
        private void ReverseOrder()
        {

            // The permission check comes before every other test, so an unpermitted user sees only
            // the permission prompt.
            if (!UserAuthManageHelper.CheckMenuAuth("OrderListView", OwnerWindow))
            {
                return;
            }
            // Orders whose business date is earlier than the user's last handover are refused; the
            // null test lets a missing selection fall through to the plain return that follows.
            var handOverTime = m_IHandOverBusiness.GetLastJKDateTime(CommBusiness.GetLoginUserId());

            //交班后不能反结账
            if (SelectOrder != null && SelectOrder.billdate < handOverTime)
            {
                CMessageBox.Show(Constants.HandOverNoOperation, CMessageBoxIcon.Warning);
                return;
            }

            if (SelectOrder == null)
            {
                return;
            }
            // Only bills whose flag is Normal can be reversed; part- or fully-returned bills are
            // refused with a message.
            if (SelectOrder.billflag != (int)EnumBillFlag.Normal)
            {
                CMessageBox.Show(Constants.OrderRevocable, CMessageBoxIcon.Warning);
                return;
            }
            // These two fixed table ids are compared as exact strings and each is refused with its
            // own message.
            if (SelectOrder.tableid == "PHONE00000000000")
            {
                CMessageBox.Show(Constants.DropDownHint, CMessageBoxIcon.Warning);
                return;
            }
            if (SelectOrder.tableid == "PHONE00000000001")
            {
                CMessageBox.Show(Constants.CollectHint, CMessageBoxIcon.Warning);
                return;
            }
            // Orders without a table can't be reopened on one, so they are refused here.
            if (string.IsNullOrWhiteSpace(SelectOrder.tableid))
            {
                CMessageBox.Show(Constants.VipNoReserve, CMessageBoxIcon.Warning);
                return;
            }
            // Records saved by SaveReturnSalesInfo carry the Goback opertype, so part-return
            // records are refused here without a message.
            if (SelectOrder.opertype == (int)EnumBillOperType.Goback)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(SelectOrder.tableid) || OrderDetail == null)
            {
                return;
            }

            // An order with any row whose douyinflag is 1 asks first; the platform word starts as
            // the first default and changes when the paylist holds PAY_MeiTuanTuanGou, which is
            // checked before PAY_KuaiShou.
            if (OrderDetail.prolist.Any(c => c.douyinflag == 1))
            {
                string platformName = "微信";
                if (OrderDetail.paylist.Any(c => c.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_MeiTuanTuanGou))
                {
                    platformName = "美团";
                }
                else if (OrderDetail.paylist.Any(c => c.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_KuaiShou))
                {
                    platformName = "快手";
                }


                if (CMessageBox.Show("该订单在抖音已" + platformName + "核销，本地同步反结账将即时上传订单数据至抖音，是否继续？", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return;
                }
            }

            // A second confirmation: anything but Yes stops before any change is made.
            if (CMessageBox.Show("如需修改订单并重新结账，请先反结账【继续】，进入反结账后订单自动挂起，自动跳转桌台页面，如只需修改账号反结账，则【取消】", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }

            //线上支付的反结操作弹框提示
            if (OrderDetail.paylist.Any(f => f.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_ALIPAY || f.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_WECHAT))
            {
                // The warning is reached only when an Alipay or WeChat line exists, but it names
                // the first line that is Alipay, WeChat or UnionPay.
                var wechatPay = OrderDetail.paylist.FirstOrDefault(c => c.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_ALIPAY || c.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_WECHAT || c.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_UNIONPAY);
                if (wechatPay != null)
                {
                    OnlinePayRefundWarning onlinePayRefundWarning = new OnlinePayRefundWarning(wechatPay.payname);
                    // Only an explicit false result stops here; a null dialog result lets the
                    // reverse continue.
                    if (onlinePayRefundWarning.ShowDialog() == false)
                    {
                        return;
                    }
                }
            }

            // Logged before the table is touched, so the log shows an attempt even if a later step
            // fails.
            Log4NetService.NotesToFile("执行反结与挂起前保存订单:" + SelectOrder.tablename + ",单号:" + SelectOrder.saleid);
            //反结账
            var businessResult = GetTableClearInfo();
            // The table is reopened before any money moves, and the success message is shown at
            // this point, before the refund runs.
            if (businessResult.Success)
            {
                CMessageBox.Show(Constants.OrderReverseSuccess, CMessageBoxIcon.Warning);
                // The refund runs with opertype 2; if it fails, the table just opened is cleared
                // using the tableMasterTmpDto that GetTableClearInfo returned in Data.
                if (!GetReturnMoneyInfo(2))
                {
                    CMessageBox.Show("反结账失败", CMessageBoxIcon.Warning);
                    var tableInfoLast = businessResult.Data as tableMasterTmpDto;
                    BusinessResult retClear = m_HostTableMasterTmpBusiness.TableClear(tableInfoLast, true);
                    Log4NetService.NotesToFile("执行清台" + retClear.Message + " 桌台释放：" + retClear.Success.ToString());
                    return;
                }
                // After a good refund the server is told about the reverse, the original is marked
                // with opertype 2, the list reloads and a new bill number is made, because the
                // opertype 2 path of SaveReturnOrderInfo doesn't make one.
                m_ApiOrderBusiness.GetPCReveCheckout(SelectOrder.saleid);
                m_SaleMasterBusiness.UpdateMasterOpertype(SelectOrder.saleid, 2);
                QueryOrderList();
                CommBusiness.GenBillNo();
            }
            else
            {
                CMessageBox.Show(businessResult.Message, CMessageBoxIcon.Warning);
            }


        }

        /// <summary>
        /// 整单退款
        /// </summary>
        private void OrderAllReturn()
        {
            // A null detail means nothing was loaded, for example after a failed query, so the
            // action does nothing.
            if (OrderDetail == null)
            {
                return;
            }
            if (SelectOrder.opertype == (int)EnumBillOperType.Goback)
            {
                return;
            }
            // Takeout and Present bills are refused for a full return.
            if (SelectOrder.billtype == (int)ComBusinessLayer.BaseBusiness.EnumBillType.Takeout || SelectOrder.billtype == (int)ComBusinessLayer.BaseBusiness.EnumBillType.Present)
            {
                CMessageBox.Show(Constants.AllReturnNotForthPrintBill, CMessageBoxIcon.Warning);
                return;
            }

            // Same prompt as in ReverseOrder; here the permission check comes after it, so the
            // prompt shows even to users who are then refused.
            if (OrderDetail.prolist.Any(c => c.douyinflag == 1))
            {
                string platformName = "微信";
                if (OrderDetail.paylist.Any(c => c.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_MeiTuanTuanGou))
                {
                    platformName = "美团";
                }
                else if (OrderDetail.paylist.Any(c => c.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_KuaiShou))
                {
                    platformName = "快手";
                }
                if (CMessageBox.Show("该订单在抖音已" + platformName + "核销，本地退款将同步退款表，是否继续？", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return;
                }
            }

            if (!UserAuthManageHelper.CheckMenuAuth("OrderAllReturnView", OwnerWindow))
            {
                return;
            }

            Log4NetService.NotesToFile("整单退款");

            // A bill that is no longer Normal can't be fully returned once any row has subqty
            // above zero.
            if (SelectOrder.billflag != (int)EnumBillFlag.Normal)
            {
                //退货
                if (OrderDetail.prolist.Any(f => f.subqty > 0))
                {
                    CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.PartRefundDoNotBillRefund, CMessageBoxIcon.Warning);
                    return;
                }
            }

            // Unlike OrderPartReturn, the dialog receives OrderDetail.paylist itself rather than a
            // clone.
            OrderAllReturnView OrderAllReturnView = new OrderAllReturnView(OrderDetail.paylist);
            bool? ret = OrderAllReturnView.ShowDialog(OwnerWindow);
            if (ret == true)
            {
                // The remark is stored on the view model because SaveReturnOrderInfo copies it
                // into the saved record and its rows.
                AllReturnOrderRemark = (OrderAllReturnView.DataContext as OrderAllReturnViewModel).Remark;

                // Opertype 3 makes SaveReturnOrderInfo generate a new bill number, show the
                // success message and upload an ALLRevoke log entry.
                var businessResult = GetReturnMoneyInfo(3);
                if (businessResult)
                {
                    m_SaleMasterBusiness.UpdateMasterBillflag(SelectOrder.saleid, (int)EnumBillFlag.AllReturn);
                }

                // Both print steps depend only on the dialog's choices, not on the refund result;
                // the ticket prints on a worker thread from a copy taken before the list reloads.
                if ((OrderAllReturnView.DataContext as OrderAllReturnViewModel).PrintFlag)
                {
                    try
                    {
                        var pars = new object[] { CurrentTable.tmp.DeepClone(), OrderDetail.prolist?.ToList(), OrderDetail.paylist?.ToList() };
                        Task.Run(() => PrintAllTicketInfoRetPrefix(pars));
                    }
                    catch { }
                }

                //整单退款补打退菜厨打
                if ((OrderAllReturnView.DataContext as OrderAllReturnViewModel).RetPrintFlag)
                {
                    try
                    {
                        if (OrderDetail.prolist != null)
                        {
                            // Every product row is marked printflag 1 and labelflag 1, and a blank
                            // saleid becomes an empty string.
                            foreach (t_sale_detail_tmpDto item in OrderDetail.prolist)
                            {
                                item.printflag = 1;
                                item.labelflag = 1;
                                if (string.IsNullOrWhiteSpace(item.saleid))
                                {
                                    item.saleid = "";
                                }
                            }
                        }
                        //构造打印信息
                        if ((OrderAllReturnView.DataContext as OrderAllReturnViewModel).RetPrintFlag)
                        {
                            // The table header and each row are marked as a reprint before the
                            // rows go to the printers.
                            CurrentTable.tmp.prnretflag = (int)PrintFlagLabel.RePrt;
                            OrderDetail.prolist?.ToList().ForEach(i => i.prnretflag = 1);
                        }
                        else
                        {
                            CurrentTable.tmp.prnretflag = (int)PrintFlagLabel.First;
                            OrderDetail.prolist?.ToList().ForEach(i => i.prnretflag = 0);
                        }

                        // The cloud print task is sent only when the system is online and the
                        // table has a tmp.
                        if (CommBusiness.systemParam.IsOnline && CurrentTable.tmp != null)
                        {
                            //退菜只打厨打
                            m_ApiPrintBusiness.SendCloudPrintTask(CurrentTable.tmp, OrderDetail.prolist?.ToList(), false);
                        }

                        // Only rows with negative qty that aren't hung (hangflag other than 1) go
                        // into the print log.
                        CurrentTable.tmp.lastbilltype = (int)EnumBillType.Normal;
                        m_PrintService.SavePrintLog(CurrentTable, OrderDetail.prolist?.ToList().Where(c => c.qty < 0 && c.hangflag != 1).ToList(), true);

                    }
                    catch { }
                }
                // The list reloads after the print steps, because it reselects the first row.
                if (businessResult)
                {
                    QueryOrderList();
                }
            }
        }

        /// <summary>
        /// 部分退款
        /// </summary>
        private void OrderPartReturn()
        {
            // Shares the first checks of OrderAllReturn; a null detail or a Goback record stops at
            // once.
            if (OrderDetail == null)
            {
                return;
            }
            if (SelectOrder.opertype == (int)EnumBillOperType.Goback)
            {
                return;
            }
            // Takeout and Present bills are refused for a part return, with their own message.
            if (SelectOrder.billtype == (int)ComBusinessLayer.BaseBusiness.EnumBillType.Takeout || SelectOrder.billtype == (int)ComBusinessLayer.BaseBusiness.EnumBillType.Present)
            {
                CMessageBox.Show(Constants.NoSalesRetailAmount, CMessageBoxIcon.Warning);
                return;
            }
            // Any order with a douyinflag row is always refused for part return, and the message
            // depends on the payment: PAY_MeiTuanTuanGou first, then PAY_KuaiShou, otherwise the
            // general one.
            if (OrderDetail.prolist.Any(c => c.douyinflag == 1))
            {
                if (OrderDetail.paylist.Any(c => c.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_MeiTuanTuanGou))
                {
                    CMessageBox.Show("抖音团购不允许部分退款,请选择整单退款!", CMessageBoxIcon.Warning);
                    return;
                }

                if (OrderDetail.paylist.Any(c => c.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_KuaiShou))
                {
                    CMessageBox.Show("快手团购不允许部分退款,请选择整单退款!", CMessageBoxIcon.Warning);
                    return;
                }


                CMessageBox.Show("该订单在抖音已微信核销，微信部分退款接口暂未开放，抖音无法联动退款，请选择整单退款!", CMessageBoxIcon.Warning);
                return;
            }

            if (!UserAuthManageHelper.CheckMenuAuth("OrderPartReturnView", OwnerWindow))
            {
                return;
            }

            Log4NetService.NotesToFile("部分退款");

            // The dialog edits a deep clone, so return amounts typed there don't touch
            // OrderDetail.paylist.
            ObservableCollection<t_sale_paywayDto> PaylistClone = OrderDetail.paylist.DeepClone();
            // The current bill number is taken before the dialog and serves as both the refund's
            // bill number and the saved return record's billno.
            var wantReturnSaleID = CommBusiness.GetCurrentBillNo();
            OrderPartReturnView OrderPartReturnView = new OrderPartReturnView(OrderDetail.prolist, PaylistClone);
            bool? ret = OrderPartReturnView.ShowDialog(OwnerWindow);
            if (ret == true)
            {
                var partReturnViewModel = OrderPartReturnView.DataContext as OrderPartReturnViewModel;
                // Pay lines go to the refund when they are PAY_REMOVE or have a return amount
                // above zero.
                List<t_sale_paywayDto> returnPaylist = partReturnViewModel.Paylist.Where(c => c.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_REMOVE || c.returnrramt > 0).ToList();
                // Only rows with a non-zero lssubqty are returned.
                List<t_sale_detail_tmpDto> returnDetails = partReturnViewModel.SaledetailList.Where(c => c.lssubqty != 0).ToList();
                foreach (var item in returnDetails)
                {
                    // Worked example with subqty 0, Displaysubqty "2", qty 5, lssubqty 2,
                    // sellprice 10 and rrprice 8: subqty 2, rbqty 3, qty 2, sellamt 20, rramt 16.
                    // int.Parse throws if Displaysubqty isn't integer text.
                    item.subqty += int.Parse(item.Displaysubqty);
                    item.rbqty = (item.qty - item.subqty);
                    item.qty = item.lssubqty;
                    item.sellamt = item.sellprice * item.lssubqty;
                    item.rramt = item.rrprice * item.lssubqty;
                    // The matching original row, found by onlyid, takes the returned quantity into
                    // its own subqty; that subqty is saved and later decides the bill flag.
                    var saledetailDto = OrderDetail.prolist.FirstOrDefault(i => i.onlyid == item.onlyid);
                    if (saledetailDto != null)
                    {
                        saledetailDto.subqty += item.lssubqty;
                    }
                }

                // Copied into fields because SaveReturnSalesInfo reads them there.
                m_PartReturnPrintFlag = partReturnViewModel.PrintFlag;
                m_PartReturnRetPrintFlag = partReturnViewModel.PartRetPrintFlag;

                //原单退款
                var retResult = m_ApiReturnBusiness.ReturnMoney(returnPaylist, wantReturnSaleID, true, SelectOrder.billno);

                // ReturnMoney returns an object array: entry 0 is the success bool and entry 1 the
                // message. Here its third argument is true; GetReturnMoneyInfo passes false.
                if ((bool)retResult[0])
                {
                    // The original bill is updated only if the return record is both saved and
                    // uploaded.
                    var retSalesInfoResult = SaveReturnSalesInfo(returnDetails, returnPaylist, partReturnViewModel.Remark, wantReturnSaleID);
                    if (retSalesInfoResult)
                    {
                        // The original bill becomes AllReturn when qty - subqty summed over its
                        // positive-qty rows is zero, otherwise PartReturn.
                        m_SaleMasterBusiness.UpdateSalePaway(returnPaylist);
                        if (OrderDetail.prolist.Where(c => c.qty > 0).Sum(c => c.qty - c.subqty) == 0)
                        {
                            m_SaleMasterBusiness.UpdateMasterBillflag(SelectOrder.saleid, (int)EnumBillFlag.AllReturn);
                        }
                        else
                        {
                            m_SaleMasterBusiness.UpdateMasterBillflag(SelectOrder.saleid, (int)EnumBillFlag.PartReturn);
                        }
                        // Saves the subqty values changed above, then reloads the list, which also
                        // reselects the first row.
                        m_SaleMasterBusiness.UpdateSaleMasterDetailSubqty(OrderDetail.prolist.ToList());
                        QueryOrderList();
                    }
                }
                else
                {
                    CMessageBox.Show(retResult[1].ToString(), CMessageBoxIcon.Warning);
                    Log4NetService.NotesToFile(("退款失败：" + retResult[1].ToString()));
                }
            }
        }

        /// <summary>
        /// 退账
        /// </summary>
        /// <param name="opertype"></param>
        /// <returns></returns>
        private bool GetReturnMoneyInfo(int opertype)
        {
            // One current bill number serves both the refund request and the saved return record.
            string BillNO = CommBusiness.GetCurrentBillNo();
            //原单退款
            var retResult = m_ApiReturnBusiness.ReturnMoney(OrderDetail.paylist.ToList(), BillNO, false, SelectOrder.billno);

            if ((bool)retResult[0])
            {
                // The refund has already gone through when the save runs, so a false result here
                // means money moved without a saved record.
                return SaveReturnOrderInfo(opertype, BillNO);
            }
            else
            {
                CMessageBox.Show(retResult[1].ToString(), CMessageBoxIcon.Warning);
                Log4NetService.NotesToFile("整单退款错误：" + retResult[1].ToString());
                return false;
            }
        }

        /// <summary>
        /// 退账保存
        /// </summary>
        /// <param name="opertype"></param>
        /// <returns></returns>
        private bool SaveReturnOrderInfo(int opertype, string BillNO)
        {
            // The return record is a deep clone of the selected order, so changes here leave
            // SelectOrder untouched.
            t_sale_masterDto saveMaster = SelectOrder.DeepClone();
            // returnbillno links the record to the original bill, which then gets the new bill
            // number and a fresh saleid.
            saveMaster.returnbillno = saveMaster.billno;
            saveMaster.billno = BillNO;
            saveMaster.billtype = (int)EnumBillType.Normal;
            saveMaster.saleid = CommBusiness.GetVarcharPrimaryID();
            // Each amount changes sign, for example amt 120 becomes -120.
            saveMaster.amt = -saveMaster.amt;
            saveMaster.changeamt = -saveMaster.changeamt;
            saveMaster.dscamt = -saveMaster.dscamt;
            saveMaster.payment = -saveMaster.payment;
            saveMaster.addamt = -saveMaster.addamt;
            saveMaster.retailamt = -saveMaster.retailamt;
            saveMaster.roundamt = -saveMaster.roundamt;
            saveMaster.remark = AllReturnOrderRemark;
            saveMaster.operremark = AllReturnOrderRemark;
            saveMaster.createtime = DateTime.Now;
            saveMaster.upflag = 0;
            saveMaster.sid = CommBusiness.SID;
            saveMaster.spid = CommBusiness.SPID;
            saveMaster.cashname = CommBusiness.systemParam.SysUserModel.name;
            saveMaster.cashid = CommBusiness.systemParam.SysUserModel.userid.ToString();
            saveMaster.servername = CommBusiness.systemParam.SysUserModel.name;
            saveMaster.serverid = CommBusiness.systemParam.SysUserModel.userid.ToString();
            saveMaster.opertype = opertype;
            saveMaster.serviceamt = -saveMaster.serviceamt;
            saveMaster.lowamt = -saveMaster.lowamt;
            // Assigned after amt is negated, so operamt holds the negative total, -120 in that
            // example.
            saveMaster.operamt = saveMaster.amt;
            saveMaster.billflag = (int)EnumBillFlag.AllReturn;
            saveMaster.operid = CommBusiness.systemParam.SysUserModel.userid;
            saveMaster.opername = CommBusiness.systemParam.SysUserModel.name;
            saveMaster.tableno = SelectOrder.tableno;
            saveMaster.takecode = SelectOrder.takecode;
            // Both the business date and the creation time are the present, not the original
            // order's.
            saveMaster.billdate = CommBusiness.GetDateTimeNow();

            //支付
            ObservableCollection<t_sale_paywayDto> payways = new ObservableCollection<t_sale_paywayDto>();
            ObservableCollection<t_sale_detail_tmpDto> detailTmps = new ObservableCollection<t_sale_detail_tmpDto>();

            // Each pay line is cloned, its amounts negated, marked with paystatus Back and
            // attached to the new saleid.
            foreach (t_sale_paywayDto item in OrderDetail.paylist)
            {
                t_sale_paywayDto saveway = item.DeepClone();
                saveway.changeamt = -item.changeamt;

                saveway.payamt = -item.payamt;
                saveway.rramt = -item.rramt;
                saveway.saleid = saveMaster.saleid;
                saveway.paystatus = (int)EnumPayStatus.Back;
                saveway.machno = CommBusiness.MachNo;
                saveway.clienttype = ((int)EnumPOSType.PC).ToString();

                // For PAY_JKONECARD the current card balance is fetched; only a successful lookup
                // with data sets vipnowmoney, on both the saved line and the original paylist row.
                if (saveway.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_JKONECARD)
                {

                    //一卡通退多少金额，vip余额就要加上多少金额就可以了，因为一卡通余额储存一卡通通道的余额
                    //因为退款的操作，所以，无论怎么样都要退款，因为我们不管一卡通里的余额，即使退款失败了，之后退方会再次传输过来一卡通的余额给予我们，所以我们没有必要在判断退款状态
                    ApiElleNiaMemberBusiness apiElleNia = new ApiElleNiaMemberBusiness();
                    BusinessResult ret = apiElleNia.GetOneCardMemberInfo(saveway.vipid);
                    if (ret.Success && ret.Data != null)
                    {
                        t_vip_infoDto vipInfo = (t_vip_infoDto)ret.Data;
                        if (vipInfo != null)
                        {
                            saveway.vipnowmoney = vipInfo.nowmoney;
                            item.vipnowmoney = vipInfo.nowmoney;
                        }
                    }
                }
                else if (saveway.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_VIP)
                {
                    // For PAY_VIP the member's current balance goes on both the saved line and the
                    // original row.
                    t_vip_infoDto vipInfo = m_IApiMemberBusiness.GetMemberInfo(item.vipid);
                    saveway.vipnowmoney = vipInfo.nowmoney;
                    item.vipnowmoney = vipInfo.nowmoney;
                }
                payways.Add(saveway);
            }

            saveMaster.pays = payways;
            // Each product row is cloned with negated qty and amounts while rrprice keeps its
            // sign; retonlyid points to the original row and the clone gets a new onlyid.
            foreach (t_sale_detail_tmpDto item in OrderDetail.prolist)
            {
                t_sale_detail_tmpDto saveDetail = item.DeepClone();
                saveDetail.saleid = saveMaster.saleid;
                saveDetail.sellprice = item.sellprice;
                saveDetail.rrprice = item.rrprice;
                saveDetail.rramt = -item.rramt;
                saveDetail.cookaddamt = -item.cookaddamt;
                saveDetail.qty = -item.qty;
                saveDetail.roundamt = -item.roundamt;
                saveDetail.spid = CommBusiness.SPID;
                saveDetail.billno = saveMaster.billno;
                saveDetail.presentflag = (int)EnumProPresent.Present;
                saveDetail.opertype = 2;
                saveDetail.operid = CommBusiness.systemParam.SysUserModel.userid;
                saveDetail.opername = CommBusiness.systemParam.SysUserModel.name;
                saveDetail.salesid = CommBusiness.systemParam.SysUserModel.userid;
                saveDetail.salesname = CommBusiness.systemParam.SysUserModel.name;
                // operamt keeps the original positive rramt while rramt itself is negated.
                saveDetail.operamt = item.rramt;
                saveDetail.remark = AllReturnOrderRemark;
                saveDetail.operremark = AllReturnOrderRemark;
                saveDetail.retonlyid = item.onlyid;
                saveDetail.onlyid = CommBusiness.GetPrimaryID();
                saveDetail.addpoint = 0m;
                detailTmps.Add(saveDetail);
            }
            // Converted to the master tmp type that SavePayInfo takes; tablecode comes from
            // tableno only when tableno is set.
            t_sale_master_tmpDto MasterTmp = DtoMapper.Convert<t_sale_masterDto, t_sale_master_tmpDto>(saveMaster);
            if (!string.IsNullOrEmpty(saveMaster.tableno))
            {
                MasterTmp.tablecode = saveMaster.tableno;
            }
            // After a good save the record is uploaded; needWaitSave holds the upload result and
            // decides the return value.
            if (m_PayBusiness.SavePayInfo(MasterTmp, detailTmps, payways))
            {
                bool needWaitSave = UpSaleOrderBusiness.ReverseOrderUpLoadSaleInfo(false);
                // Only opertype 3 makes a new bill number, shows the message and uploads the
                // ALLRevoke log; ReverseOrder makes its own bill number afterwards.
                if (opertype == 3)
                {
                    CommBusiness.GenBillNo();
                    //退整单 会清桌 所以生成新单号
                    CMessageBox.ShowOK("退账成功");

                    //保存LOG
                    var _orderlog = m_OrderLogBusiness.NewReturnOrderLog(EnumOrderLogType.AllReturnOrder, MasterTmp, detailTmps.ToList(), saveMaster.pays);
                    UpSaleOrderBusiness.UpOrderLog(new List<t_order_logDto>() { _orderlog });
                }

                //含订金的支付方式退回订金
                if (payways.Any(f => !string.IsNullOrWhiteSpace(f.depositonlyid)))
                {
                    // Deposits are returned after any good save, whatever the upload result.
                    ApiDeposit(MasterTmp, payways);
                }

                // True only when the save and the upload both succeeded.
                if (needWaitSave)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 退账API充值
        /// </summary>
        private void ApiDeposit(t_sale_master_tmpDto tmp, ObservableCollection<t_sale_paywayDto> paylist)
        {
            // Only pay lines with a depositonlyid are sent to ReturnDepositBySalePayway, one call
            // per line.
            ApiDepositBusiness apiDepositBusiness = new ApiDepositBusiness();
            foreach (var pay in paylist)
            {
                if (!string.IsNullOrWhiteSpace(pay.depositonlyid))
                {
                    apiDepositBusiness.ReturnDepositBySalePayway(tmp, pay);
                }
            }
        }


        /// <summary>
        /// 保存退款部分的相关信息
        /// </summary>
        /// <returns></returns>
        private bool SaveReturnSalesInfo(List<t_sale_detail_tmpDto> returnList, List<t_sale_paywayDto> returnPaylist, string remark, string wantReturnSaleID)
        {
            // With returned rows summing to sellamt 20 and rramt 16, the record gets retailamt
            // -20, amt -16 and dscamt -4.
            decimal sellamt = returnList.Sum(c => c.sellamt);
            decimal rramt = returnList.Sum(c => c.rramt);
            string BillNO = wantReturnSaleID;

            // payment is minus the sum of returnrramt over the non-PAY_REMOVE lines: lines of 10
            // and 6 give -16. The Goback opertype makes the reverse and refund actions refuse this
            // record later.
            t_sale_master_tmpDto saveMaster = new t_sale_master_tmpDto()
            {
                retailamt = -sellamt,
                amt = -rramt,
                dscamt = -(sellamt - rramt),
                billdate = CommBusiness.GetDateTimeNow(),
                billno = BillNO,
                saleid = CommBusiness.GetVarcharPrimaryID(),
                billtype = (int)EnumBillType.Normal,
                cashid = CommBusiness.systemParam.SysUserModel.userid,
                cashname = CommBusiness.systemParam.SysUserModel.name,
                serverid = CommBusiness.systemParam.SysUserModel.userid,
                servername = CommBusiness.systemParam.SysUserModel.name,
                createid = CommBusiness.systemParam.SysUserModel.userid,
                createtime = DateTime.Now,
                createname = CommBusiness.systemParam.SysUserModel.name,
                machno = CommBusiness.MachNo,
                opertype = (int)EnumBillOperType.Goback,
                payment = -returnPaylist.Where(c => c.payid != ComBusinessLayer.BaseBusiness.Constants.PAY_REMOVE).Sum(c => c.returnrramt),
                returnbillno = SelectOrder.billno,
                remark = remark,
                operremark = remark,
                sid = CommBusiness.SID,
                spid = CommBusiness.SPID,
                tableid = SelectOrder.tableid,
                takecode = SelectOrder.takecode,
                vipid = SelectOrder.vipid,
                vipmobile = SelectOrder.vipmobile,
                vipname = SelectOrder.vipname,
                vipno = SelectOrder.vipno,
                billflag = (int)EnumBillFlag.PartReturn,
                operid = CommBusiness.systemParam.SysUserModel.userid,
                opername = CommBusiness.systemParam.SysUserModel.name,
                tablecode = SelectOrder.tableno,
                tablename = SelectOrder.tablename
            };
            ObservableCollection<t_sale_paywayDto> newpayways = new ObservableCollection<t_sale_paywayDto>();
            ObservableCollection<t_sale_detail_tmpDto> returnDetails = new ObservableCollection<t_sale_detail_tmpDto>();
            // Each returned pay line is cloned with negated return amount and rate and tied to the
            // new record's saleid.
            foreach (t_sale_paywayDto item in returnPaylist)
            {
                t_sale_paywayDto payWayDto = item.DeepClone();
                payWayDto.payamt = -item.returnrramt;
                payWayDto.rate = -item.rate;
                payWayDto.rramt = -item.returnrramt;
                payWayDto.saleid = saveMaster.saleid;
                payWayDto.machno = CommBusiness.MachNo;
                payWayDto.clienttype = ((int)EnumPOSType.PC).ToString();

                // Same balance lookup as in SaveReturnOrderInfo, but here only the saved line gets
                // the card balance.
                if (payWayDto.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_JKONECARD)
                {
                    //一卡通退多少金额，vip余额就要加上多少金额就可以了，因为一卡通余额储存一卡通通道的余额
                    //因为退款的操作，所以，无论怎么样都要退款，因为我们不管一卡通里的余额，即使退款失败了，之后退方会再次传输过来一卡通的余额给予我们，所以我们没有必要在判断退款状态
                    ApiElleNiaMemberBusiness apiElleNia = new ApiElleNiaMemberBusiness();
                    BusinessResult ret1 = apiElleNia.GetOneCardMemberInfo(payWayDto.vipid);
                    if (ret1.Success && ret1.Data != null)
                    {
                        t_vip_infoDto vipInfo = (t_vip_infoDto)ret1.Data;
                        if (vipInfo != null)
                        {
                            payWayDto.vipnowmoney = vipInfo.nowmoney;
                        }
                    }
                }
                else if (payWayDto.payid == ComBusinessLayer.BaseBusiness.Constants.PAY_VIP)
                {
                    // For PAY_VIP the balance goes on both the saved line and the dialog's pay
                    // line.
                    t_vip_infoDto vipInfo = m_IApiMemberBusiness.GetMemberInfo(item.vipid);
                    payWayDto.vipnowmoney = vipInfo.nowmoney;
                    item.vipnowmoney = vipInfo.nowmoney;
                }


                newpayways.Add(payWayDto);
            }
            // Each returned row is cloned with negated qty, rrprice and amounts; retonlyid keeps
            // the link to the source row.
            foreach (t_sale_detail_tmpDto item in returnList)
            {
                t_sale_detail_tmpDto item1 = item.DeepClone();
                item1.saleid = saveMaster.saleid;
                item1.sellprice = item.sellprice;
                item1.rrprice = -item.rrprice;
                item1.rramt = -item.rramt;
                item1.cookaddamt = -item.cookaddamt;
                item1.qty = -item.qty;
                item1.roundamt = -item.roundamt;
                item1.spid = CommBusiness.SPID;
                item1.billno = saveMaster.billno;
                item1.presentflag = (int)EnumProPresent.Present;
                item1.opertype = 2;
                item1.operid = CommBusiness.systemParam.SysUserModel.userid;
                item1.opername = CommBusiness.systemParam.SysUserModel.name;
                item1.salesid = CommBusiness.systemParam.SysUserModel.userid;
                item1.salesname = CommBusiness.systemParam.SysUserModel.name;
                item1.operremark = remark;
                item1.operamt = item.rramt;
                item1.remark = remark;
                item1.operremark = remark;
                // retonlyid points to the row the dialog returned, and the clone gets a fresh
                // onlyid.
                item1.retonlyid = item.onlyid;
                item1.onlyid = CommBusiness.GetPrimaryID();
                item1.addpoint = 0m;
                returnDetails.Add(item1);
            }

            // Save comes first, then the upload; later steps run only when both succeed.
            if (m_PayBusiness.SavePayInfo(saveMaster, returnDetails, newpayways))
            {
                if (UpSaleOrderBusiness.ReverseOrderUpLoadSaleInfo(false))
                {
                    // The current bill number was used as this record's billno, so a new one is
                    // made for the next bill.
                    CommBusiness.GenBillNo();
                    CMessageBox.ShowOK("退账成功");

                    // The refund ticket prints on a worker thread from the saved record, its rows
                    // and its pay lines.
                    if (m_PartReturnPrintFlag)
                    {
                        Task.Run(() =>
                        {
                            try
                            {
                                var pars = new object[] { saveMaster, returnDetails?.ToList(), newpayways?.ToList() };
                                BusinessResult printResult = m_PrnModelBusiness.PrintAllTicketInfo(null, (int)EnumTicketType.Checkout, null, null, pars);
                                if (!printResult.Success)
                                {
                                    Log4NetService.NotesToFile("打印退款小票不成功" + printResult.Message);
                                }
                            }
                            catch { }
                        });
                    }
                    // The returned rows are marked for a kitchen reprint and sent to the cloud
                    // printer when online.
                    if (m_PartReturnRetPrintFlag)
                    {
                        try
                        {
                            if (OrderDetail.prolist != null)
                            {
                                foreach (t_sale_detail_tmpDto item in returnDetails)
                                {
                                    item.printflag = 1;
                                    item.labelflag = 1;
                                    if (string.IsNullOrWhiteSpace(item.saleid))
                                    {
                                        item.saleid = "";
                                    }
                                }
                            }
                            saveMaster.prnretflag = (int)PrintFlagLabel.RePrt;
                            returnDetails?.ToList().ForEach(i => i.prnretflag = 1);
                            // CurrentTable.tmp now points at a copy of the return record, so later
                            // selections do not write into the record the ticket task prints.
                            CurrentTable.tmp = saveMaster.DeepClone();
                            if (CommBusiness.systemParam.IsOnline && CurrentTable.tmp != null)
                            {
                                //退菜只打厨打
                                m_ApiPrintBusiness.SendCloudPrintTask(CurrentTable.tmp, returnDetails?.ToList(), false);
                            }

                            CurrentTable.tmp.lastbilltype = (int)EnumBillType.Normal;
                            // Only negative-qty rows that aren't hung go into the print log.
                            m_PrintService.SavePrintLog(CurrentTable, returnDetails?.ToList().Where(c => c.qty < 0 && c.hangflag != 1).ToList(), true);
                        }
                        catch { }
                    }

                    //保存LOG
                    var _orderlog = m_OrderLogBusiness.NewReturnOrderLog(EnumOrderLogType.PartialReturnOrder, saveMaster, returnDetails.ToList(), newpayways);
                    // The PartRevoke log entry is uploaded before the method reports success.
                    UpSaleOrderBusiness.UpOrderLog(new List<t_order_logDto>() { _orderlog });
                    return true;
                }
                // The record is already saved locally at this point, but the caller then leaves
                // the original bill's flags and pay lines unchanged.
                CMessageBox.Show("退款订单上传失败", CMessageBoxIcon.Warning);
                return false;
            }
            else
            {
                CMessageBox.Show("退款失败", CMessageBoxIcon.Warning);
            }
            return false;
        }

        /// <summary>
        /// 重打账单
        /// </summary>
        private void ReprintOrder()
        {
            // Shares the OrderReceiptPrint permission with the ticket reprint.
            if (!UserAuthManageHelper.CheckMenuAuth("OrderReceiptPrint", OwnerWindow))
            {
                return;
            }
            if (SelectOrder == null)
            {
                CMessageBox.Show(Constants.NoRepeatableBilling, CMessageBoxIcon.Warning);
                return;
            }

            // Printing runs on a worker thread so the screen stays responsive.
            Task.Run(() => PrintOrderReceipt());
        }

        /// <summary>
        /// 订单日志
        /// </summary>
        private void OrderLog()
        {
            // A missing selection returns quietly before the permission check.
            if (SelectOrder == null)
            {
                return;
            }
            if (!UserAuthManageHelper.CheckMenuAuth("OrderLogView", OwnerWindow))
            {
                return;
            }

            // The log window is opened with the order's saleid and shown modally.
            var OrderLogView = new OrderLogView(SelectOrder.saleid);

            OrderLogView.ShowDialog();
        }

        /// <summary>
        /// 显示对应操作按钮
        /// </summary>
        /// <param name="billflag"></param>
        private void SetVisibilityByBillflag(int billflag)
        {
            // Every flag is collapsed first, so any billflag not handled below shows none of these
            // buttons.
            KFPVisibility = Visibility.Collapsed;
            DDRZVisibility = Visibility.Collapsed;
            ZDTKVisibility = Visibility.Collapsed;
            BFTKVisibility = Visibility.Collapsed;
            CDXPVisibility = Visibility.Collapsed;
            FJZVisibility = Visibility.Collapsed;

            // A fully returned bill keeps only KFP and DDRZ.
            if (billflag == (int)EnumBillFlag.AllReturn)
            {
                KFPVisibility = Visibility.Visible;
                DDRZVisibility = Visibility.Visible;
            }
            else if (billflag == (int)EnumBillFlag.PartReturn)
            {
                KFPVisibility = Visibility.Visible;
                DDRZVisibility = Visibility.Visible;
                CDXPVisibility = Visibility.Visible;
                // BFTK shows while any positive-qty row still has qty - subqty non-zero, unless
                // the record is Goback: qty 3 with subqty 1 leaves 2, so it shows.
                if (OrderDetail != null && OrderDetail.prolist.Where(c => c.qty > 0).Sum(c => c.qty - c.subqty) != 0 && SelectOrder.opertype != (int)EnumBillOperType.Goback)
                {
                    BFTKVisibility = Visibility.Visible;
                }
            }
            else if (billflag == (int)EnumBillFlag.Normal)
            {
                KFPVisibility = Visibility.Visible;
                DDRZVisibility = Visibility.Visible;
                ZDTKVisibility = Visibility.Visible;
                BFTKVisibility = Visibility.Visible;
                CDXPVisibility = Visibility.Visible;
                // FJZ depends on the store's miniverflag; a value other than Mini or Recipt leaves
                // it collapsed.
                if (CommBusiness.systemParam.StoreInfo.miniverflag == (int)EnumPOSType.Mini)
                {
                    FJZVisibility = Visibility.Collapsed;

                }
                else if (CommBusiness.systemParam.StoreInfo.miniverflag == (int)EnumPOSType.Recipt)
                {
                    FJZVisibility = Visibility.Visible;

                }
            }
        }

        /// <summary>
        /// 补打订单
        /// </summary>
        private void PrintAllTicketInfoRetPrefix(object[] pars)
        {
            // Prints a checkout ticket from the given bill, rows and payments; failure is only
            // logged.
            BusinessResult ret = m_PrnModelBusiness.PrintAllTicketInfo(null, (int)EnumTicketType.Checkout, null, null, pars);
            if (!ret.Success)
            {
                Log4NetService.NotesToFile("打印订单不成功" + ret.Message);

            }
        }
        /// <summary>
        /// 小票补打
        /// </summary>
        private void GetTicket()
        {
            // The ticket is built on a worker thread.
            Task.Run(() => GetTicketT());
        }
        /// <summary>
        /// 补打账单
        /// </summary>
        private void PrintOrderReceipt()
        {
            // CurrentTable.tmp is rebuilt from the selected list row and replaced, so later prints
            // from CurrentTable also use this copy.
            var saveOrder = DtoMapper.Convert<t_sale_masterDto, t_sale_master_tmpDto>(SelectOrder);
            CurrentTable.tmp = saveOrder;

            var pars = new object[] { CurrentTable.tmp, OrderDetail.prolist?.ToList(), OrderDetail.paylist?.ToList() };
            // Marked as a reprint; a failure is logged and the print task below is still sent.
            var ret = m_PrnModelBusiness.PrintAllTicketInfo(new PrnSendModel { TicketRePrint = true },
                     (int)EnumTicketType.Checkout, null, null, pars);

            if (!ret.Success)
            {
                Log4NetService.NotesToFile("补打订单异常:" + ret.Message);
            }

            //发起补打任务
            printTaskDto printTaskDto = new printTaskDto();
            // The task carries the bill number, opertype "18" and the saleid as its content.
            printTaskDto.billno = CurrentTable.tmp.billno;
            printTaskDto.opertype = "18";
            printTaskDto.jobcontent = CurrentTable.tmp.saleid;
            m_ApiPrintBusiness.restPrint(printTaskDto, false);
        }

        /// <summary>
        /// 订单小票补打（F29指定打印）
        /// </summary>
        private void GetTicketT()
        {
            // Sets the shared bprintfp flag before building the ticket; unlike the other reprints,
            // no PrnSendModel is passed.
            CommBusiness.bprintfp = true;

            var pars = new object[] { CurrentTable.tmp, OrderDetail.prolist?.ToList(), OrderDetail.paylist?.ToList() };
            var ret = m_PrnModelBusiness.PrintAllTicketInfo(null, (int)EnumTicketType.Checkout, null, null, pars);
            if (!ret.Success)
            {
                Log4NetService.NotesToFile("小票补打异常:" + ret.Message);
            }
        }

        /// <summary>
        /// 小票补打
        /// </summary>
        private void OrderReceiptPrint()
        {
            // Needs the same permission as ReprintOrder.
            if (!UserAuthManageHelper.CheckMenuAuth("OrderReceiptPrint", OwnerWindow))
            {
                return;
            }

            // The print runs on a worker thread.
            Task.Run(() => OrderReceiptPrintT());
        }

        /// <summary>
        /// 订单小票补打
        /// </summary>
        private void OrderReceiptPrintT()
        {
            // Reprints from CurrentTable.tmp as it stands, without rebuilding it from SelectOrder
            // and without sending a print task.
            var pars = new object[] { CurrentTable.tmp, OrderDetail.prolist?.ToList(), OrderDetail.paylist?.ToList() };
            var ret = m_PrnModelBusiness.PrintAllTicketInfo(new PrnSendModel { TicketRePrint = true },
                     (int)EnumTicketType.Checkout, null, null, pars);

            if (!ret.Success)
            {
                Log4NetService.NotesToFile("小票补打异常:" + ret.Message);
            }
        }

        /// <summary>
        /// 反结账：按原单重新开台挂起
        /// </summary>
        /// <returns></returns>
        private BusinessResult GetTableClearInfo()
        {
            //生成新的挂单
            tableMasterTmpDto curMaster = new tableMasterTmpDto();
            // A new table record is built, its header converted from the selected order and given
            // a fresh saleid and opertype 2.
            curMaster.code = CurrentTable.code;
            curMaster.name = CurrentTable.name;
            t_sale_master_tmpDto tmp = DtoMapper.Convert<t_sale_masterDto, t_sale_master_tmpDto>(SelectOrder);
            curMaster.tmp = tmp;
            curMaster.tmp.personnum = CurrentTable.tmp.personnum;
            curMaster.tmp.remark = CurrentTable.tmp.remark;
            curMaster.tmp.saleid = CommBusiness.GetVarcharPrimaryID();
            // ToList copies only references, so the edits below also change the rows in
            // OrderDetail.prolist that the refund step reads next.
            curMaster.tmp.detailList = OrderDetail.prolist?.ToList();
            curMaster.tmp.opertype = 2;
            curMaster.tableid = SelectOrder.tableid;
            curMaster.name = SelectOrder.tablename;
            curMaster.code = SelectOrder.tableno;
            curMaster.tmp.machno = CommBusiness.MachNo;
            // The reopened order starts with no bill number and zero payment; returnbillno keeps
            // the link to the settled bill.
            curMaster.tmp.billno = "";
            curMaster.tmp.payment = 0;
            curMaster.tmp.operid = CommBusiness.systemParam.SysUserModel.userid;
            curMaster.tmp.opername = CommBusiness.systemParam.SysUserModel.name;
            curMaster.tmp.returnbillno = SelectOrder.billno;
            curMaster.tmp.cashname = CommBusiness.systemParam.SysUserModel.name;
            curMaster.tmp.cashid = CommBusiness.systemParam.SysUserModel.userid.ToString();
            curMaster.tmp.servername = CommBusiness.systemParam.SysUserModel.name;
            curMaster.tmp.serverid = CommBusiness.systemParam.SysUserModel.userid.ToString();

            foreach (var item in curMaster.tmp.detailList)
            {
                item.addpoint = 0m;
                // Cook entries are matched by the row's old onlyid, which is why this runs before
                // onlyid is replaced below.
                if (OrderDetail.cooklist != null)
                {
                    item.cooklist = OrderDetail.cooklist.Where(c => c.onlyid == item.onlyid)?.ToList();
                }
                item.billno = CommBusiness.GetCurrentBillNo();
                // Each row gets a new onlyid and the new saleid, and is credited to the current
                // user.
                item.onlyid = CommBusiness.GetPrimaryID();
                item.saleid = curMaster.tmp.saleid;
                item.billno = "";
                item.salesid = CommBusiness.systemParam.SysUserModel.userid;
                item.salesname = CommBusiness.systemParam.SysUserModel.name;
                item.operid = CommBusiness.systemParam.SysUserModel.userid;
                item.opername = CommBusiness.systemParam.SysUserModel.name;
                // Each cook entry gets its own new id and is relinked to its row's new onlyid.
                item.cooklist.ForEach(c =>
                {
                    c.cookonlyid = CommBusiness.GetPrimaryID();
                    c.onlyid = item.onlyid;
                });
            }
            // The deep clone lets the repricing below change only the list sent to the table, not
            // curMaster's detailList.
            List<t_sale_detail_tmpDto> list = curMaster.tmp.detailList.DeepClone();
            foreach (t_sale_detail_tmpDto item in list)
            {
                item.bxxpxxflag = 0;
                item.specpriceflag = 0;
                // Rows with douyinflag 1 are repriced at sellprice with discount 100, unflagged
                // and recalculated by DetailCalc.
                if (item.douyinflag == 1)
                {
                    item.rrprice = item.sellprice;
                    item.discount = 100;
                    item.douyinflag = 0;
                    m_SaleDetailTmpBusiness.DetailCalc(item);
                }
            }

            //金额计算
            var master = m_SaleMasterTmpBusiness.GetSaleMasterTmpDtoByTableID(curMaster.tmp.tableid);
            //已经开台了
            if (master != null && master.tablestatus != EnumTableStatus.Free)
            {
                // A table that already has a master record whose status isn't Valid is refused
                // before anything is saved.
                return new BusinessResult(false, "该桌台已开台");
            }
            Log4NetService.NotesToFile("开始反结账，桌台：" + curMaster.tmp.tablename + " 重新计算金额");
            // Totals are recalculated for the cloned rows, with CurrentTable as the table context.
            m_SaleMasterTmpBusiness.MasterCalc(CurrentTable, list, false);
            // Opens the table with Favor status and all rows; on failure the service message is
            // logged and returned with a prefix.
            BusinessResult ret = m_HostTableMasterTmpBusiness.TableOpeFullOrderDishes(curMaster, list, EnumTableStatus.ToBePay, true);
            if (!ret.Success)
            {
                Log4NetService.NotesToFile("在反结账服务调用TableOpeFavOrderDishes(开台)出错，桌位：" + curMaster.tmp.tablename + "描述：" + ret.Message);

                return new BusinessResult(false, Constants.FavoriteOrderDishes + ret.Message);
            }
            // curMaster goes back in Data so ReverseOrder can clear the table if the refund fails.
            return new BusinessResult(true, "", curMaster);
        }
        #endregion

    }
}
