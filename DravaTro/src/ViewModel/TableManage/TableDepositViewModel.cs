/*
 * Runs a table-deposit dialog with two tabs: tab 0 takes a new deposit for the table given to the
 * constructor, and tab 1 pages through recorded deposits. The constructor loads the deposit
 * payways and splits them into a main button list and an overflow list, which is reached through
 * an extra "other" button. On tab 0, confirming checks that the table's sale has no deposit yet
 * and validates the amount. It then runs the payment on a clone of the chosen payway, records the
 * deposit, and prints a slip in the background when PrintFlag is set. The first visit to tab 1
 * builds the query criteria and a five-row pager; refund and reprint then act on SelectedItem.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DravaTro.View.PayManage;
using DravaTro.View.OrderManage;
using DravaTro.ViewModel.PayManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.ReportModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.TableManage
{
    /// <summary>
    /// Holds one table's deposit dialog state; TabSelectedIndex chooses between entry (0) and query
    /// (1), and the title, the confirm action and the query setup all branch on it.
    /// </summary>
    public class TableDepositViewModel : BaseViewModel
    {
        #region 属性

        /// <summary>
        /// Each instance creates its own business objects: payBusiness supplies payways,
        /// depositBusiness reads and writes deposits, and prnBusiness prints the slips.
        /// </summary>
        private IPayBusiness payBusiness = new PayBusiness();
        private IApiDepositBusiness depositBusiness = new ApiDepositBusiness();
        private IApiReturnBusiness returnBusiness=new ApiReturnBusiness();
        private IPrnModelBusiness prnBusiness=new PrnModelBusiness();

        private tableMasterTmpDto _tableDto;

        /// <summary>
        /// 餐台信息
        /// </summary>
        public tableMasterTmpDto TableDto
        {
            get { return _tableDto; }
            set
            {
                _tableDto = value;
                RaisePropertyChanged(() => TableDto);
            }
        }
        
        private int _tabSelectedIndex;

        /// <summary>
        /// 当前选中的Tab索引
        /// 0：订金录入
        /// 1：查询
        /// </summary>
        public int TabSelectedIndex
        {
            get { return _tabSelectedIndex; }
            set
            {
                _tabSelectedIndex = value;
                // Runs before the change notification, so the title and the first-time query setup
                // already see the new index.
                OnCurrentTabIndex();
                RaisePropertyChanged(() => TabSelectedIndex);
            }
        }

        /// <summary>
        /// Raw text from the amount box; it is parsed only on confirm, where unparseable text
        /// counts as 0 and is rejected.
        /// </summary>
        private string _inputAmtText;

        /// <summary>
        /// 录入金额
        /// </summary>
        public string InputAmtText
        {
            get { return _inputAmtText; }
            set
            {
                _inputAmtText = value;
                RaisePropertyChanged(() => InputAmtText);
            }
        }

        private string _winTitle;

        /// <summary>
        /// 标题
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

        private ObservableCollection<t_bi_paywayDto> _bindPaywayList;

        /// <summary>
        /// 支付方式集合
        /// </summary>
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
        /// Filled only when there are more than 16 payways; its presence adds the "other" button to
        /// the main list.
        /// </summary>
        private ObservableCollection<t_bi_paywayDto> _bindOtherPaywayList;

        /// <summary>
        /// 绑定的其它支付方式
        /// </summary>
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
        /// Full payway list; both bound collections hold these same instances, so IsSelected
        /// changes made here show on the buttons.
        /// </summary>
        private List<t_bi_paywayDto> PaywayList;

        private t_bi_paywayDto _selectPayway;

        /// <summary>
        /// 选择的支付方式
        /// </summary>
        public t_bi_paywayDto SelectPayway
        {
            get { return _selectPayway; }
            set
            {
                _selectPayway = value;
                // Keeps the title suffix in step with the chosen payway.
                MarkupWinTitle();
                RaisePropertyChanged(() => SelectPayway);
            }
        }

        private bool _printFlag;

        /// <summary>
        /// 打印标记
        /// </summary>
        public bool PrintFlag
        {
            get { return _printFlag; }
            set
            {
                _printFlag = value;
                RaisePropertyChanged(() => PrintFlag);
            }
        }

        private Dictionary<int, string> _dateTypeList;

        /// <summary>
        /// Set once in the constructor with keys 1 and 2; the setter raises no change notification.
        /// </summary>
        public Dictionary<int, string> DateTypeList
        {
            get { return _dateTypeList; }
            set { _dateTypeList = value; }
        }

        private Dictionary<string, string> _statusList;

        /// <summary>
        /// Keyed by the payway code constants (cash, Alipay, WeChat, member, coupon), with their
        /// _CHINESE display texts as values.
        /// </summary>
        public Dictionary<string, string> StatusList
        {
            get { return _statusList; }
            set { _statusList = value; }
        }

        /// <summary>
        /// Stays null until tab 1 is first shown; OnDepositQueryInit uses that null as its
        /// first-time flag.
        /// </summary>
        private QueryCriteriaModel _queryCriteria;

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
        /// Holds CurrentPage, RowCount and PageCount for the deposit list; it is null until the
        /// query tab is first opened, which the paging handlers check for.
        /// </summary>
        private PageFooterModel _footerPageDto;
        public PageFooterModel FooterPageDto
        {
            get { return _footerPageDto; }
            set
            {
                _footerPageDto = value;
                RaisePropertyChanged(() => FooterPageDto);
            }
        }

        private ObservableCollection<t_deposit_flowDto> _depoistList;

        /// <summary>
        /// 订金列表
        /// </summary>
        public ObservableCollection<t_deposit_flowDto> DepositList
        {
            get { return _depoistList; }
            set
            {
                _depoistList = value;
                RaisePropertyChanged(() => DepositList);
            }
        }

        /// <summary>
        /// Refund and reprint act on this selection rather than on their command parameters.
        /// </summary>
        private t_deposit_flowDto _selectedItem;

        /// <summary>
        /// 当前选择的订金
        /// </summary>
        public t_deposit_flowDto SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
            }
        }
        #endregion

        #region "Command"

        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CancelCommand
        {
            // Each getter returns a new RelayCommand with no CanExecute, so the buttons stay
            // enabled and each handler does its own checks.
            get { return new RelayCommand(Cancel); }
        }

        /// <summary>
        /// 确认命令
        /// </summary>
        public ICommand OkCommand
        {
            // Confirm means "take the deposit" on tab 0 and "close with OK" on tab 1.
            get { return new RelayCommand(OfferDeposit); }
        }

        /// <summary>
        /// 选择支付方式命令
        /// </summary>
        public ICommand PayCommand
        {
            // The command parameter must be a t_bi_paywayDto, because OnSelectPay casts it
            // directly.
            get { return new RelayCommand<object>(OnSelectPay); }
        }

        /// <summary>
        /// 查询命令
        /// </summary>
        public ICommand QueryCommand
        {
            get { return new RelayCommand(OnQueryDeposit); }
        }

        /// <summary>
        /// 上翻页命令
        /// </summary>
        public ICommand PageUpCommand
        {
            get { return new RelayCommand(PageUpClick); }
        }

        /// <summary>
        /// 下翻页命令
        /// </summary>
        public ICommand PageDownCommand
        {
            get { return new RelayCommand(PageDownClick); }
        }

        /// <summary>
        /// 退订金命令
        /// </summary>
        public ICommand DepositReturnCommand
        {
            // The parameter is passed on, but DepositReturn works from SelectedItem.
            get {return new RelayCommand<object>(DepositReturn); }
        }

        /// <summary>
        /// 补打订金单命令
        /// </summary>
        public ICommand ReprintDepositBillCommand
        {
            get { return new RelayCommand<object>(OnReprintDepositBill); }
        }

        #endregion

        #region "Constructor"

        /// <summary>
        /// The collections are created before InitialWin fills them, and the title set first is
        /// refined once the first payway is selected.
        /// </summary>
        public TableDepositViewModel(tableMasterTmpDto table)
        {
            this.winTitle = CommMessage.TakeMoney;
            BindPaywayList = new ObservableCollection<t_bi_paywayDto>();
            BindOtherPaywayList = new ObservableCollection<t_bi_paywayDto>();

            // Date-type texts for the query tab: key 1 is a single day and key 2 is a period.
            DateTypeList = new Dictionary<int, string>() { { 1, CommMessage.SingleDay }, { 2, CommMessage.Period } };
            StatusList = new Dictionary<string, string>() {
                {Constants.PAY_CASH,Constants.PAY_CASH_CHINESE},
                {Constants.PAY_ALIPAY,Constants.PAY_ALIPAY_CHINESE},
                {Constants.PAY_WECHAT,Constants.PAY_WECHAT_CHINESE},
                {Constants.PAY_MEMBER,Constants.PAY_MEMBER_CHINESE},
                {Constants.PAY_FAVOURABLE,Constants.PAY_COUPON_CHINESE}
            };
            DepositList = new ObservableCollection<t_deposit_flowDto>();
            TableDto = table;
            // Called last because it fills the bound collections created above and preselects a
            // payway, which rewrites the title.
            InitialWin();
        }
        
        #endregion
        
        #region "Methods"

        /// <summary>
        /// 当前选择的Tab索引改变后动作
        /// </summary>
        private void OnCurrentTabIndex()
        {
            MarkupWinTitle();
            // Tab 1 starts the deposit query (only set up once); any other tab returns focus to
            // the amount entry.
            if (this.TabSelectedIndex == 1)
                //订金查询
                OnDepositQueryInit();
            else
                BaseFocus();
        }
        
        /// <summary>
        /// 窗体初始化
        /// </summary>
        private void InitialWin()
        {
            // The payway list for deposits comes from payBusiness; the first entry becomes the
            // default choice.
            this.PaywayList = payBusiness.QueryDepositPaywayList();
            if (PaywayList != null && PaywayList.Count > 0)
            {
                UpdateSelectionPayway(this.PaywayList[0]);
            }
            for (int i = 0; i < (PaywayList?.Count ?? 0); i++)
            {
                // Once 15 buttons exist and there are more than 16 payways, the rest overflow. For
                // example, 20 payways give 15 main and 5 overflow, plus the "other" button, making
                // 16 buttons; exactly 16 payways all stay in the main list.
                if (BindPaywayList.Count >= 15 && PaywayList.Count > 16)
                {
                    BindOtherPaywayList.Add(PaywayList[i]);
                }
                else
                {
                    BindPaywayList.Add(PaywayList[i]);
                }
            }
            if (BindOtherPaywayList?.Count() > 0)
            {
                // The "other" entry is not in PaywayList, so it can never be marked selected; its
                // payid is what OnSelectPay checks for.
                BindPaywayList.Add(new t_bi_paywayDto()
                {
                    payid = Constants.DEPOSIT_PAY_OTHER,
                    code = CommMessage.Others,
                    name = CommMessage.Others
                });
            }
        }

        /// <summary>
        /// 打开选择其它支付方式窗体
        /// </summary>
        private void OnOpenSelectPaywayList()
        {
            // Nothing to choose from without overflow payways.
            if (this.BindOtherPaywayList == null || this.BindOtherPaywayList.Count <= 0) return;

            PaySelectPaywayView paywayView = new PaySelectPaywayView(this.BindOtherPaywayList);
            // A false dialog result leaves the current selection unchanged.
            if (paywayView.ShowDialog(this.OwnerWindow) == false) return;
            PaySelectPaywayViewModel paywayVM = (PaySelectPaywayViewModel)paywayView.DataContext;
            // The dialog's choice is matched again by payid against PaywayList inside
            // UpdateSelectionPayway.
            UpdateSelectionPayway(paywayVM.SelectPayway);
        }

        /// <summary>
        /// 选择支付方式命令
        /// </summary>
        /// <param name="payway"></param>
        private void OnSelectPay(object payway)
        {
            t_bi_paywayDto selectPayway = (t_bi_paywayDto)payway;
            // The synthetic "other" button opens the overflow picker instead of being selected
            // itself.
            if (selectPayway.payid == Constants.DEPOSIT_PAY_OTHER)
            {
                OnOpenSelectPaywayList();
            }
            else
            {
                UpdateSelectionPayway(selectPayway);
            }
        }

        /// <summary>
        /// 更新选中的支付方式
        /// </summary>
        /// <param name="payway"></param>
        private void UpdateSelectionPayway(t_bi_paywayDto payway)
        {
            //取消所有选中
            SeviceLayer.Log4NetService.NotesToFile(Constants.DEPOSIT_PAY_NAME + payway.name + "点餐中订金选择的支付方式");
            // Clears every flag first, so exactly one payway shows as selected afterwards.
            this.PaywayList.ForEach(t => t.IsSelected = false);
            // Looks up the shared instance by payid, so SelectPayway points into PaywayList even
            // when the argument came from the overflow dialog.
            this.SelectPayway = this.PaywayList.FirstOrDefault(t => t.payid == payway.payid);
            this.SelectPayway.IsSelected = true;
        }

        /// <summary>
        /// 当前选择支付方式改变时动作
        /// </summary>
        private void MarkupWinTitle()
        {
            // Resets to the base text each time so the payway suffix doesn't pile up: the result
            // is the base text, two spaces, then the payway name, and only on tab 0.
            winTitle = CommMessage.TakeMoney;
            if (this.SelectPayway != null && TabSelectedIndex == 0)
            {
                winTitle += "  " + this.SelectPayway.name;
            }
        }
        
        /// <summary>
        /// 操作取消
        /// </summary>
        private void Cancel()
        {
            this.BaseClose();
        }

        /// <summary>
        /// 订金录入
        /// </summary>
        private void OfferDeposit()
        {
            if (TabSelectedIndex == 0)
                //订金录入
                OfferDepositOfInput();
            else
                this.BaseOKClose();
        }

        /// <summary>
        /// 订金录入
        /// </summary>
        private void OfferDepositOfInput()
        {
            // A deposit needs a table with an id; without one the user is told and nothing else
            // happens.
            if (this.TableDto == null || string.IsNullOrWhiteSpace(this.TableDto.tableid))
            {
                CMessageBox.Show(CommMessage.TableIsNull, 3);
                return;
            }
            //检查是否已经有订金了
            //如果已经有了，则退出
            var ressss = depositBusiness.GetDepositListBySaleID(TableDto.tmp.saleid);
            if (!ressss.Success)
            {
                CMessageBox.Show(ressss.Message, 3);
                return;
            }
            if (ressss.Data!=null)
            {
                var deposit = (t_deposit_flowDto)ressss.Data;
                CMessageBox.Show(String.Format(CommMessage.TableDepositOverlay,this.TableDto.name,deposit.payname,deposit.payamt),8);
                return;
            }

            if (this.SelectPayway == null)
            {
                CMessageBox.Show(CommMessage.PleaseSelectPayWay, 3);
                return;
            }
            decimal payAmt = 0;
            // A failed parse leaves payAmt at 0. For example, "abc" and "-5" are both rejected,
            // then the box is cleared and refocused.
            decimal.TryParse(InputAmtText, out payAmt);
            if (payAmt <= 0)
            {
                CMessageBox.Show(CommMessage.PayIsLessThanZero, 3);
                this.InputAmtText = "";
                BaseFocus();
                return;
            }
            //克隆一个支付方式，不需要改变绑定的
            var pay = this.SelectPayway.DeepClone();
            SeviceLayer.Log4NetService.NotesToFile(String.Format(CommMessage.TableDepositEntry,this.TableDto.name,payAmt));
            // A negative result from Pay abandons the deposit before anything is recorded; the
            // record below then reads rate, wxclientid and wxtrade from the clone.
            if (ViewModelHelper.PayManageHelper.Pay(pay, payAmt, this.OwnerWindow) < 0)
                return;
            
            //1、组装出订金流水
            var newDepositList = this.depositBusiness.NewDeposit(this.TableDto);
            newDepositList.payid = pay.payid;
            newDepositList.payname = pay.name;
            newDepositList.payamt = payAmt;
            newDepositList.rate = pay.rate;
            // The received amount is the entered amount times the payway rate; for example, 100 at
            // rate 0.95 gives 95.
            newDepositList.rramt = payAmt * pay.rate;
            newDepositList.third_order_no = pay.wxclientid;
            newDepositList.trade_no = pay.wxtrade;
            //2、插入到数据库
            var res = this.depositBusiness.Add(newDepositList,this.PrintFlag,"");
            // The payment has already run at this point; a failure here shows the message, returns
            // the payment the way a deposit refund does and keeps the dialog open.
            if (!res.Success)
            {
                CMessageBox.Show(res.Message, 3);
                var back = returnBusiness.ReturnMoney(new List<t_sale_paywayDto> { new t_sale_paywayDto { payid = pay.payid, payname = pay.name, payamt = payAmt, rate = pay.rate, rramt = newDepositList.rramt, vipid = pay.vipid, vipno = pay.vipno, wxclientid = pay.wxclientid, wxtrade = pay.wxtrade } }, newDepositList.billno);
                if (!(bool)back[0]) CMessageBox.Show(back[1].ToString(), 3);
                return;
            }
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", 3);
            if (PrintFlag)
            {
                // Printing runs on a background task, so the dialog closes without waiting; print
                // failures are only logged.
                Task.Run(() => {

                    object[] printData = new object[] { newDepositList };//传订金
                    var resPrint = prnBusiness.PrintAllTicketInfo(null, (int)PrintPrnType.TableDeposit, null, null, printData,0);
                    if (!resPrint.Success)
                    {
                        Log4NetService.NotesToFile(ConstantMessages.PrintError + resPrint.Message);
                        return;
                    }
                    
                });
            }
            
            this.BaseOKClose();
            
        }

        /// <summary>
        /// 订金查询
        /// </summary>
        private void OnDepositQueryInit()
        {
            // First visit only; later switches back to tab 1 keep the previous criteria and page.
            if (this.queryCriteria == null)
            {
                BaseFocus();
                this.queryCriteria = new QueryCriteriaModel();
                // Prefills the search with the table name, sets OperType 1 and uses five rows per
                // page, then loads page 1.
                this.queryCriteria.InputCode = this.TableDto?.name;
                this.queryCriteria.OperType = 1;
                this.FooterPageDto = new PageFooterModel();
                this.FooterPageDto.PageSize = 5;
                this.OnGetSoldRecoardByCondition(1);
            }
        }
        
        /// <summary>
        /// 查询按钮事件
        /// </summary>
        private void OnQueryDeposit()
        {
            // The query button always restarts at page 1, so the row and page counts are reloaded.
            OnGetSoldRecoardByCondition(1);
        }
        
        /// <summary>
        /// 根据条件查询订金数据
        /// </summary>
        private void OnGetSoldRecoardByCondition(int pageIndex)
        {
            // On success, ArrayData is an object array: index 0 is the row count, index 1 is the
            // page count and index 2 is the deposit collection.
            var res = depositBusiness.GetDepositList(queryCriteria, FooterPageDto.PageSize, pageIndex);
            if (!res.Success)
            {
                CMessageBox.Show(res.Message, 3);
                return;
            }
            
            // CurrentPage is updated even when ArrayData turns out to be null and the list is left
            // as it was.
            this.FooterPageDto.CurrentPage = pageIndex;
            if (res.ArrayData == null) return;
            // Totals are read only on page 1; later pages keep the counts from the last page-1
            // load.
            if (pageIndex == 1)
            {
                this.FooterPageDto.RowCount = 0;
                if (res.ArrayData[0] != null)
                {
                    this.FooterPageDto.RowCount = Convert.ToInt32(res.ArrayData[0]);
                }
                this.FooterPageDto.PageCount = 0;
                if (res.ArrayData[1] != null)
                {
                    this.FooterPageDto.PageCount = Convert.ToInt32(res.ArrayData[1]);
                }
            }
            DepositList = (ObservableCollection<t_deposit_flowDto>)(res.ArrayData[2]);
        }

        /// <summary>
        /// 上一页
        /// </summary>
        private void PageUpClick()
        {
            if (FooterPageDto == null) return;
            // On page 1, Page Up does nothing.
            if (FooterPageDto.CurrentPage > 1)
            {
                OnGetSoldRecoardByCondition(this.FooterPageDto.CurrentPage - 1);
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        private void PageDownClick()
        {
            if (FooterPageDto == null) return;
            // Stops at the last page; for example, with PageCount 3 and page 3 shown nothing
            // happens, and with PageCount 0 this never pages.
            if (FooterPageDto.CurrentPage < FooterPageDto.PageCount)
            {
                OnGetSoldRecoardByCondition(this.FooterPageDto.CurrentPage + 1);
            }
        }
        #region "退订金"

        /// <summary>
        /// 退订金
        /// </summary>
        /// <param name="deposist"></param>
        private void DepositReturn(object deposist)
        {
            if (SelectedItem == null) return;
            // Refunds are only allowed while the till is online.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, 3);
                return;
            }
            // Works on a clone so refundamt is set without touching the listed row; the full paid
            // amount is always refunded.
            var deposit = SelectedItem.DeepClone();
            deposit.refundamt = deposit.payamt;
            // The confirmation shows the table name and refund amount; anything but OK stops here.
            if (CMessageBox.Show(String.Format(@"退款餐台：{0}，金额：{1}？", deposit.tablename,
                    deposit.refundamt), CMessageBoxButton.OKCancel) != CMessageBoxResult.OK) return;
            //如果是微信或者支付宝支付，提醒需要将真实收款退款。
            if (SelectedItem.payid == Constants.PAY_ALIPAY || SelectedItem.payid == Constants.PAY_WECHAT || SelectedItem.payid == Constants.PAY_UNIONPAY)
            {
                OnlinePayRefundWarning refundWarningView = new OnlinePayRefundWarning(SelectedItem.payname);
                // Closing this warning with a false result cancels before any refund is recorded.
                if (refundWarningView.ShowDialog() == false) return;
            }
            // PayManageHelper gets the clone; on success the list reloads from page 1 to show the
            // change.
            if (ViewModelHelper.PayManageHelper.ReturnDeposit(deposit))
            {
                CMessageBox.ShowOK(CommMessage.TableDepositOKReturnHint, "", 3);
                OnQueryDeposit();
            }
        }
        #endregion
        #region "订金单补打"

        /// <summary>
        /// The command parameter is not read; SelectedItem is read before the task starts, so the
        /// slip is for whatever is selected when the command runs.
        /// </summary>
        private void OnReprintDepositBill(object orderDeposit)
        {
            var selectedDeposit = SelectedItem;
            if (selectedDeposit == null) return;
            Task.Run(() => {
                object[] printData = new object[] { selectedDeposit };//传订金
                // Same print call as after a new deposit, with the deposit passed as the only item
                // in the object array.
                var resPrint = prnBusiness.PrintAllTicketInfo(null, (int)PrintPrnType.TableDeposit, null, null, printData, 0);
                if (!resPrint.Success)
                {
                    Log4NetService.NotesToFile(ConstantMessages.PrintError + resPrint.Message);
                }
            });
        }
        #endregion
        #endregion
    }
}
