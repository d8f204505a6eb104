/*
 * Drives the member top-up dialog: the cashier picks a preset amount or types one, and typing an
 * amount either selects the preset with that exact amount or starts a background lookup of the
 * bonus for it. InputAmtText's setter is the hub: it runs the preset matching first, then
 * recomputes PayAmt. DefaultMoneySelect writes the text fields with IsSelect raised so that its
 * own writes do not start the matching again. Payment methods are split into a main list of at
 * most seven and an overflow list chosen through a popup. OkCommand works out the bonus, checks
 * the limits, takes payment, credits the card through the member API, then opens the drawer and
 * can print in the background.
 */
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.PrintModels;
using Models.ClientModels;
using DravaTro.View.PayManage;
using DravaTro.ViewModel.PayManage;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;

namespace DravaTro.ViewModel.MemberManage
{
    /// <summary>
    /// Each instance serves one member and fetches its bill number once in the constructor, so
    /// every top-up uses a new instance.
    /// </summary>
    public class MemberAddMoneyViewModel : BaseViewModel
    {
        IPayBusiness PayBusiness = new PayBusiness();
        IApiMemberBusiness ApiMemberBusiness = new ApiMemberBusiness();
        IUserBusiness UserBusiness = new UserBusiness();
        IMemberBusinss MemberBusiness = new MemberBusinss();
        IPrnModelBusiness PrnModelBusiness = new PrnModelBusiness();
        ICashBoxBusiness CashBoxBus = new CashBoxBusiness();
        /// <summary>
        /// Static, so bonus lookups from every instance of this dialog queue on the same lock; it
        /// is taken and released inside the same background task.
        /// </summary>
        private static readonly Mutex mutex = new Mutex();
        /// <summary>
        /// The last bonus-lookup task started; the next lookup waits on it, so lookups never
        /// overlap.
        /// </summary>
        private Task allTask = null;
        /// <summary>
        /// The amount of the most recently requested bonus lookup; older lookups do not write
        /// their results.
        /// </summary>
        private decimal latestGiveMoneyAmt;

        private t_vip_infoDto _Member;
        private string _InputAmtText;
        private string _InputGiveAmtText;
        private string _InputGivePointText;
        /// <summary>
        /// Raised while DefaultMoneySelect writes the amount text, so ComputingHightEnginePayAmt
        /// ignores those writes.
        /// </summary>
        private bool IsSelect;
        /// <summary>
        /// The full payway list; its instances are the ones marked IsSelected and assigned to
        /// SelectPayway.
        /// </summary>
        private List<t_bi_paywayDto> PaywayList;
        private t_bi_paywayDto _SelectPayway;
        private Visibility _OtherPaywayVisibility;
        private VipDefaultAddMoneySetDto _SelectVipDefaultAddMoneySet;
        private Boolean _PrintFlag;
        private ObservableCollection<sys_user> _SaleUserList;
        /// <summary>
        /// Starts empty, matching the blank sale-user entry added in the constructor.
        /// </summary>
        private string _SelectSaleUserID = "";
        private string _winTitle = "会员充值";
        private decimal _PayAmt;
        private Boolean _GiveMoneyEnabled = true;
        private string _GiveFavInfo;
        private Boolean _InputAddMoneyEnabled = true;
        /// <summary>
        /// Fetched once in the constructor and sent with both the credit call and the receipt.
        /// </summary>
        private string BillNo = "";
        /// <summary>
        /// The ruleid of the synthetic arrears entry; it is compared against ruleid to tell that
        /// entry from real presets.
        /// </summary>
        private string ArrearsRuleId = BIZCONSTANTCODE.NOTIFY;
        /// <summary>
        /// The prompt text held under key in the application's resources, as the screens beside this one
        /// read theirs; the key itself where no resource holds it.
        /// </summary>
        private static string Lan(string key)
        {
            return Application.Current?.TryFindResource(key) as string ?? key;
        }

        /// <summary>
        /// InitPayway runs before Member is set. LoadDefaultAddMoneySet must run after Member is
        /// set, because it sends Member to the API and reads its balance.
        /// </summary>
        public MemberAddMoneyViewModel(t_vip_infoDto member)
        {
            InitPayway();
            Member = member;
            List<sys_user> saleUsers = UserBusiness.QuerySaleUserList();
            SaleUserList = saleUsers == null ? null : BaseHelper.ToObservableCollection(saleUsers);
            if (SaleUserList == null)
            {
                SaleUserList = new ObservableCollection<sys_user>();
            }
            // The blank entry lets the cashier choose no salesperson; its empty userid matches the
            // default SelectSaleUserID.
            SaleUserList.Add(new sys_user() { userid = "", name = "" });
            BillNo = MemberBusiness.GetMemberBillNo();
            LoadDefaultAddMoneySet();
            if (ParameterManager.GetMachAddmoneyFlag() != "1")
            {
                InputAddMoneyEnabled = false;
                GiveMoneyEnabled = false;
            }
        }

        public t_vip_infoDto Member
        {
            get { return _Member; }
            set  { _Member = value;
            RaisePropertyChanged(() => Member); }
        }

        /// <summary>
        /// Order matters: matching runs first because it may change SelectVipDefaultAddMoneySet,
        /// which ComputingPayAmt then reads. When matching calls DefaultMoneySelect, the nested
        /// sets overwrite _InputAmtText, so the final ComputingPayAmt here sees the preset's
        /// formatted amount rather than the raw typed text.
        /// </summary>
        public string InputAmtText
        {
            get { return _InputAmtText; }
            set
            {
                _InputAmtText = value;
                ComputingHightEnginePayAmt();
                ComputingPayAmt();
                RaisePropertyChanged(() => InputAmtText);
            }
        }

        public string InputGiveAmtText
        {
            get { return _InputGiveAmtText; }
            set
            {
                _InputGiveAmtText = value;
                RaisePropertyChanged(() => InputGiveAmtText);
            }
        }

        public string InputGivePointText
        {
            get { return _InputGivePointText; }
            set
            {
                _InputGivePointText = value;
                RaisePropertyChanged(() => InputGivePointText);
            }
        }

        public ObservableCollection<t_bi_paywayDto> BindPaywayList
        {
            get { return _BindPaywayList; }
            set { _BindPaywayList = value; RaisePropertyChanged(() => BindPaywayList); }
        }
        private ObservableCollection<t_bi_paywayDto> _BindPaywayList = new ObservableCollection<t_bi_paywayDto>();

        public ObservableCollection<t_bi_paywayDto> BindOtherPaywayList
        {
            get { return _BindOtherPaywayList; }
            set { _BindOtherPaywayList = value; RaisePropertyChanged(() => BindOtherPaywayList); }
        }
        private ObservableCollection<t_bi_paywayDto> _BindOtherPaywayList = new ObservableCollection<t_bi_paywayDto>();

        public t_bi_paywayDto SelectPayway
        {
            get { return _SelectPayway; }
            set
            {
                _SelectPayway = value;
                SetWindowTitle();
                RaisePropertyChanged(() => SelectPayway);
            }
        }

        /// <summary>
        /// Also refreshes the title, although the title depends only on SelectPayway.
        /// </summary>
        public Visibility OtherPaywayVisibility
        {
            get { return _OtherPaywayVisibility; }
            set
            {
                _OtherPaywayVisibility = value;
                SetWindowTitle();
                RaisePropertyChanged(() => OtherPaywayVisibility);
            }
        }

        public ObservableCollection<VipDefaultAddMoneySetDto> VipDefaultAddMoneySetList
        {
            get { return _VipDefaultAddMoneySetList; }
            set { _VipDefaultAddMoneySetList = value; RaisePropertyChanged(() => VipDefaultAddMoneySetList); }
        }
        private ObservableCollection<VipDefaultAddMoneySetDto> _VipDefaultAddMoneySetList = new ObservableCollection<VipDefaultAddMoneySetDto>();

        public VipDefaultAddMoneySetDto SelectVipDefaultAddMoneySet
        {
            get { return _SelectVipDefaultAddMoneySet; }
            set
            {
                _SelectVipDefaultAddMoneySet = value;
                RaisePropertyChanged(() => SelectVipDefaultAddMoneySet);
            }
        }

        public Boolean PrintFlag
        {
            get { return _PrintFlag; }
            set { _PrintFlag = value; RaisePropertyChanged(() => PrintFlag); }
        }

        public ObservableCollection<sys_user> SaleUserList
        {
            get { return _SaleUserList; }
            set { _SaleUserList = value; RaisePropertyChanged(() => SaleUserList); }
        }

        public string SelectSaleUserID
        {
            get { return _SelectSaleUserID; }
            set { _SelectSaleUserID = value; RaisePropertyChanged(() => SelectSaleUserID); }
        }

        public string winTitle
        {
            get { return _winTitle; }
            set
            {
                _winTitle = value;
                RaisePropertyChanged(() => winTitle);
            }
        }
        public decimal PayAmt
        {
            get { return _PayAmt; }
            set
            {
                _PayAmt = value;
                RaisePropertyChanged(() => PayAmt);
            }
        }

        public Boolean GiveMoneyEnabled
        {
            get { return _GiveMoneyEnabled; }
            set { _GiveMoneyEnabled = value; RaisePropertyChanged(() => GiveMoneyEnabled); }
        }
        public string GiveFavInfo
        {
            get { return _GiveFavInfo; }
            set
            {
                _GiveFavInfo = value;
                RaisePropertyChanged(() => GiveFavInfo);
            }
        }

        public Boolean InputAddMoneyEnabled
        {
            get { return _InputAddMoneyEnabled; }
            set { _InputAddMoneyEnabled = value; RaisePropertyChanged(() => InputAddMoneyEnabled); }
        }

        /// <summary>
        /// Gives the base title followed by " - " and the payway name, or just the base title when
        /// no payway is selected.
        /// </summary>
        private void SetWindowTitle()
        {
            winTitle = "会员充值";
            if (SelectPayway != null)
            {
                winTitle = winTitle + " - " + SelectPayway.name;
            }
        }

        /// <summary>
        /// On API failure the message is shown and the list stays empty, so neither presets nor the
        /// arrears entry appear. The first returned preset is selected and applied at once, which
        /// fills the amount and bonus fields.
        /// </summary>
        private void LoadDefaultAddMoneySet()
        {
            BusinessResult result = ApiMemberBusiness.GetDefaultAddMoneySet(Member);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, CMessageBoxIcon.Prompt, "");
                return;
            }
            if (result.Data == null)
            {
                return;
            }
            // Data is cast straight to the collection type that the bindings use.
            VipDefaultAddMoneySetList = (ObservableCollection<VipDefaultAddMoneySetDto>)result.Data;
            if (VipDefaultAddMoneySetList != null && VipDefaultAddMoneySetList.Count > 0)
            {
                SelectVipDefaultAddMoneySet = VipDefaultAddMoneySetList[0];
                DefaultMoneySelect();
            }
            // The arrears entry is appended after the auto-select, so it is never the default
            // while real presets exist. It appears only when overflag is 1, the balance is
            // negative and the store's arrearsflag is 1, and it carries only ruleid.
            if (Member.overflag == 1 && Member.nowmoney < 0 && CommBusiness.systemParam.StoreInfo.arrearsflag == 1)
            {
                VipDefaultAddMoneySetList.Add(new VipDefaultAddMoneySetDto() { ruleid = ArrearsRuleId });
            }
        }

        /// <summary>
        /// The first payway is selected before the split. Items fill BindPaywayList up to seven and
        /// the rest go to BindOtherPaywayList; for example, nine payways give seven buttons and two
        /// overflow entries, which makes the other-payway button visible.
        /// </summary>
        private void InitPayway()
        {
            PaywayList = PayBusiness.QueryMemberAddMoneyPaywayList() ?? new List<t_bi_paywayDto>();
            if (PaywayList != null && PaywayList.Count > 0)
            {
                SelectPaywayCmdHandle(PaywayList[0]);
            }
            for (int i = 0; i < PaywayList.Count; i++)
            {
                if (BindPaywayList.Count >= 7)
                {
                    BindOtherPaywayList.Add(PaywayList[i]);
                }
                else
                {
                    BindPaywayList.Add(PaywayList[i]);
                }
            }
            if (BindOtherPaywayList != null && BindOtherPaywayList.Count() > 0)
            {
                OtherPaywayVisibility = Visibility.Visible;
                return;
            }
            OtherPaywayVisibility = Visibility.Collapsed;
        }

        public ICommand CancelCommand
        {
            get
            {
                // Closes without taking payment or crediting the card.
                return new RelayCommand(() =>
                {
                    BaseClose();
                });
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    if (SelectPayway == null)
                    {

                        CMessageBox.Show(Lan("InputPayway"), CMessageBoxIcon.Prompt, "");
                        return;
                    }
                    // The bonus comes from the selected preset, or from the typed fields when no
                    // preset is selected or the arrears entry is. TryParse leaves 0 for empty or
                    // unparsable text.
                    decimal giveAmt = 0, givepoint = 0;

                    if (SelectVipDefaultAddMoneySet != null && !SelectVipDefaultAddMoneySet.ruleid.Equals(ArrearsRuleId))
                    {
                        giveAmt = SelectVipDefaultAddMoneySet.givemoney;
                        givepoint = SelectVipDefaultAddMoneySet.givepoint;
                    }
                    else
                    {
                        decimal.TryParse(InputGiveAmtText, out giveAmt);
                        decimal.TryParse(InputGivePointText, out givepoint);
                    }


                    // A positive lowaddmoney is a per-top-up minimum. It is checked before the
                    // negative-amount branch, so a negative PayAmt is rejected here whenever the
                    // type has a minimum; for example, a minimum of 100 rejects a PayAmt of -50.
                    t_vip_typeDto vip_TypeDto = MemberBusiness.QueryVipType(Member.typeid);
                    if (vip_TypeDto != null && vip_TypeDto.lowaddmoney > 0 && PayAmt < vip_TypeDto.lowaddmoney)
                    {
                        CMessageBox.Show(String.Format("{0}每次充值金额必须≥{1}", vip_TypeDto.name, vip_TypeDto.lowaddmoney), CMessageBoxIcon.Prompt, "");
                        return;
                    }


                    // Negative amounts reach this point only for types without a minimum. WeChat,
                    // Alipay and UnionPay payways are refused, and any other payway needs
                    // confirmation.
                    if (PayAmt < 0)
                    {

                        if (SelectPayway.payid == Constants.PAY_WECHAT || SelectPayway.payid == Constants.PAY_ALIPAY || SelectPayway.payid == Constants.PAY_UNIONPAY)
                        {
                            CMessageBox.Show("不支持" + SelectPayway.name, CMessageBoxIcon.Prompt, "");
                            return;
                        }

                        if (CMessageBox.Show(Lan("AddMoneyWarn3"), CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                        {
                            return;
                        }
                    }

                    // A bonus with zero payment needs confirmation, and the message is formatted
                    // with the pay and bonus amounts.
                    if (PayAmt == 0 && giveAmt != decimal.Zero)
                    {
                        if (CMessageBox.Show(string.Format(Lan("MemberGiveMachninMsg"), PayAmt, giveAmt), CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                        {
                            return;
                        }
                    }



                    // Both upper limits are checked after the confirmations, so a confirmed top-up
                    // can still be stopped here.
                    if (PayAmt > Constants.MaxNumber)
                    {
                        CMessageBox.Show(Lan("PayAmtCannotOver"), CMessageBoxIcon.Prompt, "");
                        return;
                    }
                    if (giveAmt > Constants.MaxNumber)
                    {
                        CMessageBox.Show(Lan("GiveAmtCannotOver"), CMessageBoxIcon.Prompt, "");
                        return;
                    }

                    // The payment step, the credit call and the receipt all get this DeepClone
                    // result instead of the list entry.
                    t_bi_paywayDto buildPayway = SelectPayway.DeepClone<t_bi_paywayDto>();

                    // A zero amount skips the payment step. A negative return from Pay stops
                    // before the card is credited.
                    if (PayAmt != 0)
                    {
                        Log4NetService.NotesToFile(String.Format("充值付款{0}", PayAmt));
                        if (PayManageHelper.Pay(buildPayway, PayAmt, OwnerWindow) < 0)
                        {
                            return;
                        }
                    }

                    // With the default empty id this finds the blank entry added in the
                    // constructor.
                    sys_user selSaleUser = SaleUserList.FirstOrDefault(c => c.userid.Equals(SelectSaleUserID));

                    // Crediting runs after payment. If it fails, the message is shown, the payment
                    // taken is returned to where it came from and the dialog stays open.
                    BusinessResult businessResult = ApiMemberBusiness.MemberAddMoney(Member, buildPayway, selSaleUser, BillNo, PayAmt, giveAmt, givepoint);
                    if (!businessResult.Success)
                    {
                        CMessageBox.Show(businessResult.Message, CMessageBoxIcon.Prompt, "");
                        if (PayAmt != 0)
                        {
                            object[] back = new ApiReturnBusiness().ReturnMoney(new List<t_sale_paywayDto> { new t_sale_paywayDto { payid = buildPayway.payid, payname = buildPayway.name, payamt = PayAmt, rate = buildPayway.rate, rramt = PayAmt * buildPayway.rate, vipid = buildPayway.vipid, vipno = buildPayway.vipno, wxclientid = buildPayway.wxclientid, wxtrade = buildPayway.wxtrade } }, BillNo);
                            if (!(bool)back[0]) CMessageBox.Show(back[1].ToString(), CMessageBoxIcon.Prompt, "");
                        }
                        return;
                    }
                    // The drawer opens only for payways with opencashflag 1, and only after a
                    // successful credit.
                    if (buildPayway != null && buildPayway.opencashflag == 1)
                    {
                        //推钱柜打开消息
                        CashBoxBus.PushCashBoxHandle();
                    }

                    // Printing runs in the background with the top-up values in a fixed order.
                    // Failures only go to the log, and the dialog closes without waiting for the
                    // print.
                    if (PrintFlag)
                    {
                        Task.Run(() =>
                        {
                            var ticketDataContexts = new object[] { Member, buildPayway, selSaleUser, BillNo, PayAmt, giveAmt, givepoint };
                            BusinessResult printResult = PrnModelBusiness.PrintAllTicketInfo(null, 9, null, null, ticketDataContexts);
                            if (!printResult.Success)
                            {
                                Log4NetService.NotesToFile("充值打印出错：" + printResult.Message);
                            }
                        });
                    }

                    CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", CMessageBoxIcon.Check);
                    BaseOKClose();

                });
            }
        }

        #region 切换支付方式
        /// <summary>
        /// Shows the overflow payways in a popup; cancelling keeps the current payway. The payway
        /// chosen in the popup is mapped back through SelectPaywayCmdHandle.
        /// </summary>
        public ICommand ShowOtherPaywayCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    if (BindOtherPaywayList == null || BindOtherPaywayList.Count <= 0)
                    {
                        return;
                    }
                    PaySelectPaywayView paySelectPaywayView = new PaySelectPaywayView(BindOtherPaywayList);
                    if (paySelectPaywayView.ShowDialog(OwnerWindow) == false)
                    {
                        return;
                    }
                    PaySelectPaywayViewModel paySelectPaywayViewModel = (PaySelectPaywayViewModel)paySelectPaywayView.DataContext;
                    SelectPaywayCmdHandle(paySelectPaywayViewModel.SelectPayway);
                });
            }
        }

        public ICommand PayCommand
        {
            get
            {
                // Receives the clicked payway as the command parameter.
                return new RelayCommand<Object>((a) =>
                {
                    t_bi_paywayDto payDto = (t_bi_paywayDto)a;
                    SelectPaywayCmdHandle(payDto);
                });
            }
        }

        /// <summary>
        /// Clears IsSelected on every payway, then selects the PaywayList item whose payid equals
        /// the argument's. This replaces a payway coming from a button or the popup with the list's
        /// own instance.
        /// </summary>
        private void SelectPaywayCmdHandle(t_bi_paywayDto paywayDto)
        {
            Log4NetService.NotesToFile("切换支付方式：" + paywayDto.name + "开始");
            PaywayList.ForEach(c => c.IsSelected = false);
            SelectPayway = PaywayList.FirstOrDefault(c => c.payid == paywayDto.payid);
            SelectPayway.IsSelected = true;
        }
        #endregion
        /// <summary>
        /// txt变化重新计算支付金额
        /// </summary>
        private void ComputingPayAmt()
        {
            // PayAmt starts at zero, takes the selected preset's amt, and is overridden by any
            // nonzero typed amount. With a preset of 100, empty text gives 100, "250" gives 250,
            // and "0" stays 100.
            PayAmt = 0;
            if (SelectVipDefaultAddMoneySet != null && !SelectVipDefaultAddMoneySet.Equals(ArrearsRuleId))
            {
                PayAmt = SelectVipDefaultAddMoneySet.amt;
            }
            decimal payamt;
            payamt = 0;
            decimal.TryParse(_InputAmtText, out payamt);
            if (payamt != 0.0M)
            {
                PayAmt = payamt;
            }
        }

        private void ComputingHightEnginePayAmt()
        {
            // Does nothing while DefaultMoneySelect is writing the text. Non-empty text that does
            // not parse changes nothing except the log.
            if (IsSelect)
            {
                return;
            }
            if (!String.IsNullOrWhiteSpace(InputAmtText))
            {
                decimal inputAmt;
                if (decimal.TryParse(InputAmtText, out inputAmt))
                {
                    // An exact amount match selects that preset and applies its bonus; for
                    // example, typing 200 picks an existing 200 preset. Otherwise the selection is
                    // cleared and the bonus for that amount is fetched from the server.
                    VipDefaultAddMoneySetDto matchedSet = VipDefaultAddMoneySetList == null ? null : VipDefaultAddMoneySetList.FirstOrDefault(c => c.amt == inputAmt);
                    if (matchedSet != null)
                    {
                        SelectVipDefaultAddMoneySet = matchedSet;
                        DefaultMoneySelect();
                    }
                    else
                    {
                        SelectVipDefaultAddMoneySet = null;
                        decimal amt = 0;
                        decimal.TryParse(InputAmtText, out amt);
                        QueryGiveMoney(amt);
                    }
                }
            }
            else
            {
                // Empty text clears the bonus and the selection and reopens bonus entry.
                InputGiveAmtText = "";
                InputGivePointText = "";
                GiveMoneyEnabled = true;
                SelectVipDefaultAddMoneySet = null;
            }
            Log4NetService.NotesToFile("输入充值金额：" + InputAmtText);
        }

        private void QueryGiveMoney(decimal amt)
        {
            // Runs in the background. Under the static mutex it waits for the previous lookup to
            // finish before starting the next, so lookups run one at a time. Errors while waiting
            // or starting are only logged.
            latestGiveMoneyAmt = amt;
            Task.Run(() =>
            {
                mutex.WaitOne();
                try
                {
                    try { allTask?.Wait(); }
                    catch (AggregateException ex) { Log4NetService.NotesToFile("获取赠送金额出错：" + ex.Message); }
                    allTask = GetGiveMoneyTask(amt);
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("获取赠送金额出错：" + ex.Message);
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            });
        }

        private Task GetGiveMoneyTask(decimal amt)
        {
            // A failed call or null Data leaves an empty DTO, which counts as no bonus. A positive
            // money-plus-points total fills both fields and locks bonus entry; for example,
            // givemoney 20 and givepoint 0 show "20" and "0". Otherwise both fields are cleared
            // and unlocked for a manual bonus.
            return Task.Run(() =>
            {
                VipDefaultAddMoneySetDto giveSet = new VipDefaultAddMoneySetDto();
                BusinessResult result = ApiMemberBusiness.GetGiveMoney(Member, amt);
                if (amt != latestGiveMoneyAmt)
                {
                    return;
                }
                if (result.Success && result.Data != null)
                {
                    giveSet = (VipDefaultAddMoneySetDto)result.Data;
                }
                if (giveSet.givemoney + giveSet.givepoint > 0)
                {
                    GiveMoneyEnabled = false;
                    InputGiveAmtText = giveSet.givemoney.ToString();
                    InputGivePointText = giveSet.givepoint.ToString();
                }
                else
                {
                    GiveMoneyEnabled = true;
                    InputGiveAmtText = "";
                    InputGivePointText = "";
                }
                // GiveFavInfo takes favstr when it has text and is null otherwise.
                GiveFavInfo = null;
                if (!String.IsNullOrWhiteSpace(giveSet.favstr))
                {
                    GiveFavInfo = giveSet.favstr;
                }
            });
        }

        #region 默认金额 MVVM
        public ICommand DefaultMoneySelectCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    DefaultMoneySelect();
                });
            }
        }

        /// <summary>
        /// IsSelect stays raised while the text fields are rewritten, so InputAmtText's matching
        /// skips them, but PayAmt is still recomputed on each write. The fields are cleared first
        /// so an earlier preset's bonus does not carry over.
        /// </summary>
        private void DefaultMoneySelect()
        {
            IsSelect = true;
            try
            {
                if (SelectVipDefaultAddMoneySet != null)
                {
                    InputAmtText = "";
                    InputGiveAmtText = "";
                    InputGivePointText = "";
                    GiveFavInfo = null;
                    if (SelectVipDefaultAddMoneySet.ruleid.Equals(ArrearsRuleId))
                    {
                        #region 对账逻辑
                        // For the arrears entry the amount is the balance's absolute value; for
                        // example, nowmoney -35.5 gives "35.5". No bonus is filled, and
                        // GiveMoneyEnabled keeps its previous value.
                        InputAmtText = Math.Abs(Member.nowmoney).ToString();
                        #endregion
                    }
                    else
                    {
                        #region 普通充值逻辑
                        InputAmtText = SelectVipDefaultAddMoneySet.amt.ToString();
                        // Zero bonus values show as empty text. Bonus entry is locked only when
                        // the preset has some bonus; otherwise GiveMoneyEnabled keeps its previous
                        // value.
                        if (SelectVipDefaultAddMoneySet.givemoney > 0 || SelectVipDefaultAddMoneySet.givepoint > 0)
                        {
                            InputGiveAmtText = SelectVipDefaultAddMoneySet.givemoney > 0 ? SelectVipDefaultAddMoneySet.givemoney.ToString() : "";
                            InputGivePointText = SelectVipDefaultAddMoneySet.givepoint > 0 ? SelectVipDefaultAddMoneySet.givepoint.ToString() : "";
                            GiveMoneyEnabled = false;
                        }
                        if (!String.IsNullOrWhiteSpace(SelectVipDefaultAddMoneySet.favstr))
                        {
                            GiveFavInfo = SelectVipDefaultAddMoneySet.favstr;
                        }
                        #endregion
                    }
                }
            }
            catch
            {

            }
            // Reached even after an exception, because the catch above swallows it, so IsSelect is
            // always cleared.
            IsSelect = false;
        }
        #endregion
    }
}
