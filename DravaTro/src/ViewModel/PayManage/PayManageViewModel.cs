/*
 * Runs the checkout dialog for one bill: it builds the payway buttons, turns each click, shortcut
 * or typed amount into a line in SalePaywaylist, and closes the bill once nothing is due. Payway
 * handlers record lines in one of two ways. PayForCash records a line and can also finish the bill
 * by charging pending card, coupon, one-card and credit lines on the server and saving;
 * CallFlatformPay only records a line. Master, DetailList, SalePaywaylist and Member are shared
 * state, refreshed after each change by tableRecalc and DisplayPaywayAmt. Cancelling reverses the
 * lines charged here, and the constructor must fill PaywayList before InitReckon reads it.
 */
using DravaTro.View.PayManage;
using DravaTro.View.PosManage;
using DravaTro.ViewModel.MemberManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.ClientModels;
using Models.DtoModels;
using Models.PayModels;
using Models.PrintModels;
using SeviceLayer;
using SeviceLayer.ServiceHelper;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.PayManage
{
    /// <summary>
    /// 支付业务逻辑
    /// </summary>
    public class PayManageViewModel : BaseViewModel
    {
        /// <summary>
        /// 支付总单
        /// </summary>
        private tableMasterTmpDto currentTable;

        /// <summary>
        /// 总单
        /// </summary>
        public tableMasterTmpDto CurrentTable
        {
            // Set once by the constructor. Its tmp part is the bill used as Master, while
            // TempPaySetWinTitle, CalcMasterTotal, BillPrePrint and SaveTableMember work on the
            // whole object.
            get { return currentTable; }
            set { currentTable = value; RaisePropertyChanged(() => CurrentTable); }
        }

        /// <summary>
        /// 快速支付方式
        /// </summary>
        private string payAmtText = "";

        /// <summary>
        /// 快速支付方式
        /// </summary>
        public string PayAmtText
        {
            // Amount typed for the selected payway. Most flows write it just before calling
            // PayForCash, which reads it with TryParse (so blank or bad text counts as 0) and
            // clears it after recording a line. In refund mode ActionTextChanged keeps it
            // negative.
            get { return payAmtText; }
            set { payAmtText = value; RaisePropertyChanged(() => PayAmtText); }
        }

        /// <summary>
        /// 找零金额
        /// </summary>
        private string changeAmtText = "";

        /// <summary>
        /// 找零金额
        /// </summary>
        public string ChangeAmtText
        {
            // Change shown to the cashier. ActionTextChanged fills it only for payways with
            // changeflag 1, and PayForCash passes its parsed value as the change of the new line.
            get { return changeAmtText; }
            set { changeAmtText = value; RaisePropertyChanged(() => ChangeAmtText); }
        }

        /// <summary>
        /// 打印小票标识 
        /// </summary>
        private bool printFlag = true;

        /// <summary>
        /// 打印小票标识 
        /// </summary>
        public bool PrintFlag
        {
            get { return printFlag; }
            set { printFlag = value; RaisePropertyChanged(() => PrintFlag); }
        }

        /// <summary>
        /// 钱箱小票标识是否展示
        /// </summary>
        private Visibility switchBoxTicketVisibility = Visibility.Collapsed;

        /// <summary>
        /// 钱箱小票标识是否展示
        /// </summary>
        public Visibility SwitchBoxTicketVisibility
        {
            // Decided once in the constructor: visible only when the PrnTicketQrCode register
            // setting is "1".
            get { return switchBoxTicketVisibility; }
            set
            {
                switchBoxTicketVisibility = value;
                RaisePropertyChanged(() => SwitchBoxTicketVisibility);
            }
        }

        /// <summary>
        /// 账单折扣标识是否展示
        /// </summary>
        private Visibility billDiscountVisibility;

        /// <summary>
        /// 账单折扣标识是否可见
        /// </summary>
        public Visibility BillDiscountVisibility
        {
            get
            {
                // Only the constructor assigns this, collapsing it for temp pay; otherwise the
                // field keeps default(Visibility), which is Visible.
                return billDiscountVisibility;
            }
            set
            {
                billDiscountVisibility = value;
                RaisePropertyChanged(() => BillDiscountVisibility);
            }
        }

        /// <summary>
        /// 票据部打印标识 
        /// </summary>
        private bool ticPrintFlag = false;

        /// <summary>
        /// 票据部打印标识 
        /// </summary>
        public bool TicPrintFlag
        {
            // Only ActionOK copies this into CommBusiness.bprintfp, right before PayForCash. Bills
            // finished through other paths leave bprintfp as it was.
            get { return ticPrintFlag; }
            set { ticPrintFlag = value; RaisePropertyChanged(() => TicPrintFlag); }
        }

        /// <summary>
        /// 支付界面绑定的支付方式列表
        /// </summary>
        private ObservableCollection<t_bi_paywayDto> bindPaywayList = new ObservableCollection<t_bi_paywayDto>();

        /// <summary>
        /// 支付界面绑定的支付方式列表
        /// </summary>
        public ObservableCollection<t_bi_paywayDto> BindPaywayList
        {
            // Holds at most the first five bound payways in InitPaywayList's order; the rest go to
            // BindOtherPaywayList. Items are the same objects as in PaywayList, so the payamt
            // values set by DisplayPaywayAmt show on the buttons.
            get { return bindPaywayList; }
            set { bindPaywayList = value; RaisePropertyChanged(() => BindPaywayList); }
        }

        /// <summary>
        /// 支付界面绑定的支付方式列表
        /// </summary>
        private ObservableCollection<t_bi_paywayDto> bindOtherPaywayList = new ObservableCollection<t_bi_paywayDto>();

        /// <summary>
        /// 支付界面绑定的支付方式列表
        /// </summary>
        public ObservableCollection<t_bi_paywayDto> BindOtherPaywayList
        {
            // Overflow payways shown in the more-payways popup. DisplayPaywayAmt sums the lines
            // whose payid is in this list into TotalOtherPaywayAmt.
            get { return bindOtherPaywayList; }
            set { bindOtherPaywayList = value; RaisePropertyChanged(() => BindOtherPaywayList); }
        }

        /// <summary>
        /// 从属的明细
        /// </summary>
        public List<t_sale_detail_tmpDto> DetailList = new List<t_sale_detail_tmpDto>();

        /// <summary>
        /// 原始明细
        /// </summary>
        public List<t_sale_detail_tmpDto> DetailListOrg;

        /// <summary>
        /// 支付方式列表
        /// </summary>
        private List<t_bi_paywayDto> PaywayList;

        /// <summary>
        /// 当前选中的支付方式
        /// </summary>
        private t_bi_paywayDto selectPayway;

        /// <summary>
        /// 当前选中的支付方式
        /// </summary>
        public t_bi_paywayDto SelectPayway
        {
            get { return selectPayway; }
            set
            {
                // Every assignment rebuilds winTitle, including null and the ones made by
                // ChangeDefaultPayway and ActionPay, so the title always names the current payway.
                selectPayway = value;

                TempPaySetWinTitle();

                RaisePropertyChanged(() => SelectPayway);
            }
        }

        /// <summary>
        /// 支付主信息
        /// </summary>
        private t_sale_master_tmpDto master;

        /// <summary>
        /// 支付主信息
        /// </summary>
        public t_sale_master_tmpDto Master
        {
            get { return master; }
            set
            {
                // PayForCash and CallFlatformPay reassign this with the object
                // PayBll.PayCalculation returns, so read Master again after those calls rather
                // than keeping a local copy.
                master = value;
                RaisePropertyChanged(() => Master);
            }
        }

        /// <summary>
        /// 支付方式
        /// </summary>
        public ObservableCollection<t_sale_paywayDto> SalePaywaylist = new ObservableCollection<t_sale_paywayDto>();

        /// <summary>
        /// 快捷键列表
        /// </summary>
        private ObservableCollection<string> fastPayText = new ObservableCollection<string>();

        /// <summary>
        /// 快捷键列表
        /// </summary>
        public ObservableCollection<string> FastPayText
        {
            get { return fastPayText; }
            set
            {
                // SetPaymentInputBox rebuilds the collection in place with Clear and Add, so the
                // bound suggestion buttons update without this setter being called.
                fastPayText = value;
                RaisePropertyChanged("FastPayText");
            }
        }

        /// <summary>
        /// 是否展示更多支付选项
        /// </summary>
        private bool showMorePopup = false;

        /// <summary>
        /// 是否展示更多支付选项
        /// </summary>
        public bool ShowMorePopup
        {
            get { return showMorePopup; }
            set
            {
                // Opened and closed by ActionShowOtherPayway, and closed by ActionOtherPay before
                // the chosen payway runs.
                showMorePopup = value;
                RaisePropertyChanged("ShowMorePopup");
            }
        }

        /// <summary>
        /// 是否开启快捷方式
        /// </summary>
        private bool useEnterShortcutKeyFlag = true;

        /// <summary>
        /// 是否开启快捷方式
        /// </summary>
        public bool useEnterShortcutKey
        {
            get { return useEnterShortcutKeyFlag; }
            set
            {
                // The constructor turns this off unless the PayUseEnterShortcutKey register
                // setting is "1".
                useEnterShortcutKeyFlag = value;
                RaisePropertyChanged(() => useEnterShortcutKey);
            }
        }

        /// <summary>
        /// 窗口显示名称
        /// </summary>
        private string winTitleText = "";

        /// <summary>
        /// 窗口显示名称
        /// </summary>
        public string winTitle
        {
            get { return winTitleText; }
            // Composed by TempPaySetWinTitle from the pay mode, the selected payway and the table
            // or takeaway code.
            set { winTitleText = value; RaisePropertyChanged(() => winTitle); }
        }

        /// <summary>
        /// 传入的支付方式参数
        /// </summary>
        private EnumPayType payType;

        /// <summary>
        /// 初始化完成后的回调
        /// </summary>
        private Action<PayManageViewModel> OKAction;

        /// <summary>
        /// 是否正在执行确认支付
        /// </summary>
        bool onlyBtnPayFlag = false;

        /// <summary>
        /// 光标是否在金额输入框
        /// </summary>
        public Action txtInputFocus;

        /// <summary>
        /// 其他支付方式统计金额
        /// </summary>
        private decimal totalOtherPaywayAmt;

        /// <summary>
        /// 其他支付方式统计金额
        /// </summary>
        public decimal TotalOtherPaywayAmt
        {
            get { return totalOtherPaywayAmt; }
            // Recomputed by DisplayPaywayAmt as the sum of the payment lines that belong to
            // overflow payways.
            set { totalOtherPaywayAmt = value; RaisePropertyChanged(() => TotalOtherPaywayAmt); }
        }

        /// <summary>
        /// 会员实体
        /// </summary>
        private t_vip_infoDto member;

        /// <summary>
        /// 会员实体
        /// </summary>
        public t_vip_infoDto Member
        {
            get
            {
                // Member read for this bill. ReadMember stores a deep copy of the card read. The
                // payment flows lower its nowmoney or overmoney locally as soon as a line is
                // added, so a second payment in the same dialog sees the reduced balance before
                // the server is charged.
                return member;
            }
            set
            {
                member = value;
                RaisePropertyChanged(() => Member);
            }
        }

        /// <summary>
        /// 台位存留标识
        /// </summary>
        public int FastFoodFlag = 0;

        /// <summary>
        /// 退菜模式标识
        /// </summary>
        public bool refundMode = false;

        /// <summary>
        /// 暂结的id
        /// </summary>
        public string TempPayFornowID { get; set; }

        /// <summary>
        /// 暂结标识
        /// </summary>
        bool TempPayFlag = false;

        /// <summary>
        /// 改价原因
        /// </summary>
        public string RemoveZeroRemark { get; set; }

        /// <summary>
        /// 会员id(备份)
        /// </summary>
        private string vipid
        {
            get;
            set;
        }

        /// <summary>
        /// 按鈕顯示
        /// </summary>
        private Visibility showMoreVisibility = Visibility.Collapsed;

        /// <summary>
        /// 按鈕顯示
        /// </summary>
        public Visibility ShowMoreVisibility
        {
            get { return showMoreVisibility; }
            set
            {
                // Made visible by DespoitShowCall only when a deposit exists for the bill, which
                // exposes the use-deposit option.
                showMoreVisibility = value;
                RaisePropertyChanged(() => ShowMoreVisibility);
            }
        }

        /// <summary>
        /// 定金流水 订金信息
        /// </summary>
        private t_deposit_flowDto depoistDto;

        /// <summary>
        /// 定金流水 订金信息
        /// </summary>
        public t_deposit_flowDto DepoistDto
        {
            // Deposit found by DespoitShowCall. UseDeposit and CancelDeposit update its status and
            // refundamt, and ReturnDeposit works on a copy of it when the bill is settled.
            get { return depoistDto; }
            set
            {
                depoistDto = value;
                RaisePropertyChanged(() => ShowMoreVisibility);
            }
        }

        /// <summary>
        /// 是否使用定金
        /// </summary>
        private bool useDepositFlag;

        /// <summary>
        /// 是否使用定金 UI绑定
        /// </summary>
        public bool UseDepositFlag
        {
            get { return useDepositFlag; }
            set
            {
                // The new value is stored before UseDepositFlagChange runs, so toggling the bound
                // check box immediately adds or removes the deposit payment line.
                useDepositFlag = value;
                UseDepositFlagChange();
                RaisePropertyChanged(() => UseDepositFlag);
            }
        }

        /// <summary>
        /// 系统返回数据填入支付方式项
        /// </summary>
        private string settleAmtDtoTips = "";

        /// <summary>
        /// 系统返回数据填入支付方式项
        /// </summary>
        public string SettleAmtDtoTips
        {
            get { return settleAmtDtoTips; }
            set {
                // Set by ReturnDeposit after settlement to show how much deposit goes back and
                // through which payway.
                settleAmtDtoTips = value;
                RaisePropertyChanged(() => SettleAmtDtoTips);
            }
        }

        /// <summary>
        /// 输入的优惠券列表
        /// </summary>
        private List<VipFavourableDto> favourableList;

        /// <summary>
        /// Toggle counter for the more-payways popup: 0 means the next click opens it, 1 means the
        /// next click closes it.
        /// </summary>
        private int popup = 0;

        #region 支付控制器变量
        /// <summary>
        /// Each dialog instance creates its own business objects when it is constructed.
        /// </summary>
        IPayBusiness PayBll = new PayBusiness();
        private IProductBusiness productBll = new ProductBusiness();
        private ISaleMasterTmpBusiness SaleMasterTmpBll = new SaleMasterTmpBusiness();
        private ISaleDetailTmpBusiness SaleDetailTmpBll = new SaleDetailTmpBusiness();
        IApiMemberBusiness memberBll = new ApiMemberBusiness();
        IApiCouponBusiness couponCardBll = new ApiCouponBusiness();
        IApiSaleDetailPayBusiness SaleDetailPayBll = new ApiSaleDetailPayBusiness();
        IDisplayBusiness displayBll = new DisplayBusiness();
        IHostTablePayTmpBusiness HostTablePayTmpBll = new HostTablePayTmpBusiness();
        IHostTableMasterTmpBusiness hostTableMasterTmpBll = new HostTableMasterTmpBusiness();
        IApiDepositBusiness DespoitBll = new ApiDepositBusiness();
        ICashBoxBusiness cashBoxBll = new CashBoxBusiness();
        IApiElleNiaMemberBusiness jktJkCardmemberBll = new ApiElleNiaMemberBusiness();
        IApiDouYinPayBusiness douYinPayBll = new ApiDouYinPayBusiness();
        IPrnModelBusiness PrnModelBll = new PrnModelBusiness();
        IApiPrintBusiness apiPrintBll = new ApiPrintBusiness();
        IMemberBusinss MemberBll = new MemberBusinss();
        IParamBusiness paramBll = new ParamBusiness();
        #endregion

        /// <summary>
        /// 支付管理控制器
        /// </summary>
        /// <param name="tableMaster">墩位总账</param>
        /// <param name="detailList">明细</param>
        /// <param name="detailListOrg">原始明细</param>
        /// <param name="paytype">当前支付类型</param>
        /// <param name="actInit">初始化回调</param>
        public PayManageViewModel(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, List<t_sale_detail_tmpDto> detailListOrg, EnumPayType paytype, Action<PayManageViewModel> actInit)
        {
            // A negative bill amount switches the whole dialog into refund mode. Amounts are kept
            // negative, PAY_ALIPAY, PAY_WECHAT and PAY_UNIONPAY are refused, suggested amounts
            // show "-", and the member flows refund to the card.
            if (tableMaster.tmp.amt < 0)
            {
                refundMode = true;
            }
            // Master is set to the same object as CurrentTable.tmp, so edits made through either
            // are seen by both until Master is reassigned.
            CurrentTable = tableMaster;
            Master = CurrentTable.tmp;

            // Assigning Dueinamt to itself runs its setter again with the current value; the same
            // pattern recurs after every change to the bill's amounts.
            Master.Dueinamt = Master.Dueinamt;

            DetailList = detailList;
            DetailListOrg = detailListOrg;

            payType = paytype;

            // A bill without a table id gets FastFoodFlag 1. DespoitShowCall and the member save
            // in CancelPay only act when it is 0.
            FastFoodFlag = string.IsNullOrWhiteSpace(tableMaster?.tmp?.tableid) ? 1 : 0;

            if (CommBusiness.cashRegisterParam.PrnTicketQrCode == "1")
            {
                SwitchBoxTicketVisibility = Visibility.Visible;
            }
            else
            {
                SwitchBoxTicketVisibility = Visibility.Collapsed;
            }

            // Temp pay hides bill discount and gets a new id, which PayForCash later hands to
            // SavePayawyFornow together with the lines. TempPayFlag also makes DespoitShowCall
            // skip deposits and InitReckon skip reloading earlier temp lines.
            if (payType == EnumPayType.TempPay)
            {
                TempPayFlag = true;
                BillDiscountVisibility = Visibility.Collapsed;
                if (TempPayFlag)
                {
                    TempPayFornowID = CommBusiness.GetVarcharPrimaryID();
                }
            }

            // The payway list must exist before DespoitShowCall and InitReckon, because InitReckon
            // builds the price-reduction line from PaywayList and selects a default payway from
            // it.
            InitPaywayList();

            // 展示定金支付接口
            DespoitShowCall();

            // Records all price reductions as one PAY_REMOVE line, reloads earlier temp lines, and
            // fills the amount box and suggestions.
            InitReckon();

            // The caller's callback runs once the payway list, lines and due amount are ready, but
            // before the member lookup below, which may open dialogs.
            OKAction = actInit;
            OKAction(this);
            // With a member already on the bill, MemberSearch may ask to pay by card and can
            // record a member payment while the dialog is still being built.
            if (!string.IsNullOrWhiteSpace(Master.vipid))
            {
                // 会员查询
                MemberSearch(Master.vipid);
            }
            // Keeps the bill's member id as it was on entry. CancelPay compares Master.vipid
            // against it to decide whether a newly read member must be saved to the table.
            vipid = Master.vipid;

            // Shows the amount due on the customer display.
            displayBll.DisplayHandle(Master.Dueinamt.ToString(), ComBusinessLayer.BaseBusiness.DisplayInfoType.Total);

            if (CommBusiness.cashRegisterParam.PayUseEnterShortcutKey != "1")
            {
                useEnterShortcutKey = false;
            }
        }

        /// <summary>
        /// 会员查询
        /// </summary>
        /// <param name="memrobid">入参会员id</param>
        private void MemberSearch(string memrobid)
        {
            // Looks up the bill's member and, when card balances may be used (GetMachVipMoney
            // returns "1"), offers to pay or refund by card. Every path that records a payment
            // goes through MemberPayCall or, for members with coupons, MemberAndFavPayCall. A null
            // lookup stops here and leaves Member null.
            Member = memberBll.GetMemberInfo(memrobid);
            if (Member == null)
            {
                return;
            }
            // Balance as read, before any payment this method starts; the low-balance reminder
            // uses it.
            decimal oldNowMoney = Member.nowmoney;
            if (Member != null && ParameterManager.GetMachVipMoney() == "1")
            {
                // Offline, a card with money on it can't be used, so the rest of this method is
                // skipped.
                if (!CommBusiness.systemParam.IsOnline && Member.nowmoney > 0)
                {
                    CMessageBox.Show(ConstantMessages.SaleMemberNowMoneyCannotUseOffine, CMessageBoxIcon.Information, ConstantMessages.SearchReadMemberOkStatus);
                    return;
                }

                bool payFlag = false;

                // 余额退款
                if (refundMode && Member.alladdmoney > 0)
                {
                    // In refund mode a member who has ever topped up (alladdmoney > 0) is offered
                    // a refund to the card. The balance and NotPopUpMemberPay are not checked on
                    // this path.
                    if (CMessageBox.Show(ConstantMessages.SureToRefundByMemberCard, ConstantMessages.SureToConfigToStr, CMessageBoxButton.OKCancel) == CMessageBoxResult.OK)
                    {
                        payFlag = true;
                    }
                }
                else
                {
                    //存在卡内余额
                    if (Member.nowmoney > 0 && Master.Dueinamt > 0 && CommBusiness.mSystemParam.NotPopUpMemberPay != "1")
                    {
                        // Offers card payment only when the card has money, something is still due
                        // and NotPopUpMemberPay isn't "1".
                        if (CMessageBox.Show(ConstantMessages.SureToPayByMemberCard, ConstantMessages.SureToConfigToStr, CMessageBoxButton.OKCancel) == CMessageBoxResult.OK)
                        {
                            payFlag = true;
                        }
                    }

                    //余额提醒
                    if (CommBusiness.cashRegisterParam.BalanceOfRemind == "1")
                    {
                        // Warns when the member has topped up before but the balance read is zero
                        // or below; this runs even if card payment was declined.
                        if (Member.alladdmoney > 0 && oldNowMoney <= 0)
                        {
                            CMessageBox.Show(ConstantMessages.MemberNowMoneyNotEnoughWarning);
                        }
                    }
                }
                // Members with no coupons (favcount <= 0) go straight to MemberPayCall; others get
                // the combined card-and-coupon dialog.
                if (payFlag)
                {
                    //查询当前会员是否有优惠券
                    if (Member.favcount <= 0)
                    {
                        MemberPayCall();
                    }
                    else
                    {
                        MemberAndFavPayCall();
                    }
                }

                // Reselects the default payway when there are no lines yet or money is still due.
                if (SalePaywaylist.Count <= 0 || Master.Dueinamt > 0)
                {
                    SelectDefaultPayway();
                }
            }
        }

        /// <summary>
        /// 是否显示暂结支付字样
        /// </summary>
        void TempPaySetWinTitle()
        {
            // Builds the title as prefix - mode - payway name. The mode text is 支付 when
            // TempPayFlag is set and 挂单 otherwise. The payway name is added when one is selected,
            // and the prefix depends on the bill. Example: a dine-in table named A1 with a payway
            // named Cash gives 墩台 - A1 - 挂单 - Cash.
            if (TempPayFlag)
            {
                winTitle = "支付";
            }
            else
            {
                winTitle = "挂单";
            }

            if (SelectPayway != null)
            {
                winTitle += " - " + SelectPayway.name;
            }

            // A table bill uses the merged-table name for EnumPayType.UnionPay and otherwise the
            // table's own name.
            if (!string.IsNullOrWhiteSpace(CurrentTable.tmp?.tableid))
            {
                if (payType == EnumPayType.UnionPay)
                {
                    winTitle = "合台 - " + CurrentTable.tmp.unitablename + @" - " + winTitle;
                }
                else
                {
                    // This cast needs CurrentTable to be a t_table_infoDto at run time whenever
                    // the bill has a table id; otherwise it throws InvalidCastException.
                    winTitle = "墩台 - " + CurrentTable.name + @" - " + winTitle;
                }
            }
            else
            {
                // A bill without a table id but with a tablecode gets the takeaway prefix; a bill
                // with neither keeps the bare title.
                if (!string.IsNullOrWhiteSpace(CurrentTable.tmp?.tablecode))
                {
                    winTitle = @"外卖 - " + CurrentTable.tmp.tablecode + @" - " + winTitle;
                }
            }
        }

        /// <summary>
        /// 初始化支付方式
        /// </summary>
        private void InitPaywayList()
        {
            // Loads the payways and selects the default one. It then removes three payids that are
            // never offered here and binds the rest in order, each with its shortcut text: the
            // first five to BindPaywayList and the others to BindOtherPaywayList.
            PaywayList = PayBll.QueryPaywayList();
            if (PaywayList != null)
            {
                SelectDefaultPayway();
            }

            // OEM去掉第三方支付方式
            for (int i = PaywayList.Count - 1; i >= 0; i--)
            {
                // Removes PAY_METUAN, PAY_KOUBEI and PAY_TAKEOUT_ELM from PaywayList itself, so
                // they can't be selected, reached by shortcut or shown. Iterating backwards keeps
                // the indexes valid while removing.
                if (PaywayList[i].payid == Constants.PAY_METUAN || PaywayList[i].payid == Constants.PAY_KOUBEI || PaywayList[i].payid == Constants.PAY_TAKEOUT_ELM)
                {
                    PaywayList.RemoveAt(i);
                    continue;
                }
            }

            for (int i = 0; i < PaywayList.Count; i++)
            {
                // With PayCombineWechatAlipayFlag "1", PAY_ALIPAY gets no button of its own but
                // stays in PaywayList, so shortcuts and totals still find it. The PAY_WECHAT
                // button is flagged as the combined one.
                if (CommBusiness.cashRegisterParam.PayCombineWechatAlipayFlag == "1")
                {
                    // 快捷键由微信支付合并而来
                    if (PaywayList[i].payid == Constants.PAY_ALIPAY)
                    {
                        continue;
                    }
                    else if (PaywayList[i].payid == Constants.PAY_WECHAT)
                    {
                        PaywayList[i].combineFlag = 1;
                    }
                }

                //显示快捷键
                var shortcutkey = CommBusiness.PayShortcutKeyList.FirstOrDefault(c =>
                   c.code.Equals(PaywayList[i].payid)
                    );

                // A matching shortcut shows as modifier text, a slash and the key, or just the key
                // when there is no modifier text.
                if (shortcutkey != null)
                {
                    if (string.IsNullOrWhiteSpace(shortcutkey.modifierskeyshow))
                    {
                        PaywayList[i].shortcutKey = shortcutkey.keyshow;
                    }
                    else
                    {
                        PaywayList[i].shortcutKey = shortcutkey.modifierskeyshowText + "/" + shortcutkey.keyshow;
                    }
                }

                // Only bound items are counted, so a skipped PAY_ALIPAY doesn't use up one of the
                // five main slots.
                if (BindPaywayList.Count >= 5)
                {
                    BindOtherPaywayList.Add(PaywayList[i]);
                }
                else
                {
                    BindPaywayList.Add(PaywayList[i]);
                }
            }
        }

        /// <summary>
        /// 选中默认支付方式（现金优先）
        /// </summary>
        private void SelectDefaultPayway()
        {
            // Prefers the cash payway and falls back to the first in the list; ChangeDefaultPayway
            // then converts any amount already typed by the new payway's rate.
            t_bi_paywayDto payway = PaywayList.FirstOrDefault(c => c.payid == Constants.PAY_CASH);
            if (payway == null)
            {
                payway = PaywayList.FirstOrDefault();
            }

            ChangeDefaultPayway(payway);
        }

        /// <summary>
        /// 变更支付方式
        /// </summary>
        void ChangeDefaultPayway(t_bi_paywayDto payway)
        {
            // Clears every IsSelected flag first so that exactly one payway shows as selected.
            PaywayList.ForEach(c =>
            {
                c.IsSelected = false;
            });

            // Looks the payway up again by payid, so a clone or an object from PayBll.QueryPayway
            // still selects the list instance the buttons are bound to.
            SelectPayway = PaywayList.FirstOrDefault(c => c.payid == payway.payid);
            if (SelectPayway != null)
            {
                SelectPayway.IsSelected = true;
            }

            if (SelectPayway != null)
            {
                // The selected rate is stored on Master and the typed amount is divided by it; a
                // rate of 0 or 1 leaves the text alone. Example: 100.00 typed with rate 7 gives
                // 100 / 7 = 14.2857, shown as "14.29".
                var rate = SelectPayway.rate;
                Master.rate = rate;

                if (!string.IsNullOrWhiteSpace(PayAmtText))
                {
                    if (rate != 0)
                    {
                        if (rate != 1)
                        {
                            PayAmtText = (Convert.ToDecimal(PayAmtText) / rate).ToString("F2");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitReckon()
        {
            // Builds the dialog's starting state: all price reductions are merged into one
            // PAY_REMOVE line, earlier temp-pay lines are reloaded, and the amount box,
            // suggestions and per-payway totals are refreshed. ceilAmt starts at Master.RemoveZero
            // and collects the reductions below.
            decimal ceilAmt = Master.RemoveZero;
            //手动抹零
            if (Master.HandRemoveZeroAmt != 0)
            {
                // A manual price change is added to RemoveZero, roundamt and ceilAmt. Example:
                // RemoveZero 0.50 and HandRemoveZeroAmt 2.00 give ceilAmt 2.50 and RemoveZero
                // 2.50.
                ceilAmt += Master.HandRemoveZeroAmt;
                Master.RemoveZero += Master.HandRemoveZeroAmt;
                Master.roundamt += Master.HandRemoveZeroAmt;
                Master.Dueinamt = Master.Dueinamt;
            }
            // 使用优惠券/赠送券抵扣
            if (Master.cxreduceamt > 0)
            {
                // A coupon or gift reduction (cxreduceamt) counts only when positive, while
                // HandRemoveZeroAmt counts whenever it is non-zero.
                ceilAmt += Master.cxreduceamt;
                Master.RemoveZero += Master.cxreduceamt;
                Master.roundamt += Master.cxreduceamt;
                Master.Dueinamt = Master.Dueinamt;
            }

            //删除配置抹零方式
            var removezero = SalePaywaylist.FirstOrDefault(c => c.payid == Constants.PAY_REMOVE);
            // Drops any existing PAY_REMOVE line, so the line built below carries ceilAmt once
            // instead of being added to an old line. This matters because CalcMasterTotal with
            // resetPayFlag false runs InitReckon again over existing lines.
            if (removezero != null)
            {
                SalePaywaylist.Remove(removezero);
            }

            // With no reduction at all, no PAY_REMOVE line is created.
            if (ceilAmt != 0)
            {
                //配置抹零方式
                HangeRemoveZeroMoney(ceilAmt);
            }

            //查询现有支付方式
            if (!TempPayFlag && Master.tablestatus == EnumTableStatus.PrePaid && !SalePaywaylist.Any(c => c.fornowflag == 1))
            {
                // Only a real pay (not temp pay) of a table already in EnumTableStatus.PrePaid reloads
                // the lines saved by an earlier temp settlement, and only when they are not in the
                // list already (a recalculation that keeps the lines).
                BusinessResult resultFornow = HostTablePayTmpBll.GetSalePayFornowList(Master.saleid, true);
                if (resultFornow.Success && resultFornow.Data != null)
                {
                    List<t_sale_payway_fornowDto> paywayFornow = (List<t_sale_payway_fornowDto>)resultFornow.Data;
                    // Only saved lines with paystatus 1 are kept.
                    paywayFornow = paywayFornow?.Where(c => c.paystatus == 1).ToList();
                    if (paywayFornow != null && paywayFornow.Count > 0)
                    {
                        // The converted lines count as already paid: their rramt is added to
                        // Master.payment and they are appended to the bill's lines.
                        List<t_sale_paywayDto> mSalePayway = PayBll.ToSalePaywayList(paywayFornow);
                        decimal useRrmt = mSalePayway.Sum(c => c.rramt);
                        Master.payment += useRrmt;
                        Master.Dueinamt = Master.Dueinamt;

                        foreach (var itemPay in mSalePayway)
                        {
                            SalePaywaylist.Add(itemPay);
                        }

                        // 暂结时的改价信息回显
                        if (mSalePayway.Any(c => c.payid.Equals(Constants.PAY_REMOVE) && !string.IsNullOrWhiteSpace(c.remark)))
                        {
                            // A PAY_REMOVE line with a remark means the earlier temp settlement
                            // included a manual price change. Master gets opertype 4, that line's
                            // remark, and the total of all PAY_REMOVE lines.
                            var pay = mSalePayway.FirstOrDefault(c => c.payid.Equals(Constants.PAY_REMOVE) && !string.IsNullOrWhiteSpace(c.remark));
                            Master.opertype = 4;
                            Master.operamt = mSalePayway.Where(c => c.payid.Equals(Constants.PAY_REMOVE)).Sum(c => c.rramt);
                            Master.operremark = pay.remark;
                        }
                    }
                }
                else
                {
                    // A failed lookup only shows a message; the dialog continues without the
                    // earlier lines.
                    CMessageBox.Show("查询台位暂结单错误！" + resultFornow.Message);
                }
            }

            // tableRecalc rebuilds suggestions only while something is due, so calling
            // SetPaymentInputBox here also covers a zero due amount.
            tableRecalc();
            SetPaymentInputBox();
            DisplayPaywayAmt();
        }

        /// <summary>
        /// 重新计算业务 请参考此方法
        /// </summary>
        void tableRecalc()
        {
            // Refreshes the amount box after any change. With PayAllMoney "1" or in refund mode it
            // is prefilled with ShowDueinamt; otherwise it is left blank for typing. Change is
            // reset to 0 either way.
            Master.Dueinamt = Master.Dueinamt;

            if (CommBusiness.cashRegisterParam.PayAllMoney == "1" || refundMode)
            {
                PayAmtText = Master.ShowDueinamt.ToString("F2");
                ChangeAmtText = "0";
            }
            else
            {
                PayAmtText = "";
                ChangeAmtText = "0";
            }

            // Suggested cash amounts are rebuilt only while something is due, so a settled bill
            // keeps its last suggestions.
            if (Master.Dueinamt != 0)
            {
                SetPaymentInputBox();
            }

            // txtInputFocus is still null while the constructor runs InitReckon, because nothing
            // can set it before construction; this check keeps that first call from throwing.
            if (txtInputFocus != null)
            {
                txtInputFocus();
            }
        }

        /// <summary>
        /// 立即支付
        /// </summary>
        /// <param name="a"></param>
        void ActionPay(object a)
        {
            // Runs a payway chosen by button, shortcut, popup or default key. It selects the
            // payway and finishes at once if nothing is due. Otherwise it rejects disabled payways
            // and, in refund mode, online wallets, converts the typed amount by rate, and hands
            // off to the payway's own flow by payid and, for face-value payways, by paytype.
            t_bi_paywayDto payway = (t_bi_paywayDto)a;
            SeviceLayer.Log4NetService.NotesToFile("点击支付方式 ： " + payway.name + " 开始执行支付逻辑");
            PaywayList.ForEach(c =>
            {
                c.IsSelected = false;
            });

            // SelectPayway comes from PaywayList by payid, so the list instance is marked even
            // when the argument is another object. The payid must exist in PaywayList or the next
            // line throws.
            SelectPayway = PaywayList.FirstOrDefault(c => c.payid == payway.payid);
            SelectPayway.IsSelected = true;

            // When the bill is already covered, for example entirely by a price reduction, any
            // payway click goes straight to ActionOK to finish it.
            if (Master.Dueinamt == 0 || Master.ShowDueinamt == 0)
            {
                ActionOK();
                return;
            }

            txtInputFocus();

            // 启用的支付方式
            if (payway.stopflag == 1)
            {
                // stopflag 1 blocks the payway; the message says it is not enabled or not
                // permitted.
                CMessageBox.Show("支付方式 " + payway.name + " 未开启或未设置相应权限！", CMessageBoxIcon.Information);
                return;
            }

            //退款模式 不允许使用在线支付
            if (refundMode)
            {
                // In refund mode the three online wallet payids are refused before anything is
                // recorded.
                if (payway.payid == Constants.PAY_ALIPAY || payway.payid == Constants.PAY_WECHAT || payway.payid == Constants.PAY_UNIONPAY)
                {
                    CMessageBox.Show(ConstantMessages.RefundModelWechatWarning);
                    return;
                }
            }

            // 按汇率换算支付金额
            if (payway.rate != 0)
            {
                // Same conversion as ChangeDefaultPayway, except that Master.rate is only updated
                // when the rate is neither 0 nor 1. Example: "50.00" with rate 0.8 becomes
                // "62.50".
                if (payway.rate != 1)
                {
                    Master.rate = payway.rate;
                    if (!string.IsNullOrWhiteSpace(PayAmtText))
                    {
                        decimal rramt = Convert.ToDecimal(PayAmtText) / payway.rate;
                        PayAmtText = rramt.ToString("F2");
                    }
                }
            }

            switch (payway.payid)
            {
                case Constants.PAY_VIP:
                    {
                        // Card payment. mustReadCard becomes true when a card must be read first: there is
                        // no member yet, the member id is 0, the balance is empty, or the cashier
                        // declined to use the member already on the bill. With mustReadCard false the
                        // current member is used without reading.
                        bool mustReadCard = false;
                        if (Member == null || Member.id == 0 || Member.nowmoney <= 0)
                        {
                            mustReadCard = true;
                        }
                        else if (CMessageBox.Show("读卡成功，需储值会员卡操作吗？", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                        {
                            mustReadCard = true;
                        }
                        // Refunds go to MemberPayCall; normal payments open the combined
                        // card-and-coupon dialog even when the member has no coupons.
                        if (!mustReadCard || ReadMember() > 0)
                        {
                            if (refundMode)
                            {
                                MemberPayCall(payway);
                            }
                            else
                            {
                                MemberAndFavPayCall(payway);
                            }
                        }
                        // After the member flow, and after every flow below, the default payway is
                        // reselected so that the next amount typed goes to it.
                        SelectDefaultPayway();
                    }
                    break;
                case Constants.PAY_REMOVE:
                    RemoveZeroPay(payway);
                    SelectDefaultPayway();
                    break;
                case Constants.PAY_ALIPAY:
                case Constants.PAY_WECHAT:
                case Constants.PAY_UNIONPAY:
                    FlatformPay(payway);
                    SelectDefaultPayway();
                    break;
                case Constants.PAY_FAVOURABLE:
                    FavourableCardPay(payway);
                    SelectDefaultPayway();
                    break;
                case Constants.PAY_JKONECARD:
                    JKOneCardPay(payway);
                    SelectDefaultPayway();
                    break;
                case Constants.PAY_DOUYIN:
                    DouYinPay(payway);
                    SelectDefaultPayway();
                    break;
                case Constants.PAY_MeiTuanTuanGou:
                    MeiTuanTuanGouPay(payway);
                    SelectDefaultPayway();
                    break;
                case Constants.PAY_VIPOVERPAY:
                    OverPay(payway);
                    SelectDefaultPayway();
                    break;
                case Constants.PAY_KuaiShou:
                    KuaiShouPay(payway);
                    SelectDefaultPayway();
                    break;
                default:
                    break;
            }

            switch (payway.paytype)
            {
                // 校验面值
                case 2:
                    // Face-value payways (paytype 2, faceflag 1, faceamt > 0) settle right away.
                    // An empty, zero or too large amount is replaced by the face value, capped at
                    // the amount due. Example: face 50, due 80, typed 0 gives 50; face 50, due 30
                    // gives 30.
                    if (payway.faceflag == 1 && payway.faceamt > 0)
                    {
                        decimal showAmt = 0;
                        decimal.TryParse(PayAmtText, out showAmt);
                        if (showAmt == 0 || showAmt > payway.faceamt)
                        {
                            var validateAmt = payway.faceamt > Master.ShowDueinamt ? Master.ShowDueinamt : payway.faceamt;
                            PayAmtText = validateAmt.ToString();
                        }
                        ActionOK();
                        SelectDefaultPayway();
                    }
                    break;
            }

            // Runs after every path except the early returns, resetting the amount box for the
            // next payment.
            tableRecalc();
        }

        /// <summary>
        /// 在线支付（支付宝/微信/银联）
        /// </summary>
        /// <param name="payway"></param>
        void FlatformPay(t_bi_paywayDto payway)
        {
            // Online wallet payments need a configured payment platform; without one nothing is
            // recorded.
            if (CommBusiness.PaymentPlat == EnumPaymentPlatForm.None)
            {
                CMessageBox.Show(ConstantMessages.PayFlatError);
                return;
            }

            // 默认清空输入框
            decimal showdueinamt = Master.ShowDueinamt;
            // The wallet always charges the full ShowDueinamt. Any amount typed before is
            // overwritten, and the online dialog gets the same value.
            PayAmtText = showdueinamt.ToString();
            ChangeAmtText = "0";

            // CheckPayAmt validates this full amount against the limits and change rule before the
            // online dialog opens.
            if (CheckPayAmt() < 0)
            {
                return;
            }

            PayOnlineView payOnlineView = new PayOnlineView(showdueinamt, Master.billno
                , BaseHelper.ToObservableCollection(DetailList), "");
            PayOnlineViewModel onlineModel = (PayOnlineViewModel)payOnlineView.DataContext;
            bool? dialogResult = payOnlineView.ShowDialog(OwnerWindow);
            // A line is recorded when the dialog reports success or hands back a payway.
            // PayForCash then books the full due amount still in PayAmtText against the payway the
            // dialog returned.
            if (dialogResult == true || onlineModel.ReturnPayway != null)
            {
                t_bi_paywayDto paywayDto = onlineModel.ReturnPayway;

                PayForCash(paywayDto);
            }
        }

        /// <summary>
        /// 手动改价抹零
        /// </summary>
        void RemoveZeroPay(t_bi_paywayDto payway)
        {
            // Manual price reduction, allowed only while something positive is due and only after
            // the SaleRemoveZeroAuth check passes.
            if (Master.Dueinamt <= 0)
            {
                return;
            }

            //权限验证
            if (!UserAuthManageHelper.CheckMenuAuth(ConstantMessages.SaleRemoveZeroAuth, OwnerWindow))
            {
                return;
            }

            // The reduction already recorded (the PAY_REMOVE line's payamt) is shown in the
            // dialog, divided by Master.rate so it is in the same unit as ShowDueinamt.
            decimal removeAmt = 0;
            if (SalePaywaylist.Any(c => c.payid == Constants.PAY_REMOVE))
            {
                removeAmt = SalePaywaylist.Where(c => c.payid == Constants.PAY_REMOVE).FirstOrDefault().payamt;
            }

            PayRemoveZeroView removeZeroView = new PayRemoveZeroView(Master.ShowDueinamt, removeAmt / Master.rate);
            bool? dialogResult = removeZeroView.ShowDialog(OwnerWindow);
            if (dialogResult == true)
            {
                PayRemoveZeroViewModel user = (PayRemoveZeroViewModel)removeZeroView.DataContext;

                // The entered amount is converted back by the rate and rounded to 2 places.
                // Example: 3.456 entered at rate 1 gives 3.46.
                decimal removeAmount = MathHelper.Round(user.RemoveZeroAmt * Master.rate, 2);

                // The reduction is added to RemoveZero and HandRemoveZeroAmt, so InitReckon
                // includes it again if the totals are recalculated.
                Master.RemoveZero += removeAmount;
                Master.Dueinamt = Master.Dueinamt;
                Master.HandRemoveZeroAmt += removeAmount;

                // A temp-pay reduction without a reason gets a fixed remark, because InitReckon
                // later restores a saved temp reduction only when its PAY_REMOVE line has a
                // remark.
                RemoveZeroRemark = user.Reason;
                if (TempPayFlag && string.IsNullOrWhiteSpace(RemoveZeroRemark))
                {
                    RemoveZeroRemark = "暂结手动改价";
                }

                SeviceLayer.Log4NetService.NotesToFile("账单号： " + Master.billno + "  手动改价 " + removeAmount.ToString() + " 可抹零金额 " + Master.RemoveZero.ToString() + " 抹零原因 账单改价");

                // The authorising user returned by the dialog is stamped on the reduction line as
                // its operator.
                HangeRemoveZeroMoney(removeAmount, user.authUser);

                // opertype 4 records that a manual price change happened. operamt holds only this
                // latest reduction, not the running total.
                Master.opertype = 4;
                Master.operremark = user.Reason;
                Master.operamt = removeAmount;
            }
        }

        /// <summary>
        /// 修改抹零金额
        /// </summary>
        void HangeRemoveZeroMoney(decimal removeAmount, sys_userDto operateUser = null)
        {
            // Adds removeAmount to the single PAY_REMOVE line, creating the line if needed. When
            // no PAY_REMOVE payway is configured nothing happens, not even a recalculation.
            var payWay = PaywayList.FirstOrDefault(c => c.payid.Equals(Constants.PAY_REMOVE));
            if (payWay != null)
            {
                // The current RemoveZeroRemark is put on the PAY_REMOVE payway in PaywayList
                // before the line is created or updated.
                payWay.payremark = RemoveZeroRemark;
                var items = SalePaywaylist.FirstOrDefault(c => c.payid.Equals(Constants.PAY_REMOVE));
                if (items != null)
                {
                    // payamt and faceamt grow by the amount itself, rramt by the amount times the
                    // payway rate. Example: an existing 2.00 plus 1.50 at rate 1 gives 3.50 on all
                    // three.
                    items.payamt += removeAmount;
                    items.rramt += (removeAmount * payWay.rate);

                    items.faceamt += removeAmount;
                }
                else
                {
                    // The returned collection replaces SalePaywaylist.
                    SalePaywaylist = PayBll.InsertSalePaywayDto(Master.saleid, payWay, removeAmount, 0, SalePaywaylist);
                }

                // The operator is stamped only when one is given; InitReckon calls this method
                // without one.
                if (operateUser != null)
                {
                    t_sale_paywayDto workPayWay = SalePaywaylist.FirstOrDefault(c => c.payid.Equals(Constants.PAY_REMOVE));
                    if (workPayWay != null)
                    {
                        workPayWay.operid = operateUser.userid;
                        workPayWay.opername = operateUser.name;
                    }
                }

                tableRecalc();
                DisplayPaywayAmt();
            }
        }

        #region 支付方式
        /// <summary>
        /// 其他支付方式点击
        /// </summary>
        /// <param name="obj"></param>
        private void ActionOtherPay(object obj)
        {
            // Closes the popup and resets the popup counter before running the payway.
            ShowMorePopup = false;
            popup = 0;
            ActionPay(obj);
        }

        private void ActionShowOtherPayway(object obj)
        {
            // Toggles on the popup counter rather than on ShowMorePopup's current value.
            if (popup == 0)
            {
                ShowMorePopup = true;
                popup = 1;
            }
            else
            {
                ShowMorePopup = false;
                popup = 0;
            }
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        private void ActionCancel()
        {
            // Asks for confirmation only when the bill has lines other than the price reduction,
            // lines from an earlier temp settlement (fornowflag 1) or the deposit line. CancelPay
            // then reverses the online charges and closes.
            if (SalePaywaylist.Where(c => c.payid != Constants.PAY_REMOVE && c.fornowflag != 1 && string.IsNullOrWhiteSpace(c.depositonlyid)).Count() > 0
                && CMessageBox.Show("当前账单存在支付方式，确定取消吗？", "", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }

            CancelPay();
        }

        /// <summary>
        /// 确认支付
        /// </summary>
        public void ActionOK()
        {
            // Re-entry guard: while a settlement is running, repeated clicks or Enter presses are
            // ignored.
            if (onlyBtnPayFlag)
            {
                return;
            }
            //权限验证
            if (!UserAuthManageHelper.CheckMenuAuth(ConstantMessages.SalePayOkAuth, OwnerWindow))
            {
                return;
            }
            // CheckPayAmt shows its own message on failure.
            if (CheckPayAmt() < 0)
            {
                return;
            }
            SeviceLayer.Log4NetService.NotesToFile("现开始执行结账催下单");
            // 打印票据钱箱开启
            if (TicPrintFlag)
            {
                // The ticket-print choice is published through the shared CommBusiness.bprintfp
                // flag before PayForCash, which may save the bill.
                CommBusiness.bprintfp = true;
            }
            else
            {
                CommBusiness.bprintfp = false;
            }
            onlyBtnPayFlag = true;
            // Any exception from PayForCash is logged and shown, so onlyBtnPayFlag is always
            // cleared afterwards and the button stays usable.
            try
            {
                PayForCash(SelectPayway);
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("确认支付异常" + ex.ToString());
                CMessageBox.Show(ex.Message);
            }
            onlyBtnPayFlag = false;
        }

        /// <summary>
        /// 验证金额
        /// </summary>
        /// <returns></returns>
        private int CheckPayAmt()
        {
            // Returns 1 when the typed amount may be recorded, and -1 after showing a message
            // otherwise. Blank or unparsable text parses as 0 here.
            decimal payamt = 0;
            decimal.TryParse(PayAmtText, out payamt);

            // Amounts above Constants.MaxNumber clear the box.
            if (payamt > Constants.MaxNumber)
            {
                CMessageBox.Show(ConstantMessages.PaymentMaxReached);
                PayAmtText = "";
                return -1;
            }

            if (!refundMode)
            {
                // Negative amounts are allowed only in refund mode.
                if (payamt < 0)
                {
                    CMessageBox.Show(ConstantMessages.PaymentMinReached);
                    PayAmtText = "";
                    return -1;
                }
            }

            if (SelectPayway == null)
            {
                CMessageBox.Show(ConstantMessages.PayWayNotNull);
                return -1;
            }

            if (Master.Dueinamt != 0)
            {
                // While anything is due, a blank or zero amount is refused. With nothing due a
                // blank box passes, so ActionOK can finish the bill.
                if (string.IsNullOrWhiteSpace(PayAmtText) || (!string.IsNullOrWhiteSpace(PayAmtText) && payamt == 0))
                {
                    CMessageBox.Show(ConstantMessages.PaymentInputZero, "", CMessageBoxButton.OK, 0);
                    return -1;
                }
            }

            decimal changeamt = 0;
            decimal.TryParse(ChangeAmtText, out changeamt);

            // With ChangeAmtLessHundred "2", change of 100 or more is refused. Example: due 20,
            // typed 150, change 130, so the amount is refused.
            if (CommBusiness.cashRegisterParam.ChangeAmtLessHundred == "2" && changeamt >= 100)
            {
                CMessageBox.Show(ConstantMessages.ChangeMaxReached);
                return -1;
            }

            if (refundMode)
            {
                if (!string.IsNullOrWhiteSpace(PayAmtText))
                {
                    // In refund mode the refund so far plus this amount may not exceed the bill in
                    // size. Example: Showamt -80, payment -50, typed -40 gives |-90| > 80, so it
                    // is refused.
                    if (Math.Abs(Master.payment + payamt) > Math.Abs(Master.Showamt))
                    {
                        CMessageBox.Show(ConstantMessages.PaymentReOverFlowWarning);
                        return -1;
                    }
                }
            }

            return 1;
        }

        /// <summary>
        /// 执行最终结算
        /// </summary>
        private void PayForCash(t_bi_paywayDto payway)
        {
            // Central recording and settlement step. It records a line for the typed amount and
            // lets PayCalculation update Master. Once nothing is due it charges pending online
            // lines, returns any deposit, opens the cash box and saves; otherwise it refreshes the
            // screen for the next payment.
            if (payway == null)
            {
                CMessageBox.Show("选择支付方式为空");
                return;
            }

            // Both amounts are parsed with TryParse, so blank text counts as 0.
            decimal payamount = 0;
            decimal.TryParse(PayAmtText, out payamount);

            decimal resamount = 0;
            decimal.TryParse(ChangeAmtText, out resamount);

            SeviceLayer.Log4NetService.NotesToFile("开始执行结算操作");

            // Duplicate guard. With nothing due and real payment lines present, the saved lines
            // are queried; if their rramt already covers Master.amt, the bill was settled before
            // and the dialog just closes instead of saving twice.
            if (Master.Dueinamt <= 0)
            {
                if (SalePaywaylist.Where(c => c.payid != Constants.PAY_REMOVE).Count() > 0)
                {
                    var paylist = PayBll.QuerySalePaywayList(Master.saleid);
                    if (paylist != null && paylist.Count() > 0)
                    {
                        if (paylist.Sum(c => c.rramt) >= Master.amt)
                        {
                            SeviceLayer.Log4NetService.NotesToFile("销售单号 [" + Master.saleid + "] 重复操作");
                            BaseOKClose();
                            return;
                        }
                    }
                }
            }

            // A line is added while money is due, or for a zero-amount bill (Showamt 0). A zero
            // amount adds nothing when a PAY_REMOVE line exists, so finishing a bill covered by a
            // reduction adds no empty line.
            if (Master.Dueinamt != 0 || Master.Showamt == 0)
            {
                if (payway != null)
                {
                    SeviceLayer.Log4NetService.NotesToFile("执行支付操作 " + payway.name + " 金额 " + PayAmtText);
                }

                //支付信息保存
                if (payamount != 0 || SalePaywaylist.Where(c => c.payid == Constants.PAY_REMOVE).Count() <= 0)
                {
                    SalePaywaylist = PayBll.InsertSalePaywayDto(Master.saleid, payway, payamount, resamount, SalePaywaylist);
                }
            }

            // A bill can't be settled without at least one line.
            if (SalePaywaylist.Count <= 0)
            {
                CMessageBox.Show(ConstantMessages.SalePaywayZeroCountWarning);
                SeviceLayer.Log4NetService.NotesToFile(ConstantMessages.SalePaywayZeroCountWarning);
                return;
            }

            // A card line must carry a member id; MemberPayCall and MemberAndFavPayCall set it
            // from Member.
            if (SalePaywaylist.FirstOrDefault(c => c.payid == Constants.PAY_VIP
             && string.IsNullOrWhiteSpace(c.vipid)) != null)
            {
                CMessageBox.Show("会员卡支付 没有设置会员无法使用！");
                return;
            }

            // PayCalculation is given SelectPayway and the parsed amount, not the payway argument;
            // the argument only feeds the new line.
            Master = PayBll.PayCalculation(Master, SelectPayway, payamount);

            // The change from the new Master is shown on the customer display.
            displayBll.DisplayHandle(Master.changeamt.ToString(), ComBusinessLayer.BaseBusiness.DisplayInfoType.Change);

            // The box is cleared so the next payment starts empty; tableRecalc below may prefill
            // it again.
            PayAmtText = "";

            // Settlement starts when nothing is due, when a normal bill is overpaid (due below 0),
            // or when the displayed due is 0. VerifyOnlinePay then charges pending lines; if one
            // fails, the method returns with the earlier charges already made and flagged, the
            // lines kept and nothing saved.
            if (Master.Dueinamt == 0 || (!refundMode && Master.Dueinamt <= 0) || (Master.ShowDueinamt == 0))
            {
                //验证
                if (VerifyOnlinePay() < 0)
                {
                    return;
                }

                // Any deposit remainder is worked out on a copy and shown in SettleAmtDtoTips.
                ReturnDeposit();

                // payment is recomputed from the lines' payamt, excluding the price reduction, and
                // replaces what PayCalculation produced.
                Master.payment = SalePaywaylist.Where(c => c.payid != Constants.PAY_REMOVE).Sum(c => c.payamt);

                if (refundMode)
                {
                    // Refunds never give change.
                    Master.changeamt = 0;
                }

                //开钱箱
                if (SalePaywaylist.Where(c => c.payid == Constants.PAY_CASH).Count() > 0)
                {
                    // The cash box opens only when a cash line exists.
                    cashBoxBll.PushCashBoxHandle();
                }

                // 暂结保存
                if (TempPayFlag && CommBusiness.tableParam.TableStopPay == "1")
                {
                    // Temp pay with TableStopPay "1" stores the lines under TempPayFornowID
                    // instead of settling; temp pay without that setting falls through to the
                    // normal save.
                    BusinessResult result = PayBll.SavePayawyFornow(Master, TempPayFornowID, DetailList, SalePaywaylist);
                    if (result.Success)
                    {
                        BaseOKClose();
                        return;
                    }
                    // When a save fails, the dialog stays open and continues below as if the
                    // payment were partial.
                    CMessageBox.Show(result.Message + "  保存暂结支付方式失败！");
                }
                else
                {
                    if (PayBll.SavePayInfo(Master, BaseHelper.ToObservableCollection(DetailList), SalePaywaylist))
                    {
                        BaseOKClose();
                        return;
                    }
                    CMessageBox.Show("保存支付方式失败！");
                }
            }

            // 前端显示数值自动累减
            tableRecalc();

            // Per-payway totals are refreshed, and while money is still due the default payway is
            // reselected.
            DisplayPaywayAmt();

            if (Master.Dueinamt != 0)
            {
                SelectDefaultPayway();
            }
        }

        /// <summary>
        /// 快捷支付定制
        /// </summary>
        /// <param name="obj"></param>
        private void ActionCashFastPay(object obj)
        {
            // Handles a suggested-amount button: the pressed amount is paid immediately with the
            // selected payway, or the default payway if none is selected.
            if (obj == null)
            {
                return;
            }

            string amt = obj.ToString();

            if (string.IsNullOrWhiteSpace(amt))
            {
                return;
            }

            if (Master.Dueinamt == 0)
            {
                return;
            }

            decimal useamt = 0;
            if (string.IsNullOrWhiteSpace(amt))
            {
                return;
            }

            decimal.TryParse(amt, out useamt);

            // An amount that doesn't parse, or parses as 0, is ignored. This covers the "-"
            // buttons shown in refund mode.
            if (useamt == 0)
            {
                return;
            }

            if (SelectPayway == null)
            {
                SelectDefaultPayway();
            }

            if (SelectPayway == null)
            {
                CMessageBox.Show("请选择支付方式！");
                return;
            }

            // A non-cash payway with paytype 1 can't take a quick amount; cash and any other
            // paytype can.
            if (!SelectPayway.payid.Equals(Constants.PAY_CASH) && SelectPayway.paytype == 1)
            {
                CMessageBox.Show("非现金支付方式 不允许使用快捷支付、找零可用！");
                return;
            }

            // Master.rate is set from the selected payway for PayCalculation. PayAmtText ends up
            // as the pressed amount, and that is what CheckPayAmt and PayForCash use.
            PayAmtText = Master.ShowDueinamt.ToString("F2");
            ChangeAmtText = "0";

            //换算支付金额
            Master.rate = SelectPayway.rate;
            if (!string.IsNullOrWhiteSpace(PayAmtText))
            {
                if (Master.rate != 0)
                {
                    PayAmtText = (Convert.ToDecimal(PayAmtText) / Master.rate).ToString("F2");
                }
            }
            PayAmtText = amt;

            if (CheckPayAmt() < 0)
            {
                return;
            }
            PayForCash(SelectPayway);
        }

        /// <summary>
        /// 设置面值快捷键
        /// </summary>
        private void SetPaymentInputBox()
        {
            // Builds eight candidate cash amounts from Dueinamt for the quick buttons. They are
            // the exact amount, the next multiples of 5 (only above 100), 10, 50 and 100, and for
            // bills under 100 a value of 50 or 100 plus the units part. The list is then sorted,
            // duplicates are removed, and short lists are padded.
            decimal dueInAmt = Master.Dueinamt;
            decimal tempAmt = 0;
            // tempAmt is the next multiple of 100 above the due amount, except that exactly 100
            // stays 100; every slot starts with it. Example: 37.5 gives (int)0.375 + 1 = 1, so
            // tempAmt is 100.
            if (dueInAmt == 100)
            {
                tempAmt = 100;
            }
            else
            {
                tempAmt = ((int)(dueInAmt / 100) + 1) * 100;
            }
            // Worked example with due 37.5: s starts as 37.5 followed by seven 100s. s[1] stays
            // 100 because 37.5 is not above 100. Then s[2] = 40, s[3] = 50 and s[4] = 100, and
            // because 37.5 is below 50 and not a multiple of 5, s[6] = 50 + 7.5 = 57.5.
            decimal[] s = new decimal[] { dueInAmt, tempAmt, tempAmt, tempAmt, tempAmt, tempAmt, tempAmt, tempAmt };
            if (dueInAmt % 5 != 0)
            {
                if (dueInAmt > 100)
                {
                    s[1] = ((int)(dueInAmt / 5) + 1) * 5;
                }
            }
            if (dueInAmt % 10 != 0)
            {
                s[2] = ((int)(dueInAmt / 10) + 1) * 10;
            }
            if (dueInAmt % 50 != 0)
            {
                s[3] = ((int)(dueInAmt / 50) + 1) * 50;
            }
            if (dueInAmt % 100 != 0)
            {
                s[4] = ((int)(dueInAmt / 100) + 1) * 100;
            }
            if (dueInAmt < 50)
            {
                if (dueInAmt % 5 != 0)
                {
                    s[6] = 50 + dueInAmt % 10;
                }
            }
            else if (dueInAmt < 100)
            {
                if (dueInAmt % 5 != 0)
                {
                    s[6] = 100 + dueInAmt % 10;
                }
            }

            // Sorts ascending by swapping s[i] with any later value that is smaller or equal.
            // Example: the 37.5 case becomes 37.5, 40, 50, 57.5, 100, 100, 100, 100.
            for (int i = 0; i < s.Length; i++)
            {
                for (int b = i; b < s.Length - 1; b++)
                {
                    if (s[i] >= s[b + 1])
                    {
                        decimal ss = s[i];
                        s[i] = s[b + 1];
                        s[b + 1] = ss;
                    }
                }
            }

            FastPayText.Clear();
            // The largest candidate is kept for padding.
            dueInAmt = s[s.Length - 1];
            for (int i = 0; i < s.Length; i++)
            {
                // Duplicates are dropped by comparing the decimals' ToString text, so the 37.5
                // case yields five buttons: 37.5, 40, 50, 57.5 and 100.
                if (string.IsNullOrWhiteSpace(FastPayText.FirstOrDefault(c => c == s[i].ToString())))
                {
                    if (!refundMode)
                    {
                        FastPayText.Add(s[i].ToString());
                    }
                    else
                    {
                        // In refund mode every non-negative candidate shows as "-", which
                        // ActionCashFastPay ignores; negative candidates show their value.
                        FastPayText.Add(s[i] >= 0 ? "-" : s[i].ToString());
                    }
                }
            }
            // Fewer than five distinct values are padded with copies of the largest until there
            // are six. Example: due 20 gives 20, 50 and 100, then three more 100s are added.
            if (FastPayText.Count < 5)
            {
                for (int i = FastPayText.Count; i <= 5; i++)
                {
                    FastPayText.Add(dueInAmt.ToString());
                }
            }
        }

        /// <summary>
        /// 结算界面其他支付方式金额展示
        /// </summary>
        void DisplayPaywayAmt()
        {
            //只有对应的支付方式才展示其金额
            foreach (var itemPayway in PaywayList)
            {
                // Every payway's payamt is zeroed first, so payways whose lines were removed or
                // cleared show 0.
                itemPayway.payamt = 0;
            }

            // Lines are grouped by payid and summed, so several coupon lines show as one total on
            // the coupon button.
            var paywayAmtlist = SalePaywaylist.GroupBy(c => c.payid).Select(e => new
            {
                payid = e.Key,
                payamt = e.Sum(q => q.payamt)
            });

            foreach (var itemPayway in paywayAmtlist)
            {
                var payway = PaywayList.FirstOrDefault(c => c.payid.Equals(itemPayway.payid));
                if (payway != null)
                {
                    payway.payamt = itemPayway.payamt;
                }
            }

            // 微信和支付宝合并时需要手动计算显示
            if (CommBusiness.cashRegisterParam.PayCombineWechatAlipayFlag == "1")
            {
                // With the wallets combined, the PAY_WECHAT button shows the sum of both wallet
                // payids, since PAY_ALIPAY has no button.
                var temp = PaywayList.FirstOrDefault(c => c.payid.Equals(Constants.PAY_WECHAT));
                if (temp != null)
                {
                    if (paywayAmtlist.Any(c => c.payid == Constants.PAY_WECHAT || c.payid == Constants.PAY_ALIPAY))
                    {
                        temp.payamt = paywayAmtlist.Where(c => c.payid == Constants.PAY_WECHAT
                        || c.payid == Constants.PAY_ALIPAY).Sum(c => c.payamt);
                    }
                }
            }

            // Sums the lines whose payid belongs to an overflow payway, for the more-payways
            // button.
            TotalOtherPaywayAmt = SalePaywaylist.Where(c =>
            BindOtherPaywayList.ToList().Exists(g => g.payid.Equals(c.payid))).Sum(c => c.payamt);
        }

        /// <summary>
        /// 文本框值发生改变
        /// </summary>
        /// <param name="obj"></param>
        private void ActionTextChanged(object obj)
        {
            // Recomputes change while the cashier types. For payways with changeflag 1, change is
            // the amount by which the typed value plus ShowPayment exceeds Showamt. Example:
            // Showamt 88.00 with nothing paid; typed 100 gives change 12.00, typed 80 gives 0.
            if (!string.IsNullOrWhiteSpace(PayAmtText) && SelectPayway != null)
            {
                if (!refundMode)
                {
                    if (SelectPayway.changeflag == 1)
                    {
                        decimal changeAmt = 0;
                        decimal payAmt = 0;
                        decimal.TryParse(PayAmtText, out payAmt);
                        changeAmt = payAmt + Master.ShowPayment;

                        if (changeAmt > Master.Showamt)
                        {
                            ChangeAmtText = (changeAmt - Master.Showamt).ToString("F2");
                        }
                        else
                        {
                            ChangeAmtText = "0";
                        }
                    }
                }
            }

            if (refundMode)
            {
                // In refund mode the text is forced negative, so "25" becomes "-25.00". This is
                // skipped while the text is only "-" or ends with ".", so partial input isn't
                // reformatted, and unparsable text is left as it is.
                if (!string.IsNullOrWhiteSpace(PayAmtText) && PayAmtText.Trim() != "-" && PayAmtText.Substring(PayAmtText.Length - 1, 1) != ".")
                {
                    try
                    {
                        decimal temp = Convert.ToDecimal(PayAmtText);
                        PayAmtText = (Math.Abs(temp) * -1).ToString("F2");
                    }
                    catch
                    { }
                }
            }

            // With nothing due, any typing is cleared.
            if (Master.Dueinamt == 0)
            {
                PayAmtText = "";
                return;
            }
            SeviceLayer.Log4NetService.NotesToFile("文本支付框值： " + PayAmtText);
        }

        #endregion

        public ICommand CancelCommand
        {
            // Each getter returns a new RelayCommand without a CanExecute check, so the commands
            // are always enabled; the checks live in the action methods.
            get { return new RelayCommand(ActionCancel); }
        }

        /// <summary>
        /// 确认支付
        /// </summary>
        public ICommand OKCommand
        {
            get { return new RelayCommand(ActionOK); }
        }

        /// <summary>
        /// 快捷支付
        /// </summary>
        public ICommand PayCommand
        {
            // The parameter must be a t_bi_paywayDto, since ActionPay casts it directly.
            get { return new RelayCommand<object>(ActionPay); }
        }

        /// <summary>
        /// 现金快捷支付
        /// </summary>
        public ICommand CashFastPayCommand
        {
            // The parameter's ToString is parsed as the amount, so one of the FastPayText strings
            // can be bound directly.
            get { return new RelayCommand<object>(ActionCashFastPay); }
        }

        /// <summary>
        /// 文本改变事件
        /// </summary>
        public ICommand TextChangedCommand
        {
            // The parameter is not used; the handler reads PayAmtText.
            get { return new RelayCommand<object>(ActionTextChanged); }
        }

        /// <summary>
        /// 其他支付方式命令
        /// </summary>
        public ICommand OtherPayCommand
        {
            get { return new RelayCommand<object>(ActionOtherPay); }
        }

        /// <summary>
        /// 更多支付方式命令
        /// </summary>
        public ICommand ShowOtherPaywayCommand
        {
            get { return new RelayCommand<object>(ActionShowOtherPayway); }
        }

        /// <summary>
        /// 账单折扣
        /// </summary>
        public ICommand BillDiscountCommand
        {
            get
            {
                return new RelayCommand(ActionBillDiscount);
            }
        }

        /// <summary>
        /// 预打印账单
        /// </summary>
        public ICommand BillPrePrintCommand
        {
            get
            {
                return new RelayCommand(ActionBillPrePrint);
            }
        }

        /// <summary>
        /// 会员登陆
        /// </summary>
        public ICommand MemberLoginCommand
        {
            // Only reads a card, with no payment; MemberReadClickCommand reads and pays.
            get { return new RelayCommand(ActionMemberLogin); }
        }

        /// <summary>
        /// 会员读卡事件
        /// </summary>
        public ICommand MemberReadClickCommand
        {
            get { return new RelayCommand(ActionMemberReadClick); }
        }

        /// <summary>
        /// 帐单预打印
        /// </summary>
        private void ActionBillPrePrint()
        {
            // BillPrePrint runs on a thread-pool task. It changes flags on CurrentTable off the UI
            // thread, and its result isn't awaited.
            Task.Run(new Action(BillPrePrint));
        }

        /// <summary>
        /// 账单折扣
        /// </summary>
        private void ActionBillDiscount()
        {
            // 明细中菜单为空时，账单不支持折扣
            if (DetailList.Count <= 0)
            {
                // A bill with no items has nothing to discount.
                return;
            }

            //权限验证
            if (!UserAuthManageHelper.CheckMenuAuth(ConstantMessages.SaleBillDiscountAuth, OwnerWindow))
            {
                return;
            }

            // Discount is allowed only before any payment, because CalcMasterTotal below clears
            // all payment lines.
            if (Master.payment > 0)
            {
                CMessageBox.Show(ConstantMessages.PaymentDiscountWarning);
                return;
            }

            PosDiscountView discountView = new PosDiscountView(CurrentTable, DetailList);
            bool? dialogResult = discountView.ShowDialog(OwnerWindow);
            // Only an explicit false cancels; any other dialog result applies the discount.
            if (dialogResult == false)
            {
                return;
            }
            DravaTro.ViewModel.PosManage.PosDiscountViewModel discountModel =
                  (DravaTro.ViewModel.PosManage.PosDiscountViewModel)discountView.DataContext;
            SeviceLayer.Log4NetService.NotesToFile(string.Format("执行账单折扣，折扣信息是 账单折扣值 - {0} 账单折扣率 - {1}",
                discountModel.Discount, discountModel.Discount));

            // Each item is discounted unless its product forbids it. Skipped items are a normal
            // item without dscflag, a market-price item (tpdishflag 1) without tpdscflag, a gift
            // item, and a combo; they are only logged.
            foreach (var detail in DetailList)
            {
                if (detail.ProductInfo == null)
                {
                    // Product info is loaded on demand so the discount rules can be checked.
                    detail.ProductInfo = SaleDetailTmpBll.GetDetailProductInfo(detail);
                }
                if (detail.ProductInfo != null && detail.ProductInfo.dscflag != 1 && detail.tpdishflag != 1)
                {
                    SeviceLayer.Log4NetService.NotesToFile("展示商品 " + detail.productname + " 账单折扣无法打折。原因："
                         + ConstantMessages.GoodsNoDiscount);
                }
                else if (detail.tpdishflag == 1 && detail.tpdscflag != 1)
                {
                    SeviceLayer.Log4NetService.NotesToFile("展示商品 " + detail.productname + " 账单折扣无法打折。原因：时价商品不支持折扣");
                }
                else if (detail.presentflag == 1)
                {
                    SeviceLayer.Log4NetService.NotesToFile("展示商品 " + detail.productname + " 账单折扣无法打折。原因："
                        + ConstantMessages.PresentProdNoDiscount);
                }
                else if (SaleDetailTmpBll.IsCombDetail(detail))
                {
                    SeviceLayer.Log4NetService.NotesToFile("展示组合商品 " + detail.productname + " 账单折扣无法打折。原因："
                        + ConstantMessages.CombinationProdNoDiscount);
                }
                else
                {
                    // The discount goes to the item, to the weighed sub-items that point to it
                    // through returnonlyid, and to the matching item in DetailListOrg with its own
                    // sub-items. DetailListOrg must stay in step because ReloadDetailPrice
                    // replaces DetailList with a copy of it when a member is read.
                    SaleDetailTmpBll.DetailDiscount(detail, discountModel.Discount, discountModel.Reason);

                    // 称重商品的附属明细
                    if (detail.subqty > 0)
                    {
                        var weigths = DetailList.FindAll(c => !string.IsNullOrWhiteSpace(c.returnonlyid)
                           && c.returnonlyid.Equals(detail.onlyid))?.ToList();
                        if (weigths != null)
                        {
                            foreach (var item in weigths)
                            {
                                SaleDetailTmpBll.DetailDiscount(item, discountModel.Discount, discountModel.Reason);
                            }
                        }

                    }

                    t_sale_detail_tmpDto changeDetail = DetailListOrg?.FirstOrDefault(c => c.onlyid.Equals(detail.onlyid));
                    if (changeDetail != null)
                    {
                        SaleDetailTmpBll.DetailDiscount(changeDetail, discountModel.Discount, discountModel.Reason);

                        // 称重商品的附属明细
                        if (changeDetail.subqty > 0)
                        {
                            var weigths = DetailListOrg?.FindAll(c => !string.IsNullOrWhiteSpace(c.returnonlyid)
                           && c.returnonlyid.Equals(changeDetail.onlyid))?.ToList();
                            if (weigths != null)
                            {
                                foreach (var item in weigths)
                                {
                                    SaleDetailTmpBll.DetailDiscount(item, discountModel.Discount, discountModel.Reason);
                                }
                            }

                        }
                    }
                }
            }

            // Totals are recalculated and all payment lines cleared, then InitReckon rebuilds the
            // reductions.
            CalcMasterTotal();
        }

        /// <summary>
        /// 计算合计
        /// </summary>
        public void CalcMasterTotal(bool resetPayFlag = true)
        {
            // Temp pay recalculates totals with calcDueFlag false.
            bool calcDueFlag = payType == EnumPayType.TempPay ? false : true;
            SaleMasterTmpBll.MasterCalc(CurrentTable, DetailList, calcDueFlag);
            Master.Dueinamt = Master.Dueinamt;
            if (resetPayFlag)
            {
                // By default all lines are dropped, including online lines already flagged as
                // charged. The group-buy flows pass false to keep the existing lines.
                SalePaywaylist.Clear();
            }
            // InitReckon then rebuilds the PAY_REMOVE line and reloads any earlier temp lines.
            InitReckon();
        }

        /// <summary>
        /// 会员卡支付流程
        /// </summary>
        private void MemberPayCall(t_bi_paywayDto overridepayway = null)
        {
            // Pays by stored card balance, or refunds to it. It checks the member, settings,
            // balance and conflicting lines, works out the amount, validates capital money and the
            // password, lowers the local balance, and hands the line to PayForCash. The card is
            // charged on the server only at settlement, in MemberPrepaidPay.
            if (Master.Dueinamt == 0)
            {
                return;
            }
            if (Member == null)
            {
                return;
            }
            if (ParameterManager.GetMachVipMoney() != "1")
            {
                CMessageBox.Show(ConstantMessages.MachVipMoneyCloseWarning);
                return;
            }

            decimal nowmoney = Member.nowmoney;
            // In normal mode, a member who has topped up but has no balance left can't pay. In
            // refund mode the member must have topped up at some point.
            if (!refundMode && Member.alladdmoney > 0 && nowmoney <= 0)
            {
                CMessageBox.Show(ConstantMessages.MemberNowMoneyNotEnoughWarning);
                return;
            }
            if (refundMode && Member.alladdmoney <= 0)
            {
                CMessageBox.Show(ConstantMessages.MemberRefundNotAddMoneyWarning);
                return;
            }

            // Card balance can't be combined with existing PAY_ALIPAY, PAY_DOUYIN,
            // PAY_MeiTuanTuanGou or PAY_KuaiShou lines flagged favcardnotpay 1; each case has its
            // own message.
            if (SalePaywaylist != null)
            {
                //存在不可与会员卡同用的支付时无法使用预存款
                var favourpaywaycount = SalePaywaylist.Where(c => c.payid == Constants.PAY_ALIPAY && c.favcardnotpay == 1).Count();
                if (favourpaywaycount > 0)
                {
                    CMessageBox.Show(ConstantMessages.MemberCardFavourPayWarning);
                    return;
                }
            }
            if (SalePaywaylist != null)
            {
                var favourpaywaycount = SalePaywaylist.Where(c => c.payid == Constants.PAY_DOUYIN && c.favcardnotpay == 1).Count();
                if (favourpaywaycount > 0)
                {
                    CMessageBox.Show(ConstantMessages.DouYinPayWarning);
                    return;
                }
            }
            if (SalePaywaylist != null)
            {
                var favourpaywaycount = SalePaywaylist.Where(c => c.payid == Constants.PAY_MeiTuanTuanGou && c.favcardnotpay == 1).Count();
                if (favourpaywaycount > 0)
                {
                    CMessageBox.Show(ConstantMessages.MeiTuanPayWarning);
                    return;
                }
            }
            if (SalePaywaylist != null)
            {
                var favourpaywaycount = SalePaywaylist.Where(c => c.payid == Constants.PAY_KuaiShou && c.favcardnotpay == 1).Count();
                if (favourpaywaycount > 0)
                {
                    CMessageBox.Show(ConstantMessages.KuaiShouPayWarning);
                    return;
                }
            }

            // In normal mode an empty balance stops here without a message.
            if (!refundMode && Member.nowmoney <= 0)
            {
                return;
            }

            // Card payment is impossible offline; only normal mode shows a message.
            if (!CommBusiness.systemParam.IsOnline)
            {
                if (!refundMode)
                {
                    CMessageBox.Show(ConstantMessages.MemberCardCannotUsedOffline
                        , CMessageBoxIcon.Information, ConstantMessages.SearchOfflineMemberOkStatus);
                }
                return;
            }

            decimal showDueinamt = Master.ShowDueinamt;

            // A given payway is cloned so the member fields set below go on the copy. Without one,
            // the PAY_VIP entry in PaywayList is marked selected and cloned instead.
            t_bi_paywayDto payway = overridepayway.DeepClone();
            if (payway == null)
            {
                PaywayList.ForEach(c =>
                {
                    c.IsSelected = false;
                });

                var member = PaywayList.FirstOrDefault(c => c.payid.Equals(Constants.PAY_VIP));
                if (member == null)
                {
                    SeviceLayer.Log4NetService.NotesToFile("未查询到 会员 相关取值");
                    return;
                }

                member.IsSelected = true;

                payway = member.DeepClone();
            }

            // A blank or zero amount defaults to the full displayed due.
            if (string.IsNullOrWhiteSpace(PayAmtText) || Convert.ToDecimal(PayAmtText) == 0)
            {
                PayAmtText = showDueinamt.ToString("F2");
                ChangeAmtText = "0";
            }

            decimal payamt = Convert.ToDecimal(PayAmtText);

            if (!refundMode)
            {
                // In normal mode the amount is capped first by the member's sale limit (when above
                // 0) and then by the amount due. Example: due 120 with a blank box gives 120; a
                // limit of 100 lowers it to 100.
                decimal vipSaleAmt = MemberManageHelper.memberBusiness.GetVIPSaleLimitAmount(Member, Master.Showamt);
                if (vipSaleAmt > 0)
                {
                    if (payamt > vipSaleAmt)
                    {
                        payamt = vipSaleAmt;
                    }
                }
                if (payamt > showDueinamt)
                {
                    payamt = showDueinamt;
                }

                // CheckMemberSaleLimit can still refuse the amount after capping.
                if (MemberManageHelper.CheckMemberSaleLimit(Master, Member, SalePaywaylist, payamt) < 0)
                {
                    return;
                }
            }

            //资本金支付及赠送金额
            decimal totalSaleCapitalMoney = -1, totalGiveCapitalMoney = 0;

            //验证会员资本金
            var checkCaptcial = MemberManageHelper.CheckCapitalMoneyEnough(Member, payamt, OwnerWindow);
            // CheckCapitalMoneyEnough returns the amount to use in ArrayData[0], the capital part
            // in [1] and an optional gift part in [2]. Before this call the capital part is -1 and
            // the gift part 0.
            if (!checkCaptcial.Success)
            {
                return;
            }
            payamt = (decimal)checkCaptcial.ArrayData[0];
            totalSaleCapitalMoney = (decimal)checkCaptcial.ArrayData[1];

            if (checkCaptcial.ArrayData[2] != null)
            {
                totalGiveCapitalMoney = (decimal)checkCaptcial.ArrayData[2];
            }

            // 校验密码
            if (!refundMode)
            {
                // The password is asked only in normal mode.
                if (MemberManageHelper.CheckVipPassword(Member, OwnerWindow) < 0)
                {
                    return;
                }
            }

            //会员支付处理
            Member.nowmoney = Member.nowmoney - payamt;

            //会员信息
            payway.vipid = Member.vipid;
            // The local balance has just been lowered, so ReadMember and later card payments in
            // this dialog see it. The payway clone carries the member and the balance after
            // payment into the line.
            payway.vipno = Member.vipno;
            payway.vipname = Member.vipname;
            payway.vipnowmoney = Member.nowmoney;
            payway.viptypeid = Member.typeid;

            //资本金支付设置
            payway.vipsalecapitalmoney = totalSaleCapitalMoney;

            //赠送金额
            payway.salegivemoney = totalGiveCapitalMoney;

            //支付金额
            PayAmtText = payamt.ToString("F2");

            //执行保存
            PayForCash(payway);
        }

        /// <summary>
        /// 会员卡 + 优惠券
        /// </summary>
        private void MemberAndFavPayCall(t_bi_paywayDto overridepayway = null)
        {
            // Opens the combined dialog where the cashier picks member coupons and a card amount.
            // Coupons are recorded first, one line each, then the card amount. Unlike
            // MemberPayCall, this method checks neither the balance nor sale limits itself.
            if (Master.Dueinamt == 0)
            {
                return;
            }

            if (Member == null)
            {
                return;
            }

            if (ParameterManager.GetMachVipMoney() != "1")
            {
                CMessageBox.Show(ConstantMessages.MachVipMoneyCloseWarning);
                return;
            }

            // In refund mode the member must have topped up at some point.
            if (refundMode)
            {
                if (Member.alladdmoney <= 0)
                {
                    CMessageBox.Show(ConstantMessages.MemberRefundNotAddMoneyWarning);
                    return;
                }
            }

            // Same conflict checks as MemberPayCall, with coupon-specific messages for the
            // group-buy payways.
            if (SalePaywaylist != null)
            {
                //存在不可与会员卡同用的支付时无法使用预存款
                var favourpaywaycount = SalePaywaylist.Where(c => c.payid == Constants.PAY_ALIPAY && c.favcardnotpay == 1).Count();
                if (favourpaywaycount > 0)
                {
                    CMessageBox.Show(ConstantMessages.MemberCardFavourPayWarning);
                    return;
                }
            }
            if (SalePaywaylist != null)
            {
                var favourpaywaycount = SalePaywaylist.Where(c => c.payid == Constants.PAY_DOUYIN && c.favcardnotpay == 1).Count();
                if (favourpaywaycount > 0)
                {
                    CMessageBox.Show(ConstantMessages.DYFavorPayWaring);
                    return;
                }
            }
            if (SalePaywaylist != null)
            {
                var favourpaywaycount = SalePaywaylist.Where(c => c.payid == Constants.PAY_MeiTuanTuanGou && c.favcardnotpay == 1).Count();
                if (favourpaywaycount > 0)
                {
                    CMessageBox.Show(ConstantMessages.MTFavorPayWaring);
                    return;
                }
            }
            if (SalePaywaylist != null)
            {
                var favourpaywaycount = SalePaywaylist.Where(c => c.payid == Constants.PAY_KuaiShou && c.favcardnotpay == 1).Count();
                if (favourpaywaycount > 0)
                {
                    CMessageBox.Show(ConstantMessages.KSFavorPayWaring);
                    return;
                }
            }

            if (!CommBusiness.systemParam.IsOnline)
            {
                if (!refundMode)
                {
                    CMessageBox.Show(ConstantMessages.MemberCardCannotUsedOffline
                        , CMessageBoxIcon.Information, ConstantMessages.SearchOfflineMemberOkStatus);
                }
                return;
            }

            decimal showDueinamt = Master.ShowDueinamt;

            // Same payway choice as MemberPayCall: a given payway is cloned; otherwise the PAY_VIP
            // list entry is selected and cloned.
            t_bi_paywayDto payway = overridepayway.DeepClone();
            if (payway == null)
            {
                PaywayList.ForEach(c =>
                {
                    c.IsSelected = false;
                });

                var member = PaywayList.FirstOrDefault(c => c.payid.Equals(Constants.PAY_VIP));
                if (member == null)
                {
                    SeviceLayer.Log4NetService.NotesToFile("未查询到 会员 相关取值");
                    return;
                }

                member.IsSelected = true;

                payway = member.DeepClone();
            }

            // A blank or zero amount is prefilled with the displayed due before the dialog opens.
            if (string.IsNullOrWhiteSpace(PayAmtText) || Convert.ToDecimal(PayAmtText) == 0)
            {
                PayAmtText = showDueinamt.ToString("F2");
            }

            Convert.ToDecimal(PayAmtText);

            // The dialog gets a new List of the current lines, so adding or removing lines there
            // doesn't change SalePaywaylist.
            var memberAndFavPayView = new PayMemberPayCouponView(Member, Master, DetailList, SalePaywaylist.ToList());
            var memberAndFavPayViewResult = memberAndFavPayView.ShowDialog(OwnerWindow);
            // Only an explicit false cancels; then neither coupons nor card money are recorded.
            if (memberAndFavPayViewResult == false)
            {
                return;
            }

            PaySelectCouponViewModel memberAndFavPayViewModel = (PaySelectCouponViewModel)memberAndFavPayView.DataContext;

            // A coupon counts when it is ticked and its quantity is above 0.
            List<VipFavourableDto> selectFavList = memberAndFavPayViewModel.VipFavList.ToList().FindAll(c => c.IsSelected && c.qty > 0);
            if (selectFavList.Count > 0)
            {
                // Coupon lines use the PAY_FAVOURABLE payway from PayBll. Without it the coupons
                // are skipped, but the card amount below is still paid.
                t_bi_paywayDto favPayway = PayBll.QueryPayway(Constants.PAY_FAVOURABLE);
                if (favPayway == null)
                {
                    CMessageBox.Show("没有找到优惠券支付方式相关信息！");
                    SeviceLayer.Log4NetService.NotesToFile("没有找到优惠券支付方式相关信息！");
                }
                else
                {
                    FavourablePay(favPayway, selectFavList);
                    // FavourablePay goes through PayForCash, which may reselect the default
                    // payway, so the member payway is selected again before the card amount.
                    ChangeDefaultPayway(payway);
                }
            }

            decimal payamt = memberAndFavPayViewModel.PayAmt;
            // The card part is paid only when it is positive and something is still due after the
            // coupons.
            if (payamt > 0 && Master.Dueinamt > 0)
            {
                if (!refundMode)
                {
                    if (MemberManageHelper.CheckVipPassword(Member, OwnerWindow) < 0)
                    {
                        return;
                    }
                }

                //会员支付处理
                Member.nowmoney = Member.nowmoney - payamt;

                //会员信息
                payway.vipid = Member.vipid;
                // As in MemberPayCall, the local balance is lowered now. The capital and gift
                // parts come from the dialog instead of from CheckCapitalMoneyEnough.
                payway.vipno = Member.vipno;
                payway.vipname = Member.vipname;
                payway.vipnowmoney = Member.nowmoney;
                payway.viptypeid = Member.typeid;

                //资本金支付设置
                payway.vipsalecapitalmoney = memberAndFavPayViewModel.salecapitalmoney;

                //赠送金额
                payway.salegivemoney = memberAndFavPayViewModel.sendcapitalmoney;

                //支付金额
                PayAmtText = payamt.ToString("F2");

                //执行保存
                PayForCash(payway);
            }
        }

        /// <summary>
        /// 读取会员
        /// </summary>
        /// <returns></returns>
        int ReadMember()
        {
            //执行会员验证操作
            t_vip_infoDto vip = MemberManageHelper.MemberRead(OwnerWindow);
            // Reads a member card through MemberManageHelper. Returns 1 when a usable member is
            // set, and -1 when reading fails or the card's status isn't OK.
            if (vip == null)
            {
                return -1;
            }

            if (MemberManageHelper.CheckMemberOkStatus(vip) < 0)
            {
                return -1;
            }

            bool getnewmember = false;
            // With no real payment lines yet (a price reduction doesn't count), the member is
            // treated as new to the bill and prices are recalculated for them.
            if (SalePaywaylist.Where(c => c.payid != Constants.PAY_REMOVE).Count() <= 0)
            {
                getnewmember = true;
            }

            // A deep copy is stored, so the local balance changes don't touch the object returned
            // by the read.
            Member = vip.DeepClone();

            if (getnewmember)
            {
                // Repricing replaces DetailList and clears all lines through CalcMasterTotal,
                // which is why it runs only before any real payment.
                ReloadDetailPrice();
            }

            // The bill takes this member when the member is new to it or the bill had none;
            // otherwise Master keeps its member while Member holds the card just read.
            if (getnewmember || string.IsNullOrWhiteSpace(Master.vipid))
            {
                Master.vipid = vip.vipid;
                Master.vipno = vip.vipno;
                Master.vipname = vip.vipname;
                Master.vipmobile = vip.mobile;
            }

            // In normal mode, card amounts already recorded for this member on the bill are taken
            // off the balance read. Example: a balance of 200.00 with a 50.00 PAY_VIP line gives
            // 150.00.
            if (SalePaywaylist.Count > 0 && !refundMode)
            {
                //扣除已使用的预存款
                decimal needreturnmoney = SalePaywaylist.ToList().FindAll(c => c.vipid == Member.vipid
                && c.payid == Constants.PAY_VIP).Sum(c => c.rramt);
                if (needreturnmoney > 0)
                {
                    Member.nowmoney -= needreturnmoney;
                }
            }

            return 1;
        }

        /// <summary>
        /// 重计算明细
        /// </summary>
        private void ReloadDetailPrice()
        {
            //重置会员情况下 重新计算价格
            DetailList = DetailListOrg.DeepClone();

            // DetailList is now a copy of DetailListOrg, so the repricing below leaves the
            // original prices as they were. Combo items keep their price; the other items are
            // repriced for the member against Master.amt, walking the list backwards.
            for (int i = DetailList.Count() - 1; i >= 0; i--)
            {
                //过滤套餐
                if (!SaleDetailTmpBll.IsCombDetail(DetailList[i]))
                {
                    SaleDetailTmpBll.ReloadPrice(DetailList[i], Member, Master.amt, true);
                }
            }

            // Gift promotions are re-evaluated for the member before totals are recalculated and
            // all lines cleared.
            PromotionsHelper.GetPresent(DetailList, CurrentTable, Member);

            CalcMasterTotal();
        }

        #region 会员卡 优惠券
        /// <summary>
        /// 执行在线支付扣款
        /// </summary>
        /// <returns></returns>
        int VerifyOnlinePay()
        {
            // Charges pending lines on the server in this order: card balance, coupons, one-card,
            // credit. It stops at the first failure and returns -1. Stages already done have their
            // lines flagged with onlinepayokflag 1, so a retry charges only what is still pending.
            if (MemberPrepaidPay() < 0)
            {
                return -1;
            }

            if (FavourableVerify() < 0)
            {
                return -1;
            }

            if (ElleNiaPay() < 0)
            {
                return -1;
            }

            if (OverMoneyPay() < 0)
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// 会员预存款扣款
        /// </summary>
        /// <returns></returns>
        int MemberPrepaidPay()
        {
            // Pending card lines are those that have a member id and whose onlinepayokflag isn't
            // 1.
            var onlinevipSaleMoney = SalePaywaylist.ToList().FindAll(c =>
                    c.payid == Constants.PAY_VIP
                    && !string.IsNullOrWhiteSpace(c.vipid)
                    && c.onlinepayokflag != 1);
            foreach (var item in onlinevipSaleMoney)
            {
                decimal amt = item.payamt;

                // Each line is charged on its own under the bill number, with its payamt and
                // capital part.
                BusinessResult paresult = memberBll.MemberPay(Master.billno, item.vipid, item.vipno, item.payid, item.payname, amt, "", item.vipsalecapitalmoney);
                if (!paresult.Success)
                {
                    CMessageBox.Show(paresult.Message);
                    return -1;
                }

                // The line is flagged right after success, so a later failure in VerifyOnlinePay
                // doesn't lead to charging it twice.
                item.onlinepayokflag = 1;

                //获取余额
                if (paresult.Data != null)
                {
                    // When the server returns the member, the server's balance, capital and gift
                    // figures replace those on the line.
                    t_vip_infoDto mmoney = (t_vip_infoDto)paresult.Data;
                    item.vipnowmoney = mmoney.nowmoney;
                    item.vipsalecapitalmoney = mmoney.salecapitalmoney;
                    item.salegivemoney = mmoney.salegivemoney;
                }
            }

            return 1;
        }

        /// <summary>
        /// 在线支付冲正
        /// </summary>
        /// <returns></returns>
        int RefundOnlinePay()
        {
            // All seven reversals run regardless of each other's results; each returns 1 when it
            // reversed something and 0 otherwise, the card reversal -1 when one of its lines
            // failed. The bill number is shown once if anything was reversed, and the method
            // returns -1 after a failed card reversal, else 1.
            int vipMemberRefundFlag = RefundMemberPay();
            int favourRefundFlag = RefundFavourablePay();
            int elleNiaRefundFlag = RefundElleNiaPay();
            int douYinRefundFlag = RefundDouYinPay();
            int meiTuanRefundFlag = RefundMeiTuanPay();
            int overRefundFlag = RefundOverPay();
            int kuaiShouRefundFlag = RefundKuaiShouPay();

            if (Math.Max(vipMemberRefundFlag, 0) + favourRefundFlag + elleNiaRefundFlag + douYinRefundFlag
                + meiTuanRefundFlag + overRefundFlag + kuaiShouRefundFlag > 0)
            {
                CMessageBox.Show(Master.billno + " 在线支付方式已执行冲正！");
            }
            return vipMemberRefundFlag < 0 ? -1 : 1;
        }

        /// <summary>
        /// 预存款退款
        /// </summary>
        int RefundMemberPay()
        {
            // Reverses charged card lines, except lines from an earlier temp settlement
            // (fornowflag 1) or tied to a deposit.
            var onlinevipSaleMoney = SalePaywaylist.ToList().FindAll(c => c.payid == Constants.PAY_VIP
            && !string.IsNullOrWhiteSpace(c.vipid)
            && c.onlinepayokflag == 1
            && c.fornowflag != 1
            && string.IsNullOrWhiteSpace(c.depositonlyid));

            bool refundFailed = false;
            foreach (var item in onlinevipSaleMoney)
            {
                decimal payamt2 = item.payamt;
                SeviceLayer.Log4NetService.NotesToFile(Master.billno + " 手动撤销会员预存款 " + item.payname + " " + payamt2.ToString());

                // The reversal is the same MemberPay call with the amount and capital part
                // negated; the line is unflagged only when the call succeeds.
                BusinessResult unresult = memberBll.MemberPay(Master.billno, item.vipid, item.vipno, item.payid, item.payname, payamt2 * -1, "", item.vipsalecapitalmoney * -1);
                if (!unresult.Success)
                {
                    CMessageBox.Show(unresult.Message);
                    refundFailed = true;
                    continue;
                }
                item.onlinepayokflag = 0;
            }

            if (refundFailed)
            {
                return -1;
            }

            if (onlinevipSaleMoney.Count == 0)
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// 取消支付
        /// </summary>
        void CancelPay()
        {
            SeviceLayer.Log4NetService.NotesToFile(Master.billno + " 取消支付");
            try
            {
                // A failed card reversal keeps the dialog open, its line still marked as charged;
                // other reversal errors are only logged, so the dialog still closes.
                if (RefundOnlinePay() < 0)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("取消支付 冲正异常 " + ex.ToString());
            }

            // On a normal table pay with PayReserveVip "1", a member that differs from the one on
            // entry is saved to the table in the background, so the member stays on the table
            // after cancelling.
            if (FastFoodFlag == 0 && payType == EnumPayType.Pay && CommBusiness.cashRegisterParam.PayReserveVip == "1"
                && Master.vipid != null && !Master.vipid.Equals(vipid))
            {
                Task.Run(new Action(SaveTableMember));
            }

            BaseClose();
        }

        /// <summary>
        /// 会员登陆
        /// </summary>
        private void ActionMemberLogin()
        {
            // Only reads the card, which may reprice the bill for a new member; no payment is
            // made.
            ReadMember();
        }

        /// <summary>
        /// 优惠券支付
        /// </summary>
        void FavourableCardPay(t_bi_paywayDto payway)
        {
            // Coupon payment by number, allowed only online, with something positive due and not
            // in refund mode. A member is read first when none is set, because coupons are looked
            // up for the member.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            if (Master.Dueinamt <= 0)
            {
                CMessageBox.Show(ConstantMessages.DueinamtLessZeroCannotFavourable);
                return;
            }

            if (refundMode)
            {
                CMessageBox.Show(ConstantMessages.RetreatFavourPayWarning);
                return;
            }

            if (Member == null || Member.id == 0)
            {
                if (ReadMember() < 0)
                {
                    return;
                }
            }

            // favourableList is emptied so that only coupons validated by CheckFavourableNo during
            // this dialog are paid.
            if (favourableList == null)
            {
                favourableList = new List<VipFavourableDto>();
            }
            favourableList.Clear();

            // The number dialog calls CheckFavourableNo for each entry, and that check fills
            // favourableList.
            bool? numberResult = new PosInputNumberView(EnumPosInputNumberViewType.InputFavourableNo,
                new DravaTro.ViewModel.PosManage.DelegatePosInputNumberCheck(CheckFavourableNo), "", "").ShowDialog(OwnerWindow);
            if (numberResult == false)
            {
                return;
            }

            // A confirmed dialog with no validated coupon pays nothing.
            if (favourableList.Count() <= 0)
            {
                return;
            }

            FavourablePay(payway, favourableList);
        }

        /// <summary>
        /// 校验输入的优惠券号
        /// </summary>
        int CheckFavourableNo(string favournableNo)
        {
            // Looks up the entered coupon number for the member and bill. Returns 1 when every
            // match may be used, and -1 with a message otherwise. The matches come from
            // ArrayData[2] and replace favourableList.
            BusinessResult bllResult = memberBll.GetMemberFavPayList(Member.vipid, Master, DetailList, 100, 1, favournableNo);

            if (!bllResult.Success)
            {
                CMessageBox.Show(bllResult.Message);
                return -1;
            }

            if (bllResult.ArrayData != null)
            {
                favourableList = ((ObservableCollection<VipFavourableDto>)bllResult.ArrayData[2]).ToList();
            }

            if (favourableList == null || favourableList.Count <= 0)
            {
                CMessageBox.Show("优惠券号 ：" + favournableNo + " 不符合条件！");
                return -1;
            }

            foreach (var item in favourableList)
            {
                // A coupon number already on a line of this bill is refused.
                if (SalePaywaylist.Any(c => c.vipFavourableDto != null && !string.IsNullOrWhiteSpace(c.vipFavourableDto.fno)
                    && c.vipFavourableDto.fno.Equals(item.fno)))
                {
                    CMessageBox.Show("优惠券号 ：" + favournableNo + " 在当前账单中已经使用，请核实后再打印！");
                    return -1;
                }

                // favSaleAmt counts coupons of the same kind (same fid and validity window)
                // already used on the bill.
                decimal favSaleAmt = SalePaywaylist.Where(c => c.vipFavourableDto != null && c.vipFavourableDto.fid == item.fid
              && c.vipFavourableDto.validstart == item.validstart && c.vipFavourableDto.validend == item.validend
              ).Sum(x => x.vipFavourableDto.qty);

                // billcount caps coupons of one kind per bill, and 0 means no cap. Example:
                // billcount 2 with 2 already used gives 2 + 1 > 2, so the coupon is refused.
                if (item.billcount > 0 && (favSaleAmt + 1) > item.billcount)
                {
                    CMessageBox.Show($"优惠券[{item.name}]已达到单账单使用{item.billcount}张上限，无法继续使用此优惠券");
                    return -1;
                }

                // Each validated coupon is used once.
                item.qty = 1;
                // An item-bound coupon (favtype 2) must cover at least one item. The check works
                // on a deep copy of DetailList, so the real items stay as they are.
                if (item.favtype == 2 && PayManageHelper.GetFavPayAmtByItems(item, DetailList.DeepClone()) <= 0)
                {
                    CMessageBox.Show("优惠券在明细中没有相关产品项无法使用！");
                    return -1;
                }
            }

            return 1;
        }

        /// <summary>
        /// 优惠券逐张支付
        /// </summary>
        void FavourablePay(t_bi_paywayDto payway, List<VipFavourableDto> favList)
        {
            foreach (var item in favList)
            {
                // Each coupon gets its own line; once nothing is due, the remaining coupons are
                // skipped.
                if (Master.Dueinamt == 0)
                {
                    continue;
                }

                t_bi_paywayDto tpayway = payway.DeepClone();

                decimal favamt = 0;
                // Item-bound coupons (favtype 2) are worth what GetFavPayAmtByItems works out from
                // the items; other coupons are worth face value times quantity.
                if (item.favtype == 2)
                {
                    favamt = PayManageHelper.GetFavPayAmtByItems(item, DetailList);
                }
                else
                {
                    favamt = item.faceamt * item.qty;
                }

                // A coupon worth 0 is skipped.
                if (favamt == 0)
                {
                    continue;
                }

                // A coupon never pays more than is due. Example: a 50 coupon gives a 30.00 line
                // when 30 is due and a 50.00 line when 80 is due.
                decimal tpayamt = Master.Dueinamt > favamt ? favamt : Master.Dueinamt;

                // Each clone carries the coupon number as voucher and the coupon itself, which
                // FavourableVerify and CheckFavourableNo read later.
                tpayway.faceamt = item.faceamt;
                tpayway.voucher = item.fno;
                tpayway.vipid = Member?.vipid;
                tpayway.vipFavourableDto = item;
                PayAmtText = tpayamt.ToString("F2");
                PayForCash(tpayway);
            }
        }

        /// <summary>
        /// 优惠券核销
        /// </summary>
        int FavourableVerify()
        {
            // Redeems each coupon line not yet flagged, passing the bill and item list, and flags
            // the line on success; the first failure returns -1.
            var favourList = SalePaywaylist.ToList().FindAll(c => c.payid == Constants.PAY_FAVOURABLE && c.onlinepayokflag != 1);
            foreach (var item in favourList)
            {
                BusinessResult result = couponCardBll.Verify(item.vipid, Master, DetailList, item.vipFavourableDto);
                if (!result.Success)
                {
                    CMessageBox.Show(result.Message);
                    return -1;
                }

                item.onlinepayokflag = 1;
            }

            return 1;
        }

        /// <summary>
        /// 优惠券撤销核销
        /// </summary>
        int RefundFavourablePay()
        {
            // Undoes redemption for flagged coupon lines, except temp-settlement and deposit
            // lines, calling UnVerify per line with the member id and bill number.
            var favourList = SalePaywaylist.ToList().FindAll(c => c.payid == Constants.PAY_FAVOURABLE
            && c.onlinepayokflag == 1
            && c.fornowflag != 1
            && string.IsNullOrWhiteSpace(c.depositonlyid));
            if (favourList.Count > 0)
            {
                foreach (var item in favourList)
                {
                    SeviceLayer.Log4NetService.NotesToFile(Master.billno + " 手动撤销优惠券 " + item.payname + " " + item.payamt.ToString());
                    couponCardBll.UnVerify(item.vipid, Master.billno);
                    item.onlinepayokflag = 0;
                }
                return 1;
            }

            return 0;
        }
        #endregion

        /// <summary>
        /// 会员读卡支付
        /// </summary>
        private void ActionMemberReadClick()
        {
            // Read-card button; it needs the PAY_VIP payway from PayBll. After a card is read,
            // normal payments with coupons go to the combined dialog, and everything else goes to
            // MemberPayCall.
            t_bi_paywayDto payway = PayBll.QueryPayway(Constants.PAY_VIP);
            if (payway == null)
            {
                CMessageBox.Show("没有找到会员支付方式相关信息！", CMessageBoxIcon.Information);
                return;
            }
            if (ReadMember() > 0)
            {
                if (!refundMode)
                {
                    if (Member.favcount <= 0)
                    {
                        MemberPayCall(payway);
                    }
                    else
                    {
                        MemberAndFavPayCall(payway);
                    }
                }
                else
                {
                    MemberPayCall(payway);
                }
            }

            // The default payway is reselected even when reading failed.
            SelectDefaultPayway();
        }

        /// <summary>
        /// 第三方支付入账
        /// </summary>
        private void CallFlatformPay(t_bi_paywayDto payway, decimal payamt, decimal changeamt)
        {
            // Records a line for an amount settled outside PayForCash, such as a deposit or a
            // group-buy voucher. Unlike PayForCash, it updates Master before adding the line and
            // never settles the bill; settlement waits for a later ActionOK or payway click.
            PayAmtText = payamt.ToString("F2");

            // PayCalculation is given SelectPayway, not this payway.
            Master = PayBll.PayCalculation(Master, SelectPayway, payamt);

            // The caller supplies the change; every caller here passes 0.
            SalePaywaylist = PayBll.InsertSalePaywayDto(Master.saleid, payway, payamt, changeamt, SalePaywaylist);

            tableRecalc();
            DisplayPaywayAmt();

            if (Master.Dueinamt != 0)
            {
                SelectDefaultPayway();
            }
        }

        #region 定金服务
        void DespoitShowCall()
        {
            // Deposits apply only to table bills (FastFoodFlag 0), not to temp pay, only with
            // TableDepositFlag "1", and only online.
            if (FastFoodFlag != 0)
            {
                return;
            }

            if (TempPayFlag)
            {
                return;
            }

            if (CommBusiness.tableParam.TableDepositFlag != "1")
            {
                return;
            }

            if (!CommBusiness.systemParam.IsOnline)
            {
                SeviceLayer.Log4NetService.NotesToFile("定金服务需联网操作！" + "DespoitShowCall");
                return;
            }

            //调取服务
            BusinessResult result = DespoitBll.GetDepositListBySaleID(CurrentTable.tmp.saleid);
            // A failed lookup shows the message and leaves the deposit option hidden.
            if (!result.Success)
            {
                CMessageBox.Show("返回错误信息 " + result.Message);
                return;
            }

            if (result.Data != null)
            {
                // Only non-null data replaces DepoistDto, and the option is shown only when a
                // deposit is present.
                DepoistDto = (t_deposit_flowDto)result.Data;
            }

            if (DepoistDto == null)
            {
                return;
            }

            ShowMoreVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 使用定金 对应的支付流程
        /// </summary>
        void UseDeposit()
        {
            // Pays from the deposit up to the amount due and notes the rest for return.
            if (DepoistDto == null)
            {
                return;
            }

            // With nothing due, the whole deposit is marked for refund and no line is added.
            if (Master.Dueinamt <= 0)
            {
                DepoistDto.refundamt = DepoistDto.payamt;
                return;
            }

            // The line uses the payway the deposit was paid with, tagged with the deposit's id and
            // trade references. The depositonlyid tag is what ActionCancel, CancelDeposit and the
            // reversals use to recognise the line.
            t_bi_paywayDto payway = PayBll.QueryPayway(DepoistDto.payid);
            if (payway == null)
            {
                SeviceLayer.Log4NetService.NotesToFile("UseDepositFlag 主流程未查询到对应的支付方式" + DepoistDto.payid);
                return;
            }

            payway.depositonlyid = DepoistDto.onlyid;
            payway.wxclientid = DepoistDto.third_order_no;
            payway.wxtrade = DepoistDto.trade_no;

            // realMoney is the smaller of the displayed due and the deposit's rramt, converted by
            // rate unless the rate is 0 or 1. Example: due 150, deposit 200, rate 1 gives a line
            // of 150 and refundamt 200 - 150 = 50.
            decimal realMoney = Master.ShowDueinamt > DepoistDto.rramt ? DepoistDto.rramt : Master.ShowDueinamt;
            decimal payAmt = realMoney;
            if (payway.rate != 1 && payway.rate != 0)
            {
                payAmt = realMoney / payway.rate;
            }

            CallFlatformPay(payway, payAmt, 0);

            // Status 2 marks the deposit as used; refundamt is what remains of payamt and is never
            // below 0.
            DepoistDto.status = 2;
            DepoistDto.refundamt = DepoistDto.payamt - payAmt > 0 ? DepoistDto.payamt - payAmt : 0;
        }

        /// <summary>
        /// 取消使用定金
        /// </summary>
        void CancelDeposit()
        {
            // Undoes UseDeposit.
            if (DepoistDto == null)
            {
                return;
            }
            // Without a deposit line, the whole deposit is marked for refund.
            if (!SalePaywaylist.Any(c => !string.IsNullOrWhiteSpace(c.depositonlyid)))
            {
                DepoistDto.refundamt = DepoistDto.payamt;
                return;
            }

            // Removes only the last deposit line found. Its rramt comes off Master.payment, its
            // payamt is added back to refundamt, and status becomes 1. Example: refundamt 50 with
            // a line of 150 becomes 200.
            for (int i = SalePaywaylist.Count - 1; i >= 0; i--)
            {
                if (!string.IsNullOrWhiteSpace(SalePaywaylist[i].depositonlyid))
                {
                    decimal vipPayAmtItem = SalePaywaylist[i].rramt;
                    Master.payment -= vipPayAmtItem;

                    DepoistDto.status = 1;
                    DepoistDto.refundamt += SalePaywaylist[i].payamt;
                    SalePaywaylist.RemoveAt(i);
                    break;
                }
            }

            tableRecalc();

            DisplayPaywayAmt();

            if (Master.Dueinamt != 0)
            {
                SelectDefaultPayway();
            }
        }

        private void UseDepositFlagChange()
        {
            // Called from the UseDepositFlag setter after the new value is stored.
            if (UseDepositFlag)
            {
                UseDeposit();
            }
            else
            {
                CancelDeposit();
            }
        }

        /// <summary>
        /// 结算后退还剩余定金
        /// </summary>
        void ReturnDeposit()
        {
            // Runs at settlement. It works on a deep copy, so PayManageHelper.ReturnDeposit leaves
            // DepoistDto itself unchanged.
            if (DepoistDto == null)
            {
                return;
            }

            t_deposit_flowDto newDto = DepoistDto.DeepClone();

            // A tip is shown only when the helper returns true and there is something to return.
            if (PayManageHelper.ReturnDeposit(newDto) && newDto.refundamt > 0)
            {
                SettleAmtDtoTips = "退回" + newDto.refundamt.ToString("f2") + "元 (" + newDto.payname + ")";
            }
        }
        #endregion

        #region 一卡通支付
        /// <summary>
        /// 一卡通支付
        /// </summary>
        void JKOneCardPay(t_bi_paywayDto payway)
        {
            // One-card payment, allowed only online, with GetMachVipMoney "1" and something due.
            // The card is read and checked for balance and password, its local balance is lowered,
            // and the line goes to PayForCash. ElleNiaPay charges the card at settlement.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Information, ConstantMessages.SearchOfflineMemberOkStatus);
                return;
            }

            if (ParameterManager.GetMachVipMoney() != "1")
            {
                CMessageBox.Show(ConstantMessages.MachVipMoneyCloseWarning);
                return;
            }

            if (Master.Dueinamt == 0)
            {
                return;
            }

            // ReadJKOneCardMember has already taken off any amounts recorded on this card.
            t_vip_infoDto vip = ReadJKOneCardMember();
            if (vip == null)
            {
                return;
            }

            decimal cardNowMoney = vip.nowmoney;

            // In normal mode an empty card is refused.
            if (!refundMode)
            {
                if (cardNowMoney <= 0)
                {
                    CMessageBox.Show(ConstantMessages.MemberNowMoneyNotEnoughWarning);
                    return;
                }
            }

            // 判断卡内余额是否足够
            if (cardNowMoney - Master.Dueinamt < 0)
            {
                // A balance below the amount due needs confirmation and then pays the whole
                // balance. Example: balance 60, due 100, confirmed, gives 60.00.
                if (CMessageBox.Show("当前会员卡里面的余额是：" + cardNowMoney.ToString() + "小于消费应收款" + ConstantMessages.NotCanPayByMemberCard, ConstantMessages.SureToConfigToStr, CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return;
                }

                PayAmtText = cardNowMoney.ToString("F2");
            }

            // Otherwise a blank or zero box defaults to the whole amount due; a typed amount is
            // kept.
            if (string.IsNullOrWhiteSpace(PayAmtText) || Convert.ToDecimal(PayAmtText) == 0)
            {
                PayAmtText = Master.Dueinamt.ToString("F2");
            }

            decimal payamt = Convert.ToDecimal(PayAmtText);

            // 校验密码
            if (!refundMode)
            {
                // The password is asked only in normal mode.
                if (MemberManageHelper.CheckElleNiaVipPassword(vip, OwnerWindow) < 0)
                {
                    return;
                }
            }

            // The card's member becomes the bill's member only when the bill has none.
            if (string.IsNullOrWhiteSpace(Master.vipid))
            {
                Master.vipid = vip.vipid;
                Master.vipno = vip.vipno;
                Master.vipname = vip.vipname;
                Master.vipmobile = vip.mobile;
            }

            //会员支付处理
            vip.nowmoney = vip.nowmoney - payamt;

            //会员信息
            payway.vipid = vip.vipid;
            // The payway carries the card's member and its balance after payment into the line.
            payway.vipno = vip.vipno;
            payway.vipname = vip.vipname;
            payway.vipnowmoney = vip.nowmoney;
            payway.viptypeid = vip.typeid;

            //支付金额
            PayAmtText = payamt.ToString("F2");

            //执行保存
            PayForCash(payway);
        }

        t_vip_infoDto ReadJKOneCardMember()
        {
            // 判断会员卡状态
            t_vip_infoDto result = MemberManageHelper.MemberReadJKOneCard(OwnerWindow);
            // Returns null when reading fails or the card's status check fails.
            if (result == null)
            {
                return null;
            }

            if (MemberManageHelper.CheckMemberOkStatus(result) < 0)
            {
                return null;
            }

            // In normal mode, one-card amounts already recorded for this card are taken off the
            // balance read, as ReadMember does for card lines.
            if (SalePaywaylist.Count > 0 && !refundMode)
            {
                decimal favourAmount = SalePaywaylist.ToList().FindAll(c => c.vipid == result.vipid
                && c.payid == Constants.PAY_JKONECARD).Sum(c => c.rramt);

                if (favourAmount > 0)
                {
                    result.nowmoney -= favourAmount;
                }
            }

            return result;
        }

        /// <summary>
        /// 一卡通扣款
        /// </summary>
        /// <returns></returns>
        int ElleNiaPay()
        {
            // Charges pending one-card lines, flagging each right after success so a retry won't
            // charge it twice.
            var onlinevipSaleMoney = SalePaywaylist.ToList().FindAll(c =>
                    c.payid == Constants.PAY_JKONECARD
                    && !string.IsNullOrWhiteSpace(c.vipid)
                    && c.onlinepayokflag != 1);
            foreach (var item in onlinevipSaleMoney)
            {
                // Only the part not covered by subsidyamt is charged to the card. Example: payamt
                // 50 and subsidyamt 10 charge 40.
                decimal payamt3 = item.subsidyamt;

                decimal payamt4 = item.payamt - payamt3;

                //卡余额支付
                BusinessResult paresult = jktJkCardmemberBll.OneCardMemberPay(item.vipid, item.vipno,
                    item.payid,
                    item.payname, payamt4, Master.billno, "");
                if (!paresult.Success)
                {
                    CMessageBox.Show(paresult.Message);
                    return -1;
                }

                item.onlinepayokflag = 1;
            }

            return 1;
        }

        /// <summary>
        /// 一卡通退款
        /// </summary>
        int RefundElleNiaPay()
        {
            // Reverses flagged one-card lines, except temp-settlement and deposit lines, using the
            // same payamt minus subsidyamt split as ElleNiaPay.
            var onlinevipSaleMoney = SalePaywaylist.ToList().FindAll(c => c.payid == Constants.PAY_JKONECARD
            && !string.IsNullOrWhiteSpace(c.vipid)
            && c.onlinepayokflag == 1
            && c.fornowflag != 1
            && string.IsNullOrWhiteSpace(c.depositonlyid));

            foreach (var item in onlinevipSaleMoney)
            {
                if (item.onlinepayokflag == 1)
                {
                    decimal payamt3 = item.subsidyamt;

                    decimal payamt4 = item.payamt - payamt3;

                    SeviceLayer.Log4NetService.NotesToFile(Master.billno + " 手动撤销 卡余额支付 " + item.payname + " " + payamt4.ToString());

                    jktJkCardmemberBll.OneCardMemberUnPay(item.vipid, item.vipno, item.payid, item.payname, payamt4, Master.billno);
                    item.onlinepayokflag = 0;
                }
            }

            if (onlinevipSaleMoney.Count == 0)
            {
                return 0;
            }

            return 1;
        }
        #endregion

        #region 抖音团购支付
        /// <summary>
        /// 抖音支付集成
        /// </summary>
        void DouYinPay(t_bi_paywayDto payway)
        {
            // Group-buy voucher flow, allowed only online, with the Service606 setting "1" and a
            // positive amount due.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            if (CommBusiness.versionServiceParamDto.Service606 != "1")
            {
                CMessageBox.Show(ConstantMessages.Service606WarningNoRight);
                return;
            }

            if (Master.Dueinamt <= 0)
            {
                return;
            }

            // The voucher dialog gets the lines, items, amount due and Master.hasdecamt, which
            // this method raises by each voucher amount.
            PayDouYinView payDouYinView = new PayDouYinView(EnumTuanGoType.DouYin, SalePaywaylist, DetailList, Master.Dueinamt, Master.hasdecamt);
            var payDouYinViewResult = payDouYinView.ShowDialog(OwnerWindow);
            if (payDouYinViewResult == false)
            {
                return;
            }
            var model = ((payDouYinView.DataContext) as PayDouYinViewModel).douYinFavourableModel;

            decimal douYinAmt = model.payamt;

            // The voucher is redeemed on the server before any line is recorded, so a failure
            // records nothing.
            var resutl = douYinPayBll.Verify(Master.billno, Master.saleid, model);
            if (!resutl.Success)
            {
                CMessageBox.Show("抖音火山核销 - " + resutl.Message);
                SeviceLayer.Log4NetService.NotesToFile("抖音火山核销 - " + resutl.Message);
                return;
            }

            // With dytype 1, totals are recalculated, keeping the existing lines, before the line
            // is added.
            if (model.dytype == 1)
            {
                CalcMasterTotal(false);
            }

            // The clone carries the order id as voucher, which RefundDouYinPay requires, and the
            // voucher name as remark.
            t_bi_paywayDto paywayDto = payway.DeepClone();
            paywayDto.voucher = model.order_id;
            paywayDto.payremark = model.name;

            Master.hasdecamt += douYinAmt;
            SeviceLayer.Log4NetService.NotesToFile(Master.billno + " - 抖音支付成功 - 支付总额 " + Master.hasdecamt.ToString("F2"));

            CallFlatformPay(paywayDto, douYinAmt, 0);
        }

        /// <summary>
        /// 抖音支付退款
        /// </summary>
        int RefundDouYinPay()
        {
            // Undoes redemption for flagged PAY_DOUYIN lines that have a voucher, except
            // temp-settlement lines.
            var onlinevipSaleMoney = SalePaywaylist.ToList().FindAll(c => c.payid == Constants.PAY_DOUYIN
            && !string.IsNullOrWhiteSpace(c.voucher)
            && c.onlinepayokflag == 1
            && c.fornowflag != 1);

            foreach (var item in onlinevipSaleMoney)
            {
                SeviceLayer.Log4NetService.NotesToFile(Master.billno + " 手动撤销 " + item.payname + " " + item.payamt.ToString());

                // UnVerify is called once per line with the sale id and 0; RefundMeiTuanPay and
                // RefundKuaiShouPay pass 1 and 3.
                douYinPayBll.UnVerify(Master.saleid, 0);
                item.onlinepayokflag = 0;
            }

            if (onlinevipSaleMoney.Count == 0)
            {
                return 0;
            }

            return 1;
        }
        #endregion

        #region 美团团购

        void MeiTuanTuanGouPay(t_bi_paywayDto payway)
        {
            // Same flow as DouYinPay, but with the EnumTuanGoType.KouBei dialog; hasdecamt is
            // passed as 0 and not updated.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (CommBusiness.versionServiceParamDto.Service606 != "1")
            {
                CMessageBox.Show(ConstantMessages.Service606WarningNoRight);
                return;
            }

            if (Master.Dueinamt <= 0)
            {
                return;
            }

            PayDouYinView payDouYinView = new PayDouYinView(EnumTuanGoType.KouBei, SalePaywaylist, DetailList, Master.Dueinamt, 0);

            var payDouYinViewResult = payDouYinView.ShowDialog(OwnerWindow);
            if (payDouYinViewResult == false)
            {
                return;
            }

            var model = ((payDouYinView.DataContext) as PayDouYinViewModel).douYinFavourableModel;

            decimal douYinAmt = model.payamt;

            // Redemption also goes through douYinPayBll, and a failure records nothing.
            var resutl = douYinPayBll.Verify(Master.billno, Master.saleid, model);
            if (!resutl.Success)
            {
                CMessageBox.Show("客呗核销 - " + resutl.Message);
                SeviceLayer.Log4NetService.NotesToFile("客呗核销 - " + resutl.Message);
                return;
            }

            if (model.dytype == 1)
            {
                CalcMasterTotal(false);
            }

            t_bi_paywayDto paywayDto = payway.DeepClone();
            paywayDto.voucher = model.order_id;
            paywayDto.payremark = model.name;

            CallFlatformPay(paywayDto, douYinAmt, 0);
        }

        /// <summary>
        /// 美团团购退款
        /// </summary>
        /// <returns></returns>
        int RefundMeiTuanPay()
        {
            // Same as RefundDouYinPay, for PAY_MeiTuanTuanGou lines, passing 1.
            var onlinevipSaleMoney = SalePaywaylist.ToList().FindAll(c => c.payid == Constants.PAY_MeiTuanTuanGou
            && !string.IsNullOrWhiteSpace(c.voucher)
            && c.onlinepayokflag == 1
            && c.fornowflag != 1);

            foreach (var item in onlinevipSaleMoney)
            {
                SeviceLayer.Log4NetService.NotesToFile(Master.billno + " 手动撤销 " + item.payname + " " + item.payamt.ToString());

                douYinPayBll.UnVerify(Master.saleid, 1);
                item.onlinepayokflag = 0;
            }

            if (onlinevipSaleMoney.Count == 0)
            {
                return 0;
            }

            return 1;
        }
        #endregion

        #region 会员赊欠
        void OverPay(t_bi_paywayDto payway)
        {
            // Member credit pays the whole displayed due after checking the member's credit
            // settings and limits; OverMoneyPay charges the server at settlement. It is not
            // available offline or in refund mode.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (refundMode)
            {
                CMessageBox.Show(ConstantMessages.RefundModeWarning);
                return;

            }
            // With no member, a card is read. With a member, confirming the prompt keeps that
            // member; any other answer reads a card, and only a failed read stops here.
            if (Member == null || Member.id == 0)
            {
                ReadMember();
            }
            else if (CMessageBox.Show(ConstantMessages.SaleChangeMemberWarning, CMessageBoxButton.OKCancel) != CMessageBoxResult.OK
                && ReadMember() < 0)
            {
                return;
            }

            // ReadMember may have failed without setting a member.
            if (Member == null)
            {
                return;
            }

            // Credit always covers the full displayed due; a typed amount is not used.
            decimal dueInAmt = Master.ShowDueinamt;
            if (dueInAmt <= 0)
            {
                CMessageBox.Show(ConstantMessages.MemberOverAmtLessZeroWarning);
                return;
            }

            // The member must have credit enabled (overflag 1).
            if (Member.overflag != 1)
            {
                CMessageBox.Show(ConstantMessages.MemberOverFlagCloseWarning);
                return;
            }

            // When the store's arrearssetflag is 2 or its arrearsflag is 1, a member with any
            // balance can't use credit.
            if (CommBusiness.systemParam.StoreInfo.arrearssetflag == 2 ||
                CommBusiness.systemParam.StoreInfo.arrearsflag == 1)
            {
                if (Member.nowmoney > 0)
                {
                    CMessageBox.Show(ConstantMessages.MemberHasNowMoneyCannotOver);
                    return;
                }
            }

            // 门店开启当前金额+资本金判定
            if (CommBusiness.systemParam.StoreInfo.arrearsflag == 2)
            {
                // With arrearsflag 2, credit is limited to overmoney minus arrearages. Example:
                // overmoney 500, arrearages 450, due 80 gives 500 - 450 - 80 = -30, so it is
                // refused.
                if (Member.overmoney - Member.arrearages - dueInAmt < 0)
                {
                    decimal caphargelimit = Member.overmoney - Member.arrearages;
                    CMessageBox.Show("会员当前可用赊欠金额为：" + Member.overmoney.ToString("F2") + " 已使用：" +
                        Math.Abs(Member.arrearages).ToString("F2") + " 低于账单赊欠金额：" + caphargelimit.ToString("F2")
                        + ConstantMessages.MemberCannotOverSaleWarningNotice);
                    return;
                }
            }
            else
            {
                // Otherwise the balance plus the credit limit must cover the amount due. Example:
                // balance 20, overmoney 50, due 80 gives -10, so it is refused.
                if (Member.nowmoney + Member.overmoney - dueInAmt < 0)
                {
                    decimal caphargelimit = Member.overmoney + Member.nowmoney;
                    CMessageBox.Show("会员当前可用赊欠金额为：" + Member.overmoney.ToString("F2") + " 可用余额为：" +
                        Math.Abs(Member.nowmoney).ToString("F2") + " 低于账单赊欠金额：" + caphargelimit.ToString("F2")
                        + ConstantMessages.MemberCannotOverSaleWarningNotice);
                    return;
                }
            }

            // 校验密码
            if (MemberManageHelper.CheckVipPassword(Member, OwnerWindow) < 0)
            {
                return;
            }

            // overmoney is lowered locally, so a second credit payment in this dialog sees less
            // room.
            Member.overmoney -= dueInAmt;

            // A clone carries the member into the line.
            t_bi_paywayDto overVipPayway = payway.DeepClone();

            overVipPayway.vipid = Member.vipid;
            overVipPayway.vipno = Member.vipno;
            overVipPayway.vipname = Member.vipname;

            overVipPayway.vipnowmoney = Member.nowmoney;
            overVipPayway.viptypeid = Member.typeid;

            PayAmtText = dueInAmt.ToString("F2");

            PayForCash(overVipPayway);
        }

        /// <summary>
        /// 赊欠款扣款
        /// </summary>
        /// <returns></returns>
        int OverMoneyPay()
        {
            // Charges pending credit lines through MemberOverMoney with the bill number and sale
            // id. Each line is flagged after success, and the first failure returns -1.
            var onlinevipSaleMoney = SalePaywaylist.ToList().FindAll(c =>
                c.payid == Constants.PAY_VIPOVERPAY
                && !string.IsNullOrWhiteSpace(c.vipid)
                && c.onlinepayokflag != 1);

            foreach (var item in onlinevipSaleMoney)
            {
                var dff = memberBll.MemberOverMoney(item.vipid, item.vipno, item.payamt,
                    Master.billno, Master.saleid);
                if (!dff.Success)
                {
                    CMessageBox.Show(dff.Message);
                    return -1;
                }

                item.onlinepayokflag = 1;
            }

            return 1;
        }

        /// <summary>
        /// 赊欠款退款操作
        /// </summary>
        int RefundOverPay()
        {
            // Reverses flagged credit lines, except temp-settlement and deposit lines, by calling
            // MemberOverMoney with the amount negated.
            List<t_sale_paywayDto> yfqlist = SalePaywaylist.ToList().FindAll(
                c =>
                c.payid == Constants.PAY_VIPOVERPAY
             && !string.IsNullOrWhiteSpace(c.vipid)
                && c.onlinepayokflag == 1
                && c.fornowflag != 1
                && string.IsNullOrWhiteSpace(c.depositonlyid));
            if (yfqlist == null || yfqlist.Count == 0)
            {
                return 0;
            }
            foreach (var item in yfqlist)
            {
                SeviceLayer.Log4NetService.NotesToFile(Master.billno + " 手动撤销 " + item.payname + " " + item.payamt.ToString());

                //冲正
                memberBll.MemberOverMoney(item.vipid, item.vipno, item.payamt * -1,
                    Master.billno, Master.saleid);

                item.onlinepayokflag = 0;
            }

            return 1;
        }
        #endregion

        /// <summary>
        /// 快捷键支付
        /// </summary>
        /// <param name="payid">支付方式编号</param>
        public void ShortcutKeyCommand(string payid)
        {
            // Public entry for keyboard shortcuts. Unknown payids, including those removed in
            // InitPaywayList, are ignored.
            t_bi_paywayDto payway = PaywayList.FirstOrDefault(c => c.payid == payid);
            if (payway == null)
            {
                return;
            }
            ActionPay(payway);
        }

        /// <summary>
        /// 按默认快捷键执行支付方式
        /// </summary>
        public void InitDefaultPayway()
        {
            // Runs the payway bound to the default shortcut (defflag 1) straight away. It does
            // nothing when there is no such shortcut, when it is cash (already the default
            // selection), or when nothing is due.
            if (CommBusiness.PayShortcutKeyList == null || CommBusiness.PayShortcutKeyList.Count <= 0)
            {
                return;
            }

            var defaultKey = CommBusiness.PayShortcutKeyList.FirstOrDefault(c => c.defflag == 1);
            if (defaultKey == null || defaultKey.code.Equals(Constants.PAY_CASH))
            {
                return;
            }

            if (Master.Dueinamt == 0)
            {
                return;
            }

            t_bi_paywayDto payway = PaywayList.FirstOrDefault(c => c.payid == defaultKey.code);
            if (payway == null)
            {
                return;
            }
            ActionPay(payway);
        }

        #region 快手团购
        void KuaiShouPay(t_bi_paywayDto payway)
        {
            // Same flow as MeiTuanTuanGouPay, but with EnumTuanGoType.KuaiShou.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            if (CommBusiness.versionServiceParamDto.Service606 != "1")
            {
                CMessageBox.Show(ConstantMessages.Service606WarningNoRight);
                return;
            }

            if (Master.Dueinamt <= 0)
            {
                return;
            }

            PayDouYinView payDouYinView = new PayDouYinView(EnumTuanGoType.KuaiShou, SalePaywaylist, DetailList, Master.Dueinamt, 0);

            var payDouYinViewResult = payDouYinView.ShowDialog(OwnerWindow);
            if (payDouYinViewResult == false)
            {
                return;
            }

            var model = ((payDouYinView.DataContext) as PayDouYinViewModel).douYinFavourableModel;

            decimal douYinAmt = model.payamt;

            var resutl = douYinPayBll.Verify(Master.billno, Master.saleid, model);
            if (!resutl.Success)
            {
                CMessageBox.Show("快手核销 - " + resutl.Message);
                SeviceLayer.Log4NetService.NotesToFile("快手核销 - " + resutl.Message);
                return;
            }

            if (model.dytype == 1)
            {
                CalcMasterTotal(false);
            }

            t_bi_paywayDto paywayDto = payway.DeepClone();
            paywayDto.voucher = model.order_id;
            paywayDto.payremark = model.name;

            CallFlatformPay(paywayDto, douYinAmt, 0);
        }

        int RefundKuaiShouPay()
        {
            // Same as RefundDouYinPay, for PAY_KuaiShou lines, passing 3.
            var onlinevipSaleMoney = SalePaywaylist.ToList().FindAll(c =>
                c.payid == Constants.PAY_KuaiShou
                 && !string.IsNullOrWhiteSpace(c.voucher)
                 && c.onlinepayokflag == 1
                && c.fornowflag != 1
                    );

            foreach (var item in onlinevipSaleMoney)
            {
                SeviceLayer.Log4NetService.NotesToFile(Master.billno + " 手动撤销 " + item.payname + " " + item.payamt.ToString());

                douYinPayBll.UnVerify(Master.saleid, 3);
                item.onlinepayokflag = 0;
            }

            if (onlinevipSaleMoney.Count == 0)
            {
                return 0;
            }

            return 1;
        }
        #endregion

        /// <summary>
        /// 帐单预打印
        /// </summary>
        private void BillPrePrint()
        {
            // Sends a pre-print job for the bill and builds the local ticket; it runs on the
            // background task started by ActionBillPrePrint.
            printTaskDto printModen = new printTaskDto();
            printModen.billno = CurrentTable.tmp.billno;
            printModen.jobcontent = CurrentTable.tmp.saleid;

            // Both the bill and the table record are flagged as pre-printed.
            CurrentTable.tmp.prnpreflag = 1;
            CurrentTable.prnpreflag = 1;

            printModen.opertype = "20";
            // The remote job carries the bill number, the sale id as job content, and opertype
            // "20".
            apiPrintBll.restPrint(printModen, false);

            // 本地票据生成
            object[] sourceObj = { CurrentTable.tmp, DetailList.ToList() };
            // The local ticket is built from the bill and a copy of the item list; a failure is
            // only logged.
            var localResult = PrnModelBll.PrintAllTicketInfo(null, 8, null, null, sourceObj, 0);
            if (!localResult.Success)
            {
                SeviceLayer.Log4NetService.NotesToFile("本地票据生成异常" + localResult.Message);
            }
        }

        /// <summary>
        /// 取消支付时保存台位会员信息
        /// </summary>
        private void SaveTableMember()
        {
            // Runs on the background task started by CancelPay. payment is zeroed before the table
            // record is saved with its items and member.
            CurrentTable.tmp.payment = 0;
            hostTableMasterTmpBll.upSaleMasterTmp(CurrentTable, DetailList, true);
            SeviceLayer.Log4NetService.NotesToFile("保存台位会员信息 销售单号 " + Master.saleid + " 会员id " + Master.vipid + " 会员卡号 " + Master.vipno);
        }
    }
}
