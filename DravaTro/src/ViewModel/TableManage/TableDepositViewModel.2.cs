/*
 * Drives a two-tab deposit dialog for one table. The first tab loads the deposit payment methods
 * at construction, lets staff pick one (overflow methods open in a separate picker) and, on OK,
 * validates, charges through PayManageHelper, saves the deposit and optionally prints it. The
 * second tab loads a paged search of deposit records the first time it is opened, pages through
 * them and refunds the selected record. The two tabs share SelectPayway, which drives the window
 * title, and TabSelectedIndex, whose setter triggers the title update and the lazy list load. OkUI
 * branches on the tab.
 */
using AutoMapper;
using DravaTro.Helper;
using DravaTro.View.OrderManage;
using DravaTro.View.PayManage;
using DravaTro.View.TableManage;
using DravaTro.ViewModel.PayManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.PrintModels;
using Models.ReportModels;
using StyleCommon.CommControls.CMessageBox;
using StyleCommon.CommControls.Keyboard;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.TableManage
{
    /// <summary>
    /// 订金管理功能
    /// </summary>
    public class TableDepositViewModel : BaseViewModel
    {
        /// <summary>
        /// 支付方式业务
        /// </summary>
        private IPayBusiness payBusiness = new PayBusiness();

        /// <summary>
        /// 订金管理webapi业务
        /// </summary>
        private IApiDepositBusiness apiDepositBusiness = new ApiDepositBusiness();

        /// <summary>
        /// 退订金业务
        /// </summary>
        private IApiReturnBusiness returnBusiness = new ApiReturnBusiness();

        /// <summary>
        /// 小票业务类
        /// </summary>
        private IPrnModelBusiness prnModelBusiness = new PrnModelBusiness();

        /// <summary>
        /// 订金支付方式列表
        /// </summary>
        private List<t_bi_paywayDto> PaywayList;
        #region 属性

        /// <summary>
        /// Table the deposit is taken for; SureMoney needs its tableid, its tmp.saleid and its
        /// name, and InitList uses the name as the default search text.
        /// </summary>
        private tableMasterTmpDto tableDto;
        /// <summary>
        /// 当前餐桌
        /// </summary>
        public tableMasterTmpDto TableDto
        {
            get { return tableDto; }
            set
            {
                tableDto = value;
                RaisePropertyChanged(() => TableDto);
            }
        }

        private int tabSelectedIndex;
        /// <summary>
        /// 当前选中的Tab
        /// </summary>
        public int TabSelectedIndex
        {
            get { return tabSelectedIndex; }
            set
            {
                // The field is stored before TabChanged runs, because TabChanged and
                // OperateWinTitle read TabSelectedIndex to decide what to do.
                tabSelectedIndex = value;
                TabChanged();
                RaisePropertyChanged(() => TabSelectedIndex);
            }
        }

        private string inputAmtText;
        /// <summary>
        /// 输入的金额
        /// </summary>
        public string InputAmtText
        {
            get { return inputAmtText; }
            set
            {
                inputAmtText = value;
                RaisePropertyChanged(() => InputAmtText);
            }
        }

        /// <summary>
        /// Initial title before any payment method is chosen; the first OperateWinTitle call
        /// replaces it.
        /// </summary>
        private string _winTitle = "业务录入: 支付方式";
        /// <summary>
        /// 窗口标题
        /// </summary>
        public string winTitle
        {
            get { return _winTitle; }
            set
            {
                _winTitle = value;
                RaisePropertyChanged(() => winTitle);
            }
        }


        /// <summary>
        /// 绑定关注支付方式列表
        /// </summary>
        private ObservableCollection<t_bi_paywayDto> _bindPaywayList = new ObservableCollection<t_bi_paywayDto>();
        public ObservableCollection<t_bi_paywayDto> BindPaywayList
        {
            get { return _bindPaywayList; }
            set
            {
                _bindPaywayList = value;
                RaisePropertyChanged(() => BindPaywayList);
            }
        }

        /// <summary>
        /// 绑定其他支付方式列表
        /// </summary>
        private ObservableCollection<t_bi_paywayDto> _bindOtherPaywayList = new ObservableCollection<t_bi_paywayDto>();
        public ObservableCollection<t_bi_paywayDto> BindOtherPaywayList
        {
            get { return _bindOtherPaywayList; }
            set
            {
                _bindOtherPaywayList = value;
                RaisePropertyChanged(() => BindOtherPaywayList);
            }
        }

        /// <summary>
        /// 选中支付方式
        /// </summary>
        private t_bi_paywayDto selectPayway;
        public t_bi_paywayDto SelectPayway
        {
            get { return selectPayway; }
            set
            {
                // Storing first and then calling OperateWinTitle keeps the title in step with
                // every selection, including the one made from the constructor.
                selectPayway = value;
                OperateWinTitle();
                RaisePropertyChanged(() => SelectPayway);
            }
        }

        /// <summary>
        /// 打印标识
        /// </summary>
        private bool printFlag;
        /// <summary>
        /// Read only by SureMoney after a deposit has been saved; when false no receipt thread is
        /// started.
        /// </summary>
        public bool PrintFlag
        {
            get { return printFlag; }
            set
            {
                printFlag = value;
                RaisePropertyChanged(() => PrintFlag);
            }
        }

        #endregion

        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Each read of a command property builds a new RelayCommand, so the commands hold
                // no state of their own.
                return new RelayCommand(CancelUI);
            }
        }

        /// <summary>
        /// 确定命令
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OkUI);
            }
        }

        /// <summary>
        /// 付款命令
        /// </summary>
        public ICommand PayCommand
        {
            get
            {
                // The parameter is cast straight to t_bi_paywayDto in PayChanged, so the view must
                // bind the payment method tile itself as the command parameter.
                return new RelayCommand<object>(PayChanged);
            }
        }

        #region 模糊搜索
        #region 属性

        /// <summary>
        /// 查询方式
        /// </summary>
        public Dictionary<int, string> DateTypeList { get; set; } = new Dictionary<int, string>()
        {
            {1,"按台名"},
            {2,"按备注"}
        };
        /// <summary>
        /// 订单方式
        /// </summary>
        public Dictionary<string, string> StatusList { get; set; } = new Dictionary<string, string>()
        {
             {"收","收订金" },
             {"单","转单" },
             {"退","订金退款" },
             {"净","扣款" },
             { "制","订金退款+扣款" }
        };

        /// <summary>
        /// Stays null until the list tab is first opened; InitList uses that null as its "not yet
        /// loaded" test, so the defaults are applied once only.
        /// </summary>
        private QueryCriteriaModel _queryCriteria;
        /// <summary>
        /// 报表查询表
        /// </summary>
        public QueryCriteriaModel queryCriteria
        {
            get { return _queryCriteria; }
            set
            {
                _queryCriteria = value;
                RaisePropertyChanged(() => queryCriteria);
            }
        }

        /// <summary>
        /// Holds PageSize, CurrentPage, RowCount and PageCount for the list tab; Query updates it
        /// and PageUp/PageDown read it.
        /// </summary>
        private PageFooterModel _footerPageDto;
        /// <summary>
        /// 分页设置
        /// </summary>
        public PageFooterModel FooterPageDto
        {
            get { return _footerPageDto; }
            set
            {
                _footerPageDto = value;
                RaisePropertyChanged(() => FooterPageDto);
            }
        }

        /// <summary>
        /// 订金列表
        /// </summary>
        ObservableCollection<t_deposit_flowDto> _depositList = new ObservableCollection<t_deposit_flowDto>();
        public ObservableCollection<t_deposit_flowDto> DepositList
        {
            get
            {
                return _depositList;
            }
            set
            {
                _depositList = value;
                RaisePropertyChanged(() => DepositList);
            }
        }

        /// <summary>
        /// Row chosen in the deposit list; DepositReturn refunds a copy of it and checks its payid
        /// for the online-payment warning.
        /// </summary>
        private t_deposit_flowDto selectedItem;

        /// <summary>
        /// 选择项
        /// </summary>
        public t_deposit_flowDto SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
            }
        }
        #endregion

        /// <summary>
        /// 查询
        /// </summary>
        public ICommand QueryCommand
        {
            get
            {
                return new RelayCommand(QueryUI);
            }
        }
        /// <summary>
        /// 上一页
        /// </summary>
        public ICommand PageUpCommand
        {
            get
            {
                return new RelayCommand(PageUp);
            }
        }
        /// <summary>
        /// 下一页
        /// </summary>
        public ICommand PageDownCommand
        {
            get
            {
                return new RelayCommand(PageDown);
            }
        }

        /// <summary>
        /// 订金退单
        /// </summary>
        public ICommand DepositReturnCommand
        {
            get
            {
                return new RelayCommand<object>(DepositReturn);
            }
        }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="table"></param>
        public TableDepositViewModel(tableMasterTmpDto table)
        {
            // TableDto is set before QueryPayWayList so the table is in place before the first
            // method is selected and the title is built.
            TableDto = table;
            QueryPayWayList();
        }

        #region 函数
        /// <summary>
        /// Tab改变
        /// </summary>
        private void TabChanged()
        {
            OperateWinTitle();
            // Index 1 is the list tab and gets its data lazily; any other index returns focus to
            // the amount entry.
            if(TabSelectedIndex == 1)
            {
                InitList();
            }
            else
            {
                BaseFocus();
            }
        }
        /// <summary>
        /// 查询付款方式模块
        /// </summary>
        private void QueryPayWayList()
        {
            // The first returned method is selected before the tiles are filled, so there is
            // always a default choice when the list is not empty.
            PaywayList = payBusiness.QueryDepositPaywayList();
            if (PaywayList != null && PaywayList.Count > 0)
            {
                PayWayChanged(PaywayList[0]);
            }
            // Splits methods into main tiles and an overflow list. Overflow starts only when there
            // are more than 16 methods: with 20, the first 15 go to BindPaywayList and the last 5
            // to BindOtherPaywayList. With exactly 16, all stay on the main tiles.
            for (int i = 0; i < (PaywayList?.Count ?? 0); i++)
            {
                if (BindPaywayList.Count >= 15 && PaywayList.Count > 16)
                {
                    BindOtherPaywayList.Add(PaywayList[i]);
                }
                else
                {
                    BindPaywayList.Add(PaywayList[i]);
                }
            }
            // When anything overflowed, a 16th "其他" tile carrying Constants.PAY_OTHER is appended;
            // it is not in PaywayList and only routes clicks to SelectOtherPayWay.
            if (BindOtherPaywayList?.Count() > 0)
            {
                BindPaywayList.Add(new t_bi_paywayDto()
                { payid = Constants.PAY_OTHER, code = "....", name = "其他" });
            }
        }
        /// <summary>
        /// 选择其他付款方式
        /// </summary>
        private void SelectOtherPayWay()
        {
            if (BindOtherPaywayList == null || BindOtherPaywayList.Count <= 0)
            {
                return;
            }
            // Shows the overflow methods in a picker dialog; a cancelled dialog leaves the current
            // selection unchanged.
            var viewModel = new PaySelectPaywayView(BindOtherPaywayList);
            if (viewModel.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            // The picked method is read from the dialog's view model and goes through
            // PayWayChanged like a tile click.
            var cashierDataModel = (PaySelectPaywayViewModel)viewModel.DataContext;
            PayWayChanged(cashierDataModel.SelectPayway);
        }

        /// <summary>
        /// 付款方式选择
        /// </summary>
        /// <param name="obj"></param>
        private void PayChanged(object obj)
        {
            t_bi_paywayDto dto = (t_bi_paywayDto)obj;
            // The "其他" placeholder opens the overflow picker instead of becoming the selected
            // method.
            if (dto.payid == Constants.PAY_OTHER)
            {
                SelectOtherPayWay();
                return;
            }
            PayWayChanged(dto);
        }

        /// <summary>
        /// 付款方式改变
        /// </summary>
        /// <param name="dto"></param>
        private void PayWayChanged(t_bi_paywayDto dto)
        {
            SeviceLayer.Log4NetService.NotesToFile("订金录入支付方式：" + dto.name);
            // Every flag is cleared before the match gets IsSelected, so at most one method is
            // highlighted. The match is looked up in PaywayList by payid, so SelectPayway always
            // refers to the shared list entry, not the instance passed in.
            PaywayList.ForEach(c => c.IsSelected = false);
            SelectPayway = PaywayList.FirstOrDefault(c => c.payid == dto.payid);
            SelectPayway.IsSelected = true;
        }

        /// <summary>
        /// 操作窗口标题
        /// </summary>
        private void OperateWinTitle()
        {
            // The method name is shown only on the entry tab; on the list tab the title is just
            // the prefix.
            winTitle = "业务录入: ";
            if (SelectPayway != null && TabSelectedIndex == 0)
            {
                winTitle = winTitle + " 支付方式：" + SelectPayway.name;
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void CancelUI()
        {
            BaseClose();
        }

        /// <summary>
        /// 确定事件
        /// </summary>
        private void OkUI()
        {
            // On the entry tab OK records a deposit; on the list tab it simply closes the dialog
            // as accepted.
            if (TabSelectedIndex == 0)
            {
                SureMoney();
            }
            else
            {
                BaseOKClose();
            }
        }

        /// <summary>
        /// 是否录入订金
        /// </summary>
        private void SureMoney() 
        {
            // Checks run in a fixed order. First the table is checked, then any existing deposit
            // for the same sale (only one is allowed), then the payment method and then the
            // amount. No money is charged until all of them pass.
            if (TableDto == null || string.IsNullOrWhiteSpace(TableDto.tableid))
            {
                CMessageBox.Show("请点击有效的餐桌！", 3);
                return;
            }
            var businessResult = apiDepositBusiness.GetDepositListBySaleID(TableDto.tmp.saleid);
            if (!businessResult.Success)
            {
                CMessageBox.Show(businessResult.Message, 3);
                return;
            }
            // A non-null Data means the sale already has a deposit; staff are told who took it and
            // how much, and must refund it before taking a new one.
            if (businessResult.Data != null)
            {
                var t_DepositFlowDto = (t_deposit_flowDto)businessResult.Data;
                CMessageBox.Show($"[{TableDto.name}]已经收订，收银员：【" + t_DepositFlowDto.payname + "】，收金额： 【" + t_DepositFlowDto.payamt + "】，可用后退款撤单！", 8);
                return;
            }
            if (SelectPayway == null)
            {
                CMessageBox.Show("请选择支付方式", 3);
                return;
            }
            decimal paymentAmt = 0;
            // Text that does not parse leaves paymentAmt at 0, so it is rejected together with
            // zero and negative amounts.
            decimal.TryParse(InputAmtText, out paymentAmt);
            if (paymentAmt <= 0)
            {
                CMessageBox.Show("请输入大于订金金额", 3);
                InputAmtText = "";
                BaseFocus();
                return;
            }
            // The copy, not the bound SelectPayway, goes to PayManageHelper.Pay, and afterwards
            // supplies the rate and the wxclientid and wxtrade values written into the deposit.
            t_bi_paywayDto selectPayWay = SelectPayway.DeepClone();
            SeviceLayer.Log4NetService.NotesToFile($"订金[{TableDto.name}],订金金额【{paymentAmt}】，进行付款");
            // A negative result from Pay ends the operation without saving anything.
            if (PayManageHelper.Pay(selectPayWay, paymentAmt, OwnerWindow) < 0)
            {
                return;
            }
            t_deposit_flowDto deposit = apiDepositBusiness.NewDeposit(TableDto);
            deposit.payid = selectPayWay.payid;
            deposit.payname = selectPayWay.name;
            deposit.payamt = paymentAmt;
            deposit.rate = selectPayWay.rate;
            // The realised amount is the paid amount times the method rate, e.g. 200 paid at a
            // rate of 0.9 records rramt 180.
            deposit.rramt = paymentAmt * selectPayWay.rate;
            deposit.third_order_no = selectPayWay.wxclientid;
            deposit.trade_no = selectPayWay.wxtrade;
            // The payment has already been taken at this point; if saving fails, the error message
            // is shown and the payment is returned the way a deposit refund does.
            var result = apiDepositBusiness.Add(deposit);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 3);
                var back = returnBusiness.ReturnMoney(new List<t_sale_paywayDto> { new t_sale_paywayDto { payid = selectPayWay.payid, payname = selectPayWay.name, payamt = paymentAmt, rate = selectPayWay.rate, rramt = deposit.rramt, vipid = selectPayWay.vipid, vipno = selectPayWay.vipno, wxclientid = selectPayWay.wxclientid, wxtrade = selectPayWay.wxtrade } }, deposit.billno);
                if (!(bool)back[0]) CMessageBox.Show(back[1].ToString(), 3);
                return;
            }
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully);
            #region 打印小票
            if (PrintFlag)
            {
                // Printing runs on its own thread so the dialog can close at once; a print failure
                // is only logged, never shown to staff.
                Thread PrintOrder = new Thread(delegate ()
                {
                    t_deposit_flowDto print = deposit;
                    object[] obj = new object[] { print };
                    var bussResult = prnModelBusiness.PrintAllTicketInfo(null, 13, null, null, obj);
                    if (!bussResult.Success)
                        SeviceLayer.Log4NetService.NotesToFile($"订金打印失败：" + bussResult.Message);
                });
                // The thread is set to STA before Start, because apartment state cannot be changed
                // once a thread is running; IsBackground keeps it from holding the process open.
                PrintOrder.SetApartmentState(ApartmentState.STA);
                PrintOrder.IsBackground = true;
                PrintOrder.Start();
            }
            #endregion
            // The dialog closes as accepted after a successful save whether or not a receipt was
            // requested.
            BaseOKClose();
        }



        #region 模糊搜索


        #region 逻辑函数
        /// <summary>
        /// 初始化列表
        /// </summary>
        private void InitList()
        {
            // Runs only on the first visit to the list tab. It searches by the current table name
            // with OperType 1 (按台名 in DateTypeList) and shows 5 rows per page.
            if (queryCriteria == null)
            {
                BaseFocus();
                queryCriteria = new QueryCriteriaModel();
                queryCriteria.InputCode = TableDto?.name;
                queryCriteria.OperType = 1;
                FooterPageDto = new PageFooterModel();
                FooterPageDto.PageSize = 5;
                Query(1);
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void QueryUI()
        {
            // A new search always restarts at page 1 so the row and page counts are reloaded.
            Query(1);
        }

        /// <summary>
        /// 查询订单信息
        /// </summary>
        private void Query(int currPage)
        {
            // ArrayData is expected as object[] holding the row count at [0], the page count at
            // [1] and the page's ObservableCollection at [2].
            var businessResult = apiDepositBusiness.GetDepositList(queryCriteria, FooterPageDto.PageSize, currPage);
            if (businessResult.Success == false)
            {
                CMessageBox.Show(businessResult.Message, 3);
                return;
            }
            // CurrentPage is set even if no data comes back, so paging continues from the
            // requested page.
            FooterPageDto.CurrentPage = currPage;
            if((object[])businessResult.ArrayData==null)
            {
                return;
            }
            // Totals are read only on page 1; later pages reuse the counts from the last page-1
            // query.
            if(currPage == 1)
            {
                FooterPageDto.RowCount = 0;
                if (((object[])businessResult.ArrayData)[0] != null)
                {
                    FooterPageDto.RowCount = Convert.ToInt32(((object[])businessResult.ArrayData)[0]);
                }
                FooterPageDto.PageCount = 0;
                if (((object[])businessResult.ArrayData)[1] != null)
                {
                    FooterPageDto.PageCount = Convert.ToInt32(((object[])businessResult.ArrayData)[1]);
                }
            }
            // The whole collection is replaced, not merged, so the grid always shows exactly one
            // page.
            DepositList = (ObservableCollection<t_deposit_flowDto>)((object[])businessResult.ArrayData)[2];
        }

        /// <summary>
        /// 上一页
        /// </summary>
        private void PageUp()
        {
            // FooterPageDto is null until InitList has run, so paging before the list tab is
            // opened does nothing.
            if (FooterPageDto == null)
            {
                return;
            }
            if (FooterPageDto.CurrentPage > 1)
            {
                Query(FooterPageDto.CurrentPage - 1);
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        private void PageDown()
        {
            if (FooterPageDto == null)
            {
                return;
            }
            // Stops at PageCount; with a PageCount of 0 from an empty result, no next page is
            // requested.
            if (FooterPageDto.CurrentPage < FooterPageDto.PageCount)
            {
                Query(FooterPageDto.CurrentPage + 1);
            }
        }

        /// <summary>
        /// 订金退单
        /// </summary>
        private void DepositReturn(object p)
        {
            if (SelectedItem == null)
            {
                return;
            }
            // Refunds are refused in offline mode, before any copy or confirmation.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, 3);
                return;
            }
            // The refund is built on a copy with refundamt set to the full paid amount, so the
            // selected row is not changed if the refund is declined or fails.
            t_deposit_flowDto dto = SelectedItem.DeepClone();
            dto.refundamt = dto.payamt;
            if (CMessageBox.Show($"此操作会向【{dto.tablename}】台退订金【{dto.refundamt}】并撤销订金单据!", CMessageBoxButton.YesNo) != CMessageBoxResult.Yes)
            {
                return;
            }
            #region 微信、支付宝、银联退款提示
            // Alipay, WeChat and UnionPay deposits need a second confirmation through
            // OnlinePayRefundWarning before the refund is sent.
            if (SelectedItem.payid == Constants.PAY_ALIPAY || SelectedItem.payid == Constants.PAY_WECHAT || SelectedItem.payid == Constants.PAY_UNIONPAY)
            {
                OnlinePayRefundWarning fundWarning = new OnlinePayRefundWarning(SelectedItem.payname);
                if (fundWarning.ShowDialog() == false)
                {
                    return;
                }
            }
            #endregion
            // Only a successful refund shows a message and reloads page 1 with fresh totals; on
            // failure the list is left as it was.
            if (PayManageHelper.ReturnDeposit(dto))
            {
                CMessageBox.ShowOK("订金退款成功!");
                Query(1);
            }            
        }
        #endregion

        #endregion
        #endregion
    }
}
