/*
 * Runs a member top-up dialog. The constructor loads payment methods, sales staff, a bill number
 * and preset top-up tiers, in that order. PayAmt is recalculated whenever the typed amount or the
 * chosen tier changes. When the typed amount changes, the tier is cleared and a background lookup
 * starts; it fills in the gift money and points, and locks them if the server returns a gift. On
 * confirm, Ok validates the amounts, takes payment through PayManageHelper, records the top-up
 * through the web API under BillNo, and may print a receipt. If recording fails after payment, it
 * requests a refund under the same bill number.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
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

namespace DravaTro.ViewModel.MemberManage
{
    /// <summary>
    /// 会员充值
    /// </summary>
    public class MemberAddMoneyViewModel : BaseViewModel
    {
        /// <summary>
        /// 会员
        /// </summary>
        public t_vip_infoDto Member
        {
            get { return member; }
            set
            {
                member = value;
                this.RaisePropertyChanged(() => Member);
            }
        }

        /// <summary>
        /// 充值金额
        /// </summary>
        public string InputAmtText
        {
            get { return inputAmtText; }
            set
            {
                inputAmtText = value;
                // PayAmt is recalculated before the change is announced, so anything bound to
                // PayAmt is already current when InputAmtText's notification fires.
                CaculatePayAmt();
                this.RaisePropertyChanged(() => InputAmtText);
            }
        }

        /// <summary>
        /// 充值赠送钱包
        /// </summary>
        public string InputGiveAmtText
        {
            get { return inputGiveAmtText; }
            set
            {
                inputGiveAmtText = value;
                this.RaisePropertyChanged(() => InputGiveAmtText);
            }
        }

        /// <summary>
        /// 充值赠送积分
        /// </summary>
        public string InputGivePointText
        {
            get { return inputGivePointText; }
            set
            {
                inputGivePointText = value;
                this.RaisePropertyChanged(() => InputGivePointText);
            }
        }

        /// <summary>
        /// 绑定付款方式列表
        /// </summary>
        public ObservableCollection<t_bi_paywayDto> BindPaywayList
        {
            get { return bindPaywayList; }
            set
            {
                bindPaywayList = value;
                this.RaisePropertyChanged(() => BindPaywayList);
            }
        }

        /// <summary>
        /// 绑定最多支持6个付款方式，其余放此处
        /// </summary>
        public ObservableCollection<t_bi_paywayDto> BindOtherPaywayList
        {
            get { return bindOtherPaywayList; }
            set
            {
                bindOtherPaywayList = value;
                this.RaisePropertyChanged(() => BindOtherPaywayList);
            }
        }


        /// <summary>
        /// 当前选择的付款方式
        /// </summary>
        public t_bi_paywayDto SelectPayway
        {
            get { return selectPayway; }
            set
            {
                selectPayway = value;
                // The title is rebuilt from the new method's name, so the dialog caption always
                // names the current payment method.
                SetWinTitle();
                this.RaisePropertyChanged(() => SelectPayway);
            }
        }

        /// <summary>
        /// 其它付款方式按钮可视性
        /// </summary>
        public Visibility OtherPaywayVisibility
        {
            get { return otherPaywayVisibility; }
            set
            {
                otherPaywayVisibility = value;
                // This also rewrites the title from SelectPayway. When InitPayway sets the
                // visibility, a method has usually been chosen already, so the title comes out the
                // same.
                SetWinTitle();
                this.RaisePropertyChanged(() => OtherPaywayVisibility);
            }
        }

        /// <summary>
        /// 默认充值送积分 列表
        /// </summary>
        public ObservableCollection<VipDefaultAddMoneySetDto> VipDefaultAddMoneySetList
        {
            get { return vipDefaultAddMoneySetList; }
            set
            {
                vipDefaultAddMoneySetList = value;
                this.RaisePropertyChanged(() => VipDefaultAddMoneySetList);
            }
        }

        /// <summary>
        /// 默认充值送积分 当前选定项
        /// </summary>
        public VipDefaultAddMoneySetDto SelectVipDefaultAddMoneySet
        {
            get { return selectVipDefaultAddMoneySet; }
            set
            {
                selectVipDefaultAddMoneySet = value;
                // Choosing or clearing a tier recalculates PayAmt. Setting this to null leaves
                // only the typed amount in effect.
                CaculatePayAmt();
                this.RaisePropertyChanged(() => SelectVipDefaultAddMoneySet);
            }
        }

        /// <summary>
        /// 是否打印标识
        /// </summary>
        public bool PrintFlag
        {
            get { return printFlag; }
            set
            {
                printFlag = value;
                this.RaisePropertyChanged(() => PrintFlag);
            }
        }

        /// <summary>
        /// 销售员
        /// </summary>
        public ObservableCollection<sys_user> SaleUserList
        {
            get { return saleUserList; }
            set
            {
                saleUserList = value;
                this.RaisePropertyChanged(() => SaleUserList);
            }
        }

        /// <summary>
        /// Starts as an empty string, which matches the blank entry the constructor appends to
        /// SaleUserList. Ok therefore finds that blank user when no salesperson was picked.
        /// </summary>
        public string SelectSaleUserID
        {
            get { return selectSaleUserID; }
            set
            {
                selectSaleUserID = value;
                this.RaisePropertyChanged(() => SelectSaleUserID);
            }
        }

        /// <summary>
        /// 窗口标题
        /// </summary>
        public string winTitle
        {
            get { return this.winTitleHelp; }
            set
            {
                this.winTitleHelp = value;
                this.RaisePropertyChanged(() => this.winTitle);
            }
        }

        public decimal PayAmt
        {
            get { return payAmt; }
            set
            {
                payAmt = value;
                this.RaisePropertyChanged(() => PayAmt);
            }
        }

        public bool GiveMoneyEnabled
        {
            get { return giveMoneyEnabled; }
            set
            {
                giveMoneyEnabled = value;
                this.RaisePropertyChanged(() => GiveMoneyEnabled);
            }
        }

        /// <summary>
        /// 取消事件
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand. No command state is kept
                // between reads.
                return new GalaSoft.MvvmLight.Command.RelayCommand(() => Cancel());
            }
        }

        /// <summary>
        /// 确定事件
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() => Ok());
            }
        }

        /// <summary>
        /// 显示更多付款方式事件
        /// </summary>
        public ICommand ShowOtherPaywayCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() => ShowOtherPayway());
            }
        }

        /// <summary>
        /// 选择付款方式事件
        /// </summary>
        public ICommand PayCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand<object>(d => Pay(d));
            }
        }

        /// <summary>
        /// TextBox值改变事件
        /// </summary>
        public ICommand TextChangedCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() => TextChanged());
            }
        }

        /// <summary>
        /// 默认充值送积分选择
        /// </summary>
        public ICommand DefaultMoneySelectCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() => DefaultMoneySelect());
            }
        }

        /// <summary>
        /// Business-layer services are created directly, once per view-model instance.
        /// </summary>
        IPayBusiness payBusiness = new ComBusinessLayer.BaseBusiness.PayBusiness();
        IApiMemberBusiness apiMemberBusiness = new ComBusinessLayer.WebApiBusiness.ApiMemberBusiness();
        IUserBusiness userBusiness = new ComBusinessLayer.BaseBusiness.UserBusiness();
        IMemberBusinss memberBusiness = new ComBusinessLayer.BaseBusiness.MemberBusinss();
        IPrnModelBusiness printBusiness = new ComBusinessLayer.BaseBusiness.PrnModelBusiness();

        t_vip_infoDto member;
        string inputAmtText;
        string inputGiveAmtText;
        string inputGivePointText;
        /// <summary>
        /// Holds every payment method loaded from payBusiness. The two bound lists only hold
        /// references into it, split at six.
        /// </summary>
        List<t_bi_paywayDto> PaywayList;
        t_bi_paywayDto selectPayway;
        Visibility otherPaywayVisibility;
        VipDefaultAddMoneySetDto selectVipDefaultAddMoneySet;
        bool printFlag;
        ObservableCollection<sys_user> saleUserList;
        decimal payAmt;

        ObservableCollection<t_bi_paywayDto> bindPaywayList = new ObservableCollection<t_bi_paywayDto>();
        ObservableCollection<t_bi_paywayDto> bindOtherPaywayList = new ObservableCollection<t_bi_paywayDto>();

        /// <summary>
        /// 默认送积分列表
        /// </summary>
        ObservableCollection<VipDefaultAddMoneySetDto> vipDefaultAddMoneySetList = new ObservableCollection<VipDefaultAddMoneySetDto>();

        string selectSaleUserID = "";
        string winTitleHelp = "支付方式:现金";
        bool giveMoneyEnabled = true;

        /// <summary>
        /// Set once in the constructor. Both the top-up request and any refund use it, so they
        /// refer to the same bill.
        /// </summary>
        string BillNo = "";

        public MemberAddMoneyViewModel(t_vip_infoDto member)
        {
            // Runs before Member is assigned, because it only needs the payment method list.
            // Selecting the first method here also sets the title.
            InitPayway();
            Member = member;
            // A null result from the query becomes an empty collection, so the Add below always
            // has a list.
            SaleUserList = userBusiness.QuerySaleUserList()?.ToObservableCollection();
            if (SaleUserList == null) SaleUserList = new ObservableCollection<sys_user>();
            // The blank user lets the salesperson field be left empty. Its empty userid matches
            // the initial SelectSaleUserID.
            SaleUserList.Add(new sys_user() { userid = "", name = "" });


            BillNo = memberBusiness.GetMemberBillNo();

            // Must run after Member is set, because the tier request is made for that member.
            InitMemberAddMoneySet();
        }

        private void SetWinTitle()
        {
            // The title is rebuilt from scratch, replacing the initial value in winTitleHelp.
            winTitle = "支付方式";
            if (SelectPayway != null)
            {
                winTitle = winTitle + ":" + SelectPayway.name;
            }
        }

        /// <summary>
        /// 初始化会员充值赠送与充值所输入金额相对应的系数
        /// </summary>
        private void InitMemberAddMoneySet()
        {
            // If the call fails, an error is shown and the tier list stays empty. Top-up can still
            // go ahead with a typed amount.
            var bresult = apiMemberBusiness.GetDefaultAddMoneySet(Member);
            if (!bresult.Success)
            {
                CMessageBox.Show(bresult.Message, CMessageBoxIcon.Error);
                return;
            }

            if (bresult.Data == null) return;

            // The cast assumes the API returns an ObservableCollection of tiers. Any other type
            // would throw here.
            VipDefaultAddMoneySetList = (ObservableCollection<VipDefaultAddMoneySetDto>)bresult.Data;

            if (VipDefaultAddMoneySetList != null && VipDefaultAddMoneySetList.Count > 0)
            {
                // Selecting the first tier sets PayAmt to that tier's amt through the property
                // setter.
                SelectVipDefaultAddMoneySet = VipDefaultAddMoneySetList[0];
            }
        }

        /// <summary>
        /// 初始化付款方式
        /// </summary>
        private void InitPayway()
        {
            // A null result is treated as an empty list. With no methods, nothing is preselected
            // and both bound lists stay empty.
            PaywayList = payBusiness.QueryMemberAddMoneyPaywayList();
            if (PaywayList == null) PaywayList = new List<t_bi_paywayDto>();
            if (PaywayList != null && PaywayList.Count > 0)
                SelectPaywayEvent(PaywayList[0]);
            for (int i = 0; i < PaywayList.Count; i++)
            {
                // The first six methods go to the main buttons and the rest to the overflow list.
                // For example, 8 methods become 6 buttons plus 2 overflow entries, and the
                // overflow button is shown.
                if (BindPaywayList.Count >= 6)
                {
                    BindOtherPaywayList.Add(PaywayList[i]);
                    continue;
                }

                BindPaywayList.Add(PaywayList[i]);
            }
            if (BindOtherPaywayList?.Count() > 0)
            {
                OtherPaywayVisibility = Visibility.Visible;
                return;
            }
            OtherPaywayVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void Cancel()
        {
            this.BaseClose();
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void Ok()
        {
            // Checks run in a fixed order: payment method, minimum amount for the member type, a
            // negative-amount confirmation, a non-positive total, then a zero-payment
            // confirmation.
            if (SelectPayway == null)
            {
                CMessageBox.Show("请选择付款方式", CMessageBoxIcon.Error);
                return;
            }

            decimal giveMoney = 0;
            decimal givePoint = 0;

            // A selected tier's gift values take priority over the text boxes. Text that does not
            // parse gives 0 gift.
            if (SelectVipDefaultAddMoneySet != null)
            {
                giveMoney = SelectVipDefaultAddMoneySet.givemoney;
                givePoint = SelectVipDefaultAddMoneySet.givepoint;
            }
            else
            {
                decimal.TryParse(InputGiveAmtText, out giveMoney);
                decimal.TryParse(InputGivePointText, out givePoint);
            }

            // The minimum only applies when the member type exists and its lowaddmoney is
            // positive. For example, with lowaddmoney 100, a PayAmt of 50 is rejected.
            var vip_type = memberBusiness.QueryVipType(Member.typeid);
            //如果加金额低于此会员类型的单次最低售卡或加值金额，给出提示
            if (vip_type != null && vip_type.lowaddmoney > 0 && PayAmt < vip_type.lowaddmoney)
            {
                CMessageBox.Show(string.Format("此会员类型[{0}]的单次最低售卡或加值金额为[{1}]元，小于该金额无法成功购卡或者充值", vip_type.name, vip_type.lowaddmoney), CMessageBoxIcon.Error);
                return;
            }
            if (PayAmt < 0 && CMessageBox.Show("您正在输入的金额小于0，继续吗？", CMessageBoxButton.YesNo) != CMessageBoxResult.Yes)
            {
                return;
            }
            // The gift counts toward this check. PayAmt 0 with giveMoney 20 passes, but PayAmt -30
            // with giveMoney 20 gives -10 and is rejected.
            if (PayAmt + giveMoney <= 0)
            {
                CMessageBox.Show("输入金额需大于0", CMessageBoxIcon.Error);
                return;
            }
            // This only prompts when nothing is paid but a gift is granted, so the operator
            // confirms a gift-only top-up.
            if (PayAmt == 0 && giveMoney != 0 && CMessageBox.Show("输入金额是" + PayAmt + "，实际获得" + giveMoney + "，确定是这样执行吗？", CMessageBoxButton.YesNo) != CMessageBoxResult.Yes)
            {
                return;
            }

            // The clone, not SelectPayway itself, is handed to payment, recording, refund and
            // printing.
            var _SelectPayway = SelectPayway.DeepClone();
            // No payment step runs for a zero amount. A gift-only top-up goes straight to
            // recording.
            if (PayAmt > 0)
            {
                Log4NetService.NotesToFile($"付款[{PayAmt}]开始");
                // A negative result from the payment helper stops here, before anything is
                // recorded.
                if (PayManageHelper.Pay(_SelectPayway, PayAmt, OwnerWindow) < 0)
                {
                    return;
                }
            }
            // Uses the salesperson whose userid equals SelectSaleUserID. By default that is the
            // blank entry.
            var _saleUser = SaleUserList.FirstOrDefault(a => a.userid.Equals(SelectSaleUserID));
            // Sends the member, payment method, salesperson, bill number, paid amount and gift
            // values as one top-up request.
            var bresult = apiMemberBusiness.MemberAddMoney(Member, _SelectPayway, _saleUser, BillNo, PayAmt, giveMoney, givePoint);
            if (!bresult.Success)
            {
                CMessageBox.Show(bresult.Message, CMessageBoxIcon.Error);
                // A refund is only attempted when money was actually taken, that is, when PayAmt >
                // 0.
                if (PayAmt > 0)
                {
                    // The refund line repeats the clone's payment details. rramt is PayAmt times
                    // the method's rate, so PayAmt 100 at rate 1 gives 100. The refund uses the
                    // same BillNo as the failed top-up.
                    object[] back = new ComBusinessLayer.WebApiBusiness.ApiReturnBusiness().ReturnMoney(new List<t_sale_paywayDto> { new t_sale_paywayDto { payid = _SelectPayway.payid, payname = _SelectPayway.name, payamt = PayAmt, rate = _SelectPayway.rate, rramt = PayAmt * _SelectPayway.rate, vipid = _SelectPayway.vipid, vipno = _SelectPayway.vipno, wxclientid = _SelectPayway.wxclientid, wxtrade = _SelectPayway.wxtrade } }, BillNo);
                    // The result array holds a success flag at index 0 and a message at index 1.
                    // Only a failed refund is reported.
                    if (!(bool)back[0]) CMessageBox.Show(back[1].ToString(), CMessageBoxIcon.Error);
                }
                return;
            }

            // A print failure only shows a warning. The top-up is already recorded, and the dialog
            // still closes as successful.
            if (PrintFlag)
            {
                var printResult = printBusiness.PrintAllTicketInfo(9, null, null, new object[] { Member, _SelectPayway, _saleUser, BillNo, PayAmt, giveMoney, givePoint });
                if (printResult.Success == false)
                {
                    CMessageBox.Show("打印机异常：" + printResult.Message, CMessageBoxIcon.Error);
                }
            }

            CMessageBox.ShowOK(ComBusinessLayer.BaseBusiness.ConstantMessages.OperSuccessfully);
            this.BaseOKClose();

        }

        /// <summary>
        /// 显示更多付款方式
        /// </summary>
        private void ShowOtherPayway()
        {
            // With no overflow methods, the picker is never opened.
            if (BindOtherPaywayList == null) return;
            if (BindOtherPaywayList.Count <= 0) return;
            var pvm = new View.PayManage.PaySelectPaywayView(BindOtherPaywayList);
            if (pvm.ShowDialog(this.OwnerWindow) == false) return;
            // The chosen method is read from the picker's view model, and only after the dialog
            // returns something other than false.
            var pvm_ = (ViewModel.PayManage.PaySelectPaywayViewModel)pvm.DataContext;

            SelectPaywayEvent(pvm_.SelectPayway);
        }

        /// <summary>
        /// 选择付款方式
        /// </summary>
        /// <param name="d"></param>
        private void Pay(object d)
        {
            // The command parameter is cast directly to a payment method.
            var _payWay = (t_bi_paywayDto)d;
            SelectPaywayEvent(_payWay);
        }

        /// <summary>
        /// 选择付款方式对应事件
        /// </summary>
        /// <param name="_payWay"></param>
        private void SelectPaywayEvent(t_bi_paywayDto _payWay)
        {
            Log4NetService.NotesToFile($"选择付款方式:{_payWay.name}");
            // Every method is deselected first, so at most one IsSelected flag stays true.
            PaywayList.ForEach(a =>
            {
                a.IsSelected = false;
            });
            // The selection is resolved by payid within PaywayList. SelectPayway therefore always
            // refers to the list's own instance, not the object passed in.
            SelectPayway = PaywayList.FirstOrDefault(c => c.payid == _payWay.payid);
            SelectPayway.IsSelected = true;
        }

        /// <summary>
        /// 计算付款金额
        /// </summary>
        private void CaculatePayAmt()
        {
            // Starts from 0, takes the tier amount if a tier is selected, then lets a non-zero
            // parsed input replace it. For example, with tier amt 100: input "50" gives 50, while
            // "", "abc" or "0" leave 100.
            PayAmt = 0;
            if (SelectVipDefaultAddMoneySet != null)
            {
                PayAmt = SelectVipDefaultAddMoneySet.amt;
            }
            decimal value = 0;
            decimal.TryParse(inputAmtText, out value);
            if (value != 0)
            {
                PayAmt = value;
            }
        }

        /// <summary>
        /// 充值金额 值改变
        /// </summary>
        private void TextChanged()
        {
            // Blank input leaves the tier and gift fields as they are. Other input drops the tier
            // and refreshes the gifts from the server.
            if (!string.IsNullOrWhiteSpace(InputAmtText))
            {
                // Clearing the tier makes CaculatePayAmt use only the typed amount.
                SelectVipDefaultAddMoneySet = null;
                UpDateSendMoneyAsync();
            }
            Log4NetService.NotesToFile("充值金额:" + this.InputAmtText);
        }

        /// <summary>
        /// 默认充值送积分选择
        /// </summary>
        private void DefaultMoneySelect()
        {
            // Selecting a tier clears the typed amount and gifts. Clearing InputAmtText
            // recalculates PayAmt back to the tier's amt.
            if (SelectVipDefaultAddMoneySet != null)
            {
                InputAmtText = "";
                InputGiveAmtText = "";
                InputGivePointText = "";
            }
        }

        /// <summary>
        /// 基于InputAmtText的值，更新Task，异步执行
        /// </summary>
        private void UpDateSendMoneyAsync()
        {
            // Queues the work off the calling thread, so the wait inside
            // UpDateWebApiQuerySendMoneyAsync does not block it.
            Task.Run(() => UpDateWebApiQuerySendMoneyAsync());
        }

        /// <summary>
        /// Being static, this lock is shared by every instance of this view model. The task field
        /// below belongs to each instance.
        /// </summary>
        private static readonly Mutex semaphoreSlim = new Mutex();
        Task task = null;

        /// <summary>
        /// 基于InputAmtText的值，更新Task，异步执行
        /// </summary>
        private void UpDateWebApiQuerySendMoneyAsync()
        {
            // The mutex is taken and released on the same pool thread within this method, as Mutex
            // ownership requires.
            semaphoreSlim.WaitOne();
            try
            {
                // Waits for the previous lookup before starting the next one. Lookups therefore
                // run one at a time, and each reads InputAmtText when it starts.
                task?.Wait();
                task = GetSendMoneyTask();
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("UIDO3C4DJ判断线程错误:" + ex.Message);
                // A faulted previous lookup makes Wait throw. The error is logged and a new lookup
                // is started anyway.
                task = GetSendMoneyTask();
            }
            finally
            {
                semaphoreSlim.ReleaseMutex();
            }
        }

        private Task GetSendMoneyTask()
        {
            return Task.Run(() => QuerySendMoneyAsync());
        }

        /// <summary>
        /// 查询充值获得的钱包，同时更新是否可直接编辑值的状态
        /// </summary>
        private void QuerySendMoneyAsync()
        {
            decimal inAmt = 0;
            // The text is read on the worker thread when the lookup runs. Unparsable text is sent
            // as 0.
            decimal.TryParse(InputAmtText, out inAmt);
            VipDefaultAddMoneySetDto dInfo = new VipDefaultAddMoneySetDto();
            var bResult = apiMemberBusiness.GetGiveMoney(Member, inAmt);
            // On failure or null data, the freshly constructed dto is checked instead.
            if (bResult.Success && bResult.Data != null)
            {
                dInfo = (VipDefaultAddMoneySetDto)bResult.Data;
            }
            // A positive combined gift fills in both fields and locks them. For example, givemoney
            // 10 with givepoint 0 gives a sum of 10, so the fields show the server's values with
            // editing disabled.
            if (dInfo.givemoney + dInfo.givepoint > 0)
            {
                GiveMoneyEnabled = false;
                this.InputGiveAmtText = dInfo.givemoney.ToString();
                this.InputGivePointText = dInfo.givepoint.ToString();
                return;
            }
            // With no gift from the server, the fields are cleared and unlocked for manual entry.
            // Ok reads those fields when no tier is selected.
            GiveMoneyEnabled = true;
            this.InputGiveAmtText = "";
            this.InputGivePointText = "";
        }
    }
}
