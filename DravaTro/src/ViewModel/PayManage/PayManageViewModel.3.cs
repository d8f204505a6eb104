/*
 * Drives a checkout window that collects one or more payments against a sale until the amount due
 * reaches zero, then uploads member-balance and coupon payments online and saves the bill. The
 * constructor loads pay ways, may offer member-balance payment, and fills the panel through
 * CalcWindowData. Pay commands then choose a pay way and either route it to a dedicated flow
 * (member balance, coupons, rounding off, online scan pay) or wait for OKCommand. Each flow ends
 * in AddPayInfo, which appends a record to SalePaywaylist and recalculates Master. Cancelling
 * reverses any online uploads before the window closes.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.ClientModels;
using Models.DtoModels;
using Models.LocalModels;
using Models.PayModels;
using Models.SysModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DravaTro.View.PayManage;
using DravaTro;
using DravaTro.ViewModelHelper;
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using SeviceLayer;
using System.Windows.Documents;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IBaseBusiness;
using DravaTro.ViewModel;
using DravaTro.View.PosManage;
using DravaTro.ViewModel.PosManage;
using DravaTro.View.SettlementManage;
using DravaTro.ViewModel.SettlementManage;
using DravaTro.View.StockManage;
using DravaTro.ViewModel.StockManage;
using DravaTro.View.BaseInfo;
using DravaTro.ViewModel.BaseInfo;
using DravaTro.View.MemberManage;
using DravaTro.ViewModel.MemberManage;
using DravaTro.View.TakeOutManage;
using DravaTro.View.SysManage;
using DravaTro.ViewModel.SysManage;
using ComBusinessLayer.IWebApiBusiness;
using StyleCommon;
using SeviceLayer.PrintTemplate;
using DravaTro.CommMessage;

namespace DravaTro.ViewModel.PayManage
{
    using CMessageBox = StyleCommon.CommControls.CMessageBox.CMessageBox;

    /// <summary>
    /// View model behind the checkout window. Master (the sale header), DetailList and
    /// SalePaywaylist are the shared state that every payment path reads and rewrites, and each one
    /// refreshes the bound texts afterwards.
    /// </summary>
    public class PayManageViewModel : BaseViewModel
    {
        #region Propertis

        /// <summary>
        /// Business objects are created per view model and used for all queries and saves. None is
        /// injected, so each one calls its own concrete implementation directly.
        /// </summary>
        private IPayBusiness payBusiness = new PayBusiness();
        IProductBusiness productBusiness = new ProductBusiness();
        ISaleMasterTmpBusiness montempBusiness = new SaleMasterTmpBusiness();
        ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();
        IApiMemberBusiness apiMemberBusiness = new ApiMemberBusiness();
        IApiCouponBusiness apiCouponBusiness = new ApiCouponBusiness();
        IApiSaleDetailPayBusiness apiSaleDetailPayBusiness = new ApiSaleDetailPayBusiness();
        IDisplayBusiness displayBusiness = new DisplayBusiness();
        IHostTablePayTmpBusiness hostTablePayTmpBusiness = new HostTablePayTmpBusiness();
        IHostTableMasterTmpBusiness hostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();
        /// <summary>
        /// Current priced sale lines. ReloadPriceMemReserveVip replaces this list with a repriced
        /// deep clone of DetailListOrg, so callers must not keep a reference to the old list.
        /// </summary>
        public List<t_sale_detail_tmpDto> DetailList = new List<t_sale_detail_tmpDto>();
        /// <summary>
        /// Untouched source lines for repricing. Cloning from here on each member change means
        /// discounts are applied once, starting from the original prices.
        /// </summary>
        public List<t_sale_detail_tmpDto> DetailListOrg;

        /// <summary>
        /// Set by the view to move keyboard focus into the amount box. RefreshInputData checks it
        /// for null, but PayCommandHandle invokes it without a check.
        /// </summary>
        public Action txtInputFocus;

        /// <summary>
        /// 支付方式列表
        /// </summary>
        private List<t_bi_paywayDto> PaywayList;

        /// <summary>
        /// Table header passed to the constructor. Master is its tmp member, so changes made
        /// through Master also show through CurrentTable.
        /// </summary>
        private tableMasterTmpDto _CurrentTable;//当前桌位信息主表
        public tableMasterTmpDto CurrentTable
        {
            get { return _CurrentTable; }
            set
            {
                _CurrentTable = value;
                RaisePropertyChanged(() => CurrentTable);
            }
        }

        /// <summary>
        /// Raw text of the amount being entered. Several paths rewrite it before calling
        /// AddPayInfo, which parses it with TryParse, so text that does not parse counts as 0.
        /// </summary>
        private string _PayAmtText = "";
        public string PayAmtText
        {
            get { return _PayAmtText; }
            set
            {
                _PayAmtText = value;
                RaisePropertyChanged(() => PayAmtText);
            }
        }

        /// <summary>
        /// Change to hand back. TextChangedCommandHandle computes it, and AddPayInfo passes it to
        /// InsertSalePaywayDto.
        /// </summary>
        private string _ChangeAmtText = "";
        public string ChangeAmtText
        {
            get { return _ChangeAmtText; }
            set
            {
                _ChangeAmtText = value;
                RaisePropertyChanged(() => ChangeAmtText);
            }
        }

        private bool _PrintFlag = false;
        public bool PrintFlag
        {
            get { return _PrintFlag; }
            set
            {
                _PrintFlag = value;
                RaisePropertyChanged(() => PrintFlag);
            }
        }


        /// <summary>
        /// The first five usable pay ways are shown as buttons here. InitByMaster puts any further
        /// ones in BindOtherPaywayList.
        /// </summary>
        private ObservableCollection<t_bi_paywayDto> _BindPaywayList = new ObservableCollection<t_bi_paywayDto>();
        public ObservableCollection<t_bi_paywayDto> BindPaywayList
        {
            get { return _BindPaywayList; }
            set
            {
                _BindPaywayList = value;
                RaisePropertyChanged(() => BindPaywayList);
            }
        }

        /// <summary>
        /// Pay ways beyond the first five. They open from the "more" popup, and their collected
        /// total is shown in TotalOtherPaywayAmt.
        /// </summary>
        private ObservableCollection<t_bi_paywayDto> _BindOtherPaywayList = new ObservableCollection<t_bi_paywayDto>();
        public ObservableCollection<t_bi_paywayDto> BindOtherPaywayList
        {
            get { return _BindOtherPaywayList; }
            set
            {
                _BindOtherPaywayList = value;
                RaisePropertyChanged(() => BindOtherPaywayList);
            }
        }

        private t_bi_paywayDto _SelectPayway;
        /// <summary>
        /// Setting the pay way rebuilds the window title before the change notification, so the
        /// title always names the pay way that was just chosen.
        /// </summary>
        public t_bi_paywayDto SelectPayway
        {
            get { return _SelectPayway; }
            set
            {
                _SelectPayway = value;
                RefreshWindowTitle();
                RaisePropertyChanged(() => SelectPayway);
            }
        }

        /// <summary>
        /// Sale header holding amt, payment, Dueinamt, rate, rounding-off and member fields.
        /// PayCalculation returns a replacement header, which is assigned back here.
        /// </summary>
        private t_sale_master_tmpDto _Master;
        public t_sale_master_tmpDto Master
        {
            get { return _Master; }
            set
            {
                _Master = value;
                RaisePropertyChanged(() => Master);
            }
        }

        /// <summary>
        /// Labels for the quick cash buttons, rebuilt by InitFastPayButton each time the amount due
        /// changes.
        /// </summary>
        private ObservableCollection<string> _FastPayText = new ObservableCollection<string>();
        public ObservableCollection<string> FastPayText
        {
            get { return _FastPayText; }
            set { _FastPayText = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// 已添加的支付记录
        /// </summary>
        public ObservableCollection<t_sale_paywayDto> SalePaywaylist = new ObservableCollection<t_sale_paywayDto>();
        /// <summary>
        /// Toggle state for the "more pay ways" popup. It is 0 when closed and 1 when open, and
        /// ShowOtherPaywayCommandHandle flips it.
        /// </summary>
        int popup = 0;

        bool _ShowMorePopup = false;
        public bool ShowMorePopup
        {
            get { return _ShowMorePopup; }
            set
            {
                _ShowMorePopup = value; RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 无桌位时为1，桌位结算时为0
        /// </summary>
        public int FastFoodFlag;

        /// <summary>
        /// Title text. RefreshWindowTitle rebuilds it from the pay mode, the selected pay way and
        /// the table or take-out code.
        /// </summary>
        private string _winTitle = "结算首页";
        public string winTitle
        {
            get { return _winTitle; }
            set { _winTitle = value; RaisePropertyChanged(() => winTitle); }
        }

        /// <summary>
        /// Sum of collected amounts for the pay ways in BindOtherPaywayList, recomputed by
        /// UpdatePaywayShowed.
        /// </summary>
        private decimal _TotalOtherPaywayAmt;
        public decimal TotalOtherPaywayAmt
        {
            get { return _TotalOtherPaywayAmt; }
            set { _TotalOtherPaywayAmt = value; RaisePropertyChanged(() => TotalOtherPaywayAmt); }
        }

        private t_vip_infoDto _Member;
        public t_vip_infoDto Member
        {
            get => _Member;
            set { _Member = value; RaisePropertyChanged(() => Member); }
        }

        /// <summary>
        /// 暂存单号
        /// </summary>
        public string TempPayFornowID { get; set; }

        /// <summary>
        /// 抹零原因
        /// </summary>
        public string RemoveZeroRemark { get; set; }

        /// <summary>
        /// 当前使用的暂存会员
        /// </summary>
        private string ReserveVipID { get; set; }

        /// <summary>
        /// 是否暂结付款
        /// </summary>
        private bool IsBillTempPay;

        /// <summary>
        /// 结算类型
        /// </summary>
        private EnumPayType PayType;

        /// <summary>
        /// 退款模式
        /// </summary>
        public bool refundMode;


        /// <summary>
        /// Shared between FavourablePayBefore and the CheckVoucherNo callback. The callback fills
        /// it while the code-entry dialog is open, and the caller reads it once the dialog closes.
        /// </summary>
        private List<VipFavourableDto> favList;

        #endregion

        /// <summary>
        /// 桌位结算构造函数
        /// </summary>
        /// <param name="tableMaster">桌位主表</param>
        /// <param name="detailList">结算商品列表</param>
        public PayManageViewModel(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, List<t_sale_detail_tmpDto> detailListOrg, EnumPayType paytype)
        {
            // A negative bill total puts the whole window into refund mode. This changes
            // validation, sign handling and which pay ways are allowed.
            if (tableMaster.tmp.amt < 0)
            {
                refundMode = true;
            }
            CurrentTable = tableMaster;
            Master = CurrentTable.tmp;
            // Assigning the property to itself runs its setter again on the header just taken from
            // the table.
            Master.Dueinamt = Master.Dueinamt;
            DetailList = detailList;
            DetailListOrg = detailListOrg;
            PayType = paytype;
            // No table id means a quick sale, which gives 1. A table bill gives 0, and CancelPay
            // checks this value.
            FastFoodFlag = string.IsNullOrWhiteSpace(tableMaster?.tmp?.tableid) ? 1 : 0;
            if (PayType == EnumPayType.TempPay)
            {
                IsBillTempPay = true;
                if (IsBillTempPay)
                {
                    // A temporary settlement gets its own new primary id. SavePayawyFornow later
                    // saves the payments under it.
                    TempPayFornowID = ComBusinessLayer.BaseBusiness.CommBusiness.GetVarcharPrimaryID();
                }
            }

            // Must run before GetMemberInfo, because the member payment paths and InitPayButtons
            // search PaywayList.
            InitByMaster();

            if (!string.IsNullOrWhiteSpace(Master.vipid))
            {
                GetMemberInfo(Master.vipid);
            }

            //使用的暂存会员
            ReserveVipID = Master.vipid;

            // Runs after any automatic member payment, so the rounding-off and temporary-payment
            // records are added on top of it.
            CalcWindowData();//计算结算面板数据
            displayBusiness.DisplayHandle(Master.Dueinamt.ToString(), DisplayInfoType.Dueinamt);//初始化副屏 的应收金额
        }

        /// <summary>
        /// Loads the bill's member and, when live balance lookup is on (mode 2), offers to pay with
        /// the balance straight away. In refund mode it asks to refund to the card only if the
        /// member has ever topped up. Otherwise it asks only when there is a balance, an amount due
        /// and the popup is not turned off. If the member has favourable items (favcount &gt; 0),
        /// the coupon flow runs instead of a plain balance payment.
        /// </summary>
        private void GetMemberInfo(string vipid)
        {
            Member = apiMemberBusiness.GetMemberInfo(vipid);
            if (Member == null)
            {
                return;
            }
            decimal conNowMoney = Member.nowmoney;
            if (Member != null && ParameterManager.GetMachVipMoney() == 2)//实时获取会员余额
            {
                // Offline with a positive balance, the balance can't be used, so the method stops
                // before asking anything.
                if (!CommBusiness.systemParam.IsOnline && Member.nowmoney > 0)
                {
                    CMessageBox.Show(ConstantMessages.OnlineMessageBanMemberPayWarning, MessageBoxType.Information, "");
                    return;
                }
                bool vipFlag = false;
                if (refundMode && Member.alladdmoney > 0)
                {
                    if (CMessageBox.Show(ConstantMessages.SureToRefundByMemberCard, "", CMessageBoxButton.OKCancle) == CMessageBoxResult.OK)
                    {
                        vipFlag = true;
                    }
                }
                else
                {
                    if (Member.nowmoney > 0 && Master.Dueinamt > 0 && CommBusiness.mSystemParam.NotPopUpMemberPay != 1 && CMessageBox.Show(ConstantMessages.SureToPayByMemberCard, "", CMessageBoxButton.OKCancle) == CMessageBoxResult.OK)
                    {
                        vipFlag = true;
                    }

                    // The low-balance reminder uses the balance read before any payment, so it
                    // reflects the card as loaded.
                    if (CommBusiness.cashRegisterParam.BalanceOfRemind == 1 && Member.alladdmoney > 0 && conNowMoney <= 0)
                    {
                        CMessageBox.Show(ConstantMessages.MemberNowMoneyNotEnoughWarning, MessageBoxType.Information, "");
                    }
                }

                if (vipFlag)
                {
                    if (Member.favcount <= 0)
                    {
                        MemberPay();//调用会员余额支付，默认支付所有的金额
                    }
                    else
                    {
                        MemberFavPayBefore();//调用会员优惠支付
                    }
                }

                // Resets the selection to cash unless the member payment settled everything and
                // some payment exists.
                if (SalePaywaylist.Count <= 0 || Master.Dueinamt > 0)
                {
                    InitPayButtons();
                }
            }
        }

        /// <summary>
        /// Builds the title from the pay mode and the selected pay way, then adds a table prefix or
        /// a take-out prefix. For example, a normal pay with Cash selected gives "付款-Cash". On a
        /// table bill this becomes "付款-" + table name + "结账-付款-Cash". The table case returns early,
        /// so a table bill never gets the take-out prefix.
        /// </summary>
        private void RefreshWindowTitle()
        {
            if (IsBillTempPay)
            {
                winTitle = "暂结付款";
            }
            else
            {
                winTitle = "付款";
            }
            if (SelectPayway != null)
            {
                winTitle += "-" + SelectPayway.name;
            }
            if (!string.IsNullOrWhiteSpace(CurrentTable.tmp?.tableid))
            {
                // Union pay uses the table's unitablename and marks the bill as a split checkout.
                // Other pay types use the name read through the t_table_infoDto cast of
                // CurrentTable.
                if (PayType == EnumPayType.UnionPay) //独立支付
                {
                    winTitle = "付款-" + CurrentTable.tmp.unitablename + "拆分结账-" + winTitle;
                }
                else
                {
                    winTitle = "付款-" + ((t_table_infoDto)CurrentTable).name + "结账-" + winTitle;
                }
                return;
            }
            if (!string.IsNullOrWhiteSpace(CurrentTable.tmp?.tablecode))
            {
                winTitle = "外卖单-" + CurrentTable.tmp.tablecode + "结账-" + winTitle;
            }
        }

        /// <summary>
        /// 初始化所有支付方式按钮
        /// </summary>
        private void InitByMaster()
        {
            //查询支付方式
            PaywayList = payBusiness.QueryPaywayList() ?? new List<t_bi_paywayDto>();
            // The default cash selection happens before the platform pay ways are removed. That is
            // harmless because cash is not one of them.
            if (PaywayList.Count > 0)
            {
                InitPayButtons();
            }
            // Walks backwards so that RemoveAt does not shift indexes still to be visited. It
            // drops the four platform order pay ways from this window.
            for (int i = PaywayList.Count - 1; i >= 0; i--)
            {
                if (PaywayList[i].payid == Constants.PAY_METUAN
                    || PaywayList[i].payid == Constants.PAY_KOUBEI
                    || PaywayList[i].payid == Constants.PAY_DOUYIN
                    || PaywayList[i].payid == Constants.PAY_TAKEOUT_ELM)
                {
                    PaywayList.RemoveAt(i);
                }
            }
            // Splits the remaining pay ways in order. For example, 8 pay ways give 5 buttons and 3
            // entries in the popup. This relies on BindPaywayList being empty when the method
            // starts.
            for (int i = 0; i < PaywayList.Count; i++)
            {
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
        /// 初始化支付按钮
        /// </summary>
        private void InitPayButtons()
        {
            //默认选择现金支付方式
            var cashPayway = PaywayList.FirstOrDefault(o => o.payid == Constants.PAY_CASH);
            // Cash is the default. Its rate is applied to any amount already entered.
            SelectPaywy(cashPayway);
        }

        /// <summary>
        /// Clears every selection flag, then marks the PaywayList entry whose payid matches. The
        /// matching entry is found by id, so a deep clone passed in still selects the shared
        /// instance. For a foreign-currency rate, the entered amount is converted. For example, 100
        /// at rate 6.5 becomes "15.38". Rates of 0 or 1 leave the text unchanged.
        /// </summary>
        private void SelectPaywy(t_bi_paywayDto paywayDto)
        {
            PaywayList.ForEach(o => o.IsSelected = false);
            SelectPayway = PaywayList.FirstOrDefault(o => o.payid == paywayDto.payid);
            if (SelectPayway != null)
            {
                SelectPayway.IsSelected = true;
            }
            if (SelectPayway != null)
            {
                decimal rate = SelectPayway.rate;
                Master.rate = rate;
                if (!string.IsNullOrWhiteSpace(PayAmtText) && rate != 0 && rate != 1)
                {
                    PayAmtText = (Convert.ToDecimal(PayAmtText) / rate).ToString("0.00");
                }
            }
        }

        /// <summary>
        /// 计算结算面板的数据
        /// </summary>
        private void CalcWindowData()
        {
            // Folds manual rounding off and promotion reductions into RemoveZero and roundamt, and
            // into a single rounding-off payment record. For example, RemoveZero 0.30 plus a
            // manual 2.00 plus a promotion reduction of 5.00 posts 7.30 to that record.
            var remvoeZeroAmt = Master.RemoveZero;
            if (Master.HandRemoveZeroAmt != 0)//手工抹零金额
            {
                remvoeZeroAmt = remvoeZeroAmt + Master.HandRemoveZeroAmt;

                Master.RemoveZero = Master.RemoveZero + Master.HandRemoveZeroAmt;
                Master.roundamt = Master.roundamt + Master.HandRemoveZeroAmt;
                Master.Dueinamt = Master.Dueinamt;
            }
            if (Master.cxreduceamt > 0)
            {
                remvoeZeroAmt = remvoeZeroAmt + Master.cxreduceamt;

                Master.RemoveZero = Master.RemoveZero + Master.cxreduceamt;
                Master.roundamt = Master.roundamt + Master.cxreduceamt;
                Master.Dueinamt = Master.Dueinamt;
            }
            if (remvoeZeroAmt != 0)
            {
                UpdateRemovePayway(remvoeZeroAmt);
            }

            // Only a table that is still dining and being fully settled loads payments stored
            // earlier through temporary settlement. Their rramt is added to payment, and the
            // records join SalePaywaylist so they count toward the total.
            if (!IsBillTempPay && Master.tablestatus == EnumTableStatus.就餐中)
            {
                //结算获取暂存信息
                //将暂存信息展示到这里
                var result = hostTablePayTmpBusiness.GetSalePayFornowList(Master.saleid, true);
                if (result.Success && result.Data != null)
                {
                    var fornowPayList = (List<t_sale_payway_fornowDto>)result.Data;
                    if ((fornowPayList != null) && (fornowPayList.Count > 0))
                    {
                        var salePayFornowList = payBusiness.ToSalePaywayList(fornowPayList);
                        var fornowPayAmt = salePayFornowList.Sum(o => o.rramt);
                        Master.payment = Master.payment + fornowPayAmt;

                        Master.Dueinamt = Master.Dueinamt;
                        foreach (var item in salePayFornowList)
                        {
                            SalePaywaylist.Add(item);
                        }
                    }
                }
                else
                {
                    CMessageBox.Show("查询暂存单出错!" + result.Message, MessageBoxType.Information, "");
                }
            }
            // Runs after the temporary payments are added, so the amount text and the quick
            // buttons use the reduced amount due.
            RefreshInputData();
            InitFastPayButton();
        }

        /// <summary>
        /// 刷新实际录入栏、快速付款按钮和焦点
        /// </summary>
        private void RefreshInputData()
        {
            // Re-runs the Dueinamt setter, then pre-fills the full amount due when the register is
            // set to pay in full or the window is in refund mode.
            Master.Dueinamt = Master.Dueinamt;
            if (CommBusiness.cashRegisterParam.PayAllMoney == 1 || refundMode)
            {
                PayAmtText = Master.ShowDueinamt.ToString("0.00");
                ChangeAmtText = "0.00";
            }

            //如果应收不为0，那么初始化快速付款按钮
            if (Master.Dueinamt != 0)
            {
                InitFastPayButton();
            }

            //设置结算窗口的焦点
            if (txtInputFocus != null)
            {
                txtInputFocus();
            }
        }

        #region Commands

        #region CancelCommand
        /// <summary>
        /// Each get builds a new RelayCommand, so the command holds no state between uses.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelCommandHandle); }
        }
        /// <summary>
        /// Asks for confirmation only when real payments exist. Rounding-off lines and lines from
        /// an earlier temporary settlement (fornowflag 1) don't count, because CancelPay does not
        /// reverse those.
        /// </summary>
        private void CancelCommandHandle()
        {
            //如果部分结算了金额但是没有结算完毕，关闭结算窗口会对这些未结算的金额产生影响
            if (SalePaywaylist.Where(o => o.payid != Constants.PAY_REMOVE && o.fornowflag != 1).Count() > 0
                && CMessageBox.Show("确定要取消当前的支付吗?\r\n本次支付金额有可能丢失!", "", CMessageBoxButton.OKCancle) != CMessageBoxResult.OK)
            {
                return;
            }

            CancelPay();
        }
        #endregion

        /// <summary>
        /// 点击OK按钮，添加当前的结算
        /// </summary>
        public ICommand OKCommand
        {
            get { return new RelayCommand(OKCommandHandle); }
        }


        /// <summary>
        /// Re-entry guard. It stops a second OK click from adding a second payment while AddPayInfo
        /// is still running.
        /// </summary>
        bool isPayDoing = false;

        private void OKCommandHandle()
        {
            if (isPayDoing)
            {
                return;
            }

            // Needs the pay-confirm permission. A failed permission check or failed validation
            // returns before the guard is set, so the guard is never left stuck.
            bool checkRes = DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("POSMENU_PAY_CONFIRM", OwnerWindow);
            if (!checkRes)
            {
                return;
            }
            if (CheckPayData() < 0)
            {
                return;
            }

            SeviceLayer.Log4NetService.NotesToFile($"--------------OK:  确定支付结算张三问题--------------");
            isPayDoing = true;
            try
            {
                // Exceptions are logged and shown so the guard below still resets. The user can
                // then retry.
                AddPayInfo(SelectPayway);
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile($"确定支付出错：{ex.ToString()}");
                CMessageBox.Show(ex.Message, MessageBoxType.Information, "");
            }

            isPayDoing = false;
        }

        #region PayCommand

        public ICommand PayCommand => new RelayCommand<object>(PayCommandHandle);

        /// <summary>
        /// Handles a pay-way button. It marks the pay way selected, finishes immediately when
        /// nothing is due, and rejects paused pay ways and online pay ways in refund mode. Then it
        /// converts the entered amount by the pay way's rate. Member balance, rounding off, online
        /// scan pay and coupons each run their own flow and then reset to cash. Any other pay way
        /// is only selected and waits for OK, which records the typed amount.
        /// </summary>
        private void PayCommandHandle(object obj)
        {
            var paywayDto = (t_bi_paywayDto)obj;

            Log4NetService.NotesToFile($"--------------Pay:  选择{paywayDto.name}支付张三问题--------------");
            //当前选择的支付方式
            PaywayList.ForEach(o => o.IsSelected = false);
            SelectPayway = PaywayList.FirstOrDefault(o => o.payid == paywayDto.payid);
            SelectPayway.IsSelected = true;
            //如果应收是0，直接进行结算
            if (Master.Dueinamt == 0 || Master.ShowDueinamt == 0)
            {
                OKCommandHandle();
                return;
            }

            txtInputFocus();//实际录入栏获取焦点
            #region 业务检查

            if (paywayDto.stopflag == 1)
            {
                CMessageBox.Show("支付方式'" + paywayDto.name + "'暂停使用!", MessageBoxType.Information, "");
                return;
            }

            if (refundMode)
            {
                if (paywayDto.payid == Constants.PAY_ALIPAY || paywayDto.payid == Constants.PAY_WECHAT || paywayDto.payid == Constants.PAY_UNIONPAY)
                {
                    CMessageBox.Show(ConstantMessages.RefundModelWechatWarning, MessageBoxType.Information, "");
                    return;
                }
            }

            #endregion

            if (paywayDto.rate != 0 && paywayDto.rate != 1)
            {//修改结算界面的汇率
                Master.rate = paywayDto.rate;
                if (!string.IsNullOrWhiteSpace(PayAmtText))
                {
                    decimal charge = Convert.ToDecimal(PayAmtText) / paywayDto.rate;
                    PayAmtText = charge.ToString("0.00");
                }
            }

            string payid = paywayDto.payid;
            if (payid == Constants.PAY_VIP)
            {
                // vipFlag true means a card must be read first. This happens when no usable member
                // with a balance is bound, or when the user declines to use the bound member.
                // Short-circuit evaluation means VipRead runs only in that case.
                bool vipFlag = false;
                if (Member == null || ((BaseModel)Member).id == 0 || Member.nowmoney <= 0)
                {
                    vipFlag = true;
                }
                else if (CMessageBox.Show("是否使用会员余额进行该笔付款吗?", CMessageBoxButton.OKCancle) != CMessageBoxResult.OK)
                {
                    vipFlag = true;
                }

                //如果当前使用了会员信息，进行付款
                if (!vipFlag || VipRead() > 0)
                {
                    if (refundMode || Member.favcount <= 0)
                    {
                        MemberPay(paywayDto);//调用会员余额支付，默认支付所有的金额
                    }
                    else
                    {
                        MemberFavPayBefore(paywayDto);//调用会员优惠支付
                    }
                }

                InitPayButtons();//重置付款按钮
            }
            else if (payid == Constants.PAY_REMOVE)
            {
                RemoveZeroPay(paywayDto);
                InitPayButtons();//重置付款按钮
            }
            else if (payid == Constants.PAY_ALIPAY || payid == Constants.PAY_WECHAT || payid == Constants.PAY_UNIONPAY)
            {
                PayByAlipay(paywayDto);
                InitPayButtons();//重置付款按钮
            }
            else if (payid == Constants.PAY_FAVOURABLE)
            {
                FavourablePayBefore(paywayDto);
                InitPayButtons();//重置付款按钮
            }

            RefreshInputData();
        }

        /// <summary>
        /// 线上支付
        /// </summary>
        private void PayByAlipay(t_bi_paywayDto paywayDto)
        {
            // Online payment needs a configured payment platform. Without one, the scan dialog is
            // never opened.
            if (ComBusinessLayer.BaseBusiness.CommBusiness.PaymentPlat == EnumPaymentPlatForm.unknown)
            {
                CMessageBox.Show(ConstantMessages.PayFlatError, MessageBoxType.Information, "");
                return;
            }
            //获取支付金额
            //检查支付模块是否可以支付
            var amt = Master.ShowDueinamt;
            PayAmtText = amt.ToString();
            if (CheckPayData() < 0)
            {
                return;
            }
            PayOnlineView payOnlineView = new View.PayManage.PayOnlineView(amt, Master.billno, BaseHelper.ToObservableCollection(DetailList), "");
            PayOnlineViewModel payOnlineViewModel = (PayOnlineViewModel)payOnlineView.DataContext;
            var result = payOnlineView.ShowDialog(OwnerWindow);

            if ((result == true) || payOnlineViewModel.ReturnPayway != null)//支付成功
            {
                var returnPayway = payOnlineViewModel.ReturnPayway;
                AddPayInfo(returnPayway);
            }
        }

        /// <summary>
        /// 手工抹零
        /// </summary>
        private void RemoveZeroPay(t_bi_paywayDto paywayDto)
        {
            // Rounding off applies only while something is still owed, and it needs its own
            // permission.
            if (Master.Dueinamt <= 0)
            {
                return;
            }
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("POSMENU_REMOVE_ZERO", OwnerWindow))
            {
                return;
            }
            decimal removeAmt = 0;
            if (SalePaywaylist.Any(o => o.payid == Constants.PAY_REMOVE))
            {
                removeAmt = SalePaywaylist.Where(o => o.payid == Constants.PAY_REMOVE).FirstOrDefault().payamt;
            }
            // The dialog works in the display currency. The existing rounding-off amount is
            // divided by the rate going in, and the result is multiplied by the rate coming out.
            // At rate 1, entering 0.50 adds 0.50 to RemoveZero, to HandRemoveZeroAmt and to the
            // rounding-off record.
            PayRemoveZeroView removeZeroView = new PayRemoveZeroView(Master.ShowDueinamt, removeAmt / Master.rate);
            var result = removeZeroView.ShowDialog(OwnerWindow);
            if (result == true)
            {
                PayRemoveZeroViewModel removeZeroViewModel = (PayRemoveZeroViewModel)removeZeroView.DataContext;
                decimal zeroAmt = removeZeroViewModel.RemoveZeroAmt * Master.rate;
                Master.RemoveZero += zeroAmt;
                Master.Dueinamt = Master.Dueinamt;
                Master.HandRemoveZeroAmt += zeroAmt;
                RemoveZeroRemark = removeZeroViewModel.Reason;
                SeviceLayer.Log4NetService.NotesToFile($"单据{Master.billno}手工抹零{zeroAmt.ToString()},抹零合计{Master.RemoveZero.ToString()}");
                UpdateRemovePayway(zeroAmt);
                // Records the manual rounding off on the header as operation type 4, with the
                // reason and the amount.
                Master.opertype = 4;
                Master.operremark = removeZeroViewModel.Reason;
                Master.operamt = zeroAmt;
            }
        }

        /// <summary>
        /// 更新抹零支付记录
        /// </summary>
        private void UpdateRemovePayway(decimal removeAmt)
        {
            // Keeps one rounding-off record. A later amount is added to the existing record, with
            // rramt scaled by the pay way's rate, instead of adding a second line. Nothing happens
            // if the rounding-off pay way is not configured.
            var removePayway = PaywayList.FirstOrDefault(o => o.payid.Equals(Constants.PAY_REMOVE));
            if (removePayway != null)
            {
                removePayway.payremark = RemoveZeroRemark;
                var salePayway = SalePaywaylist.FirstOrDefault(o => o.payid.Equals(Constants.PAY_REMOVE));
                if (salePayway != null)
                {
                    salePayway.payamt += removeAmt;
                    salePayway.rramt += removeAmt * removePayway.rate;
                    salePayway.faceamt += removeAmt;
                }
                else
                {
                    // InsertSalePaywayDto returns the list to use, which replaces SalePaywaylist.
                    SalePaywaylist = payBusiness.InsertSalePaywayDto(Master.saleid, removePayway, removeAmt, 0, SalePaywaylist);
                }
                RefreshInputData();
                UpdatePaywayShowed();
            }
        }
        #endregion

        #region CashFastPayCommand
        public ICommand CashFastPayCommand
        {
            get { return new RelayCommand<object>(CashFastPayCommandHandle); }
        }
        /// <summary>
        /// 快速额现金支付按钮
        /// </summary>
        /// <param name="obj"></param>
        private void CashFastPayCommandHandle(object obj)
        {
            if (obj == null)
            {
                return;
            }
            var fastPayText = obj.ToString();
            if (string.IsNullOrWhiteSpace(fastPayText))
            {
                return;
            }
            //如果应收是0，直接退出
            if (Master.Dueinamt == 0)
            {
                return;
            }
            decimal fastPayAmt = 0;
            if (string.IsNullOrWhiteSpace(fastPayText))
            {
                return;
            }
            decimal.TryParse(fastPayText, out fastPayAmt);
            if (fastPayAmt == 0)
            {
                return;
            }

            //当前没有选择结算方式，默认使用现金支付方式
            if (SelectPayway == null)
            {
                InitPayButtons();
            }
            if (SelectPayway == null)
            {
                CMessageBox.Show(ConstantMessages.PayMethodNotFoundWarning, MessageBoxType.Information, "");
                return;
            }

            if (!SelectPayway.payid.Equals(Constants.PAY_CASH) && SelectPayway.paytype == 1)
            {
                CMessageBox.Show(ConstantMessages.NotSupportRechargeWarning, MessageBoxType.Information, "");
                return;
            }


            PayAmtText = Master.ShowDueinamt.ToString("0.00");
            ChangeAmtText = "0.00";

            Master.rate = SelectPayway.rate;
            if (!string.IsNullOrWhiteSpace(PayAmtText) && Master.rate != 0)
            {
                PayAmtText = (Convert.ToDecimal(PayAmtText) / Master.rate).ToString("0.00");
            }


            // Replaces the texts set just above. The tapped amount is what CheckPayData and
            // AddPayInfo see.
            PayAmtText = fastPayText;//不论是否正在输入，进行赋值
            if (CheckPayData() < 0)
            {
                return;
            }
            AddPayInfo(SelectPayway);
        }

        /// <summary>
        /// 初始化快速付款按钮金额
        /// </summary>
        private void InitFastPayButton()
        {
            // Builds eight candidate amounts and sorts them. For a due of 37.50: the next hundred
            // is 100, the next 10 is 40, the next 50 is 50, and slot 6 becomes 50 + 37.50 % 10 =
            // 57.50. Sorted and de-duplicated, the buttons read 37.50, 40, 50, 57.50 and 100. The
            // next-5 value is used only above 100. A due of exactly 100 keeps 100 as the hundred
            // value instead of 200.
            decimal dueinamt = Master.Dueinamt;
            decimal hundredAmt = 0;
            if (dueinamt == 100)
            {
                hundredAmt = 100;
            }
            else
            {
                hundredAmt = ((int)(dueinamt / 100) + 1) * 100;
            }
            decimal[] fastAmts = new decimal[] { dueinamt, hundredAmt, hundredAmt, hundredAmt, hundredAmt, hundredAmt, hundredAmt, hundredAmt };
            if (dueinamt % 5 != 0 && dueinamt > 100)
            {
                fastAmts[1] = ((int)(dueinamt / 5) + 1) * 5;
            }
            if (dueinamt % 10 != 0)
            {
                fastAmts[2] = ((int)(dueinamt / 10) + 1) * 10;
            }
            if (dueinamt % 50 != 0)
            {
                fastAmts[3] = ((int)(dueinamt / 50) + 1) * 50;
            }
            if (dueinamt % 100 != 0)
            {
                fastAmts[4] = ((int)(dueinamt / 100) + 1) * 100;
            }
            if (dueinamt < 50)
            {
                if (dueinamt % 5 != 0)
                {
                    fastAmts[6] = 50 + dueinamt % 10;
                }
            }
            else if (dueinamt < 100 && dueinamt % 5 != 0)
            {
                fastAmts[6] = 100 + dueinamt % 10;
            }

            // Swaps each later smaller or equal value into slot i, which leaves the array in
            // ascending order.
            for (int i = 0; i < fastAmts.Length; i++)
            {
                for (int j = i; j < fastAmts.Length - 1; j++)
                {
                    if (fastAmts[i] >= fastAmts[j + 1])
                    {
                        decimal temp = fastAmts[i];
                        fastAmts[i] = fastAmts[j + 1];
                        fastAmts[j + 1] = temp;
                    }
                }
            }

            FastPayText.Clear();
            decimal maxAmt = fastAmts[fastAmts.Length - 1];
            for (int i = 0; i < fastAmts.Length; i++)
            {
                var payamt = fastAmts[i];
                // De-duplicates by string form. In refund mode every non-negative value shows as
                // "0", so only negative amounts stay distinct.
                if (string.IsNullOrWhiteSpace(FastPayText.FirstOrDefault(o => o == payamt.ToString())))
                {
                    if (!refundMode)
                    {
                        FastPayText.Add(payamt.ToString());
                    }
                    else
                    {
                        FastPayText.Add(payamt >= 0 ? "0" : payamt.ToString());
                    }
                }
            }
            // Pads with the largest value when fewer than five labels remain. The loop runs up to
            // index 5, so a single distinct value ends with six labels.
            if (FastPayText.Count < 5)
            {
                for (int i = FastPayText.Count; i <= 5; i++)
                {
                    FastPayText.Add(maxAmt.ToString());
                }
            }
        }

        /// <summary>
        /// 重新计算各支付方式显示的收款
        /// </summary>
        private void UpdatePaywayShowed()
        {
            // Zeroes the per-pay-way totals first, so a pay way with no records left shows 0. Then
            // it sums payamt per payid across all records.
            foreach (var payway in PaywayList)
            {
                payway.payamt = 0;
            }
            foreach (var item in SalePaywaylist.GroupBy(o => o.payid).Select(o => new { payid = o.Key, payamt = o.Sum(q => q.payamt) }))
            {
                var payway = PaywayList.FirstOrDefault(o => o.payid.Equals(item.payid));
                if (payway != null)
                {
                    payway.payamt = item.payamt;
                }
            }
            TotalOtherPaywayAmt = SalePaywaylist.Where(o => BindOtherPaywayList.ToList().Exists(p => p.payid.Equals(o.payid))).Sum(o => o.payamt);
        }
        #endregion

        #region TextChangedCommand
        public ICommand TextChangedCommand
        {
            get { return new RelayCommand<object>(TextChangedCommandHandle); }
        }
        /// <summary>
        /// TextBox文本变化命令
        /// </summary>
        /// <param name="obj"></param>
        private void TextChangedCommandHandle(object obj)
        {
            //刷新找零界面
            if (!string.IsNullOrWhiteSpace(PayAmtText) && SelectPayway != null && !refundMode && SelectPayway.changeflag == 1)
            {
                decimal changeShowAmt = 0;
                decimal inputAmt = 0;
                decimal.TryParse(PayAmtText, out inputAmt);
                changeShowAmt = inputAmt + Master.ShowPayment;
                if (changeShowAmt > Master.Showamt)
                {
                    ChangeAmtText = (changeShowAmt - Master.Showamt).ToString("0.00");
                }
                else
                {
                    ChangeAmtText = "0.00";
                }
            }

            //退款模式下，录入的金额转为负数
            if (refundMode && !string.IsNullOrWhiteSpace(PayAmtText) && PayAmtText.Trim() != "-" && PayAmtText.Substring(PayAmtText.Length - 1, 1) != ".")
            {
                try
                {
                    PayAmtText = (Math.Abs(Convert.ToDecimal(PayAmtText)) * -1).ToString("0.00");
                }
                catch
                {

                }

            }

            // With nothing due, any typed amount is cleared.
            if (Master.Dueinamt == 0)
            {
                PayAmtText = "";
                return;
            }
            Log4NetService.NotesToFile($"输入值：{PayAmtText}");
        }

        #endregion

        #region Status

        #region OtherPaywayCommand
        public ICommand OtherPayCommand
        {
            get { return new RelayCommand<object>(OtherPayCommandHandle); }
        }
        /// <summary>
        /// 其他支付方式支付命令
        /// </summary>
        private void OtherPayCommandHandle(object obj)
        {
            // Closes the popup, then handles the chosen pay way exactly like a main button.
            ShowMorePopup = false;
            //调用其他支付方式支付
            PayCommandHandle(obj);
        }
        #endregion

        #region ShowOtherPaywayCommand
        public ICommand ShowOtherPaywayCommand
        {
            get { return new RelayCommand<object>(ShowOtherPaywayCommandHandle); }
        }
        /// <summary>
        /// 展示其他支付方式命令
        /// </summary>
        /// <param name="obj"></param>
        private void ShowOtherPaywayCommandHandle(object obj)
        {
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
        #endregion

        #region BillDiscountCommand

        /// <summary>
        /// 单据折扣
        /// </summary>
        public ICommand BillDiscountCommand
        {
            get => new RelayCommand(BillDiscountCommandHandle);
        }

        /// <summary>
        /// Applies a whole-bill discount from a dialog, but only before any payment exists, because
        /// CalcMasterTotal clears SalePaywaylist. Lines with a nonzero subqty are skipped, as are
        /// products whose dscflag is not 1 and gift lines. Each skip is logged.
        /// </summary>
        private void BillDiscountCommandHandle()
        {
            if (DetailList.Count <= 0)
            {
                return;
            }

            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("POSMENU_DISCOUNT", OwnerWindow))
            {
                return;
            }
            if (Master.payment > 0)//已结算的金额不能折扣
            {
                CMessageBox.Show(ConstantMessages.PaymentDiscountWarning, MessageBoxType.Information, "");
                return;
            }

            PosDiscountView posDiscountView = new PosDiscountView(CurrentTable, DetailList);
            var result = posDiscountView.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            PosDiscountViewModel posDiscountViewModel = (PosDiscountViewModel)posDiscountView.DataContext;
            Log4NetService.NotesToFile(string.Format("--从结算界面设置当前单据的折扣为{0:0.000000}:{1}", posDiscountViewModel.Discount, posDiscountViewModel.Discount));

            foreach (var detail in DetailList)
            {
                if (detail.subqty != 0) //过滤整单折
                {
                    Log4NetService.NotesToFile($"商品{detail.productname}已经被整单折扣!");
                    continue;
                }
                // Product info is loaded lazily and kept on the line, so later discounts don't
                // query it again.
                if (detail.ProductInfo == null)
                {
                    //获取商品是否允许折扣
                    detail.ProductInfo = saleDetailTmpBusiness.GetDetailProductInfo(detail);
                }

                if (detail.ProductInfo != null && detail.ProductInfo.dscflag != 1)
                {
                    Log4NetService.NotesToFile($"商品{detail.productname},{ConstantMessages.GoodsNoDiscount}");
                    continue;
                }
                if (detail.presentflag == 1)
                {
                    Log4NetService.NotesToFile($"商品{detail.productname},{ConstantMessages.PresentProdNoDiscount}");
                    continue;
                }
                saleDetailTmpBusiness.DetailDiscount(detail, posDiscountViewModel.Discount, posDiscountViewModel.Reason);
            }

            CalcMasterTotal();
        }

        /// <summary>
        /// Recalculates the header from the lines and throws away the collected payment records.
        /// CalcWindowData then rebuilds the rounding-off and temporary-payment records from the
        /// header.
        /// </summary>
        public void CalcMasterTotal()
        {
            montempBusiness.MasterCalc(CurrentTable, DetailList);
            Master.Dueinamt = Master.Dueinamt;
            SalePaywaylist.Clear();
            CalcWindowData();
        }
        #endregion

        #region MemberCommand
        /// <summary>
        /// 会员登录命令
        /// </summary>
        public ICommand MemberLoginCommand
        {
            get { return new RelayCommand(MemberLoginCommandHandle); }
        }

        /// <summary>
        /// Only binds a member. No payment is made.
        /// </summary>
        private void MemberLoginCommandHandle()
        {
            VipRead();
        }

        /// <summary>
        /// 会员读卡支付命令
        /// </summary>
        public ICommand MemberReadClickCommand
        {
            get { return new RelayCommand(MemberReadClickCommandHandle); }
        }

        /// <summary>
        /// Reads a card, then pays by balance or through the coupon picker, using the configured
        /// member pay way. In refund mode it always uses plain balance.
        /// </summary>
        private void MemberReadClickCommandHandle()
        {
            var paywayDto = payBusiness.QueryPayway(Constants.PAY_VIP);
            if (paywayDto == null)
            {
                CMessageBox.Show("查询会员支付方式出错，支付方式不存在", MessageBoxType.Information, "");
                return;
            }
            if (VipRead() > 0)
            {
                if (refundMode || Member.favcount <= 0)
                {
                    MemberPay(paywayDto);
                }
                else
                {
                    MemberFavPayBefore(paywayDto);
                }
            }
            InitPayButtons();
        }
        #endregion

        #endregion

        #endregion

        /// <summary>
        /// 检查录入的付款数据
        /// </summary>
        /// <returns></returns>
        private int CheckPayData()
        {
            // Returns -1 after showing a message, or 1 when the input can be paid. A negative
            // amount is allowed only in refund mode. While something is due, an empty or zero
            // amount is rejected. When RetLessHundred is 2, change of 100 or more is refused. In
            // refund mode, the amount paid so far plus the new input may not exceed the bill in
            // absolute value.
            decimal inputAmt = 0;
            decimal.TryParse(PayAmtText, out inputAmt);
            if (inputAmt > Constants.MaxNumber)
            {
                CMessageBox.Show("付款金额超出最大值!", MessageBoxType.Information, "");
                PayAmtText = "";
                return -1;
            }
            if (!refundMode && inputAmt < 0)
            {
                CMessageBox.Show("付款金额不能小于0!", MessageBoxType.Information, "");
                PayAmtText = "";
                return -1;
            }
            if (SelectPayway == null)
            {
                CMessageBox.Show("请选择付款方式!", MessageBoxType.Information, "");
                return -1;
            }
            if (Master.Dueinamt != 0)
            {
                if (string.IsNullOrWhiteSpace(PayAmtText) || (!string.IsNullOrWhiteSpace(PayAmtText) && inputAmt == 0))
                {
                    CMessageBox.Show("请输入付款金额!", "", CMessageBoxButton.OK, CMessageBoxImage.None);
                    return -1;
                }
            }
            decimal changeAmt = 0;
            decimal.TryParse(ChangeAmtText, out changeAmt);
            if (CommBusiness.systemParam.RetLessHundred == 2 && changeAmt >= 100)
            {
                CMessageBox.Show("找零金额不能超过100!", MessageBoxType.Information, "");
                return -1;
            }
            if (refundMode && !string.IsNullOrWhiteSpace(PayAmtText) && Math.Abs(Master.payment + inputAmt) > Math.Abs(Master.Showamt))
            {
                CMessageBox.Show(ConstantMessages.PaymentReOverFlowWarning, MessageBoxType.Information, "");
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 上传会员余额支付和优惠券支付
        /// </summary>
        /// <returns></returns>
        private int UploadSalePayWay()
        {
            // Balance payments are uploaded before coupon verifications, and the method stops at
            // the first failure. Records already marked uploaded are skipped, so a retry sends
            // only the rest.
            if (UploadBillOnlinePayPayment() < 0)
            {
                return -1;
            }
            if (UploadBillOnlineFavourablePayment() < 0)
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 上传会员余额支付
        /// </summary>
        /// <returns></returns>
        private int UploadBillOnlinePayPayment()
        {
            // Works on a copy of the list, so flags can be set on items while iterating. Each
            // successful upload sets onlinepayokflag to 1 and stores the member's returned balance
            // on the record.
            foreach (var item in (SalePaywaylist.ToList()).FindAll(o => o.payid == Constants.PAY_VIP && !string.IsNullOrWhiteSpace(o.vipid) && o.onlinepayokflag != 1))
            {
                var changeMoney = item.payamt;

                //会员支付
                var uploadResult = apiMemberBusiness.MemberPay(Master.billno, item.vipid, item.vipno, item.payid, item.payname, changeMoney);

                if (!uploadResult.Success)
                {
                    CMessageBox.Show(uploadResult.Message, MessageBoxType.Information, "");
                    return -1;
                }
                else
                {
                    item.onlinepayokflag = 1;

                    //上传成功之后，更新返回的会员余额
                    if (uploadResult.Data != null)
                    {
                        var member = (t_vip_infoDto)uploadResult.Data;
                        item.vipnowmoney = member.nowmoney;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// 撤销已上传的会员余额支付和优惠券支付
        /// </summary>
        /// <returns></returns>
        private int UnUploadSalePayWay()
        {
            // Reverses balance payments first, then coupons. A coupon result above 0 means at
            // least one coupon was released, and the user is told so.
            var result = UnUploadBillOnlinePayPayment();
            if (result < 0)
            {
                return -1;
            }
            result = UnUploadBillOnlineFavourablePayment();
            if (result < 0)
            {
                return -1;
            }
            if (result > 0)
            {
                CMessageBox.Show(Master.billno + "已撤销使用的优惠券", MessageBoxType.Information, "");
            }
            return 1;
        }

        /// <summary>
        /// 会员余额支付撤销
        /// </summary>
        /// <returns></returns>
        private int UnUploadBillOnlinePayPayment()
        {
            // Reverses each uploaded balance payment by sending the same amount negated. Records
            // from an earlier temporary settlement are kept. Returns 0 when there was nothing to
            // reverse, 1 on success and -1 on the first failure.
            var payList = (SalePaywaylist.ToList()).FindAll(o => o.payid == Constants.PAY_VIP && !string.IsNullOrWhiteSpace(o.vipid) && o.onlinepayokflag == 1 && o.fornowflag != 1);
            foreach (var item in payList)
            {
                var changeMoney = item.payamt;
                SeviceLayer.Log4NetService.NotesToFile($"{Master.billno}撤销:{item.payname}支付金额{changeMoney.ToString()}");

                var unResult = apiMemberBusiness.MemberPay(Master.billno, item.vipid, item.vipno, item.payid, item.payname, changeMoney * (-1));
                if (!unResult.Success)
                {
                    CMessageBox.Show(unResult.Message, MessageBoxType.Information, "");
                    return -1;
                }
                item.onlinepayokflag = 0;
            }
            if (payList.Count == 0)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// 上传优惠券核销
        /// </summary>
        /// <returns></returns>
        private int UploadBillOnlineFavourablePayment()
        {
            foreach (var item in (SalePaywaylist.ToList()).FindAll(o => o.payid == Constants.PAY_FAVOURABLE && o.onlinepayokflag != 1))
            {
                var result = apiCouponBusiness.Verify(item.vipid, Master, DetailList, item.vipFavourableDto);
                if (result.Success)
                {
                    item.onlinepayokflag = 1;
                }
                else
                {
                    CMessageBox.Show(result.Message, MessageBoxType.Information, "");
                    return -1;
                }
            }
            return 1;
        }

        /// <summary>
        /// 优惠券核销撤销
        /// </summary>
        /// <returns></returns>
        private int UnUploadBillOnlineFavourablePayment()
        {
            // Releases the verified coupons on this bill and clears their upload flags. Returns 1
            // if any were released, otherwise 0.
            var payList = SalePaywaylist.ToList().FindAll(o => o.payid == Constants.PAY_FAVOURABLE && o.onlinepayokflag == 1 && o.fornowflag != 1);
            if (payList.Count > 0)
            {
                foreach (var item in payList)
                {
                    SeviceLayer.Log4NetService.NotesToFile($"{Master.billno}撤销:{item.payname}支付金额{item.payamt.ToString()}");

                    apiCouponBusiness.UnVerify(item.vipid, Master.billno);
                    item.onlinepayokflag = 0;
                }
                return 1;
            }
            return 0;
        }

        #region 撤回付款

        /// <summary>
        /// 撤回付款并关闭结算窗口
        /// </summary>
        private void CancelPay()
        {
            // Reversal errors are only logged, so the window always closes.
            SeviceLayer.Log4NetService.NotesToFile(Master.billno + "取消支付");
            try
            {
                UnUploadSalePayWay();
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile($"撤回付款出错：{ex.ToString()}");
            }

            // When a table bill under normal pay changed its member during checkout and the
            // PayReserveVip setting is 2, the table's temporary order is saved in the background.
            // The window closes without waiting for that save.
            if (FastFoodFlag == 0 && PayType == EnumPayType.Pay && ComBusinessLayer.BaseBusiness.CommBusiness.cashRegisterParam.PayReserveVip == 2 && !string.Equals(Master.vipid, ReserveVipID))
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    hostTableMasterTmpBusiness.upSaleMasterTmp(CurrentTable, DetailList, true);
                    SeviceLayer.Log4NetService.NotesToFile($"回单时，会员变更的单{Master.saleid},已使用会员vipid{Master.vipid},会员编号vipno{Master.vipno}");
                });
            }
            base.BaseClose();
        }

        #endregion

        /// <summary>
        /// 得到会员信息
        /// </summary>
        /// <returns></returns>
        private int VipRead()
        {
            // Returns 1 after binding a valid member read from a card, otherwise -1. The member
            // becomes the bill's member only while no real payment exists, and the lines are then
            // repriced for that member.
            var member = DravaTro.ViewModelHelper.MemberManageHelper.MemberRead(OwnerWindow);

            if (member == null)
            {
                return -1;
            }

            if (DravaTro.ViewModelHelper.MemberManageHelper.CheckMemberOkStatus(member) < 0)
            {
                return -1;
            }

            bool firstMemberFlag = false;

            if (SalePaywaylist.Where(o => o.payid != Constants.PAY_REMOVE).Count() <= 0)
            {
                firstMemberFlag = true;
            }

            // Member is set before repricing, so ReloadPriceMemReserveVip prices the lines for the
            // new member.
            Member = member.DeepClone();

            if (firstMemberFlag)
            {
                ReloadPriceMemReserveVip();
                Master.vipid = member.vipid;
                Master.vipno = member.vipno;
                Master.vipname = member.vipname;
                Master.vipmobile = member.mobile;
            }

            // Subtracts this member's balance payments already recorded, so the shown balance is
            // what remains. For example, a balance of 200 with 50 already recorded shows 150.
            if (SalePaywaylist.Count > 0 && !refundMode)//重新刷新会员余额金额
            {
                var vipPayAmt = SalePaywaylist.ToList().FindAll(o => o.vipid == Member.vipid && o.payid == Constants.PAY_VIP).Sum(o => o.rramt);

                if (vipPayAmt > 0)
                {
                    if (refundMode)
                    {
                        Member.nowmoney += vipPayAmt;
                    }
                    else 
                    {
                        Member.nowmoney -= vipPayAmt;
                    }
                }
            }

            return 1;
        }

        /// <summary>
        /// 根据会员重置当前销售单所有商品的价格
        /// </summary>
        private void ReloadPriceMemReserveVip()
        {
            // Starts from a clone of the original lines so repeated repricing does not stack. It
            // then reprices each line and recalculates, which also clears the payments.
            DetailList = DetailListOrg.DeepClone();
            for (int i = DetailList.Count() - 1; i >= 0; i--)
            {
                saleDetailTmpBusiness.ReloadPrice(DetailList[i], Member, true);
            }
            CalcMasterTotal();
        }

        /// <summary>
        /// 添加支付金额并进行后续操作
        /// </summary>
        /// <param name="selectPayway"></param>
        private void AddPayInfo(t_bi_paywayDto selectPayway)
        {
            // Central step for every payment path. It records PayAmtText against the given pay way
            // and recalculates Master. Once the bill is settled, it uploads the online payments
            // and then saves either as a temporary settlement or as a final payment, closing the
            // window on success. On any failure the window stays open with the current records.
            if (selectPayway == null)
            {
                CMessageBox.Show("未选择付款方式!!!", MessageBoxType.Information, "");
                return;
            }
            decimal payAmt = 0;
            decimal.TryParse(PayAmtText, out payAmt);
            decimal changeAmt = 0;
            decimal.TryParse(ChangeAmtText, out changeAmt);

            SeviceLayer.Log4NetService.NotesToFile($"进入到收款界面");
            // Guards against paying twice. If nothing is due, real payments exist and the saved
            // payments for this sale already cover amt, the window just closes.
            if (Master.Dueinamt <= 0)//显示信息不为0，但是应收款是0或者负数，会出现这种情况
            {
                if (SalePaywaylist.Where(o => o.payid != Constants.PAY_REMOVE).Count() > 0)
                {
                    var savedPayList = payBusiness.QuerySalePaywayList(Master.saleid);
                    if (savedPayList != null && savedPayList.Count() > 0)
                    {
                        //已保存的付款已经足额，直接返回上一个界面
                        if (savedPayList.Sum(o => o.rramt) >= Master.amt)
                        {
                            SeviceLayer.Log4NetService.NotesToFile($"单据{Master.saleid}已经进行过了其他方式的支付");
                            BaseOKClose();
                            return;
                        }
                    }
                }
            }

            if (Master.Dueinamt != 0 || Master.Showamt == 0)
            {
                if (selectPayway != null)
                {
                    SeviceLayer.Log4NetService.NotesToFile($"当前支付方式{selectPayway.name}找零金额为{PayAmtText}");
                }
                // A zero amount is still recorded, unless a rounding-off record exists. In that
                // case the rounding off already settled the remainder.
                if (payAmt != 0 || SalePaywaylist.Where(o => o.payid == Constants.PAY_REMOVE).Count() <= 0)
                {
                    SalePaywaylist = payBusiness.InsertSalePaywayDto(Master.saleid, selectPayway, payAmt, changeAmt, SalePaywaylist);
                }
            }

            if (SalePaywaylist.Count <= 0)
            {
                CMessageBox.Show(ConstantMessages.SalePaywayZeroCountWarning, MessageBoxType.Information, "");
                SeviceLayer.Log4NetService.NotesToFile(ConstantMessages.SalePaywayZeroCountWarning);
                return;
            }

            // A member payment without a member id is refused before any calculation.
            if (SalePaywaylist.FirstOrDefault(o => o.payid == Constants.PAY_VIP && string.IsNullOrWhiteSpace(o.vipid)) != null)
            {
                CMessageBox.Show("会员支付方式未绑定会员信息，请先绑定会员信息后，再进行支付", MessageBoxType.Information, "");
                return;
            }

            Master = payBusiness.PayCalculation(Master, SelectPayway, payAmt);//计算金额
            displayBusiness.DisplayHandle(Master.changeamt.ToString(), DisplayInfoType.ChangeAmt);//副屏显示数据
            PayAmtText = "";
            // && binds tighter than ||. Settlement happens when nothing is due, when an
            // overpayment occurs outside refund mode, or when the display amount due is 0.
            if (Master.Dueinamt == 0 || (!refundMode && Master.Dueinamt <= 0 || Master.ShowDueinamt == 0))//非退款模式时，应收是0或则小于0，可以正常完成
            {
                var result = UploadSalePayWay();
                if (result < 0)
                {
                    return;
                }
                // payment is recomputed from the records with rounding off excluded, replacing
                // what PayCalculation produced. In refund mode no change is given.
                Master.payment = SalePaywaylist.Where(o => o.payid != Constants.PAY_REMOVE).Sum(o => o.payamt);
                if (refundMode)
                {
                    Master.changeamt = 0;
                }

                // Temporary settlement is saved only when TableStopPay is 0. Otherwise it goes
                // through the normal final save.
                if (IsBillTempPay && ComBusinessLayer.BaseBusiness.CommBusiness.tableParam.TableStopPay == 0)
                {
                    var upData = payBusiness.SavePayawyFornow(Master, TempPayFornowID, DetailList, SalePaywaylist);
                    if (upData.Success)
                    {
                        BaseOKClose();
                        return;
                    }
                    else
                    {
                        CMessageBox.Show(upData.Message + "请重新提交暂结单.", MessageBoxType.Information, "");
                    }
                }
                else
                {
                    //写支付信息
                    if (payBusiness.SavePayInfo(Master, BaseHelper.ToObservableCollection(DetailList), SalePaywaylist))
                    {
                        BaseOKClose();
                        return;
                    }
                    else
                    {
                        CMessageBox.Show(ConstantMessages.SaleUploadOnlineWarning, MessageBoxType.Information, "");
                    }
                }
            }

            //刷新结算界面信息
            RefreshInputData();
            UpdatePaywayShowed();
            // While anything remains due, the selection resets to cash for the next payment.
            if (Master.Dueinamt != 0)
            {
                InitPayButtons();//初始化按钮
            }
        }

        #region 其他支付方式

        /// <summary>
        /// 会员余额支付
        /// </summary>
        /// <param name="paywayDto"></param>
        private void MemberPay(t_bi_paywayDto paywayDto = null)
        {
            // Pays by member balance. Unless in refund mode, the amount is capped by the member
            // sale limit, the balance and the amount due. For example, with 80 due and a balance
            // of 50, an empty input becomes 80.00, the user confirms the shortfall, and 50.00 is
            // recorded. The balance is deducted locally before AddPayInfo, and the upload happens
            // only at settlement.
            if (Master.Dueinamt == 0)
            {
                return;
            }

            if (Member == null)
            {
                return;
            }

            //获取支付方式
            if (ComBusinessLayer.BaseBusiness.ParameterManager.GetMachVipMoney() != 2)
            {
                CMessageBox.Show(ConstantMessages.MachVipMoneyCloseWarning, MessageBoxType.Information, "");
                return;
            }

            //获取可支付的金额
            decimal conNowMoney = Member.nowmoney;
            if (!refundMode && Member.alladdmoney > 0 && conNowMoney <= 0)
            {
                CMessageBox.Show(ConstantMessages.MemberNowMoneyNotEnoughWarning, MessageBoxType.Information, "");
                return;
            }
            if (refundMode && Member.alladdmoney <= 0)
            {
                CMessageBox.Show(ConstantMessages.MemberRefundNotAddMoneyWarning, MessageBoxType.Information, "");
                return;
            }


            // Balance payment is blocked when an existing record of the listed pay ids carries
            // favcardnotpay 1.
            if (SalePaywaylist != null)
            {
                if (SalePaywaylist.Where(o => o.payid == Constants.PAY_ALIPAY && o.favcardnotpay == 1).Count() > 0)
                {
                    CMessageBox.Show(ConstantMessages.MemberCardFavourPayWarning, MessageBoxType.Information, "");
                    return;
                }
            }

            if (SalePaywaylist != null)
            {
                if (SalePaywaylist.Where(o => o.payid == Constants.PAY_DOUYIN && o.favcardnotpay == 1).Count() > 0)
                {
                    CMessageBox.Show("优惠券已经使用，不能使用会员余额结算。如果需要使用，请先完成本次结算并撤回这笔付款，再进行优惠券支付。", MessageBoxType.Information, "");
                    return;
                }
            }

            if (!refundMode && Member.nowmoney <= 0)
            {
                return;
            }

            if (!CommBusiness.systemParam.IsOnline)
            {
                if (!refundMode)
                {
                    CMessageBox.Show(ConstantMessages.OnlineMessageBanMemberPayWarning, MessageBoxType.Information, "会员卡支付:");
                }
                return;
            }

            var amt = Master.ShowDueinamt;
            if (conNowMoney - amt < 0)
            {
                //余额不足时确认是否继续使用会员卡
                if (CMessageBox.Show("可用余额:" + conNowMoney.ToString() + "," + ConstantMessages.NotCanPayByMemberCard, "提示", CMessageBoxButton.OKCancle) != CMessageBoxResult.OK)
                {
                    return;
                }
            }

            // Uses a clone of the given pay way, or the configured member pay way when none is
            // given. The member fields are then written on the clone, not on the shared list
            // entry.
            var payment = paywayDto.DeepClone();//如果有的话，按照老的支付方式信息
            if (payment == null)
            {
                PaywayList.ForEach(o => o.IsSelected = false);
                var payway = PaywayList.FirstOrDefault(o => o.payid.Equals(Constants.PAY_VIP));
                if (payway == null)
                {
                    SeviceLayer.Log4NetService.NotesToFile($"1874563704060217315");
                    return;
                }
                payway.IsSelected = true;
                payment = payway.DeepClone();//重置payway
            }

            //填写框为空的时候，可以全部使用会员卡的余额
            if (string.IsNullOrWhiteSpace(PayAmtText) || Convert.ToDecimal(PayAmtText) == 0)
            {
                PayAmtText = amt.ToString("0.00");
            }
            var inputAmt = Convert.ToDecimal(PayAmtText);
            if (!refundMode)
            {
                var vipSaleLimitAmount = DravaTro.ViewModelHelper.MemberManageHelper.memberBusiness.GetVIPSaleLimitAmount(Member, Master.Showamt);
                if (vipSaleLimitAmount > 0 && inputAmt > vipSaleLimitAmount)
                {
                    inputAmt = vipSaleLimitAmount;
                }
                //支付金额不能超过会员卡余额
                if (conNowMoney < inputAmt)
                {
                    inputAmt = conNowMoney;
                }
                //支付金额不能超过应收
                if (inputAmt > amt)
                {
                    inputAmt = amt;//此次支付所有的金额
                }

                // Another sale-limit check runs against the capped amount and the payments already
                // recorded. A failure stops the payment before the password prompt.
                if (DravaTro.ViewModelHelper.MemberManageHelper.CheckMemberSaleLimit(Master, Member, SalePaywaylist, inputAmt) < 0)
                {
                    return;
                }
            }

            //先检查密码
            if (!refundMode && DravaTro.ViewModelHelper.MemberManageHelper.CheckVipPassword(Member, OwnerWindow) < 0)
            {
                return;
            }

            // The local balance drops immediately, so a later balance payment in the same window
            // sees the remainder.
            Member.nowmoney -= inputAmt;
            payment.vipid = Member.vipid;
            payment.vipno = Member.vipno;
            payment.vipname = Member.vipname;
            payment.vipnowmoney = Member.nowmoney;
            payment.viptypeid = Member.typeid;

            PayAmtText = inputAmt.ToString("0.00");
            AddPayInfo(payment);
        }

        /// <summary>
        /// 会员优惠券支付
        /// </summary>
        /// <param name="paywayDto"></param>
        private void MemberFavPayBefore(t_bi_paywayDto paywayDto = null)
        {
            // Coupon-and-balance payment through a picker dialog. The coupons selected with a
            // quantity are recorded first, through the coupon pay way. Any balance amount the
            // dialog returns is then paid through the member pay way, but only if something is
            // still due after the coupons.
            if (Master.Dueinamt == 0)
            {
                return;
            }

            if (Member == null)
            {
                return;
            }

            //获取支付方式
            if (ComBusinessLayer.BaseBusiness.ParameterManager.GetMachVipMoney() != 2)
            {
                CMessageBox.Show(ConstantMessages.MachVipMoneyCloseWarning, MessageBoxType.Information, "");
                return;
            }

            if (refundMode && Member.alladdmoney <= 0)
            {
                CMessageBox.Show(ConstantMessages.MemberRefundNotAddMoneyWarning, MessageBoxType.Information, "");
                return;
            }

            if (SalePaywaylist != null)
            {
                if (SalePaywaylist.Where(o => o.payid == Constants.PAY_ALIPAY && o.favcardnotpay == 1).Count() > 0)
                {
                    CMessageBox.Show(ConstantMessages.MemberCardFavourPayWarning, MessageBoxType.Information, "");
                    return;
                }
            }

            if (SalePaywaylist != null)
            {
                if (SalePaywaylist.Where(o => o.payid == Constants.PAY_DOUYIN && o.favcardnotpay == 1).Count() > 0)
                {
                    CMessageBox.Show("支付宝已经使用，不能使用优惠券结算。如果需要使用，请先完成本次结算并撤回这笔付款，再进行会员支付。", MessageBoxType.Information, "");
                    return;
                }
            }

            if (!CommBusiness.systemParam.IsOnline)
            {
                if (!refundMode)
                {
                    CMessageBox.Show(ConstantMessages.OnlineMessageBanMemberPayWarning, MessageBoxType.Information, "优惠券支付");
                }
                return;
            }

            var amt = Master.ShowDueinamt;

            var payment = paywayDto.DeepClone();//如果有的话，按照老的支付方式信息
            if (payment == null)
            {
                PaywayList.ForEach(o => o.IsSelected = false);
                var payway = PaywayList.FirstOrDefault(o => o.payid.Equals(Constants.PAY_VIP));
                if (payway == null)
                {
                    SeviceLayer.Log4NetService.NotesToFile($"1874563704060217315");
                    return;
                }
                payway.IsSelected = true;
                payment = payway.DeepClone();//重置payway
            }

            //填写框为空的时候，可以全部使用会员卡的余额
            if (string.IsNullOrWhiteSpace(PayAmtText) || Convert.ToDecimal(PayAmtText) == 0)
            {
                PayAmtText = amt.ToString("0.00");
            }
            Convert.ToDecimal(PayAmtText);
            var memberSelectCouponView = new View.PayManage.PayMemberPayCouponView(Member, Master, DetailList, SalePaywaylist.ToList());
            var result = memberSelectCouponView.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            var currentViewModel = (PaySelectCouponViewModel)memberSelectCouponView.DataContext;

            //选中的优惠券
            List<VipFavourableDto> favpri = currentViewModel.VipFavList.ToList().FindAll(o => o.IsSelected && o.qty > 0);
            if (favpri.Count > 0)
            {
                var vipPay = payBusiness.QueryPayway(Constants.PAY_FAVOURABLE);
                if (vipPay == null)
                {
                    CMessageBox.Show("未找到支付方式id", MessageBoxType.Information, "");
                    SeviceLayer.Log4NetService.NotesToFile("支付方式为优惠券,未匹配相关支付方式");
                }
                else
                {
                    ApplyToSeletedFav(vipPay, favpri);
                    // Re-selects the member pay way after the coupons, so the balance step that
                    // follows shows under it.
                    SelectPaywy(payment);
                }
            }

            var payAmt = currentViewModel.PayAmt;
            if (payAmt > 0 && Master.Dueinamt > 0)//会员余额支付
            {
                //先检查密码
                if (!refundMode && DravaTro.ViewModelHelper.MemberManageHelper.CheckVipPassword(Member, OwnerWindow) < 0)
                {
                    return;
                }

                Member.nowmoney -= payAmt;
                payment.vipid = Member.vipid;
                payment.vipno = Member.vipno;
                payment.vipname = Member.vipname;
                payment.vipnowmoney = Member.nowmoney;
                payment.viptypeid = Member.typeid;

                PayAmtText = payAmt.ToString("0.00");
                AddPayInfo(payment);
            }
        }
        #endregion

        #region 优惠券支付方式

        /// <summary>
        /// 优惠券支付
        /// </summary>
        /// <param name="paywayDto"></param>
        private void FavourablePayBefore(t_bi_paywayDto paywayDto)
        {
            // Redeems coupons by code. It needs online mode, an amount due and normal (non-refund)
            // mode, and it reads a card first if no member is bound. The code dialog calls
            // CheckVoucherNo, which fills favList. An empty list or a cancelled dialog records
            // nothing.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, MessageBoxType.Information, "");
                return;
            }
            if (Master.Dueinamt <= 0)
            {
                CMessageBox.Show(ConstantMessages.DueinamtLessZeroCannotFavourable, MessageBoxType.Information, "");
                return;
            }

            if (refundMode)
            {
                CMessageBox.Show(ConstantMessages.RetreatFavourPayWarning, MessageBoxType.Information, "");
                return;
            }

            if (Member == null || ((BaseModel)Member).id == 0)
            {
                //获取会员的信息
                if (VipRead() < 0)
                {
                    return;
                }
            }
            //选择优惠券信息
            if (favList == null)
            {
                favList = new List<VipFavourableDto>();
            }
            // Cleared each time, so coupons from a previous attempt are not applied again.
            favList.Clear();
            var result = new PosInputNumberView(EnumPosInputNumberViewType.InputFavourableNo, new DelegatePosInputNumberCheck(CheckVoucherNo)).ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            if (favList.Count() <= 0)
            {
                return;
            }
            ApplyToSeletedFav(paywayDto, favList);
        }

        /// <summary>
        /// 优惠券编码检查
        /// </summary>
        private int CheckVoucherNo(string fno)
        {
            // Looks up the member's coupons matching the code. The list is taken from the third
            // element of ArrayData.
            var res = apiMemberBusiness.GetMemberFavPayList(Member.vipid, Master, DetailList, 100, 1, fno);
            if (!res.Success)
            {
                CMessageBox.Show(res.Message, MessageBoxType.Information, "");
                return -1;
            }
            if (res.ArrayData != null)
            {
                favList = ((ObservableCollection<VipFavourableDto>)((object[])res.ArrayData)[2]).ToList();
            }
            if (favList == null || favList.Count <= 0)
            {
                CMessageBox.Show("编码:" + fno + ConstantMessages.InvalidFlagWarning, MessageBoxType.Information, "");
                return -1;
            }

            foreach (var fav in favList)
            {
                // Rejects a coupon whose number is already on this bill.
                if (SalePaywaylist.Any(o => o.vipFavourableDto != null && !string.IsNullOrWhiteSpace(o.vipFavourableDto.fno) && o.vipFavourableDto.fno.Equals(fav.fno)))
                {
                    CMessageBox.Show($"优惠券签码{fno}已经使用,请勿重复使用", MessageBoxType.Information, "");
                    return -1;
                }

                // Counts uses of the same coupon kind and validity window on this bill. For
                // example, with billcount 2 and two already used, 2 + 1 > 2 rejects a third. A
                // billcount of 0 means no limit.
                var payCount = SalePaywaylist.Where(o => o.vipFavourableDto != null && o.vipFavourableDto.fid == fav.fid && o.vipFavourableDto.validstart == fav.validstart && o.vipFavourableDto.validend == fav.validend).Sum(o => o.vipFavourableDto.qty);
                if (fav.billcount > 0 && payCount + 1 > fav.billcount)
                {
                    CMessageBox.Show(string.Format("优惠券{0}已经使用了{1}张，无法继续使用", fav.name, fav.billcount), MessageBoxType.Information, "");
                    return -1;
                }

                // Each redeemed coupon counts as quantity 1. For favtype 2 the coupon must also
                // have items on the bill to deduct from.
                fav.qty = 1;//每张优惠券只能使用一次
                if (fav.favtype == 2 && DravaTro.ViewModelHelper.PayManageHelper.GetFavPayAmtByItems(fav, DetailList.DeepClone()) <= 0)
                {
                    CMessageBox.Show("该优惠券没有可以抵扣的商品", MessageBoxType.Information, "");
                    return -1;
                }
            }
            return 1;
        }

        /// <summary>
        /// 应用选择的优惠券
        /// </summary>
        private void ApplyToSeletedFav(t_bi_paywayDto paywayDto, List<VipFavourableDto> favList)
        {
            // Records one payment per coupon until nothing is due. Each AddPayInfo lowers
            // Dueinamt, so the cap applies to the remaining amount. For example, a 50 face-value
            // coupon against 30 due records 30.00. favtype 2 takes its amount from the matching
            // items, and other types use faceamt times qty. Coupons worth 0 are skipped.
            foreach (var fav in favList)
            {//添加支付方式
                if (Master.Dueinamt == 0)
                {
                    break;
                }

                var payment = paywayDto.DeepClone();

                decimal payAmt = 0;//每张优惠券自身可用的金额
                if (fav.favtype == 2)
                {
                    payAmt = DravaTro.ViewModelHelper.PayManageHelper.GetFavPayAmtByItems(fav, DetailList);
                }
                else
                {
                    payAmt = fav.faceamt * fav.qty;
                }
                if (payAmt == 0)//没有可用的金额
                {
                    continue;
                }
                decimal qtyAmt = Master.Dueinamt > payAmt ? payAmt : Master.Dueinamt;

                payment.faceamt = fav.faceamt;
                payment.voucher = fav.fno;
                payment.vipid = Member?.vipid;
                payment.vipFavourableDto = fav;

                PayAmtText = qtyAmt.ToString("0.00");
                AddPayInfo(payment);
            }
        }
        #endregion
    }
}
