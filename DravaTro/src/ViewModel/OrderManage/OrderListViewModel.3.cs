/*
 * Drives an order-history screen. It fetches paged orders from the order API, loads the chosen
 * order's detail, sets which action buttons are visible, and runs reverse checkout, full return,
 * partial return, reprint and rush-ticket printing. Init sets the page size and calls Query. Query
 * fills OrderList and selects its first entry, and the SelectOrder setter then loads OrderDetail
 * and CurrentTable and calls DisplayButtons. Every action reads this shared selection state.
 * Returns refund through returnApi first and only then save a negated bill locally and upload it.
 * Reverse checkout reopens the table with copied dishes before that refund runs.
 */
using DravaTro.View.OrderManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Models.DtoModels;
using Models.MsgModels;
using Models.PrintModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace DravaTro.ViewModel.OrderManage
{
    /// <summary>
    /// 订单明细
    /// </summary>
    public class OrderListViewModel : BaseViewModel
    {
        /// <summary>
        /// 订单接口
        /// </summary>
        private IApiOrderBusiness orderApi = new ApiOrderBusiness();
        /// <summary>
        /// 退货接口
        /// </summary>
        private IApiReturnBusiness returnApi = new ApiReturnBusiness();

        /// <summary>
        /// 支付业务
        /// </summary>
        private IPayBusiness payBll = new PayBusiness();

        /// <summary>
        /// 总账主表
        /// </summary>
        private ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();

        /// <summary>
        /// 订单日志业务
        /// </summary>
        private IOrderLogBusiness orderLogBusiness = new OrderLogBusiness();

        /// <summary>
        /// 打印模板
        /// </summary>
        private IPrnModelBusiness prnModelBll = new PrnModelBusiness();

        /// <summary>
        /// 临时订单主表
        /// </summary>
        private ISaleMasterTmpBusiness saleMasterTmpBusiness = new SaleMasterTmpBusiness();

        /// <summary>
        /// 餐台管理
        /// </summary>
        private IHostTableMasterTmpBusiness tableMasterTmpBusiness = new HostTableMasterTmpBusiness();

        /// <summary>
        /// Order status codes mapped to the labels shown in the filter, filled once in the
        /// constructor; setting it raises change notification for the binding.
        /// </summary>
        public Dictionary<string, string> StatusList
        {
            get => m_StatusList;
            set
            {
                m_StatusList = value;
                RaisePropertyChanged(nameof(StatusList));
            }
        }
        /// <summary>
        /// Public backing field; assigning it directly bypasses StatusList and so raises no change
        /// notification.
        /// </summary>
        public Dictionary<string, string> m_StatusList;

        /// <summary>
        /// Order source codes mapped to their display labels for the source filter, built in the
        /// constructor.
        /// </summary>
        public Dictionary<string, string> SourceList
        {
            get => m_SourceList;
            set
            {
                m_SourceList = value;
                RaisePropertyChanged(nameof(SourceList));
            }
        }
        public Dictionary<string, string> m_SourceList;

        /// <summary>
        /// Date filter choices; key and value are the same text, so the selected key is also what
        /// the user sees.
        /// </summary>
        public Dictionary<string, string> DateTypeList
        {
            get => m_DateTypeList;
            set
            {
                m_DateTypeList = value;
                RaisePropertyChanged(nameof(DateTypeList));
            }
        }
        public Dictionary<string, string> m_DateTypeList;

        /// <summary>
        /// 查询条件
        /// </summary>
        public QueryOrderParameter QueryOrderParameter
        {
            get => queryOrderParameter;
            set
            {
                queryOrderParameter = value;
                RaisePropertyChanged(() => QueryOrderParameter);
            }
        }
        private QueryOrderParameter queryOrderParameter;

        /// <summary>
        /// 订单列表
        /// </summary>
        public ObservableCollection<t_sale_masterDto> OrderList
        {
            get => orderList;
            set
            {
                orderList = value;
                RaisePropertyChanged(() => OrderList);
            }
        }
        private ObservableCollection<t_sale_masterDto> orderList;

        /// <summary>
        /// 选中订单
        /// </summary>
        public t_sale_masterDto SelectOrder
        {
            get => selectOrder;
            set
            {
                selectOrder = value;
                if (value != null)
                {
                    SelectOrderDetail(value.saleid);
                    DisplayButtons(value.billflag);

                    // The table-id length decides which total is shown, and this runs after
                    // DisplayButtons, so it can collapse FJZ again. For example, tableid "12"
                    // (length 2) gives YamtPractical with FJZ hidden, while a blank id or one of 5
                    // or more characters gives Amt and keeps DisplayButtons' FJZ choice. A null
                    // value skips all of this and keeps the previous detail and buttons.
                    if (!string.IsNullOrWhiteSpace(value.tableid) && value.tableid.Length < 5)
                    {
                        DisplayTotalAmountType = "YamtPractical";
                        FJZVisibility = Visibility.Collapsed;
                    }
                    else
                        DisplayTotalAmountType = "Amt";
                }
                RaisePropertyChanged(() => SelectOrder);
            }
        }
        private t_sale_masterDto selectOrder;

        public tableMasterTmpDto CurrentTable
        {
            get => currentTable;
            set
            {
                currentTable = value;
                RaisePropertyChanged(() => CurrentTable);
            }
        }
        /// <summary>
        /// SelectOrderDetail writes into CurrentTable.tmp without a null check, so this object is
        /// also what reprints and reverse checkout read after a selection.
        /// </summary>
        private tableMasterTmpDto currentTable = new tableMasterTmpDto();
        /// <summary>
        /// 订单详情
        /// </summary>
        public OrderDetailDto OrderDetail
        {
            get => orderDetail;
            set
            {
                orderDetail = value;
                RaisePropertyChanged(() => OrderDetail);
            }
        }
        private OrderDetailDto orderDetail;

        /// <summary>
        /// 订单日志按钮权限
        /// </summary>
        public Visibility DDRZVisibility
        {
            get => ddrzVisibility;
            set
            {
                ddrzVisibility = value;
                RaisePropertyChanged(() => DDRZVisibility);
            }
        }
        private Visibility ddrzVisibility;

        /// <summary>
        /// 开发票按钮权限
        /// </summary>
        public Visibility KFPVisibility
        {
            get => kfpVisibility;
            set
            {
                kfpVisibility = value;
                RaisePropertyChanged(() => KFPVisibility);
            }
        }
        private Visibility kfpVisibility;

        /// <summary>
        /// 整单退按钮权限
        /// </summary>
        public Visibility ZDTKVisibility
        {
            get => zdtkVisibility;
            set
            {
                zdtkVisibility = value;
                RaisePropertyChanged(() => ZDTKVisibility);
            }
        }
        private Visibility zdtkVisibility;

        /// <summary>
        /// 部分退按钮
        /// </summary>
        public Visibility BFTKVisibility
        {
            get => bftkVisibility;
            set
            {
                bftkVisibility = value;
                RaisePropertyChanged(() => BFTKVisibility);
            }
        }
        private Visibility bftkVisibility;

        /// <summary>
        /// 催单小票打印权限
        /// </summary>
        public Visibility CDXPVisibility
        {
            get => cdxpVisibility;
            set
            {
                cdxpVisibility = value;
                RaisePropertyChanged(() => CDXPVisibility);
            }
        }
        private Visibility cdxpVisibility;

        /// <summary>
        /// 翻牌器
        /// </summary>
        public Visibility FJZVisibility
        {
            get => fjzVisibility;
            set
            {
                fjzVisibility = value;
                RaisePropertyChanged(() => FJZVisibility);
            }
        }
        private Visibility fjzVisibility;

        /// <summary>
        /// 显示的总金额参数
        /// </summary>
        public string DisplayTotalAmountType
        {
            get => m_DisplayTotalAmountType;
            set
            {
                m_DisplayTotalAmountType = value;
                RaisePropertyChanged(() => DisplayTotalAmountType);
            }
        }
        /// <summary>
        /// Holds the total-amount field to display, either YamtPractical or Amt, chosen by the
        /// SelectOrder setter.
        /// </summary>
        private string m_DisplayTotalAmountType;

        /// <summary>
        /// 选择当前日期
        /// </summary>
        public string SelectDateTime
        {
            get => selectDateTime;
            set
            {
                selectDateTime = value;
                RaisePropertyChanged(() => SelectDateTime);
            }
        }
        private string selectDateTime;

        /// <summary>
        /// 查询按钮事件
        /// </summary>
        public ICommand QueryCommand => new RelayCommand(new Action(Query));

        /// <summary>
        /// 上一页
        /// </summary>
        public ICommand UpCommand => new RelayCommand(new Action(ListUp));

        /// <summary>
        /// 下一页
        /// </summary>
        public ICommand DownCommand => new RelayCommand(new Action(ListDown));

        /// <summary>
        /// 反结账
        /// </summary>
        public ICommand ReverseOrderCommand => new RelayCommand(new Action(ReverseOrder));

        /// <summary>
        /// 整单退
        /// </summary>
        public ICommand OrderAllReturnCommand => new RelayCommand(new Action(OrderAllReturn));

        /// <summary>
        /// 部分退
        /// </summary>
        public ICommand OrderPartReturnCommand => new RelayCommand(new Action(OrderPartReturn));

        /// <summary>
        /// 重置搜索栏
        /// </summary>
        public ICommand ResetCommand => new RelayCommand(new Action(ResetQueryCondition));

        /// <summary>
        /// 订单日志
        /// </summary>
        public ICommand OrderLogCommand => new RelayCommand(new Action(ShowOrderLogView));

        /// <summary>
        /// 补打整单
        /// </summary>
        public ICommand ReprintOrderCommand => new RelayCommand(new Action(PrintOrder));

        /// <summary>
        /// 催烤
        /// </summary>
        public ICommand OrderReceiptCommand => new RelayCommand(new Action(OrderReceipt));

        /// <summary>
        /// 全部退单理由
        /// </summary>
        public string AllReturnOrderRemark { get; set; } = null;

        /// <summary>
        /// Only prepares the query object and filter lists; no query runs here, because the page
        /// size is known only once Init receives the grid height.
        /// </summary>
        public OrderListViewModel()
        {
            QueryOrderParameter = new QueryOrderParameter();

            var statusList = new Dictionary<string, string>
            {
                { "","全部" },
                { "1","已预结" },
                { "2","已结账" },
                { "3","已反结" },
                { "4","已退货" }
            };
            StatusList = statusList;

            var sourceList = new Dictionary<string, string>
            {
                { "","全部" },
                { "1","扫码点单" },
                { "3","服务员点单" },
                { "4","非扫码点单" },
                { "6","收银点单" }
            };
            SourceList = sourceList;

            var dateTypeList = new Dictionary<string, string>
            {
                { "开台时间","开台时间" },
                { "结账时间","结账时间" }
            };
            DateTypeList = dateTypeList;

            CurrentTable = new tableMasterTmpDto();
        }

        /// <summary>
        /// Set from the partial-return dialog's PrintFlag just before ReturnPartRefund reads it to
        /// decide whether to print; starts as true.
        /// </summary>
        private bool isPrintReturnOrderTicket = true;
        //是否打印部分退打印小票


        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(double datagridheight)
        {
            //计算datagrid中最大行数
            QueryOrderParameter.pagesize = (int)(datagridheight / 55);

            // Query reads pagesize, so the height division above must come first. For example, a
            // height of 600 gives 600 / 55 = 10.9, truncated to 10 rows; a height under 55 gives a
            // page size of 0.
            Query();
        }

        /// <summary>
        ///  查询订单列表
        /// </summary>
        private void Query()
        {
            // The result data is cast with "as", so data of another type leaves OrderList null.
            // Setting SelectOrder to the first row triggers the detail load and button update. An
            // empty page keeps the previous selection, and on failure OrderList is left as it was.
            var orderListResult = orderApi.GetOrderList(QueryOrderParameter);
            if (orderListResult.Success)
            {
                OrderList = orderListResult.Data as ObservableCollection<t_sale_masterDto>;

                if (OrderList != null && OrderList.Count > 0)
                {
                    SelectOrder = OrderList.FirstOrDefault();
                }
            }
            else
            {
                CMessageBox.Show(orderListResult.Message, 3);
                Log4NetService.NotesToFile(orderListResult.Message);
            }
        }

        /// <summary>
        /// 查询下一页
        /// </summary>
        private void ListDown()
        {
            // Paging stops at QueryOrderParameter.pages; with currentpage 3 and pages 3 nothing
            // happens. The page number is incremented before Query runs, so a failed query still
            // leaves it advanced.
            if (QueryOrderParameter.currentpage >= QueryOrderParameter.pages)
                return;
            QueryOrderParameter.currentpage++;

            Query();
        }

        /// <summary>
        /// 查询上一页
        /// </summary>
        private void ListUp()
        {
            // Page 1 is the floor; from page 2 this moves to 1 and queries again, and from page 1
            // it does nothing.
            if (QueryOrderParameter.currentpage <= 1)
                return;
            QueryOrderParameter.currentpage--;

            Query();
        }

        /// <summary>
        /// 查询单据详情
        /// </summary>
        /// <param name="saleid"></param>
        private void SelectOrderDetail(string saleid)
        {
            // Loads one order's dishes and payments into OrderDetail and copies its table
            // information into CurrentTable. On failure it only shows and logs the message and
            // leaves the old detail in place.
            var detailResult = orderApi.GetOrderDetail(saleid);
            if (detailResult.Success)
            {
                var data = detailResult.Data as OrderDetailDto;

                OrderDetail = data;
                // Regroups the dishes so rows sharing a combid sit together, each group sorted by
                // combflag descending. GroupBy keeps groups in first-appearance order, so combid A
                // rows with combflag 0 then 1 become 1 then 0 at A's original position.
                OrderDetail.prolist = OrderDetail.prolist.GroupBy(i => i.combid)
                                                        .Select(g => g.OrderByDescending(i => i.combflag))
                                                        .SelectMany(sortedGroup => sortedGroup).ToObservableCollection();
                //餐台信息
                CurrentTable.code = data.orderinfo.tableno;
                // CurrentTable.tmp is what the print payloads and UserCalcOrder read. Its
                // createtime and billdate come from SelectOrder, which the setter assigns before
                // calling this method.
                CurrentTable.name = data.orderinfo.tablename;
                CurrentTable.tmp.personnum = data.orderinfo.personnum;
                CurrentTable.tmp.tablecode = data.orderinfo.tableno;
                CurrentTable.tmp.tablename = data.orderinfo.tablename;
                CurrentTable.tmp.servername = data.orderinfo.servername;
                CurrentTable.tmp.remark = data.orderinfo.remark;
                CurrentTable.tmp.createtime = SelectOrder.createtime;
                CurrentTable.tmp.billdate=SelectOrder.billdate;
            }
            else
            {
                CMessageBox.Show(detailResult.Message, 3);
                Log4NetService.NotesToFile(detailResult.Message);
            }
        }

        /// <summary>
        /// 重置查询条件
        /// </summary>
        private void ResetQueryCondition()
        {
            // Lists are cleared in place so bound views empty immediately. A fresh
            // QueryOrderParameter then replaces the old one without the pagesize Init computed,
            // and no query runs until the user queries again.
            OrderList?.Clear();
            if (OrderDetail != null)
            {
                OrderDetail.prolist?.Clear();
                OrderDetail.paylist?.Clear();
            }
            QueryOrderParameter = new QueryOrderParameter();
        }

        /// <summary>
        /// 反结账
        /// </summary>
        private void ReverseOrder()
        {
            // Checks run in order and stop at the first failure: billtype 1 or 7 and any billflag
            // other than 0 are refused with a message, then come confirmation and permission.
            // Opertype 3 or a blank tableid return silently.
            if (SelectOrder == null) return;
            if (SelectOrder.billtype == 1 || SelectOrder.billtype == 7)
            {
                CMessageBox.Show("堂食单或者速点台单不允许反结！", 3);
                return;
            }
            if (SelectOrder.billflag != 0)
            {
                CMessageBox.Show("预结账的单或的单不允许反结！", 3);
                return;
            }
            if (CMessageBox.Show("是否要反结账？", "反结账", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK) return;
            if (!UserAuthManageHelper.CheckMenuAuth("查看订单明细 操作", OwnerWindow)) return;
            if (SelectOrder.opertype == 3) return;
            if (string.IsNullOrWhiteSpace(SelectOrder.tableid)) return;
            //反结账
            var result = UserCalcOrder();
            if (result.Success)
            {
                CMessageBox.Show("反结账成功,可进行下一操作", 3);
                // Refunds the whole payment list and writes the negated bill with opertype 2. Only
                // when that succeeds does the server get the reverse-checkout notice and the list
                // refresh.
                if (!ReverseReturnOrder(2))
                {
                    CMessageBox.Show("反结信息同步失败, 请联系管理员", 3);
                    return;
                }
                //通知服务器反结账
                orderApi.GetPCReveCheckout(SelectOrder.saleid);
                //刷新界面
                Query();

                CommBusiness.GenBillNo();
            }
            else
            {
                CMessageBox.Show(result.Message, 3);
                return;
            }
        }
        /// <summary>
        /// 订单退货
        /// </summary>
        private void OrderAllReturn()
        {
            // Full return requires loaded detail. Opertype 3 returns silently, and billtype 5 or 6
            // is refused before the permission check.
            if (OrderDetail == null) return;
            if (SelectOrder.opertype == 3)
                return;
            if (SelectOrder.billtype == 5 || SelectOrder.billtype == 6)
            {
                CMessageBox.Show("该订单交易不支持退款", 3);
                return;
            }

            if (!UserAuthManageHelper.CheckMenuAuth("订单退货 操作", OwnerWindow)) return;

            // Any dish with a positive subqty already had a partial return, so a full return is
            // refused with the shared constant message.
            if (OrderDetail.prolist.Any(i => i.subqty > 0))
            {
                //如果当前订单存在部分退菜，则提示无权限进行部分退
                CMessageBox.Show(Constants.PartRefundDoNotBillRefund, 3);
                return;
            }

            // The dialog receives the payment list. The remark entered there is stored in
            // AllReturnOrderRemark, which UpDateAmtAndSaveData copies onto the negated bill and
            // its dishes.
            var returnview = new OrderAllReturnView(OrderDetail.paylist);
            if (returnview.ShowDialog(OwnerWindow) == true)
            {
                AllReturnOrderRemark = (returnview.DataContext as OrderAllReturnViewModel).Remark;

                if (ReverseReturnOrder(3))
                {
                    Query();
                }

                // Printing depends only on the dialog's PrintFlag, so it runs whether or not
                // ReverseReturnOrder succeeded. Any exception from printing is swallowed.
                if ((returnview.DataContext as OrderAllReturnViewModel).PrintFlag)
                {
                    try
                    {
                        //打印小票
                        var BusData = new object[] { CurrentTable.tmp, OrderDetail.prolist?.ToList(), OrderDetail.paylist?.ToList() };
                        var result = prnModelBll.PrintAllTicketInfo(2, null, null, BusData);
                        if (!result.Success)
                        {
                            CMessageBox.Show("小票打印失败：" + result.Message, 3);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// 订单部分退货
        /// </summary>
        private void OrderPartReturn()
        {
            // Same guards as the full return, with a separate permission name.
            if (OrderDetail == null) return;
            if (SelectOrder.opertype == 3)
                return;
            if (SelectOrder.billtype == 5 || SelectOrder.billtype == 6)
            {
                CMessageBox.Show("该订单交易不支持退款", 3);
                return;
            }

            if (!UserAuthManageHelper.CheckMenuAuth("订单部分退货 操作", OwnerWindow)) return;

            // Reloads the detail so the payment and dish lists are fresh before earlier return
            // amounts are merged into them below.
            SelectOrderDetail(SelectOrder.saleid);

            // For each payment line whose payid matches an earlier return, the earlier rramt is
            // added onto the line's rramt. Unmatched lines are left unchanged, and a null or empty
            // list skips the merge.
            var listpaywaylist = saleMasterBusiness.GetReturnPaywayList(SelectOrder.billno);
            if (listpaywaylist != null && listpaywaylist.Count > 0)
            {
                foreach (var item1 in OrderDetail.paylist)
                {
                    var item2 = listpaywaylist.FirstOrDefault(i => i.payid == item1.payid);
                    if (item2 != null) item1.rramt = item1.rramt + item2.rramt;
                }
            }
            var returnview = new OrderPartReturnView(OrderDetail.prolist, OrderDetail.paylist);
            if (returnview.ShowDialog(OwnerWindow) == true)
            {
                var result = returnview.DataContext as OrderPartReturnViewModel;

                // Only payment lines with a positive returnrramt and dishes with a nonzero
                // lssubqty go to the refund and save.
                List<t_sale_paywayDto> paywaylist = result.Paylist.Where(i => i.returnrramt > 0).ToList();
                List<t_sale_detail_tmpDto> proudctlst = result.SaledetailList.Where(i => i.lssubqty != 0).ToList();

                // Accumulates the returned quantity and recomputes what remains. For example, qty
                // 5, subqty 1 and Displaysubqty "2" give subqty 3 and rbqty 2. int.Parse throws if
                // Displaysubqty is not an integer.
                foreach (var item in proudctlst)
                {
                    item.subqty += int.Parse(item.Displaysubqty);
                    item.rbqty = item.qty - item.subqty;
                }
                isPrintReturnOrderTicket = result.PrintFlag;
                // The money is refunded first; the result array holds a success flag at index 0
                // and a message at index 1. The local partial-return bill is saved only after a
                // successful refund.
                var reslut = returnApi.ReturnMoney(paywaylist, SelectOrder.billno);
                if ((bool)reslut[0])
                {
                    if (ReturnPartRefund(proudctlst, paywaylist, result.Remark))
                    {
                        //退款成功，刷新数据
                        Query();
                    }
                    return;

                }
                else
                {
                    CMessageBox.Show(reslut[1].ToString(), 3);
                    Log4NetService.NotesToFile("订单部分退货：" + reslut[1].ToString());
                    return;
                }
            }
        }




        /// <summary>
        /// 退款
        /// </summary>
        /// <param name="opertype"></param>
        /// <returns></returns>
        private bool ReverseReturnOrder(int opertype)
        {
            //退款
            var reslut = returnApi.ReturnMoney(OrderDetail.paylist.ToList(), SelectOrder.billno);
            // Refunds every payment line of the order, then saves the negated bill with the
            // caller's opertype (2 for reverse checkout, 3 for full return). The log prefix is the
            // same for both callers.
            if ((bool)reslut[0])
            {
                if (UpDateAmtAndSaveData(opertype))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                CMessageBox.Show(reslut[1].ToString(), 3);

                Log4NetService.NotesToFile("反结账：" + reslut[1].ToString());
                return false;
            }

        }

        /// <summary>
        /// 订单日志
        /// </summary>
        private void ShowOrderLogView()
        {
            // Needs a selected order and the order-log permission. The log window opens modally
            // without an owner window.
            if (SelectOrder == null) return;
            //订单日志
            if (!UserAuthManageHelper.CheckMenuAuth("订单日志 操作", OwnerWindow)) return;

            var orderView = new OrderLogView(SelectOrder.saleid);
            orderView.ShowDialog();
        }

        /// <summary>
        /// 根据订单状态控制退款按钮
        /// </summary>
        /// <param name="billflag"></param>
        private void DisplayButtons(int billflag)
        {
            // Every button is collapsed first so no state carries over from the previous order.
            // Billflag 2 shows invoice and log; 1 also shows partial return and rush ticket; 0
            // shows all of these plus full return, with FJZ shown only when miniverflag is 2. Any
            // other billflag leaves everything collapsed.
            KFPVisibility = DDRZVisibility = ZDTKVisibility = BFTKVisibility = CDXPVisibility = FJZVisibility = Visibility.Collapsed;

            switch (billflag)
            {
                case 2:
                    KFPVisibility = DDRZVisibility = Visibility.Visible;
                    break;
                case 1:
                    KFPVisibility = DDRZVisibility = BFTKVisibility = CDXPVisibility = Visibility.Visible;
                    break;
                case 0:
                    KFPVisibility = DDRZVisibility = ZDTKVisibility = BFTKVisibility = CDXPVisibility = Visibility.Visible;

                    if (CommBusiness.systemParam.StoreInfo.miniverflag == 1)
                    {
                        FJZVisibility = Visibility.Collapsed;
                    }
                    else if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
                    {
                        FJZVisibility = Visibility.Visible;
                    }
                    break;
            }
        }

        /// <summary>
        /// 补打订单小票
        /// </summary>
        private void PrintOrder()
        {
            // Reprints with the table header, dishes and payments loaded by SelectOrderDetail; a
            // failed print only shows the returned message.
            if (OrderDetail == null) return;
            if (!UserAuthManageHelper.CheckMenuAuth("订单补打小票 操作", OwnerWindow)) return;

            var BusData = new object[] { CurrentTable.tmp, OrderDetail.prolist?.ToList(), OrderDetail.paylist?.ToList() };
            var result = prnModelBll.PrintAllTicketInfo(2, null, null, BusData);
            if (!result.Success)
            {
                CMessageBox.Show("小票打印失败：" + result.Message, 3);
            }
        }

        /// <summary>
        /// 反结账重新开台
        /// </summary>
        /// <returns></returns>
        private BusinessResult UserCalcOrder()
        {
            #region 计算订单数据

            // Builds the reopened table's bill from a copy of SelectOrder under a new saleid. It
            // has opertype 2, an empty billno and payment 0, the current user as cashier and
            // server, and the old billno kept in returnbillno.
            tableMasterTmpDto dto = new tableMasterTmpDto();
            dto.code = CurrentTable.code; //餐台编码
            dto.name = CurrentTable.name; //餐台名称
            var xin = DtoMapper.Convert<t_sale_masterDto, t_sale_master_tmpDto>(SelectOrder);
            dto.tmp = xin;

            dto.tmp.personnum = CurrentTable.tmp.personnum;
            dto.tmp.remark = CurrentTable.tmp.remark;



            dto.tmp.saleid = CommBusiness.GetVarcharPrimaryID();
            dto.tmp.detailList = OrderDetail.prolist?.ToList();
            dto.tmp.opertype = 2;//订单反结状态
            dto.tableid = SelectOrder.tableid;//餐台
            // The name and code set from CurrentTable above are overwritten here by SelectOrder's
            // table fields, so the order's own values win.
            dto.name = SelectOrder.tablename;
            dto.code = SelectOrder.tableno;
            dto.tmp.machno = CommBusiness.MachNo;
            dto.tmp.billno = "";
            //其它返回为0
            dto.tmp.payment = 0;//订单支付总金额

            dto.tmp.operid = CommBusiness.systemParam.SysUserModel.userid;//操作员userid
            dto.tmp.opername = CommBusiness.systemParam.SysUserModel.name;//操作员姓名
            dto.tmp.returnbillno = SelectOrder.billno;
            dto.tmp.cashname = CommBusiness.systemParam.SysUserModel.name;
            dto.tmp.cashid = CommBusiness.systemParam.SysUserModel.userid.ToString();
            dto.tmp.servername = CommBusiness.systemParam.SysUserModel.name;
            dto.tmp.serverid = CommBusiness.systemParam.SysUserModel.userid.ToString();
            foreach (var item in dto.tmp.detailList)
            {
                // Cook entries are matched on the dish's old onlyid, so this filter has to run
                // before onlyid is replaced a few lines below.
                if (OrderDetail.cooklist != null)
                {
                    item.cooklist = OrderDetail.cooklist.Where(i => i.onlyid == item.onlyid).ToList();
                }
                item.billno = CommBusiness.GetCurrentBillNo();
                item.onlyid = CommBusiness.GetPrimaryID();
                item.saleid = dto.tmp.saleid;
                item.billno = dto.tmp.billno;
                item.salesid = CommBusiness.systemParam.SysUserModel.userid;//操作员userid
                item.salesname = CommBusiness.systemParam.SysUserModel.name;//操作员姓名
                item.operid = CommBusiness.systemParam.SysUserModel.userid;//操作员userid
                item.opername = CommBusiness.systemParam.SysUserModel.name;//操作员姓名
                // Each cook entry gets its own new id and is re-pointed to the dish's new onlyid,
                // keeping the link after the id change.
                item.cooklist.ForEach(i =>
                {
                    i.cookonlyid = CommBusiness.GetPrimaryID();
                    i.onlyid = item.onlyid;
                });


            }

            #endregion
            #region 检测是否已开台

            // A table whose temporary master exists and is not FreeTable is in use, so reverse
            // checkout stops. No master at all means the table is free and the reopen proceeds.
            var master = saleMasterTmpBusiness.GetSaleMasterTmpDtoByTableID(dto.tmp.tableid);
            if (master != null)
            {
                if (master.tablestatus != EnumTableStatus.FreeTable)
                {
                    return new BusinessResult(false, "该订单的餐台使用中");
                }
            }

            #endregion
            Log4NetService.NotesToFile(dto.tmp.tablename + "开始反结账");
            // Totals are recalculated on CurrentTable for the copied dishes. The table is then
            // opened as UseTable with the whole dish list; a failure is logged and returned with
            // its message.
            saleMasterTmpBusiness.MasterCalc(CurrentTable,dto.tmp.detailList);
            var _result = tableMasterTmpBusiness.TableOpeFullOrderDishes(dto, dto.tmp.detailList, EnumTableStatus.UseTable);//全单成功
            if (!_result.Success)
            {
                Log4NetService.NotesToFile(dto.tmp.tablename + "反结账时，更新餐台失败,错误:" + _result.Message);
                return new BusinessResult(false, "反结账失败：" + _result.Message);
            }
            return new BusinessResult(true, "");
        }
        /// <summary>
        /// 退款后保存数据
        /// </summary>
        /// <returns></returns>
        private bool UpDateAmtAndSaveData(int opertype)
        {
            // Deep-clones the original so SelectOrder stays unchanged. The clone becomes a new
            // bill (new billno and saleid, old billno in returnbillno) with every amount negated;
            // for example, amt 120 becomes -120 and operamt -120. It gets billflag 2 and the
            // caller's opertype.
            t_sale_masterDto dto = SelectOrder.DeepClone<t_sale_masterDto>();
            dto.returnbillno = dto.billno;
            dto.billno = CommBusiness.GenBillNo();
            dto.saleid = CommBusiness.GetVarcharPrimaryID();
            dto.amt = -dto.amt;
            dto.changeamt = -dto.changeamt;
            dto.dscamt = -dto.dscamt;
            dto.payment = -dto.payment;
            dto.addamt = -dto.addamt;
            dto.retailamt = -dto.retailamt;
            dto.roundamt = -dto.roundamt;
            dto.remark = AllReturnOrderRemark;
            dto.operremark = AllReturnOrderRemark;
            dto.createtime = DateTime.Now;
            dto.upflag = 0;
            dto.sid = CommBusiness.SID;
            dto.spid = CommBusiness.SPID;
            dto.cashname = CommBusiness.systemParam.SysUserModel.name;
            dto.cashid = CommBusiness.systemParam.SysUserModel.userid.ToString();
            dto.servername = CommBusiness.systemParam.SysUserModel.name;
            dto.serverid = CommBusiness.systemParam.SysUserModel.userid.ToString();
            dto.opertype = opertype;
            dto.serviceamt = -dto.serviceamt;
            dto.lowamt = -dto.lowamt;
            dto.operamt = dto.amt;
            dto.billflag = 2;
            dto.operid = CommBusiness.systemParam.SysUserModel.userid;//操作员userid
            dto.opername = CommBusiness.systemParam.SysUserModel.name;//操作员姓名
            dto.tableno = SelectOrder.tableno;
            dto.billdate = CommBusiness.GetDateTimeNow();

            var paylist = new ObservableCollection<t_sale_paywayDto>();
            var detaillist = new ObservableCollection<t_sale_detail_tmpDto>();
            // Each payment line is cloned with change, paid amount, rate and rramt negated, linked
            // to the new saleid, and marked paystatus 2.
            foreach (var item in OrderDetail.paylist)
            {
                var pay = item.DeepClone<t_sale_paywayDto>();
                pay.changeamt = -item.changeamt;//找零
                pay.payamt = -item.payamt;//实际支付金额
                pay.rate = -item.rate;//参考汇率
                pay.rramt = -item.rramt;//本单支付金额
                pay.saleid = dto.saleid;
                pay.paystatus = 2;//支付状态为2，已支付
                pay.machno = CommBusiness.MachNo;
                pay.clienttype = "2";
                paylist.Add(pay);
            }
            dto.pays = paylist;
            // Each dish is cloned with quantity and amounts negated. Operamt keeps the original
            // positive rramt, so rramt 30 gives detail.rramt -30 and operamt 30.
            foreach (var item in OrderDetail.prolist)
            {
                var detail = item.DeepClone<t_sale_detail_tmpDto>();
                detail.saleid = dto.saleid;
                detail.sellprice = item.sellprice;
                detail.rrprice = -item.rrprice;
                detail.rramt = -item.rramt;//所有菜品金额只记录菜品的
                detail.cookaddamt = -item.cookaddamt;
                detail.qty = -item.qty;
                detail.roundamt = -item.roundamt;
                detail.spid = CommBusiness.SPID;
                detail.billno = dto.billno;
                detail.presentflag = 2;
                detail.opertype = 2;//已退菜
                detail.operid = CommBusiness.systemParam.SysUserModel.userid;//操作员userid
                detail.opername = CommBusiness.systemParam.SysUserModel.name;//操作员姓名
                detail.salesid = CommBusiness.systemParam.SysUserModel.userid;//操作员userid
                detail.salesname = CommBusiness.systemParam.SysUserModel.name;//操作员姓名
                detail.operamt = item.rramt;//退菜操作的金额为订单中的菜品实付
                detail.remark = AllReturnOrderRemark;
                detail.operremark = AllReturnOrderRemark;
                detaillist.Add(detail);
            }
            var mainDto = DtoMapper.Convert<t_sale_masterDto, t_sale_master_tmpDto>(dto);
            // The local save comes first, then the upload. The return value follows the upload
            // result, so a bill saved locally but not uploaded still returns false. A full return
            // (opertype 3) also shows a message and uploads an order-log entry.
            if (payBll.SavePayInfo(mainDto, detaillist, paylist))
            {
                //处理业务逻辑
                bool isNetMsg = UpSaleOrderBusiness.ReverseOrderUpLoadSaleInfo(false);
                if (opertype == 3)
                {
                    CMessageBox.Show("订单整单退成功", 3);
                    //订单日志
                    var orderLog = orderLogBusiness.NewReturnOrderLog(EnumOrderLogType.订单退单, mainDto, detaillist.ToList(), dto.pays);
                    UpSaleOrderBusiness.UpOrderLog(new List<t_order_logDto> { orderLog });
                }

                if (isNetMsg) return true;
                else return false;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 保存部分退
        /// </summary>
        /// <returns></returns>
        private bool ReturnPartRefund(List<t_sale_detail_tmpDto> productlist, List<t_sale_paywayDto> paywaylist, string remark)
        {
            // The new bill's amount and payment are minus the sum of the chosen refunds; refunds
            // of 20 and 15 give -35. It gets billflag 1 and opertype 3, and the original billno is
            // kept in returnbillno.
            t_sale_master_tmpDto dto = new t_sale_master_tmpDto();
            dto.amt = -paywaylist.Sum(i => i.returnrramt);
            dto.billdate = CommBusiness.GetDateTimeNow();
            var billno = CommBusiness.GenBillNo();
            dto.billno = billno;
            dto.saleid = CommBusiness.GetVarcharPrimaryID();
            dto.billtype = SelectOrder.billtype;
            dto.cashid = CommBusiness.systemParam.SysUserModel.userid;
            dto.cashname = CommBusiness.systemParam.SysUserModel.name;
            dto.serverid = CommBusiness.systemParam.SysUserModel.userid;
            dto.servername = CommBusiness.systemParam.SysUserModel.name;
            dto.createid = CommBusiness.systemParam.SysUserModel.userid;
            dto.createtime = DateTime.Now;
            dto.createname = CommBusiness.systemParam.SysUserModel.name;
            dto.machno = CommBusiness.MachNo;
            dto.opertype = 3;
            dto.payment = -paywaylist.Sum(i => i.returnrramt);
            dto.returnbillno = SelectOrder.billno;
            dto.remark = remark;
            dto.operremark = remark;
            dto.sid = CommBusiness.SID;
            dto.spid = CommBusiness.SPID;
            dto.tableid = SelectOrder.tableid;
            dto.vipid = SelectOrder.vipid;
            dto.vipmobile = SelectOrder.vipmobile;
            dto.vipname = SelectOrder.vipname;
            dto.vipno = SelectOrder.vipno;
            dto.billflag = 1;
            dto.operid = CommBusiness.systemParam.SysUserModel.userid;//操作员userid
            dto.opername = CommBusiness.systemParam.SysUserModel.name;//操作员姓名
            dto.tablecode = SelectOrder.tableno;

            var paylist = new ObservableCollection<t_sale_paywayDto>();
            var detaillist = new ObservableCollection<t_sale_detail_tmpDto>();
            // Payment lines use returnrramt rather than the original paid amount, so only the
            // refunded part is recorded, as a negative value.
            foreach (var item in paywaylist)
            {
                var pay = item.DeepClone<t_sale_paywayDto>();
                pay.changeamt = -item.changeamt;//找零
                pay.payamt = -item.returnrramt;//实际支付金额
                pay.rate = -item.rate;//参考汇率
                pay.rramt = -item.returnrramt;//本单支付金额
                pay.saleid = dto.saleid;
                pay.machno = CommBusiness.MachNo;
                pay.clienttype = "2";
                paylist.Add(pay);
            }
            // Dish quantity is minus the quantity returned this time (Displaysubqty), not the
            // accumulated subqty. Rramt is taken from ramt negated, and operamt keeps the positive
            // rramt.
            foreach (var item in productlist)
            {
                var detail = item.DeepClone<t_sale_detail_tmpDto>();
                detail.saleid = dto.saleid;
                detail.sellprice = item.sellprice;
                detail.rrprice = -item.rrprice;
                detail.rramt = -item.ramt;//所有菜品金额只记录菜品的
                detail.cookaddamt = -item.cookaddamt;
                detail.qty = -int.Parse(item.Displaysubqty);
                detail.roundamt = -item.roundamt;
                detail.spid = CommBusiness.SPID;
                detail.billno = dto.billno;
                detail.presentflag = 2;
                detail.opertype = 2;//已退菜
                detail.operid = CommBusiness.systemParam.SysUserModel.userid;//操作员userid
                detail.opername = CommBusiness.systemParam.SysUserModel.name;//操作员姓名
                detail.salesid = CommBusiness.systemParam.SysUserModel.userid;//操作员userid
                detail.salesname = CommBusiness.systemParam.SysUserModel.name;//操作员姓名
                detail.operremark = remark;
                detail.operamt = item.rramt;//退菜操作的金额为订单中的菜品实付
                detail.remark = remark;
                detail.operremark = remark;
                detaillist.Add(detail);
            }
            // After the save succeeds, success depends on the upload. Only then does it show a
            // message, optionally print (ignoring exceptions) and upload the order log. A failed
            // upload returns false even though the bill was saved.
            if (payBll.SavePayInfo(dto, detaillist, paylist))
            {
                //处理业务逻辑
                bool isNetMsg = UpSaleOrderBusiness.ReverseOrderUpLoadSaleInfo(false);
                if (isNetMsg)
                {
                    CMessageBox.Show("订单部分退成功", 3);

                    if(isPrintReturnOrderTicket)
                    {
                        try
                        {
                            //打印小票
                            var BusData = new object[] { dto, detaillist?.ToList(), paylist?.ToList() };
                            var result = prnModelBll.PrintAllTicketInfo(2, null, null, BusData);
                            if (!result.Success)
                            {
                                CMessageBox.Show("小票打印失败：" + result.Message, 3);
                            }
                        }
                        catch
                        {
                        }
                    }
                    var orderLog = orderLogBusiness.NewReturnOrderLog(EnumOrderLogType.订单部分退单, dto, detaillist.ToList(), paylist);
                    UpSaleOrderBusiness.UpOrderLog(new List<t_order_logDto> { orderLog });
                    return true;
                }
                else
                {
                    CMessageBox.Show("部分退货失败,退款失败 .", 3);
                    return false;

                }
            }
            else
            {
                CMessageBox.Show("退款失败，订单保存失败", 3);
                return false;
            }
        }

        /// <summary>
        /// 订单催烤
        /// </summary>
        private void OrderReceipt()
        {
            // Prints the same payload and template call as PrintOrder; only the permission checked
            // differs.
            if (OrderDetail == null) return;
            if (!UserAuthManageHelper.CheckMenuAuth("催单打印小票 操作", OwnerWindow)) return;

            var BusData = new object[] { CurrentTable.tmp, OrderDetail.prolist?.ToList(), OrderDetail.paylist?.ToList() };
            var result = prnModelBll.PrintAllTicketInfo(2, null, null, BusData);
            if (!result.Success)
            {
                CMessageBox.Show("小票打印失败：" + result.Message, 3);
            }
        }
    }
}
