/*
 * Drives the order list screen: it loads pages of sale orders from the local store or the web API,
 * and selecting a row loads that order's items, payments and pickup code into OrderDetail and
 * CurrentTable and sets which action buttons show. Reversal puts the paid order's items back on
 * its table and then refunds all payments. Full and partial refunds return money first, then save
 * a negated return bill, upload it and log it. OrderDetail, CurrentTable and SelectOrder are
 * shared state that the refund, reversal and print paths all read, so a row must be selected and
 * its detail loaded before any action runs.
 */
using DravaTro.Update;
using DravaTro.ViewModelHelper;
using DravaTro.View.OrderManage;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.DtoModels;
using Models.PrintModels;
using SeviceLayer;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.OrderManage
{
    public class OrderListViewModel : BaseViewModel
    {
        /// <summary>
        /// One instance of each business and print helper lives as long as this view model.
        /// ApiElleNiaMemberBusiness is the exception: it is created fresh for each member-card
        /// payment during a refund.
        /// </summary>
        IApiOrderBusiness orderbusiness = new ApiOrderBusiness();
        IApiReturnBusiness returnBusniess = new ApiReturnBusiness();
        IPayBusiness paybusiness = new PayBusiness();
        ISaleMasterBusiness salemasterbusiness = new SaleMasterBusiness();
        IOrderLogBusiness orderLogBusiness = new OrderLogBusiness();
        IPrnModelBusiness PrnBusiness = new PrnModelBusiness();
        ISaleMasterTmpBusiness saleMasterTmpBusiness = new SaleMasterTmpBusiness();
        IHostTableMasterTmpBusiness hostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();
        IPrintService printService = new PrintService();
        IApiPrintBusiness apiPrintBusiness = new ApiPrintBusiness();

        /// <summary>
        /// 反结转操作类型
        /// </summary>
        private const int ReverseOrderOperType = 2;

        /// <summary>
        /// 退单操作类型
        /// </summary>
        private const int ReturnOrderOperType = 3;

        /// <summary>
        /// 部分退款是否打印小票
        /// </summary>
        private bool m_PartPrintFlag = true;

        /// <summary>
        /// 部分退款是否打印退菜单
        /// </summary>
        private bool m_PartRetPrintFlag = true;

        /// <summary>
        /// 订单状态列表
        /// </summary>
        public Dictionary<string, string> m_StatusList = new Dictionary<string, string>()
        {
            {"",Constants.Order_ALL },
            {"1",Constants.Order_Paid},
            {"2",Constants.Order_UnPaid},
            {"3",Constants.Order_Part_Refund}
        };
        /// <summary>
        /// Keys are the status codes and values the display texts from Constants, with the
        /// Order_ALL entry first; the setter replaces the whole dictionary and notifies the view.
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
        /// 订单来源列表
        /// </summary>
        public Dictionary<string, string> m_SourceList = new Dictionary<string, string>()
        {
            {"",Constants.Order_ALL },
            {"1",Constants.Order_Sale_POS },
            {"2",Constants.Order_Sale_POS_Retail},
            {"3",Constants.Order_Sale_WAiMai},
            {"4",Constants.Order_Sale_Queue},
            {"5",Constants.Order_Sale_WAIMAI_Delivery  },
            {"6",Constants.Order_Sale_WAIMAI_Yiji},
            {"7",Constants.Order_Sale_WAIMAI_Douyin},
        };
        /// <summary>
        /// Maps source codes 1 to 7 to display texts, after an Order_ALL entry; the setter replaces
        /// the whole dictionary and notifies the view.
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

        /// <summary>
        /// 订单时间类型列表
        /// </summary>
        public Dictionary<string, string> m_DateTypeList = new Dictionary<string, string>()
        {
            {"1",Constants.Pay_Time},
            {"2",Constants.BllDate_Time},
        };
        /// <summary>
        /// Offers two time types: code 1 with the Pay_Time text and code 2 with the BllDate_Time
        /// text.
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

        /// <summary>
        /// 订单查询实体
        /// </summary>
        private QueryOrderParameter m_QueryOrderParameter = new QueryOrderParameter();
        /// <summary>
        /// Holds the filter fields and the paging state (pagesize, currentpage, pages) that Query,
        /// Up and down read and change; Reset swaps in a fresh instance.
        /// </summary>
        public QueryOrderParameter QueryOrderParameter
        {
            get => m_QueryOrderParameter; set
            {
                m_QueryOrderParameter = value;
                RaisePropertyChanged(() => QueryOrderParameter);
            }
        }

        /// <summary>
        /// 订单列表
        /// </summary>
        private ObservableCollection<t_sale_masterDto> m_OrderList;
        /// <summary>
        /// Replaced as a whole on every query rather than edited, except that Reset clears it in
        /// place.
        /// </summary>
        public ObservableCollection<t_sale_masterDto> OrderList
        {
            get => m_OrderList; set
            {
                m_OrderList = value;
                RaisePropertyChanged(() => OrderList);
            }
        }

        /// <summary>
        /// 当前选中的订单
        /// </summary>
        private t_sale_masterDto m_SelectOrder;
        /// <summary>
        /// Setting a row loads its detail and sets the buttons as a side effect, so it is Query
        /// selecting the first row that fills OrderDetail and CurrentTable.
        /// </summary>
        public t_sale_masterDto SelectOrder
        {
            get => m_SelectOrder; set
            {
                // The field is stored before the detail load because QueryOrderDetailBySaleID
                // reads SelectOrder for table and time data.
                m_SelectOrder = value;
                // A null selection only notifies; the old OrderDetail, CurrentTable and button
                // states stay as they were.
                if (value != null)
                {
                    QueryOrderDetailBySaleID(value.saleid);
                    ShowButtonByStatus(value.billflag);
                    // This check runs after ShowButtonByStatus so it can override FJZVisibility. A
                    // non-blank table id shorter than five characters, such as "T12" (length 3),
                    // shows the retail amount and hides reversal. A blank or longer id shows AMT
                    // and leaves reversal as ShowButtonByStatus set it.
                    if (!string.IsNullOrWhiteSpace(value.tableid) && value.tableid.Length < 5)
                    {
                        DisplayTotalAmountType = Constants.RETAILAMT;
                        FJZVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        DisplayTotalAmountType = Constants.AMT;
                    }
                }
                RaisePropertyChanged(() => SelectOrder);
            }
        }

        /// <summary>
        /// 当前桌子
        /// </summary>
        private tableMasterTmpDto m_CurrentTable = new tableMasterTmpDto();
        /// <summary>
        /// Shared table object for the selected order: filled by the detail load and read by
        /// reversal and all print paths. Its tmp is replaced by PrintOrderBill and by a partial
        /// refund.
        /// </summary>
        public tableMasterTmpDto CurrentTable
        {
            get => m_CurrentTable; set
            {
                m_CurrentTable = value;
                RaisePropertyChanged(() => CurrentTable);
            }
        }

        /// <summary>
        /// 当前订单详情
        /// </summary>
        private OrderDetailDto m_OrderDetail;
        /// <summary>
        /// Null until a detail load succeeds, and Query clears it first, so an empty result leaves
        /// the refund commands with nothing to act on.
        /// </summary>
        public OrderDetailDto OrderDetail
        {
            get => m_OrderDetail; set
            {
                m_OrderDetail = value;
                RaisePropertyChanged(() => OrderDetail);
            }
        }

        /// <summary>
        /// 电话Label显隐
        /// </summary>
        private Visibility m_DDRZVisibility;
        /// <summary>
        /// Shown for each of the three statuses ShowButtonByStatus recognises and hidden for any
        /// other status.
        /// </summary>
        public Visibility DDRZVisibility
        {
            get => m_DDRZVisibility; set
            {
                m_DDRZVisibility = value;
                RaisePropertyChanged(() => DDRZVisibility);
            }
        }

        /// <summary>
        /// 开发票按钮显隐
        /// </summary>
        private Visibility m_KFPVisibility;
        /// <summary>
        /// Shown for the AllReturn, PartReturn and Success statuses, like DDRZVisibility.
        /// </summary>
        public Visibility KFPVisibility
        {
            get => m_KFPVisibility; set
            {
                m_KFPVisibility = value;
                RaisePropertyChanged(() => KFPVisibility);
            }
        }

        /// <summary>
        /// 获取取餐码按钮显隐
        /// </summary>
        private Visibility m_GetTicketVisibility = Visibility.Collapsed;
        /// <summary>
        /// Starts collapsed; Init shows it only when the register parameter PrnTicketQrCode is "1".
        /// </summary>
        public Visibility GetTicketVisibility
        {
            get => m_GetTicketVisibility; set
            {
                m_GetTicketVisibility = value;
                RaisePropertyChanged(() => GetTicketVisibility);
            }
        }
        /// <summary>
        /// 整单退款按钮显隐
        /// </summary>
        private Visibility m_ZDTKVisibility;
        /// <summary>
        /// Made visible only for the Success pay status.
        /// </summary>
        public Visibility ZDTKVisibility
        {
            get => m_ZDTKVisibility; set
            {
                m_ZDTKVisibility = value;
                RaisePropertyChanged(() => ZDTKVisibility);
            }
        }

        /// <summary>
        /// 部分退款按钮显隐
        /// </summary>
        private Visibility m_BFTKVisibility;
        /// <summary>
        /// Made visible for the PartReturn and Success statuses.
        /// </summary>
        public Visibility BFTKVisibility
        {
            get => m_BFTKVisibility; set
            {
                m_BFTKVisibility = value;
                RaisePropertyChanged(() => BFTKVisibility);
            }
        }

        /// <summary>
        /// 重打小票按钮显隐
        /// </summary>
        private Visibility m_CDXPVisibility;
        /// <summary>
        /// Made visible for the PartReturn and Success statuses, like the partial refund button.
        /// </summary>
        public Visibility CDXPVisibility
        {
            get => m_CDXPVisibility; set
            {
                m_CDXPVisibility = value;
                RaisePropertyChanged(() => CDXPVisibility);
            }
        }
        /// <summary>
        /// 反结转按钮显隐
        /// </summary>
        private Visibility m_FJZVisibility;
        /// <summary>
        /// Visible only for the Success status in one store edition. The SelectOrder setter also
        /// forces it hidden for short table ids.
        /// </summary>
        public Visibility FJZVisibility
        {
            get => m_FJZVisibility; set
            {
                m_FJZVisibility = value;
                RaisePropertyChanged(() => FJZVisibility);
            }
        }

        /// <summary>
        /// 订单金额类型
        /// </summary>
        private string m_DisplayTotalAmountType;
        /// <summary>
        /// Holds Constants.RETAILAMT or Constants.AMT, chosen for each selected row in the
        /// SelectOrder setter.
        /// </summary>
        public string DisplayTotalAmountType
        {
            get => m_DisplayTotalAmountType; set
            {
                m_DisplayTotalAmountType = value;
                RaisePropertyChanged(() => DisplayTotalAmountType);
            }
        }

        /// <summary>
        /// 订单日期
        /// </summary>
        private string m_SelectDateTime;
        public string SelectDateTime
        {
            get => m_SelectDateTime; set
            {
                m_SelectDateTime = value;
                RaisePropertyChanged(() => SelectDateTime);
            }
        }

        /// <summary>
        /// 是否网络模式
        /// </summary>
        private bool m_NetworkQueryFlag;
        /// <summary>
        /// Read on every Query and every detail load, so a row's list data and its detail come from
        /// the same source only while this stays unchanged.
        /// </summary>
        public bool NetworkQueryFlag
        {
            get => m_NetworkQueryFlag; set
            {
                m_NetworkQueryFlag = value;
                RaisePropertyChanged(() => NetworkQueryFlag);
            }
        }

        /// <summary>
        /// 整单退款备注
        /// </summary>
        private string m_AllReturnOrderRemark;
        /// <summary>
        /// Filled from the full-refund dialog and copied into the remark fields of the return bill
        /// and its items by both ReturnOrder overloads. The setter raises no change notification.
        /// </summary>
        public string AllReturnOrderRemark
        {
            get => m_AllReturnOrderRemark; set
            {
                m_AllReturnOrderRemark = value;
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        public ICommand QueryCommand
        {
            get
            {
                // Each read of a command property builds a new RelayCommand around its method,
                // with no can-execute check.
                return new RelayCommand(Query);
            }
        }
        /// <summary>
        /// 向上翻页
        /// </summary>
        public ICommand UpCommand
        {
            get
            {
                return new RelayCommand(Up);
            }
        }

        /// <summary>
        /// 向下翻页
        /// </summary>
        public ICommand DownCommand
        {
            get
            {
                return new RelayCommand(down);
            }
        }

        /// <summary>
        /// 反结转
        /// </summary>
        public ICommand ReverseOrderCommand
        {
            get
            {
                // ReverseOrder, OrderAllReturn and OrderPartReturn do their own permission and
                // state checks, so these commands are always enabled.
                return new RelayCommand(ReverseOrder, false);
            }
        }

        /// <summary>
        /// 整单退款
        /// </summary>
        public ICommand OrderAllReturnCommand
        {
            get
            {
                return new RelayCommand(OrderAllReturn, false);
            }
        }

        /// <summary>
        /// 部分退款
        /// </summary>
        public ICommand OrderPartReturnCommand
        {
            get
            {
                return new RelayCommand(OrderPartReturn, false);
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                return new RelayCommand(Reset);
            }
        }

        /// <summary>
        /// 操作日志
        /// </summary>
        public ICommand OrderLogCommand
        {
            get
            {
                return new RelayCommand(OrderLog);
            }
        }

        /// <summary>
        /// 重打小票
        /// </summary>
        public ICommand ReprintOrderCommand
        {
            get
            {
                return new RelayCommand(ReprintOrder);
            }
        }

        /// <summary>
        /// 开发票
        /// </summary>
        public ICommand OrderReceiptCommand
        {
            get
            {
                return new RelayCommand(OrderReceipt);
            }
        }

        /// <summary>
        /// 获取取餐码
        /// </summary>
        public ICommand GetTicketCommand
        {
            get
            {
                return new RelayCommand(ReGetTicket);
            }
        }

        /// <summary>
        /// Sizes a page from the grid height, sets the pickup-code button and runs the first query.
        /// </summary>
        public void Init(double datagridheight)
        {
            // The pickup-code button follows the register parameter; any value other than "1"
            // hides it.
            if (CommBusiness.cashRegisterParam.PrnTicketQrCode == "1")
            {
                GetTicketVisibility = Visibility.Visible;
            }
            else
            {
                GetTicketVisibility = Visibility.Collapsed;
            }
            // The cast binds before the division, so this is integer division: a height of 600.7
            // gives 600 / 55 = 10 rows per page. A height under 55 gives a page size of 0.
            QueryOrderParameter.pagesize = (int)datagridheight / 55;
            Query();
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void Query()
        {
            // Clearing the detail first means that an empty or failed load leaves no earlier
            // order's items on screen or open to the refund commands.
            OrderDetail = null;
            if (NetworkQueryFlag)
            {
                // The API result carries the rows in Data. If Data is not an ObservableCollection
                // of t_sale_masterDto, the cast yields null and the list is emptied.
                BusinessResult result = orderbusiness.GetOrderList(QueryOrderParameter);
                if (result.Success)
                {
                    OrderList = result.Data as ObservableCollection<t_sale_masterDto>;
                    if (OrderList != null && OrderList.Count > 0)
                    {
                        // Selecting the first row triggers the SelectOrder setter, which loads its
                        // detail and sets the buttons.
                        SelectOrder = OrderList.FirstOrDefault(); ;
                    }
                }
                else
                {
                    // A failed API call leaves OrderList as it was, then shows and logs the
                    // message.
                    CMessageBox.Show(result.Message);
                    Log4NetService.NotesToFile(result.Message);
                }
            }
            else
            {
                // Local mode reads the page straight from the sale master store, using the same
                // parameter object.
                List<t_sale_masterDto> list = salemasterbusiness.QuerySaleMasterList(QueryOrderParameter);
                OrderList = list.ToObservableCollection();
                if (OrderList != null && OrderList.Count > 0)
                {
                    SelectOrder = OrderList.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// 下翻
        /// </summary>
        private void down()
        {
            // Stops at the last page known in pages. For currentpage 3 of 3 nothing happens; for 2
            // of 3 it moves to page 3 and queries again.
            if (QueryOrderParameter.currentpage >= QueryOrderParameter.pages)
            {
                return;
            }
            QueryOrderParameter.currentpage++;
            Query();
        }

        /// <summary>
        /// 上翻
        /// </summary>
        private void Up()
        {
            // Page 1 is the floor; a currentpage of 0 or less also stops here.
            if (QueryOrderParameter.currentpage <= 1)
            {
                return;
            }
            QueryOrderParameter.currentpage--;
            Query();
        }

        /// <summary>
        /// 根据订单ID查询订单详情
        /// </summary>
        /// <param name="saleid"></param>
        private void QueryOrderDetailBySaleID(string saleid)
        {
            // The pickup code always comes from the local store, even in network mode. It is
            // applied last, so it survives the table fields being overwritten.
            var takecode = salemasterbusiness.GetTakeCodeBySaleID(saleid);

            if (NetworkQueryFlag)
            {
                // Network mode takes the whole detail, orderinfo included, from the API. A failure
                // shows and logs the message and leaves OrderDetail unchanged.
                BusinessResult result = orderbusiness.GetOrderDetail(saleid);
                if (result.Success)
                {
                    OrderDetailDto dto = result.Data as OrderDetailDto;
                    OrderDetail = dto;
                }
                else
                {
                    CMessageBox.Show(result.Message);
                    Log4NetService.NotesToFile(result.Message);
                }
            }
            else
            {
                // Local mode builds orderinfo from the selected row, because the steps below read
                // table, bill and server data through orderinfo in both modes.
                OrderDetail = salemasterbusiness.QueryMasterDetail(saleid);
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
            if (OrderDetail != null)
            {
                // Items are regrouped by combid so each combination's members sit together. Groups
                // keep the order of their first item, and inside a group a higher combflag comes
                // first. Example: A(combid x, combflag 0), C(y, 0), B(x, 1) becomes B, A, C.
                OrderDetail.prolist = OrderDetail.prolist
                .GroupBy(c => c.combid)
                .Select(g =>
                {
                    var sortedGroup = g.OrderByDescending(i => i.combflag);
                    return sortedGroup;
                })
                .SelectMany(sortedGroup => sortedGroup)
                .ToObservableCollection();

                // CurrentTable is filled from orderinfo so reversal and printing can use it
                // without reloading. Its tmp object must already exist, because these lines write
                // into it rather than create it.
                CurrentTable.code = OrderDetail.orderinfo.tableno;
                CurrentTable.name = OrderDetail.orderinfo.tablename;
                CurrentTable.tableid = OrderDetail.orderinfo.tableid;

                CurrentTable.tmp.personnum = OrderDetail.orderinfo.personnum;
                CurrentTable.tmp.tablecode = OrderDetail.orderinfo.tableno;
                CurrentTable.tmp.tablename = OrderDetail.orderinfo.tablename;
                CurrentTable.tmp.tableid = OrderDetail.orderinfo.tableid;
                CurrentTable.tmp.billno = OrderDetail.orderinfo.billno;
                CurrentTable.tmp.servername = OrderDetail.orderinfo.servername;
                CurrentTable.tmp.remark = OrderDetail.orderinfo.remark;

                // The creation and bill times come from the list row, not from the detail.
                CurrentTable.tmp.createtime = SelectOrder.createtime;
                CurrentTable.tmp.billdate = SelectOrder.billdate;
            }
            // A blank pickup code leaves tmp.takecode as it was.
            if (!string.IsNullOrWhiteSpace(takecode))
            {
                CurrentTable.tmp.takecode = takecode;
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void Reset()
        {
            // Clears the bound collections in place and starts a fresh parameter object with its
            // default filters and paging. No query runs until the user asks for one.
            OrderList?.Clear();
            if (OrderDetail != null)
            {
                OrderDetail.prolist?.Clear();
                OrderDetail.paylist?.Clear();
            }
            QueryOrderParameter = new QueryOrderParameter();
            return;
        }

        /// <summary>
        /// 反结转
        /// </summary>
        private void ReverseOrder()
        {
            // The permission check comes first, so a user without rights is stopped before any
            // order check or message.
            if (!UserAuthManageHelper.CheckMenuAuth(PermissionHelper.KEY_REVERSEORDER_N, OwnerWindow))
            {
                return;
            }
            if (SelectOrder == null)
            {
                return;
            }
            // Only orders with billflag 0 can be reversed; any other flag gets the
            // PartBillCannotReverseOrder message.
            if (SelectOrder.billflag != 0)
            {
                CMessageBox.Show(Constants.PartBillCannotReverseOrder);
                return;
            }
            // Orders on the fast-food or branch table ids, or with no table id, each get their own
            // refusal message, because reversal needs a real table to reopen onto.
            if (SelectOrder.tableid == Constants.FastOrderTable)
            {
                CMessageBox.Show(Constants.FastFoodDoesNotSupportIt);
                return;
            }
            if (SelectOrder.tableid == Constants.BranchOrderTable)
            {
                CMessageBox.Show(Constants.TheBranchBillDoesNotSupportIt);
                return;
            }
            if (string.IsNullOrWhiteSpace(SelectOrder.tableid))
            {
                CMessageBox.Show(Constants.TableInformationNotFound);
                return;
            }
            // An order already marked with the return or reversal operation type is skipped without a message.
            if (SelectOrder.opertype == ReturnOrderOperType || SelectOrder.opertype == ReverseOrderOperType)
            {
                return;
            }
            var result = CMessageBox.Show(Constants.AreYouSureReverseOrder, Constants.Hint, CMessageBoxButton.OKCancel);
            // The dialog result is compared with the hash code of the OK enum value, which for an
            // int-based enum is its numeric value, cast to CMessageBoxResult.
            if (result != (CMessageBoxResult)Window_Result.OK.GetHashCode())
            {
                return;
            }
            Log4NetService.NotesToFile("<反结转>开始反结转，桌号:" + SelectOrder.tablename);
            // The items go back onto the table first; money is refunded only if the table accepted
            // them.
            BusinessResult upTableResult = UpSaleMasterToHost();
            if (upTableResult.Success)
            {
                // The success message is shown before the refund runs. A failed refund then shows
                // ReturnSettlementFailed and stops before the original order is marked.
                CMessageBox.Show(Constants.ReturnSettlementSuccessful);
                var success = BaseReverseOrder(ReverseOrderOperType);
                if (!success)
                {
                    CMessageBox.Show(Constants.ReturnSettlementFailed);
                    return;
                }
                // After the refund, the API is told of the reversal, the original row is marked
                // with ReverseOrderOperType and the list is reloaded.
                orderbusiness.GetPCReveCheckout(SelectOrder.saleid);
                salemasterbusiness.UpdateMasterOpertype(SelectOrder.saleid, ReverseOrderOperType);
                Query();

                // A new current bill number is generated here, because ReturnOrder advances it
                // only for the return operation type.
                CommBusiness.GenBillNo();
            }
            else
            {
                CMessageBox.Show(upTableResult.Message);
            }
        }

        /// <summary>
        /// 整单退款
        /// </summary>
        private void OrderAllReturn()
        {
            // With no detail loaded there is nothing to refund.
            if (OrderDetail == null)
            {
                return;
            }

            // Orders already marked as returned are skipped without a message.
            if (SelectOrder.opertype == ReturnOrderOperType)
            {
                return;
            }

            // A whole-refund bill or a return bill is itself a refund and cannot be refunded
            // again.
            if (SelectOrder.billtype == (int)EnumBillType.RefundWhole || SelectOrder.billtype == (int)EnumBillType.ReturnBill)
            {
                CMessageBox.Show(Constants.ItCannotRefundTheBill);
                return;
            }
            // If any item carries the refund value of douyinflag, the user is warned that the
            // refund may be partial and can cancel.
            if (OrderDetail.prolist.Any(c => c.douyinflag == (int)EnumDouYinFlag.DouYinRefund))
            {
                var result1 = CMessageBox.Show(Constants.DouYinRefundMayPartial, CMessageBoxButton.OKCancel);
                if (result1 != (CMessageBoxResult)Window_Result.OK.GetHashCode())
                {
                    return;
                }
            }
            // Here permission is checked after the order checks, unlike in reversal where it comes
            // first.
            if (!UserAuthManageHelper.CheckMenuAuth(PermissionHelper.KEY_ORDERALLRETURN_N, OwnerWindow))
            {
                return;
            }
            Log4NetService.NotesToFile("<整单退款>开始整单退款");
            // When billflag is not 0, any item with subqty above zero blocks a whole refund. For
            // example, an item with subqty 1 left by an earlier partial refund shows
            // PartRefundDoNotBillRefund.
            if (SelectOrder.billflag != 0)
            {
                if (OrderDetail.prolist.Any(i => i.subqty > decimal.Zero))
                {
                    CMessageBox.Show(Constants.PartRefundDoNotBillRefund);
                    return;
                }
            }
            // The dialog shows the payments. Its view model supplies the remark and the two print
            // choices read below.
            OrderAllReturnView returnview = new OrderAllReturnView(OrderDetail.paylist);
            var result = returnview.ShowDialog(OwnerWindow);
            if (result == true)
            {
                // The remark is stored before BaseReverseOrder because ReturnOrder copies
                // AllReturnOrderRemark into the return bill and its items.
                AllReturnOrderRemark = (returnview.DataContext as OrderAllReturnViewModel).Remark;
                var success = BaseReverseOrder(ReturnOrderOperType);
                if (success)
                {
                    // On success the original row's billflag is updated; the list is reloaded
                    // after the print steps, which reselects the first row.
                    salemasterbusiness.UpdateMasterBillflag(SelectOrder.saleid, (int)EnumBillflag.Partbillflag);
                }
                if ((returnview.DataContext as OrderAllReturnViewModel).PrintFlag)
                {
                    try
                    {
                        // Printing runs on a background STA thread so the UI thread is not held.
                        // STA is the apartment WPF objects need, and IsBackground lets the
                        // application exit without waiting for it.
                        object[] printObjs = new object[] { CurrentTable.tmp.DeepClone(), OrderDetail.prolist?.ToList(), OrderDetail.paylist?.ToList() };
                        Thread t = new Thread(new ThreadStart(() => BeginPrintOrderBill(printObjs)));
                        t.SetApartmentState(ApartmentState.STA);
                        t.IsBackground = true;
                        t.Start();
                    }
                    catch { }
                }


                if ((returnview.DataContext as OrderAllReturnViewModel).RetPrintFlag)
                {
                    try
                    {
                        if (OrderDetail.prolist != null)
                        {
                            // Every item is flagged for print and label, and a null or blank
                            // saleid becomes an empty string before the print log is saved.
                            foreach (var item in OrderDetail.prolist)
                            {
                                item.printflag = 1;
                                item.labelflag = 1;
                                if (string.IsNullOrWhiteSpace(item.saleid))
                                {
                                    item.saleid = "";
                                }
                            }
                        }
                        if ((returnview.DataContext as OrderAllReturnViewModel).RetPrintFlag)
                        {
                            // prnretflag is set on both the table's bill and each item before
                            // SavePrintLog reads them.
                            CurrentTable.tmp.prnretflag = 1;
                            OrderDetail.prolist?.ToList().ForEach(a => a.prnretflag = 1);
                        }

                        // Only items with a negative qty and a hangflag other than 1 go into the
                        // print log, so the list passed may be empty.
                        printService.SavePrintLog(CurrentTable, OrderDetail.prolist?.ToList().Where(c => c.qty < 0 && c.hangflag != 1).ToList());
                    }
                    catch { }
                }
                if (success)
                {
                    Query();
                }
            }

        }

        /// <summary>
        /// 部分退款
        /// </summary>
        private void OrderPartReturn()
        {
          
            // With no detail loaded there is nothing to refund.
            if (OrderDetail == null)
            {
                return;
            }
            // Orders already marked as returned are skipped without a message.
            if (SelectOrder.opertype == ReturnOrderOperType)
            {
                return;
            }
            // A whole-refund bill or a return bill cannot be partly refunded either.
            if (SelectOrder.billtype == (int)EnumBillType.RefundWhole || SelectOrder.billtype == (int)EnumBillType.ReturnBill)
            {
                CMessageBox.Show(Constants.ItCannotBePartiallyRefunded);
                return;
            }
            // Items with the normal value of douyinflag mean the order contains packages, which
            // cannot be partly refunded.
            if (OrderDetail.prolist.Any(c => c.douyinflag == (int)EnumDouYinFlag.DouYinNomal))
            {
                CMessageBox.Show(Constants.TheOrderContainsPackages);
                return;
            }
            if (!UserAuthManageHelper.CheckMenuAuth(PermissionHelper.KEY_ORDERPARTPERTURN_N, OwnerWindow))
            {
                return;
            }
            Log4NetService.NotesToFile("<部分退款>开始部分退款");

            // Earlier refunds against this bill are looked up by bill number, so the dialog can
            // see how much of each payment has already gone back.
            List<t_sale_paywayDto> retlist = salemasterbusiness.GetReturnPaywayList(SelectOrder.billno);
            var dialogpaylist = OrderDetail.paylist?.Select(p => p.DeepClone()).ToObservableCollection();
            if (retlist != null && retlist.Count > 0)
            {
                //判断已支付退款过的支付方式
                foreach (var item in dialogpaylist)
                {
                    // Matched by payid: a payment with 30 refunded before gets 30 added to its
                    // rramt. Payments with no earlier refund are left as they are.
                    var tempByPaywayDto = retlist.FirstOrDefault(i => i.payid == item.payid);
                    if (tempByPaywayDto != null)//已经退过部分款
                    {
                        item.rramt = item.rramt + tempByPaywayDto.rramt;
                    }
                }
            }

            // The bill number is taken before the dialog so the money refund and the saved return
            // bill share it.
            string billno = CommBusiness.GetCurrentBillNo();
            OrderPartReturnView view = new OrderPartReturnView(OrderDetail.prolist, dialogpaylist);
            var result = view.ShowDialog(OwnerWindow);
            if (result == true)
            {
                var viewmodel = view.DataContext as OrderPartReturnViewModel;
                List<t_sale_paywayDto> paylist = viewmodel.Paylist.ToList();
                // Only lines with a non-zero lssubqty are refunded.
                List<t_sale_detail_tmpDto> proDetaillist = viewmodel.SaledetailList.Where(c => c.lssubqty != 0).ToList();
                //生成退单
                foreach (var item in proDetaillist)
                {
                    // Each line becomes a return line: subqty grows by the entered Displaysubqty,
                    // rbqty holds what remains, and qty and the amounts follow lssubqty; int.Parse
                    // throws on a non-integer. Example: qty 3, subqty 0, Displaysubqty "1",
                    // lssubqty 1, sellprice 20, rrprice 18 gives subqty 1, rbqty 2, qty 1, sellamt
                    // 20 and rramt 18.
                    item.subqty += int.Parse(item.Displaysubqty);
                    item.rbqty = item.qty - item.subqty;
                    item.qty = item.lssubqty;
                    item.sellamt = item.sellprice * item.lssubqty;
                    item.rramt = item.rrprice * item.lssubqty;
                }
                // The print choices are kept in fields because the partial ReturnOrder overload
                // reads them after the money is returned.
                m_PartPrintFlag = viewmodel.PrintFlag;
                m_PartRetPrintFlag = viewmodel.PartRetPrintFlag;
                // Money goes back first. returnObject[0] is the success flag and returnObject[1]
                // the message shown on failure; the bill is saved only when the refund succeeded.
                object[] returnObject = returnBusniess.ReturnMoney(paylist, billno, true);
                if ((bool)returnObject[0])
                {
                    if (ReturnOrder(proDetaillist, paylist, viewmodel.Remark, billno))
                    {
                        // After a partial refund is saved and uploaded, the original row's
                        // billflag is updated and the list is reloaded.
                        salemasterbusiness.UpdateMasterBillflag(SelectOrder.saleid, (int)EnumBillflag.FullBill);
                        Query();
                    }
                }
                else
                {
                    CMessageBox.Show(returnObject[1].ToString());
                    Log4NetService.NotesToFile(Constants.RefundResults + returnObject[1].ToString());
                }
            }
        }

        /// <summary>
        /// 反结转、整单退款的基础方法
        /// </summary>
        /// <param name="opertype"></param>
        /// <returns></returns>
        private bool BaseReverseOrder(int opertype)
        {
            // Shared by reversal and full refund: every payment of the loaded detail is refunded
            // under a fresh bill number, and only then is the negated bill written under that same
            // number. Returns false if the money refund fails, after showing and logging the
            // message.
            string billno = CommBusiness.GetCurrentBillNo();
            object[] returnObject = returnBusniess.ReturnMoney(OrderDetail.paylist.ToList(), billno, false);
            if ((bool)returnObject[0])
            {
                return ReturnOrder(opertype, billno);
            }
            else
            {
                CMessageBox.Show(returnObject[1].ToString());
                Log4NetService.NotesToFile(Constants.RefundResults + returnObject[1].ToString());
                return false;
            }
        }

        /// <summary>
        /// 退单
        /// </summary>
        /// <param name="opertype"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        private bool ReturnOrder(int opertype, string billno)
        {
            // Works on a deep clone so the selected row stays as listed. The clone keeps its
            // original bill number in returnbillno and takes the new bill number and a new saleid.
            t_sale_masterDto masterdto = SelectOrder.DeepClone();
            masterdto.returnbillno = masterdto.billno;
            masterdto.billno = billno;
            masterdto.saleid = CommBusiness.GetVarcharPrimaryID();
            // Money fields are negated: an order with amt 100 and payment 100 gives a return bill
            // with amt -100 and payment -100.
            masterdto.amt = -masterdto.amt;
            masterdto.changeamt = -masterdto.changeamt;
            masterdto.dscamt = -masterdto.dscamt;
            masterdto.payment = -masterdto.payment;
            masterdto.addamt = -masterdto.addamt;
            masterdto.retailamt = -masterdto.retailamt;
            masterdto.roundamt = -masterdto.roundamt;
            masterdto.remark = AllReturnOrderRemark;
            masterdto.operremark = AllReturnOrderRemark;
            masterdto.createtime = DateTime.Now;
            masterdto.upflag = (int)EnumUploadFlag.NoUploaded;
            masterdto.sid = CommBusiness.SID;
            masterdto.spid = CommBusiness.SPID;
            masterdto.cashname = CommBusiness.systemParam.SysUserModel.name;
            masterdto.cashid = CommBusiness.systemParam.SysUserModel.userid.ToString();
            masterdto.servername = CommBusiness.systemParam.SysUserModel.name;
            masterdto.serverid = CommBusiness.systemParam.SysUserModel.userid.ToString();
            masterdto.opertype = opertype;
            masterdto.serviceamt = -masterdto.serviceamt;
            masterdto.lowamt = -masterdto.lowamt;
            // operamt is assigned after amt was negated, so it holds the negative total: -100 in
            // that example.
            masterdto.operamt = masterdto.amt;
            // The new bill gets billflag 2 and the given opertype, and the cashier, server and
            // operator become the logged-in user.
            masterdto.billflag = 2;
            //退单账号为当前登录账号
            masterdto.operid = CommBusiness.systemParam.SysUserModel.userid;
            masterdto.opername = CommBusiness.systemParam.SysUserModel.name;
            //退单桌码为当前桌码
            masterdto.tableno = SelectOrder.tableno;
            masterdto.billdate = CommBusiness.GetDateTimeNow();//结算时间改为提交退单的时间

            ObservableCollection<t_sale_paywayDto> paydetail = new ObservableCollection<t_sale_paywayDto>();
            ObservableCollection<t_sale_detail_tmpDto> proDetail = new ObservableCollection<t_sale_detail_tmpDto>();
            // Each payment is cloned, negated, tied to the new saleid and given a refund-success
            // status.
            foreach (var item in OrderDetail.paylist)
            {
                var temppay = item.DeepClone();
                temppay.changeamt = -item.changeamt;
                temppay.payamt = -item.payamt;
                temppay.rate = -item.rate;
                temppay.rramt = -item.rramt;
                temppay.saleid = masterdto.saleid;
                temppay.paystatus = (int)EnumPayResult.RefundSuccess;
                temppay.machno = CommBusiness.MachNo;
                temppay.clienttype = Constants.PcClentId;
                // 退款的话，会员余额变化 1、更新会员余额（vip_nowmoney）
                if (temppay.payid == Constants.PAY_JKONECARD)
                {
                    // For member-card payments the current card balance is fetched into
                    // vipnowmoney. If the lookup fails or returns no member, the cloned value
                    // stays.
                    BusinessResult result = new ApiElleNiaMemberBusiness().GetOneCardMemberInfo(temppay.vipid);
                    if (result.Success && result.Data != null)
                    {
                        t_vip_infoDto dto = result.Data as t_vip_infoDto;
                        if (dto != null)
                        {
                            temppay.vipnowmoney = dto.nowmoney;
                        }
                    }
                }
                paydetail.Add(temppay);
            }

            masterdto.pays = paydetail;

            // Each item is cloned with its qty and amounts negated. retonlyid links it to the
            // original line and a new onlyid is issued; sellprice and rrprice keep their sign
            // here, and operamt keeps the original positive rramt.
            foreach (var item in OrderDetail.prolist)
            {
                var tempprodetail = item.DeepClone();
                tempprodetail.saleid = masterdto.saleid;
                tempprodetail.sellprice = item.sellprice;
                tempprodetail.rrprice = item.rrprice;
                tempprodetail.rramt = -item.rramt;
                tempprodetail.cookaddamt = -item.cookaddamt;
                tempprodetail.qty = -item.qty;
                tempprodetail.roundamt = -item.roundamt;
                tempprodetail.spid = CommBusiness.SPID;
                tempprodetail.billno = masterdto.billno;
                tempprodetail.presentflag = SaleItemPresentFlag.Y;
                tempprodetail.opertype = (int)EnumOperType.Returnmoney;
                tempprodetail.operid = CommBusiness.systemParam.SysUserModel.userid;
                tempprodetail.opername = CommBusiness.systemParam.SysUserModel.name;
                tempprodetail.salesid = CommBusiness.systemParam.SysUserModel.userid;
                tempprodetail.salesname = CommBusiness.systemParam.SysUserModel.name;
                tempprodetail.operamt = item.rramt;
                tempprodetail.remark = AllReturnOrderRemark;
                tempprodetail.operremark = AllReturnOrderRemark;
                tempprodetail.retonlyid = item.onlyid;
                tempprodetail.onlyid = CommBusiness.GetPrimaryID();
                tempprodetail.addpoint = 0m;
                proDetail.Add(tempprodetail);
            }

            // The bill is mapped to the temporary master type that SavePayInfo takes; tablecode is
            // filled from tableno only when one exists.
            t_sale_master_tmpDto tmpmasterdto = DtoMapper.Convert<t_sale_masterDto, t_sale_master_tmpDto>(masterdto);
            if (!string.IsNullOrEmpty(masterdto.tableno))
            {
                tmpmasterdto.tablecode = masterdto.tableno;
            }
            // The bill, items and payments are saved locally and then uploaded. The return value
            // follows the upload, so a saved bill whose upload fails still returns false.
            var result1 = paybusiness.SavePayInfo(tmpmasterdto, proDetail, paydetail);
            if (result1)
            {
                bool upload = UpSaleOrderBusiness.ReverseOrderUpLoadSaleInfo(false);
                // Only the return type advances the bill number, shows the message and writes the
                // order log here; the reversal caller advances the bill number itself.
                if (opertype == ReturnOrderOperType)
                {
                   
                    CommBusiness.GenBillNo();
                    CMessageBox.ShowOK(Constants.ReverseOrderSucceeded, "", 3);
                    var orderlog = orderLogBusiness.NewReturnOrderLog(EnumOrderLogType.ReturnOrder, tmpmasterdto, proDetail.ToList(), masterdto.pays);
                    UpSaleOrderBusiness.UpOrderLog(new List<t_order_logDto>() { orderlog });
                }
                if (upload)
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
                return false;
            }
        }

        /// <summary>
        /// 部分退款
        /// </summary>
        /// <param name="proDetaillist"></param>
        /// <param name="payList"></param>
        /// <param name="remark"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        private bool ReturnOrder(List<t_sale_detail_tmpDto> proDetaillist, List<t_sale_paywayDto> payList, string remark, string billno)
        {
            // Totals come from the prepared lines, retail from sellamt and actual from rramt.
            // Lines with sellamt 20 and rramt 18 give retailamt -20, amt -18 and dscamt -2.
            decimal retailamt = proDetaillist.Sum(i => i.sellamt);
            decimal amt = proDetaillist.Sum(i => i.rramt);
            // Unlike the full return, this bill is built fresh rather than cloned, with billflag
            // 1, the cancel-order operation type and the original bill number in returnbillno.
            // payment is the negated sum of returnrramt over payments other than PAY_REMOVE: a
            // card line of 18 and a PAY_REMOVE line of 2 give payment -18.
            t_sale_master_tmpDto masterdto = new t_sale_master_tmpDto
            {
                retailamt = -retailamt,
                amt = -amt,
                dscamt = -(retailamt - amt),
                billdate = CommBusiness.GetDateTimeNow(),
                billno = billno,
                saleid = CommBusiness.GetVarcharPrimaryID(),
                billtype = SelectOrder.billtype,
                cashid = CommBusiness.systemParam.SysUserModel.userid,
                cashname = CommBusiness.systemParam.SysUserModel.name,
                serverid = CommBusiness.systemParam.SysUserModel.userid,
                servername = CommBusiness.systemParam.SysUserModel.name,
                createid = CommBusiness.systemParam.SysUserModel.userid,
                createtime = DateTime.Now,
                createname = CommBusiness.systemParam.SysUserModel.name,
                machno = CommBusiness.MachNo,
                opertype = (int)EnumOperType.Cancelorder,
                payment = -payList.Where(c => c.payid != Constants.PAY_REMOVE).Sum(i => i.returnrramt),
                returnbillno = SelectOrder.billno,
                remark = remark,
                operremark = remark,
                sid = CommBusiness.SID,
                spid = CommBusiness.SPID,
                tableid = SelectOrder.tableid,
                vipid = SelectOrder.vipid,
                vipmobile = SelectOrder.vipmobile,
                vipname = SelectOrder.vipname,
                vipno = SelectOrder.vipno,
                billflag = 1,
                operid = CommBusiness.systemParam.SysUserModel.userid,
                opername = CommBusiness.systemParam.SysUserModel.name,
                tablecode = SelectOrder.tableno,
                tablename = SelectOrder.tablename
            };

            ObservableCollection<t_sale_paywayDto> paydetail = new ObservableCollection<t_sale_paywayDto>();
            ObservableCollection<t_sale_detail_tmpDto> proDetail = new ObservableCollection<t_sale_detail_tmpDto>();

            // Payments are negated using returnrramt, the amount given back this time, rather than
            // the original payamt.
            foreach (var item in payList)
            {
                var temppay = item.DeepClone();
                temppay.changeamt = -item.changeamt;
                temppay.payamt = -item.returnrramt;
                temppay.rate = -item.rate;
                temppay.rramt = -item.returnrramt;
                temppay.saleid = masterdto.saleid;
                temppay.machno = CommBusiness.MachNo;
                temppay.clienttype = Constants.PcClentId;
                // 退款的话，会员余额变化 1、更新会员余额（vip_nowmoney）
                if (temppay.payid == Constants.PAY_JKONECARD)
                {
                    // This is the same member-card balance refresh as in the full return; a failed
                    // lookup keeps the cloned value.
                    BusinessResult result = new ApiElleNiaMemberBusiness().GetOneCardMemberInfo(temppay.vipid);
                    if (result.Success && result.Data != null)
                    {
                        t_vip_infoDto dto = result.Data as t_vip_infoDto;
                        if (dto != null)
                        {
                            temppay.vipnowmoney = dto.nowmoney;
                        }
                    }
                }
                paydetail.Add(temppay);
            }

            // Lines are negated as in the full return, except that rrprice is negated too.
            // retonlyid keeps the original line's onlyid and a new onlyid is issued.
            foreach (var item in proDetaillist)
            {
                var tempprodetail = item.DeepClone();
                tempprodetail.saleid = masterdto.saleid;
                tempprodetail.sellprice = item.sellprice;
                tempprodetail.rrprice = -item.rrprice;
                tempprodetail.rramt = -item.rramt;
                tempprodetail.cookaddamt = -item.cookaddamt;
                tempprodetail.qty = -item.qty;
                tempprodetail.roundamt = -item.roundamt;
                tempprodetail.spid = CommBusiness.SPID;
                tempprodetail.billno = masterdto.billno;
                tempprodetail.presentflag = SaleItemPresentFlag.Y;
                tempprodetail.opertype = (int)EnumOperType.Returnmoney;
                tempprodetail.operid = CommBusiness.systemParam.SysUserModel.userid;
                tempprodetail.opername = CommBusiness.systemParam.SysUserModel.name;
                tempprodetail.salesid = CommBusiness.systemParam.SysUserModel.userid;
                tempprodetail.salesname = CommBusiness.systemParam.SysUserModel.name;
                tempprodetail.operremark = remark;
                tempprodetail.operamt = item.rramt;//对账用
                tempprodetail.remark = remark;//退单备注同步服务端
                tempprodetail.operremark = remark;//操作记录备注同步服务端
                tempprodetail.retonlyid = item.onlyid;
                tempprodetail.onlyid = CommBusiness.GetPrimaryID();
                tempprodetail.addpoint = 0m;
                proDetail.Add(tempprodetail);
            }

            // Saves locally, then uploads. Only a successful upload advances the bill number,
            // prints and logs; a failed save or upload shows its message and returns false.
            if (paybusiness.SavePayInfo(masterdto, proDetail, paydetail))
            {
                bool upload = UpSaleOrderBusiness.ReverseOrderUpLoadSaleInfo(false);
                if (upload)
                {
                    CommBusiness.GenBillNo();
                    CMessageBox.ShowOK(Constants.BackComplete, "", 3);
                    // The receipt prints on a background STA thread from the new bill, items and
                    // payments captured by the lambda. Print failures are logged, and exceptions
                    // inside the thread end there.
                    if (m_PartPrintFlag)
                    {
                        //小票打印
                        Thread t2 = new Thread(new ThreadStart(() =>
                        {
                            try
                            {
                                object[] obj = new object[] { masterdto, proDetail?.ToList(), paydetail?.ToList() };
                                BusinessResult result = PrnBusiness.PrintAllTicketInfo(null, (int)EnumMachType.MachType_Cash, null, null, obj);
                                if (!result.Success)
                                {
                                    Log4NetService.NotesToFile(result.Message);
                                }
                            }
                            catch { }
                        }));
                        t2.SetApartmentState(ApartmentState.STA);
                        t2.IsBackground = true;
                        t2.Start();
                    }
                    if (m_PartRetPrintFlag)
                    {
                        try
                        {
                            if (OrderDetail.prolist != null)
                            {
                                foreach (var item in proDetail)
                                {
                                    item.printflag = 1;
                                    item.labelflag = 1;
                                    if (string.IsNullOrWhiteSpace(item.saleid))
                                    {
                                        item.saleid = "";
                                    }
                                }
                            }
                            // CurrentTable.tmp is replaced by a copy of the new refund bill before
                            // SavePrintLog, so the shared table holds it until the next detail
                            // load or reprint replaces it.
                            masterdto.prnretflag = 1;
                            proDetail?.ToList().ForEach(a => a.prnretflag = 1);
                            CurrentTable.tmp = masterdto.DeepClone();
                            printService.SavePrintLog(CurrentTable, proDetail?.ToList().Where(c => c.qty < 0 && c.hangflag != 1).ToList());
                        }
                        catch { }
                    }

                    // The order log is written from the saved bill whether or not any print option
                    // was chosen.
                    var orderlog = orderLogBusiness.NewReturnOrderLog(EnumOrderLogType.PartialRefund, masterdto, proDetail.ToList(), paydetail);
                    UpSaleOrderBusiness.UpOrderLog(new List<t_order_logDto>() { orderlog });
                    return true;
                }
                else
                {
                    CMessageBox.Show(Constants.BackFailed);
                    return false;
                }
            }
            else
            {
                CMessageBox.Show(Constants.RefundFailed);
                return false;
            }
        }

        /// <summary>
        /// 操作日志
        /// </summary>
        private void OrderLog()
        {
            // Needs a selected row and the order-log permission; the log view then opens modally
            // with the row's saleid.
            if (SelectOrder == null)
            {
                return;
            }
            if (!UserAuthManageHelper.CheckMenuAuth(PermissionHelper.KEY_ORDERLOG_N, OwnerWindow))
            {
                return;
            }
            OrderLogView view = new OrderLogView(SelectOrder.saleid);
            view.ShowDialog();
        }

        /// <summary>
        /// 根据支付状态显示按钮
        /// </summary>
        /// <param name="flag"></param>
        private void ShowButtonByStatus(int flag)
        {
            // Everything is hidden first so each status starts from the same state. A flag
            // matching none of the three statuses leaves all six buttons hidden.
            KFPVisibility = Visibility.Collapsed;
            DDRZVisibility = Visibility.Collapsed;
            ZDTKVisibility = Visibility.Collapsed;
            BFTKVisibility = Visibility.Collapsed;
            CDXPVisibility = Visibility.Collapsed;
            FJZVisibility = Visibility.Collapsed;

            // A fully refunded order keeps only the invoice and DDRZ buttons. A partly refunded
            // one adds partial refund and reprint, and a paid one adds full refund as well.
            if (flag == (int)EnumPayStatus.AllReturn)  //全退款
            {
                KFPVisibility = Visibility.Visible;
                DDRZVisibility = Visibility.Visible;

            }
            else if (flag == (int)EnumPayStatus.PartReturn)//部分退款
            {
                KFPVisibility = Visibility.Visible;
                DDRZVisibility = Visibility.Visible;
                BFTKVisibility = Visibility.Visible;
                CDXPVisibility = Visibility.Visible;
            }
            else if (flag == (int)EnumPayStatus.Success)
            {
                KFPVisibility = Visibility.Visible;
                DDRZVisibility = Visibility.Visible;
                ZDTKVisibility = Visibility.Visible;
                BFTKVisibility = Visibility.Visible;
                CDXPVisibility = Visibility.Visible;
                // Reversal depends on the store edition: hidden for one, shown for the other, and
                // left hidden for any other edition value.
                if (CommBusiness.systemParam.StoreInfo.miniverflag == (int)PosEditionType.POSTYPE_GALVADEX)
                {
                    FJZVisibility = Visibility.Collapsed;
                }
                else if (CommBusiness.systemParam.StoreInfo.miniverflag == (int)PosEditionType.POSTYPE_TALMEREX)
                {
                    FJZVisibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// 重打小票
        /// </summary>
        private void ReprintOrder()
        {
            // Checks permission first, then requires a selected row; printing runs on a background
            // STA thread.
            if (!UserAuthManageHelper.CheckMenuAuth(PermissionHelper.KEY_REPRINTORDER_N, OwnerWindow))
            {
                return;
            }
            if (SelectOrder == null)
            {
                CMessageBox.Show(Constants.PleaseSelectTheOrderFirst);
                return;
            }
            Thread t = new Thread(new ThreadStart(PrintOrderBill));
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();

        }

        /// <summary>
        /// 获取取餐码
        /// </summary>
        private void ReGetTicket()
        {
            // Starts printing with no permission check once a detail is loaded, using whatever
            // CurrentTable.tmp and OrderDetail hold.
            if (OrderDetail == null)
            {
                return;
            }
            Thread t = new Thread(new ThreadStart(ReGetTicketPriter));
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
            return;
        }

        /// <summary>
        /// 开发票
        /// </summary>
        private void OrderReceipt()
        {
            // Checks permission and that a detail is loaded; the print reads CurrentTable.tmp and
            // OrderDetail as the last detail load left them.
            if (!UserAuthManageHelper.CheckMenuAuth(PermissionHelper.KEY_ORDERRECEIPT_N, OwnerWindow))
            {
                return;
            }
            if (OrderDetail == null)
            {
                return;
            }

            Thread t = new Thread(new ThreadStart(ReprintReceipt));
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// 通知服务器原桌加菜
        /// </summary>
        /// <returns></returns>
        private BusinessResult UpSaleMasterToHost()
        {
            // Builds a table bill from the selected order under a new saleid, with its items and
            // the add-items operation type, to put the order back on its table.
            tableMasterTmpDto tmptablemaster = new tableMasterTmpDto();
            tmptablemaster.code = CurrentTable.code;
            tmptablemaster.name = CurrentTable.name;
            t_sale_master_tmpDto tmpsaleMaster = DtoMapper.Convert<t_sale_masterDto, t_sale_master_tmpDto>(SelectOrder);
            tmptablemaster.tmp = tmpsaleMaster;
            tmptablemaster.tmp.personnum = CurrentTable.tmp.personnum;
            tmptablemaster.tmp.remark = CurrentTable.tmp.remark;
            tmptablemaster.tmp.saleid = CommBusiness.GetVarcharPrimaryID();
            // ToList makes a new list, but the items are the same objects as in
            // OrderDetail.prolist, so the changes made in the loop below also apply to the loaded
            // detail.
            tmptablemaster.tmp.detailList = OrderDetail.prolist?.ToList();
            tmptablemaster.tmp.opertype = (int)EnumOperType.Addprocess;
            tmptablemaster.tableid = SelectOrder.tableid;
            tmptablemaster.name = SelectOrder.tablename;
            tmptablemaster.code = SelectOrder.tableno;

            tmptablemaster.tmp.machno = CommBusiness.MachNo;
            // The table bill starts with no bill number and zero payment, and the logged-in user
            // is set as its operator, cashier and server.
            tmptablemaster.tmp.billno = "";
            tmptablemaster.tmp.payment = 0;
            tmptablemaster.tmp.operid = CommBusiness.systemParam.SysUserModel.userid;
            tmptablemaster.tmp.opername = CommBusiness.systemParam.SysUserModel.name;
            tmptablemaster.tmp.returnbillno = SelectOrder.billno; //pc原单反结转后，桌台加菜退单号应为原单号
            tmptablemaster.tmp.cashname = CommBusiness.systemParam.SysUserModel.name;
            tmptablemaster.tmp.cashid = CommBusiness.systemParam.SysUserModel.userid.ToString();
            tmptablemaster.tmp.servername = CommBusiness.systemParam.SysUserModel.name;
            tmptablemaster.tmp.serverid = CommBusiness.systemParam.SysUserModel.userid.ToString();

            // Each item's cooking entries are matched by its old onlyid before a new onlyid
            // replaces it, and they are then given new ids pointing to the new item id. The order
            // matters, because matching after the reassignment would find nothing.
            foreach (var item in tmptablemaster.tmp.detailList)
            {
                item.addpoint = 0m;
                if (OrderDetail.cooklist != null)
                {
                    item.cooklist = OrderDetail.cooklist.Where(i => i.onlyid == item.onlyid)?.ToList();
                }
                item.billno = CommBusiness.GetCurrentBillNo();
                item.onlyid = CommBusiness.GetPrimaryID();
                item.saleid = tmptablemaster.tmp.saleid;
                item.billno = "";
                item.salesid = CommBusiness.systemParam.SysUserModel.userid;
                item.salesname = CommBusiness.systemParam.SysUserModel.name; ;
                item.operid = CommBusiness.systemParam.SysUserModel.userid;
                item.opername = CommBusiness.systemParam.SysUserModel.name;
                item.cooklist.ForEach(i =>
                {
                    i.cookonlyid = CommBusiness.GetPrimaryID();
                    i.onlyid = item.onlyid;
                });
            }

            //先判断当前订单是否为空闲桌台
            var detailDto = saleMasterTmpBusiness.GetSaleMasterTmpDtoByTableID(tmptablemaster.tmp.tableid);

            // Only a table with no temporary bill, or one in the Wait status, takes the items;
            // totals are recalculated and the table is set to Using. Any other state fails with
            // OnTheCurrentTableTable, and ReverseOrder then stops before refunding.
            if (detailDto == null || detailDto.tablestatus == Models.DtoModels.EnumTableStatus.Wait)
            {
                Log4NetService.NotesToFile("<反结转>桌台加菜,桌台名:" + tmptablemaster.tmp.tablename + ",桌台加菜中...");
                saleMasterTmpBusiness.MasterCalc(CurrentTable, tmptablemaster.tmp.detailList);
                BusinessResult result = hostTableMasterTmpBusiness.TableOpeFullOrderDishes(tmptablemaster, tmptablemaster.tmp.detailList, Models.DtoModels.EnumTableStatus.Using);
                if (!result.Success)
                {
                    Log4NetService.NotesToFile("<反结转>桌台加菜,桌台名:" + tmptablemaster.tmp.tablename + "失败," + result.Message);

                    // A failed server call is logged and returned with BackServiceFailed in front
                    // of its message.
                    return new BusinessResult(false, Constants.BackServiceFailed+ result.Message);
                }
                else
                {
                    return new BusinessResult(true, "");
                }
            }
            else
            {
                return new BusinessResult(false, Constants.OnTheCurrentTableTable);
            }
        }

        #region 小票打印
        /// <summary>
        /// 打印整单退款小票
        /// </summary>
        private void BeginPrintOrderBill()
        {
            // Prints from CurrentTable.tmp and the loaded items and payments as they are when the
            // thread runs; a failure is only logged.
            object[] objs = new object[] { CurrentTable.tmp, OrderDetail.prolist?.ToList(), OrderDetail.paylist?.ToList() };
            BusinessResult printResult = PrnBusiness.PrintAllTicketInfo(null, (int)EnumMachType.MachType_Cash, null, null, objs);
            if (!printResult.Success)
            {
                Log4NetService.NotesToFile(Constants.RefundedTicketPrintingFailed + printResult.Message);
            }
        }

        /// <summary>
        /// Prints the given bill, items and payments; a failure is only logged.
        /// </summary>
        private void BeginPrintOrderBill(object[] objs)
        {
            BusinessResult printResult = PrnBusiness.PrintAllTicketInfo(null, (int)EnumMachType.MachType_Cash, null, null, objs);
            if (!printResult.Success)
            {
                Log4NetService.NotesToFile(Constants.RefundedTicketPrintingFailed + printResult.Message);
            }
        }

        /// <summary>
        /// 打印订单票
        /// </summary>
        private void PrintOrderBill()
        {
            // The table's bill is first replaced by a mapping of the selected row, so the reprint
            // uses the listed order's header.
            CurrentTable.tmp = ComBusinessLayer.BaseBusiness.DtoMapper.Convert<Models.DtoModels.t_sale_masterDto, Models.DtoModels.t_sale_master_tmpDto>(SelectOrder);
            object[] obj = new object[] { CurrentTable.tmp, OrderDetail.prolist?.ToList(), OrderDetail.paylist?.ToList() };
            PrnSendModel sendmodel = new PrnSendModel();
            sendmodel.TicketRePrint = true;
            // TicketRePrint marks this as a reprint, and only this print call passes the trailing
            // 0.
            BusinessResult result = PrnBusiness.PrintAllTicketInfo(sendmodel, (int)EnumMachType.MachType_Cash, null, null, obj,0);
            if (!result.Success)
            {
                Log4NetService.NotesToFile(Constants.BillsPrintingFailed + result.Message);
            }
            // After the local print, a task with the bill number, the People operation type and
            // the saleid is sent through restPrint, whatever the local result was.
            printTaskDto ticketPrintTask = new printTaskDto();
            ticketPrintTask.billno = CurrentTable.tmp.billno;
            ticketPrintTask.opertype = ((int)EnumPrintOperType.People).ToString();
            ticketPrintTask.jobcontent = CurrentTable.tmp.saleid;
            apiPrintBusiness.restPrint(ticketPrintTask, false);
        }

        /// <summary>
        /// 重新获取取餐码
        /// </summary>
        private void ReGetTicketPriter()
        {
            // Sets the shared bprintfp flag, then prints from the current table bill, items and
            // payments; this method does not reset the flag.
            CommBusiness.bprintfp = true;
            object[] obj = new object[] { CurrentTable.tmp, OrderDetail.prolist?.ToList(), OrderDetail.paylist?.ToList() };
            BusinessResult result = PrnBusiness.PrintAllTicketInfo(null, (int)EnumMachType.MachType_Cash, null, null, obj);
            if (!result.Success)
            {
                Log4NetService.NotesToFile(Constants.PrintPickUpCodeFailure + result.Message);
            }
        }

        /// <summary>
        /// 重新打发票
        /// </summary>
        private void ReprintReceipt()
        {
            // Uses the same inputs as the other reprints, with TicketRePrint set; failures only go
            // to the log.
            object[] obj = new object[] { CurrentTable.tmp, OrderDetail.prolist?.ToList(), OrderDetail.paylist?.ToList() };
            PrnSendModel sendmodel = new PrnSendModel();
            sendmodel.TicketRePrint = true;
            BusinessResult result = PrnBusiness.PrintAllTicketInfo(sendmodel, (int)EnumMachType.MachType_Cash, null, null, obj);
            if (!result.Success)
            {
                Log4NetService.NotesToFile(Constants.InvoicePrintingFailed + result.Message);
            }
        }
        #endregion
    }
}
