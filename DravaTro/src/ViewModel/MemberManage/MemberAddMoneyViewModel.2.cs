/*
 * Runs the dialog that tops up a member's balance. The constructor loads payment methods, sales
 * staff, a bill number and the member's preset top-up options, and preselects the first method and
 * the first preset. PayAmt is recomputed whenever the typed amount or the chosen preset changes.
 * Typing an amount drops the preset and looks up matching bonus money and points on a worker task,
 * and a mutex keeps these lookups in order. Ok checks the method, the minimum and the sign, takes
 * payment, records the top-up through the member API and can print a receipt on a background
 * thread.
 */
using AutoMapper;
using DravaTro.View.PayManage;
using DravaTro.ViewModel.PayManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using log4net;
using Models.ClientModels;
using Models.ClientModels.PayManageModels;
using Models.ClientModels.WebApiModels;
using Models.DBModels;
using Models.DtoModels;
using Models.EventMessengerModels;
using Newtonsoft.Json;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using StyleCommon.CommControls.UCTextBox;
using StyleCommon.Helper;
using StyleCommon.Models;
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
    /// 会员金额充值
    /// </summary>
    public class MemberAddMoneyViewModel : BaseViewModel
    {
        /// <summary>
        /// 支付方式
        /// </summary>
        IPayBusiness payBLL = new PayBusiness();
        /// <summary>
        /// 会员接口
        /// </summary>
        IApiMemberBusiness apiMemberBLL = new ApiMemberBusiness();
        /// <summary>
        /// 系统人员
        /// </summary>
        IUserBusiness userBLL = new UserBusiness();
        /// <summary>
        /// 会员业务
        /// </summary>
        IMemberBusinss memberBLL = new MemberBusinss();
        /// <summary>
        /// Used only by the receipt-printing thread started in Ok.
        /// </summary>
        IPrnModelBusiness prnModelBLL = new PrnModelBusiness();

        private t_vip_infoDto vipMember;
        private string inputAmtText;
        private string inputGiveAmtText;
        private string inputGivePointText;
        /// <summary>
        /// Full method list from payBLL. refreshView clears IsSelected on every entry here, then
        /// sets it on the one whose payid matches.
        /// </summary>
        private List<t_bi_paywayDto> PaywayList;
        private t_bi_paywayDto selectPayway;
        private Visibility otherPaywayVisibility;
        private VipDefaultAddMoneySetDto selectVipDefaultAddMoneySet;
        private bool printFlag;
        private ObservableCollection<sys_user> saleUserList;
        private decimal payAmt;
        private string giveFavInfo;
        private ObservableCollection<t_bi_paywayDto> bindPaywayList = new ObservableCollection<t_bi_paywayDto>();
        private ObservableCollection<t_bi_paywayDto> bindOtherPaywayList = new ObservableCollection<t_bi_paywayDto>();
        private ObservableCollection<VipDefaultAddMoneySetDto> vipDefaultAddMoneySetList = new ObservableCollection<VipDefaultAddMoneySetDto>();
        /// <summary>
        /// Starts as "", the userid of the placeholder staff entry added in the constructor, so Ok
        /// finds that placeholder unless staff pick someone.
        /// </summary>
        private string selectSaleUserID = "";
        private string windowTitle;
        /// <summary>
        /// Bonus fields stay editable until a preset or a lookup supplies bonus values and locks
        /// them.
        /// </summary>
        private bool giveMoneyEnabled = true;

        /// <summary>
        /// 会员
        /// </summary>
        public t_vip_infoDto Member
        {
            get { return vipMember; }
            set
            {
                vipMember = value;
                RaisePropertyChanged(() => Member);
            }
        }

        /// <summary>
        /// 充值金额文本
        /// </summary>
        public string InputAmtText
        {
            get
            {
                return inputAmtText;
            }
            set
            {
                inputAmtText = value;
                // Setting the typed amount recomputes PayAmt at once. The bonus lookup is started
                // separately, by TextChangedCommand.
                SetPayAmt();
                RaisePropertyChanged(() => InputAmtText);
            }
        }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public string InputGiveAmtText
        {
            get
            {
                return inputGiveAmtText;
            }
            set
            {
                inputGiveAmtText = value;
                RaisePropertyChanged(() => InputGiveAmtText);
            }
        }
        /// <summary>
        /// 赠积分
        /// </summary>
        public string InputGivePointText
        {
            get
            {
                return inputGivePointText;
            }
            set
            {
                inputGivePointText = value;
                RaisePropertyChanged(() => InputGivePointText);
            }
        }
        /// <summary>
        /// 绑定支付方式
        /// </summary>
        public ObservableCollection<t_bi_paywayDto> BindPaywayList
        {
            get
            {
                return bindPaywayList;
            }
            set
            {
                bindPaywayList = value;
                RaisePropertyChanged(() => BindPaywayList);
            }
        }
        /// <summary>
        /// 绑定其它支付方式
        /// </summary>
        public ObservableCollection<t_bi_paywayDto> BindOtherPaywayList
        {
            get
            {
                return bindOtherPaywayList;
            }
            set
            {
                bindOtherPaywayList = value;
                RaisePropertyChanged(() => BindOtherPaywayList);
            }
        }

        /// <summary>
        /// 选择的充值方式
        /// </summary>
        public t_bi_paywayDto SelectPayway
        {
            get
            {
                return selectPayway;
            }
            set
            {
                selectPayway = value;
                // 刷新窗口标题
                SetWindowHeight();
                RaisePropertyChanged(() => SelectPayway);
            }
        }


        /// <summary>
        /// 其它支付方式
        /// </summary>
        public Visibility OtherPaywayVisibility
        {
            get
            {
                return otherPaywayVisibility;
            }
            set
            {
                otherPaywayVisibility = value;
                // 刷新窗口标题
                SetWindowHeight();
                RaisePropertyChanged(() => OtherPaywayVisibility);
            }
        }
        /// <summary>
        /// 会员默认充值设置
        /// </summary>
        public ObservableCollection<VipDefaultAddMoneySetDto> VipDefaultAddMoneySetList
        {
            get
            {
                return vipDefaultAddMoneySetList;
            }
            set
            {
                vipDefaultAddMoneySetList = value;
                RaisePropertyChanged(() => VipDefaultAddMoneySetList);
            }
        }
        /// <summary>
        /// 选择默认充值设置
        /// </summary>
        public VipDefaultAddMoneySetDto SelectVipDefaultAddMoneySet
        {
            get
            {
                return selectVipDefaultAddMoneySet;
            }
            set
            {
                selectVipDefaultAddMoneySet = value;
                // A new preset also recomputes PayAmt. Assigning null, as TextChanged does, leaves
                // PayAmt to the typed amount alone.
                SetPayAmt();
                RaisePropertyChanged(() => SelectVipDefaultAddMoneySet);
            }
        }
        /// <summary>
        /// 是否打印单据
        /// </summary>
        public bool PrintFlag
        {
            get
            {
                return printFlag;
            }
            set
            {
                printFlag = value;
                RaisePropertyChanged(() => PrintFlag);
            }
        }
        /// <summary>
        /// 营业员列表
        /// </summary>
        public ObservableCollection<sys_user> SaleUserList
        {
            get
            {
                return saleUserList;
            }
            set
            {
                saleUserList = value;
                RaisePropertyChanged(() => SaleUserList);
            }
        }

        /// <summary>
        /// 选择的营业员
        /// </summary>
        public string SelectSaleUserID
        {
            get { return selectSaleUserID; }
            set
            {
                selectSaleUserID = value;
                RaisePropertyChanged(() => SelectSaleUserID);
            }
        }
        /// <summary>
        /// 窗口标题
        /// </summary>
        public string winTitle
        {
            get
            {
                return windowTitle;
            }
            set
            {
                windowTitle = value;
                RaisePropertyChanged(() => winTitle);
            }
        }
        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal PayAmt
        {
            get
            {
                return payAmt;
            }
            set
            {
                payAmt = value;
                RaisePropertyChanged(() => PayAmt);
            }
        }


        /// <summary>
        /// 是否赠送
        /// </summary>
        public bool GiveMoneyEnabled
        {
            get
            {
                return giveMoneyEnabled;
            }
            set
            {
                giveMoneyEnabled = value;
                RaisePropertyChanged(() => GiveMoneyEnabled);
            }
        }

        /// <summary>
        /// 赠送优惠信息
        /// </summary>
        public string GiveFavInfo
        {
            get
            {
                return giveFavInfo;
            }
            set
            {
                giveFavInfo = value;
                RaisePropertyChanged(() => GiveFavInfo);
            }
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        public ICommand CancelCommand
        {
            // Each get builds a new RelayCommand with no CanExecute, so the buttons are always
            // enabled and every check happens inside the handlers.
            get { return new RelayCommand(Cancel); }
        }
        /// <summary>
        /// 确定按钮
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(Ok); }
        }

        /// <summary>
        /// 显示其它支付方式
        /// </summary>
        public ICommand ShowOtherPaywayCommand
        {
            get { return new RelayCommand(ShowOtherPayway); }
        }
        /// <summary>
        /// 选择支付方式
        /// </summary>
        public ICommand PayCommand
        {
            // The command parameter must be a t_bi_paywayDto, because PaySelect casts it directly.
            get { return new RelayCommand<object>(PaySelect); }
        }
        /// <summary>
        /// 输入框值改变时触发
        /// </summary>
        public ICommand TextChangedCommand
        {
            get { return new RelayCommand(TextChanged); }
        }

        /// <summary>
        /// 选择默认充值设置
        /// </summary>
        public ICommand DefaultMoneySelectCommand
        {
            get { return new RelayCommand(DefaultMoneySelect); }
        }

        private string BillNo = "";

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="member"></param>
        public MemberAddMoneyViewModel(t_vip_infoDto member)
        {
            // 获取支付方式
            QueryPayWay();
            // 会员信息
            Member = member;
            // Member is already assigned here, which QueryDefaultAddMoneySet needs later in this
            // constructor. A null staff list is replaced with an empty one so the placeholder can
            // always be appended.
            SaleUserList = userBLL.QuerySaleUserList()?.ToObservableCollection();
            if (SaleUserList == null)
            {
                SaleUserList = new ObservableCollection<sys_user>();
            }
            // The placeholder has an empty userid and means no salesperson. It matches the initial
            // SelectSaleUserID.
            SaleUserList.Add(new sys_user()
            {
                userid = "",
                name = "无"
            });
            // 获取单号
            BillNo = memberBLL.GetMemberBillNo();
            // 获取会员默认充值设置
            QueryDefaultAddMoneySet();
        }
        /// <summary>
        /// 设置窗口标题
        /// </summary>
        private void SetWindowHeight()
        {
            // The title is rebuilt from scratch each time, so switching methods never stacks
            // suffixes. With no method, only the base text remains.
            winTitle = "会员充值";
            if (SelectPayway != null)
            {
                winTitle += " - " + SelectPayway.name;
            }
        }

        /// <summary>
        /// 获取会员默认的充值设置
        /// </summary>
        private void QueryDefaultAddMoneySet()
        {

            // On failure the message is shown and the list keeps its empty initial collection, so
            // no preset is selected.
            BusinessResult br = apiMemberBLL.GetDefaultAddMoneySet(Member);
            if (!br.Success)
            {
                CMessageBox.Show(br.Message);
                return;
            }
            if (br.Data == null)
            {
                return;
            }
            // The cast requires br.Data to be an ObservableCollection of presets, and any other
            // type throws here.
            VipDefaultAddMoneySetList = (ObservableCollection<VipDefaultAddMoneySetDto>)br.Data;
            if (VipDefaultAddMoneySetList != null && VipDefaultAddMoneySetList.Count > 0)
            {
                // 默认第一个
                SelectVipDefaultAddMoneySet = VipDefaultAddMoneySetList[0];
                // Called explicitly because the setter only recomputes PayAmt. This call copies
                // the first preset's bonus values into the form.
                DefaultMoneySelect();
            }

        }

        /// <summary>
        /// 查询指定支付方式
        /// </summary>
        private void QueryPayWay()
        {
            PaywayList = payBLL.QueryMemberAddMoneyPaywayList();
            if (PaywayList != null && PaywayList.Count > 0)
            {
                // The first method is preselected, which also sets the window title through the
                // SelectPayway setter.
                refreshView(PaywayList[0]);
            }
            for (int i = 0; i < (PaywayList?.Count ?? 0); i++)
            {
                // The first seven methods become buttons and the rest go to the other list. For
                // example, ten methods give seven buttons and three others, and the other button
                // shows.
                if (BindPaywayList.Count >= 7)
                {
                    BindOtherPaywayList.Add(PaywayList[i]);
                    continue;
                }
                BindPaywayList.Add(PaywayList[i]);
            }
            // 绑定其它支付方式
            if (BindOtherPaywayList?.Count() > 0)
            {
                // The visibility setter also refreshes the title.
                OtherPaywayVisibility = Visibility.Visible;
                return;
            }
            OtherPaywayVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 关闭处理
        /// </summary>
        private void Cancel()
        {
            BaseClose();
        }

        /// <summary>
        /// 确定充值
        /// </summary>
        private void Ok()
        {
            // Nothing is charged or recorded until a method is chosen.
            if (SelectPayway == null)
            {
                CMessageBox.Show("请选择支付方式");
                return;
            }
            var giveMoney = 0m;
            var givePoint = 0m;
            // 如果选择了默认的赠送金额，那么取默认充值设置
            if (SelectVipDefaultAddMoneySet != null)
            {
                // Preset bonus values win over the text boxes. Text is parsed only when no preset
                // is selected, and text that will not parse counts as 0 because TryParse sets the
                // out value to 0 on failure.
                giveMoney = SelectVipDefaultAddMoneySet.givemoney;
                givePoint = SelectVipDefaultAddMoneySet.givepoint;
            }
            else
            {
                decimal.TryParse(InputGiveAmtText, out giveMoney);
                decimal.TryParse(InputGivePointText, out givePoint);
            }
            // 会员类型设置了最低充值金额则需要检测
            var memberType = memberBLL.QueryVipType(Member.typeid);
            // The check applies only when the member type has a positive lowaddmoney. For example,
            // with a minimum of 100, a PayAmt of 50 is refused. Because this runs first, a
            // negative amount is also refused whenever a minimum is set and never reaches the
            // prompt below.
            if (memberType != null && memberType.lowaddmoney > 0 && PayAmt < memberType.lowaddmoney)
            {
                CMessageBox.Show($"该 {memberType.name} 的最低充值金额为 {memberType.lowaddmoney}");
                return;
            }
            if (PayAmt < 0)
            {
                // These three payment ids refuse negative amounts outright. Any other method asks
                // staff to confirm.
                if (SelectPayway.payid == Constants.PAY_WECHAT
                    || SelectPayway.payid == Constants.PAY_ALIPAY
                        || SelectPayway.payid == Constants.PAY_UNIONPAY)
                {
                    CMessageBox.Show("支付方式 " + SelectPayway.name + " 无法支付负数");
                    return;
                }
                if (CMessageBox.Show("是否确定支付负数?", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return;
                }
            }
            // A zero payment with a nonzero bonus needs confirmation. Zero payment with zero bonus
            // goes through without a prompt.
            if (PayAmt == 0 && giveMoney != 0 && CMessageBox.Show($"是否确定以零元赠送 {giveMoney}", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            // The object returned by DeepClone, not the bound list entry, is what goes to Pay,
            // MemberAddMoney and the receipt.
            var payment = SelectPayway.DeepClone();
            // A zero amount skips payment collection entirely, so only the bonus is recorded.
            if (PayAmt != 0)
            {
                Log4NetService.NotesToFile($"有支付流程 金额{PayAmt}");
                var ret = PayManageHelper.Pay(payment, PayAmt, OwnerWindow);
                // A negative result from Pay stops before anything is recorded. Any other result
                // goes on to record the top-up.
                if (ret < 0)
                {
                    return;
                }
            }
            // Matches on userid. The default "" selects the placeholder entry.
            var saleUser = SaleUserList.FirstOrDefault(c => c.userid.Equals(SelectSaleUserID));

            // Recording happens only after payment has been taken. On failure the message is shown,
            // the payment taken is returned to where it came from and the dialog stays open.
            var br = apiMemberBLL.MemberAddMoney(Member, payment, saleUser, BillNo, PayAmt, giveMoney, givePoint);
            if (!br.Success)
            {
                CMessageBox.Show(br.Message);
                if (PayAmt != 0)
                {
                    object[] back = new ApiReturnBusiness().ReturnMoney(new List<t_sale_paywayDto> { new t_sale_paywayDto { payid = payment.payid, payname = payment.name, payamt = PayAmt, rate = payment.rate, rramt = PayAmt * payment.rate, vipid = payment.vipid, vipno = payment.vipno, wxclientid = payment.wxclientid, wxtrade = payment.wxtrade } }, BillNo);
                    if (!(bool)back[0]) CMessageBox.Show(back[1].ToString());
                }
                return;
            }
            if (PrintFlag)
            {
                // 在子线程不影响业务的进行
                Thread thread = new Thread(() =>
                {
                    // The order of this array is exactly what the print call receives, so keep it
                    // in step with that call.
                    object[] param = new object[] { Member, payment, saleUser, BillNo, PayAmt, giveMoney, givePoint };
                    var ret = prnModelBLL.PrintAllTicketInfo(null, 9,
                  null, null, param);
                    if (!ret.Success)
                    {
                        Log4NetService.NotesToFile("打印会员充值单据失败" + ret.Message);
                    }
                });
                // SetApartmentState must be called before Start. IsBackground lets the application
                // exit without waiting for printing to finish.
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
            }
            // The dialog closes with an OK result only after a successful record.
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully);
            BaseOKClose();
        }

        /// <summary>
        /// 显示其它支付方式
        /// </summary>
        private void ShowOtherPayway()
        {
            // Without extra methods there is nothing to choose, so no dialog is opened.
            if (BindOtherPaywayList == null || BindOtherPaywayList.Count <= 0)
            {
                return;
            }
            PaySelectPaywayView dialog = new PaySelectPaywayView(BindOtherPaywayList);
            var ret = dialog.ShowDialog(OwnerWindow);
            if (ret == false)
            {
                return;
            }
            // The choice is read from the dialog's view model. refreshView then selects the
            // PaywayList entry with the same payid.
            var model = (PaySelectPaywayViewModel)dialog.DataContext;
            refreshView(model.SelectPayway);
        }

        /// <summary>
        /// 选择支付方式
        /// </summary>
        /// <param name="payway"></param>
        private void PaySelect(object payway)
        {
            var model = (t_bi_paywayDto)payway;
            refreshView(model);
        }
        /// <summary>
        /// 根据支付方式刷新界面
        /// </summary>
        /// <param name="payway"></param>
        private void refreshView(t_bi_paywayDto payway)
        {
            // Matching by payid means the argument may be a different object from the list entry.
            // The entry from PaywayList is always the one that becomes SelectPayway.
            Log4NetService.NotesToFile($" SelectPayway {payway.name}");
            PaywayList.ForEach(c => c.IsSelected = false);
            SelectPayway = PaywayList.FirstOrDefault(c => c.payid == payway.payid);
            SelectPayway.IsSelected = true;
        }
        /// <summary>
        /// 设置支付金额
        /// </summary>
        private void SetPayAmt()
        {
            // 先设置其充值的默认金额
            PayAmt = 0;
            // A nonzero typed amount overrides the preset amount. For example, with a preset amt
            // of 200: empty text gives 200, "150" gives 150, and "0" or "abc" give 200.
            if (SelectVipDefaultAddMoneySet != null)
            {
                PayAmt = SelectVipDefaultAddMoneySet.amt;
            }
            // 对输入框的金额作判断
            decimal inputAmt = 0;
            decimal.TryParse(InputAmtText, out inputAmt);
            if (inputAmt != 0)
            {
                PayAmt = inputAmt;
            }
        }

        /// <summary>
        /// 文本框值改变时检查是否优惠
        /// </summary>
        private void TextChanged()
        {
            // Clearing the text resets and unlocks the bonus fields but does not bring back a
            // preset, so PayAmt drops to 0.
            if (string.IsNullOrWhiteSpace(InputAmtText))
            {
                InputGiveAmtText = "";
                InputGivePointText = "";
                GiveMoneyEnabled = true;
            }
            else
            {
                // Typing turns the preset off, so Ok reads the bonus from the text boxes. The
                // setter recomputes PayAmt from the text alone.
                SelectVipDefaultAddMoneySet = null;
                TextChangedQuery();
            }
            Log4NetService.NotesToFile("InputAmtText text " + InputAmtText);

        }

        /// <summary>
        /// Copies the chosen preset into the form. Clearing InputAmtText also recomputes PayAmt,
        /// which returns it to the preset amt. For example, givemoney 20 and givepoint 0 show "20"
        /// and a blank points box and lock both fields. A preset with no bonus leaves
        /// GiveMoneyEnabled as it was.
        /// </summary>
        private void DefaultMoneySelect()
        {
            if (SelectVipDefaultAddMoneySet != null)
            {
                InputAmtText = "";
                InputGiveAmtText = "";
                InputGivePointText = "";
                GiveFavInfo = null;
                if (SelectVipDefaultAddMoneySet.givemoney > 0
                    || SelectVipDefaultAddMoneySet.givepoint > 0)
                {
                    InputGiveAmtText = SelectVipDefaultAddMoneySet.givemoney > 0 ? SelectVipDefaultAddMoneySet.givemoney + "" : "";
                    InputGivePointText = SelectVipDefaultAddMoneySet.givepoint > 0 ? SelectVipDefaultAddMoneySet.givepoint + "" : "";
                    GiveMoneyEnabled = false;
                }
                if (!string.IsNullOrWhiteSpace(SelectVipDefaultAddMoneySet.favstr))
                {
                    GiveFavInfo = SelectVipDefaultAddMoneySet.favstr;
                }
            }
        }

        /// <summary>
        /// Sends the lookup to the thread pool so typing never waits on the API call.
        /// </summary>
        private void TextChangedQuery()
        {
            Task.Run(() =>
            {
                AddMoneyTextChanged();
            });
        }
        /// <summary>
        /// 保证顺序性
        /// </summary>
        private static readonly Mutex QueryMutex = new Mutex();
        /// <summary>
        /// Holds the latest lookup. Each new lookup first waits for this one, so results are
        /// applied in the order the text changed.
        /// </summary>
        private Task addMoneyTask;

        private void AddMoneyTextChanged()
        {
            // The mutex is static, so it is shared by every instance of this view model. It is
            // waited on and released on the same thread, which a Mutex requires.
            QueryMutex.WaitOne();
            try
            {
                // An exception thrown by the previous lookup comes out of Wait here and is logged
                // by the catch below.
                addMoneyTask?.Wait();
                addMoneyTask = TaskAddMoneyTextChanged();
            }
            catch(Exception e)
            {
                Log4NetService.NotesToFile("获取会员的充值赠送金额错误 " + e.Message);
                addMoneyTask = TaskAddMoneyTextChanged();
            }
            finally
            {
                QueryMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// 会员的充值赠送金额
        /// </summary>
        private Task TaskAddMoneyTextChanged()
        {
            return Task.Run(() =>
            {
                decimal inputAmt = 0;
                // The text is read when the task runs, not when the key was pressed, so a lookup
                // that runs later uses the newest text.
                decimal.TryParse(InputAmtText, out inputAmt);
                // Starts from an empty preset object, so a failed call or null data counts as no
                // bonus and clears the fields.
                VipDefaultAddMoneySetDto givemoney = new VipDefaultAddMoneySetDto();
                var br = apiMemberBLL.GetGiveMoney(Member, inputAmt);
                if (br.Success && br.Data != null)
                {
                    givemoney = (VipDefaultAddMoneySetDto)br.Data;
                }
                // The check uses the sum of the two bonuses. For example, givemoney 0 and
                // givepoint 10 lock the fields and show "0" and "10". DefaultMoneySelect would
                // show a blank instead of "0".
                if ((givemoney.givemoney + givemoney.givepoint) > 0)
                {
                    GiveMoneyEnabled = false;
                    InputGiveAmtText = givemoney.givemoney + "";
                    InputGivePointText = givemoney.givepoint + "";
                }
                else
                {
                    GiveMoneyEnabled = true;
                    InputGiveAmtText = "";
                    InputGivePointText = "";
                }
                // Any earlier bonus info is cleared, so blank favstr text from the service leaves
                // no stale message.
                GiveFavInfo = null;
                if (!string.IsNullOrWhiteSpace(givemoney.favstr))
                {
                    GiveFavInfo = givemoney.favstr;
                }
            });
        }
    }
}
