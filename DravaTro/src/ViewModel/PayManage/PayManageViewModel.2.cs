/*
 * Runs the checkout dialog for one bill. It loads the payment methods, keeps a running list of
 * payment rows (SalePaywaylist) against the bill header (Master), and settles the bill once
 * nothing is left due. The constructor loads the methods, any deposit and any saved partial
 * payments. Each button then goes through ActionPay to a handler for that method, and every
 * handler ends by filling PayAmtText and calling PayComDispose. PayComDispose adds a row and
 * recalculates the header; when the due reaches zero it uploads card and coupon charges, settles
 * the deposit and saves the bill, while closing reverses uploaded rows.
 */
using DravaTro.View.PayManage;
using DravaTro.View.PosManage;
using DravaTro.ViewModel.MemberManage;
using DravaTro.ViewModel.PosManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.ClientModels;
using Models.DtoModels;
using Models.PayModels;
using SeviceLayer;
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
    /// 支付
    /// </summary>
    public class PayManageViewModel : BaseViewModel
    {
        #region  命令

        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            // Each read of a command property builds a new RelayCommand around its handler. The
            // commands keep no state of their own, so all payment state lives in the view model's
            // fields and properties, not in the command objects.
            get
            {
                return new RelayCommand(ActionCancel);
            }
        }
        /// <summary>
        /// 确认支付
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                return new RelayCommand(ActionOK);
            }
        }
        /// <summary>
        /// 支付
        /// </summary>
        public ICommand PayCommand { get { return new RelayCommand<object>(ActionPay); } }

        /// <summary>
        /// 快捷支付
        /// </summary>
        public ICommand CashFastPayCommand { get { return new RelayCommand<object>(ActionCashFastPay); } }
        /// <summary>
        /// 输入框修改事件
        /// </summary>
        public ICommand TextChangedCommand { get { return new RelayCommand<object>(ActionTextChanged); } }
        /// <summary>
        /// 支付
        /// </summary>
        public ICommand OtherPayCommand { get { return new RelayCommand<object>(ActionOtherPay); } }
        /// <summary>
        /// 更多
        /// </summary>
        public ICommand ShowOtherPaywayCommand { get { return new RelayCommand<object>(ActionShowOtherPayway); } }
        /// <summary>
        /// 账单折扣
        /// </summary>
        public ICommand BillDiscountCommand { get { return new RelayCommand(ActionBillDiscount); } }
        /// <summary>
        /// 会员登录
        /// </summary>
        public ICommand MemberLoginCommand { get { return new RelayCommand(ActionMemberLogin); } }
        /// <summary>
        /// 会员读卡
        /// </summary>
        public ICommand MemberReadClickCommand { get { return new RelayCommand(ActionMemberReadClick); } }
        #endregion

        #region  方法

        /// <summary>
        /// 初始化支付界面
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="detailList"></param>
        /// <param name="paytype"></param>
        public PayManageViewModel(tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, List<t_sale_detail_tmpDto> detailListOrg, EnumPayType paytype, Action<PayManageViewModel> actInit)
        {
            //退货模式
            if (tableMaster.tmp.amt < 0)
            {
                // A negative bill amount puts the whole dialog into refund mode. Later checks then
                // flip: typed amounts are forced negative, no change is given, Alipay, WeChat and
                // UnionPay are refused, and the quick-cash list keeps only negative values.
                refundMode = true;
            }
            #region 默认加载
            // Master is taken from CurrentTable.tmp. The rest of the class reads and writes the
            // bill header through Master, while the discount dialog, MasterCalc and the background
            // save on close are given CurrentTable.
            CurrentTable = tableMaster;
            Master = CurrentTable.tmp;//账单总金额
            // This self-assignment of Dueinamt, repeated after most changes to RemoveZero,
            // roundamt or payment below, does something only through a property setter. The
            // remaining code reads Dueinamt and ShowDueinamt right after these writes.
            Master.Dueinamt = Master.Dueinamt;
            DetailList = detailList;
            // DetailListOrg holds a second set of the bill lines, matched to DetailList by onlyid.
            // ActionBillDiscount discounts both lists, and RefashPriceByMember reprices from
            // DetailListOrg when a member logs in before anything is paid.
            DetailListOrg = detailListOrg; //原始的详单列表

            payType = paytype;
            // A bill without a table id counts as fast food (FastFoodFlag 1). Only table bills
            // (flag 0) look up a deposit in InitClickDepositPayFlag and can re-save the bill's
            // member on close.
            if (string.IsNullOrWhiteSpace(tableMaster?.tmp?.tableid))
            { FastFoodFlag = 1; }
            else
            {
                FastFoodFlag = 0;
            }
            
            // The receipt switch box is shown only when the register parameter PrnTicketQrCode is
            // exactly "1". Any other value, including empty, keeps it collapsed.
            if (CommBusiness.cashRegisterParam.PrnTicketQrCode == "1")
            {
                SwitchBoxTicketVisibility = Visibility.Visible;
            }
            else
            {
                SwitchBoxTicketVisibility = Visibility.Collapsed;
            }
            //临时支付
            if (payType == EnumPayType.TempPay)
            {
                // A temporary payment gets a new varchar id up front. PayComDispose passes it to
                // SavePayawyFornow when the table parameter TableStopPay is "1", so the same id is
                // kept for every row saved from this dialog.
                IsTempPay = true;
                if (IsTempPay)
                {
                    TempPayFornowID = CommBusiness.GetVarcharPrimaryID();
                }
            }
            // Order matters here. The payway lists must exist before CalcMasterInfo, because it
            // writes the remove-zero row through PaywayList and refreshes the per-method totals.
            // The deposit lookup reads FastFoodFlag, which is set above.
            InitPayWayList();
            InitClickDepositPayFlag();
            // actInit gets this instance before any amount is computed. Anything it assigns on the
            // instance is therefore in place when CalcMasterInfo first calls InitPayText, which
            // invokes txtInputFocus if it is set.
            this.actInit = actInit;
            actInit(this);

            CalcMasterInfo();
            // A bill that already has a member id loads that member (and may start a card payment)
            // before VipId is captured. VipId then holds the member id as it was at opening, and
            // ClosePayManageView compares against it to decide whether to re-save the bill.
            if (!string.IsNullOrWhiteSpace(Master.vipid))
            {
                SetMember(Master.vipid);
            }
            VipId = Master.vipid;
            // Sends the amount due at opening to the customer display. PayComDispose later sends
            // the change amount the same way.
            printDisplayBusiness.DisplayHandle(Master.Dueinamt.ToString(), DisplayInfoType.ShowAmt);//显示金额在客显上
            
            #endregion
        }

        #region  支付流程
        /// <summary>
        /// 获取会员扣点
        /// </summary>
        /// <param name="vipid"></param>
        private void SetMember(string vipid)
        {
            // Loads the member by id from the member API and may start a card or coupon payment at
            // once. An unknown id leaves Member null and nothing else happens. The prompts, the
            // payment and the reselection of cash all run only when the machine parameter
            // GetMachVipMoney returns "1".
            Member = apiMemberBusiness.GetMemberInfo(vipid);
            if (Member == null)
            {
                return;
            }
            decimal nowMoney = Member.nowmoney;
            if (Member != null && ParameterManager.GetMachVipMoney() == "1")
            {

                // When offline and the member has a balance, the card can't be charged. The user
                // is warned and the method returns before any prompt and before cash is
                // reselected.
                if (!CommBusiness.systemParam.IsOnline && Member.nowmoney > 0)
                {
                    CMessageBox.Show(ConstantMessages.WebShouldBeOnlineWarning, CMessageBoxIcon.Question, Constants.Prompt);
                    return;
                }

                // isCoupon decides whether to start paying by card. In refund mode it asks only if
                // the member has ever topped up (alladdmoney > 0). Otherwise it asks only when
                // there is a balance, money is still due and NotPopUpMemberPay isn't "1". Example:
                // balance 50, due 80 and NotPopUpMemberPay "0" bring up the prompt, and answering
                // yes starts the payment.
                bool isCoupon = false;
                if (refundMode && Member.alladdmoney > 0)
                {
                    if (CMessageBox.Show(ConstantMessages.SureToRefundByMemberCard, "询问", CMessageBoxButton.YesNo) == CMessageBoxResult.OK)
                        isCoupon = true;
                }
                else
                {
                    if (Member.nowmoney > 0 && Master.Dueinamt > 0 && CommBusiness.mSystemParam.NotPopUpMemberPay != "1" && CMessageBox.Show(ConstantMessages.SureToPayByMemberCard, "询问", CMessageBoxButton.YesNo) == CMessageBoxResult.OK)
                        isCoupon = true;
                    // A member who has topped up before but now has no balance gets a notice when
                    // BalanceOfRemind is "1". This only informs the user and does not stop the
                    // flow.
                    if (CommBusiness.cashRegisterParam.BalanceOfRemind == "1" && Member.alladdmoney > 0 && nowMoney <= 0)
                    {
                        CMessageBox.Show(ConstantMessages.MemberNowMoneyNotEnoughWarning);
                    }
                }
                // Members who hold coupons (favcount > 0) go through the coupon dialog, which can
                // also charge the card. Other members go straight to a plain card charge for the
                // remaining due.
                if (isCoupon)
                {
                    if (Member.favcount > 0)
                    {
                        MemberCouponPay();
                    }
                    else
                    {
                        MemberCardPay();
                    }
                }
                // After a partial card payment, or when nothing was booked, cash is selected again
                // so the next amount typed is booked to cash.
                if (SalePaywaylist.Count <= 0 || Master.Dueinamt > 0)
                {
                    SelectDefaultPayWay();
                }
            }
        }

        /// <summary>
        /// 设置支付
        /// </summary>
        private void SetPay()
        {
            // Builds the window title from the pay kind, the selected method and where the bill
            // comes from. It runs on every assignment to SelectPayway. Example: a normal checkout
            // of a table named A3 with cash selected gives the table-checkout prefix, "[A3]-", the
            // checkout title, "-" and the cash method's name.
            if (IsTempPay)
            {
                winTitle = "临时支付";
            }
            else
            {
                winTitle = "结账支付";
            }
            if (SelectPayway != null)
            {
                winTitle += "-" + SelectPayway.name;
            }
            if (!string.IsNullOrWhiteSpace(CurrentTable.tmp?.tableid))
            {
                if (payType == EnumPayType.UnionPay)
                {
                    winTitle = "合并结算[" + CurrentTable.tmp.unitablename + "]-" + winTitle;
                }
                else
                {
                    // For a table bill that is not a union pay, the table name is read by casting
                    // CurrentTable to t_table_infoDto. The object given to the constructor must be
                    // of that type, or the cast throws.
                    winTitle = "餐桌结算[" + ((t_table_infoDto)CurrentTable).name + "]-" + winTitle;
                }
            }
            else if (!string.IsNullOrWhiteSpace(CurrentTable.tmp?.tablecode))
            {
                // A bill with no table id but a table code is titled as takeout. A bill with
                // neither keeps the bare title.
                winTitle = "外卖结算[" + CurrentTable.tmp.tablecode + "]-" + winTitle;
            }
        }

        /// <summary>
        ///  根据本地配置设置默认支付方式
        /// </summary>
        private void InitPayWayList()
        {
            // Loads all configured payways and selects cash. It then removes the Meituan, Koubei
            // and Ele.me takeout methods and splits the rest into the two bound lists that the
            // view shows.
            PaywayList = paBusiness.QueryPaywayList();
            if (PaywayList != null)
            {
                // Cash is selected before the takeout platform methods are removed. That removal
                // never touches cash, so the selection stays valid.
                SelectDefaultPayWay();
            }
            #region 隐藏
            // The list is walked from the end, so each RemoveAt shifts only items that have
            // already been checked.
            for (var i = (PaywayList.Count - 1); i >= 0; i--)
            {
                if (PaywayList[i].payid == Constants.PAY_METUAN
                    || PaywayList[i].payid == Constants.PAY_KOUBEI
                    || PaywayList[i].payid == Constants.PAY_TAKEOUT_ELM)
                {
                    PaywayList.RemoveAt(i);
                }
            }
            #endregion

            // The first five remaining methods become buttons on the main panel (BindPaywayList).
            // Every later method goes to the popup list (BindOtherPaywayList), whose paid total
            // CalcMasterPayment shows as TotalOtherPaywayAmt. Example: eight methods give five
            // buttons and three popup entries.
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
        /// 默认选中现金支付方式
        /// </summary>
        private void SelectDefaultPayWay()
        {
            //默认选中配置的支付方式
            t_bi_paywayDto cash = PaywayList.FirstOrDefault(x => x.payid == Constants.PAY_CASH);
            // Cash is the fallback selection after almost every payment step. InitSelectPayWay
            // reads payid from its argument, so this relies on PaywayList containing a cash entry.
            InitSelectPayWay(cash);
        }

        /// <summary>
        /// 初始选中的支付方式
        /// </summary>
        /// <param name="payWay"></param>
        private void InitSelectPayWay(t_bi_paywayDto payWay)
        {
            //清除选中
            PaywayList.ForEach(u =>
            {
                // Clears every selection flag first, so only one method shows as selected.
                // Selection then uses the PaywayList entry with the same payid, not the object
                // passed in, which may be a clone.
                u.IsSelected = false;
            });
            SelectPayway = PaywayList.FirstOrDefault(c => c.payid == payWay.payid);
            if (SelectPayway != null)
            {
                SelectPayway.IsSelected = true;
            }

            if (SelectPayway != null)
            {
                // The selected method's rate becomes the bill's rate, and any typed amount is
                // divided by it. Example: "100" with rate 0.8 becomes "125.00". Rates of 0 and 1
                // leave the text unchanged.
                decimal  rate = SelectPayway.rate;
                this.Master.rate = rate;
                if (!string.IsNullOrWhiteSpace(PayAmtText) && rate != 0 && rate != 1)
                {
                    PayAmtText = (Convert.ToDecimal(PayAmtText) / rate).ToString("f2");
                }
            }
        }

        /// <summary>
        /// 计算总金额，抹零,界面初始化赋值
        /// </summary>
        private void CalcMasterInfo()
        {
            // Folds the manual remove-zero amount (HandRemoveZeroAmt) and the promotion reduction
            // (cxreduceamt) into RemoveZero and roundamt. It writes their total as a remove-zero
            // payment row, loads saved pre-settlement payments, and refreshes the input and
            // quick-cash buttons. CalcMasterTotal reruns it after clearing SalePaywaylist, so the
            // remove-zero row is rebuilt here each time.
            decimal removeZeroAmt = Master.RemoveZero;
            // Example: RemoveZero 0.3, HandRemoveZeroAmt 0.5 and cxreduceamt 2 give removeZeroAmt
            // 2.8 and RemoveZero 2.8, roundamt grows by 2.5, and one remove-zero row of 2.8 is
            // written. A negative cxreduceamt is ignored, while any non-zero hand amount, even a
            // negative one, is applied.
            if (Master.HandRemoveZeroAmt != 0)
            {
                removeZeroAmt += Master.HandRemoveZeroAmt;
                Master.RemoveZero += Master.HandRemoveZeroAmt;
                Master.roundamt += Master.HandRemoveZeroAmt;
                Master.Dueinamt = Master.Dueinamt;
            }
            if (Master.cxreduceamt > 0)
            {
                removeZeroAmt += Master.cxreduceamt;
                Master.RemoveZero += Master.cxreduceamt;
                Master.roundamt += Master.cxreduceamt;
                Master.Dueinamt = Master.Dueinamt;
            }
            // SaveRemoveZeroLog runs only for a non-zero total, so no zero remove-zero row is
            // created.
            if (removeZeroAmt != 0)
            {
                SaveRemoveZeroLog(removeZeroAmt);
            }
            //预结算
            if (!IsTempPay && Master.tablestatus == EnumTableStatus.预结算)
            {
                BusinessResult salePayResult = hostTablePayTmpBusiness.GetSalePayFornowList(Master.saleid, true);
                if (salePayResult.Success && salePayResult.Data != null)
                {
                    var paywayFornoList = (List<t_sale_payway_fornowDto>)salePayResult.Data;
                    if (paywayFornoList != null && paywayFornoList.Count > 0)
                    {
                        var paywayList = paBusiness.ToSalePaywayList(paywayFornoList);
                        var fornoPayAmt = paywayList.Sum(c => c.rramt);
                        Master.payment += fornoPayAmt;
                        Master.Dueinamt = Master.Dueinamt;
                        foreach (var item in paywayList)
                        {
                            SalePaywaylist.Add(item);
                        }

                    }
                }
                else
                {
                    // If loading the saved payments fails, the user sees the message and the
                    // dialog goes on without those rows.
                    CMessageBox.Show("获取预结算支付方式数据失败" + salePayResult.Message);
                }
            }


            // InitPayText runs before FastPayInfoView so the input shows the refreshed due.
            // InitPayText rebuilds the quick-cash list itself when something is due, and the call
            // after it does so in every case.
            InitPayText();
            FastPayInfoView();
        }


        /// <summary>
        /// 初始化支付金额显示
        /// </summary>
        private void InitPayText()
        {
            //四舍五入的值
            Master.Dueinamt = Master.Dueinamt;
            // When PayAllMoney is "1" or in refund mode, the full remaining due (ShowDueinamt) is
            // prefilled with no change. Otherwise the input keeps whatever it held. The quick-cash
            // list is rebuilt only while something is due, then focus goes back to the input.
            if (CommBusiness.cashRegisterParam.PayAllMoney == "1" || refundMode)
            {
                PayAmtText = Master.ShowDueinamt.ToString("f2");
                ChangeAmtText = "0";
            }
            if (Master.Dueinamt != 0)
            {
                FastPayInfoView();
            }
            txtInputFocus?.Invoke();
        }

        /// <summary>
        /// 选择支付方式
        /// </summary>
        /// <param name="obj"></param>
        private void ActionPay(object obj)
        {
            // Button handler shared by the main buttons and the popup. It selects the clicked
            // method, then either settles at once when nothing is due or hands off to that
            // method's handler. Cash and other plain methods pass through the hand-off untouched;
            // their amount is booked later by OKCommand or a quick-cash button.
            t_bi_paywayDto payWay = (t_bi_paywayDto)obj;
            SeviceLayer.Log4NetService.NotesToFile("点击支付按钮选择" + payWay.name);
            PaywayList.ForEach(u =>
            {
                u.IsSelected = false;
            });
            SelectPayway = PaywayList.FirstOrDefault(c => c.payid == payWay.payid);
            SelectPayway.IsSelected = true;
            #region 验证
            //已无待付金额，直接确认支付
            if (Master.Dueinamt == 0 || Master.ShowDueinamt == 0)
            {
                ActionOK();
                return;
            }
            else
            {
                txtInputFocus.Invoke();
            }
            // A method with stopflag 1 is refused after it has already been selected. The
            // selection stays, but nothing is booked.
            if (payWay.stopflag == 1)
            {
                CMessageBox.Show("很抱歉,支付方式" + payWay.name + "被停用");
                return;
            }
            // Refunds can't go back through Alipay, WeChat or UnionPay from this dialog, so those
            // methods are refused in refund mode.
            if (refundMode)
            {
                if (payWay.payid == Constants.PAY_ALIPAY || payWay.payid == Constants.PAY_WECHAT || payWay.payid == Constants.PAY_UNIONPAY)
                {
                    CMessageBox.Show(ConstantMessages.RefundModelWechatWarning);
                    return;
                }
            }
            // Methods with a rate other than 0 or 1 convert the typed amount and store the rate on
            // the bill. Example: "50" with rate 2 becomes "25.00", and Master.rate keeps 2 for
            // later remove-zero and quick-cash steps.
            if (payWay.rate != 0 && payWay.rate != 1)
            {
                Master.rate = payWay.rate;
                if (!string.IsNullOrWhiteSpace(PayAmtText))
                {
                    decimal payAmt = Convert.ToDecimal(PayAmtText) / payWay.rate;
                    PayAmtText = payAmt.ToString("f2");
                }
            }
            #endregion

            #region 验证支付

            string payId = payWay.payid;
            //会员卡
            if (payId == Constants.PAY_VIP)
            {
                // If no usable member is loaded (none, id 0 or no balance), a card is read.
                // Otherwise the user either keeps the loaded member or chooses to read a new card.
                // LoginVip returning more than 0 means a card was read and passed the status
                // check. Refund mode and members without coupons pay by card directly; the others
                // go through the coupon dialog.
                bool isRead = false;
                if (Member == null || ((BaseModel)Member).id == 0 || Member.nowmoney <= 0)
                {
                    isRead = true;
                }
                else
                {
                    if (CMessageBox.Show(ConstantMessages.InputOrReadMemberCard, CMessageBoxButton.YesNo) != CMessageBoxResult.OK)
                    {
                        isRead = true;
                    }
                }
                if (!isRead || LoginVip() > 0)
                {
                    if (refundMode || Member.favcount <= 0)
                    {
                        MemberCardPay(payWay);
                    }
                    else
                    {
                        MemberCouponPay(payWay);
                    }
                }
                // Every special handler ends by selecting cash again. After a card, coupon, online
                // or voucher step, the next amount typed by hand defaults to cash.
                SelectDefaultPayWay();
            }
            //抹零
            else if (payId == Constants.PAY_REMOVE)
            {
                RemoveZeroPayWay(payWay);
                SelectDefaultPayWay();
            }
            //线上支付
            else if (payId == Constants.PAY_ALIPAY || payId == Constants.PAY_WECHAT || payId == Constants.PAY_UNIONPAY)
            {
                OnlinePayWay(payWay);
                SelectDefaultPayWay();
            }
            else if (payId == Constants.PAY_FAVOURABLE)
            {
                InputFavourablePay(payWay);
                SelectDefaultPayWay();
            }
            else if (payId == Constants.PAY_JKONECARD)
            {
                JKOneCardPayWay(payWay);
                SelectDefaultPayWay();
            }
            else if (payId == Constants.PAY_DOUYIN)
            {
                DouYinPayWay(payWay);
                SelectDefaultPayWay();
            }
            // Runs for every click, including plain methods, so the input and quick-cash list
            // always match the current due.
            InitPayText();
            #endregion
        }

        /// <summary>
        /// 线上支付
        /// </summary>
        /// <param name="payWay"></param>
        private void OnlinePayWay(t_bi_paywayDto payWay)
        {
            // Refuses online payment when no payment platform is configured. Otherwise it puts the
            // full remaining due in the input with no change and validates it with
            // SelectComMessage before the online dialog opens with that amount, the bill number
            // and the bill lines.
            if (CommBusiness.PaymentPlat == EnumPaymentPlatForm.Null)
            {
                CMessageBox.Show(ConstantMessages.PayFlatError);
                return;
            }
            decimal amt = Master.ShowDueinamt;
            PayAmtText = amt.ToString();
            ChangeAmtText = "0";
            if (SelectComMessage() < 0)
            {
                return;
            }
            PayOnlineView view = new PayOnlineView(amt, Master.billno, BaseHelper.ToObservableCollection(DetailList), "");
            PayOnlineViewModel pvm = (PayOnlineViewModel)view.DataContext;
            bool? isOk = view.ShowDialog(OwnerWindow);
            // The result is booked when the dialog returns true, or when it returns a payway
            // whatever its result. PayComDispose is given the payway the dialog returned, not the
            // one that was clicked.
            if (isOk == true || pvm.ReturnPayway != null)
            {
                t_bi_paywayDto returnPaywayDto = pvm.ReturnPayway;
                PayComDispose(returnPaywayDto);
            }
        }
        #endregion
        #region 抹零
        /// <summary>
        /// 现金抹零
        /// </summary>
        /// <param name="payWay"></param>
        private void RemoveZeroPayWay(t_bi_paywayDto payWay)
        {
            #region 验证
            // Manual remove-zero is allowed only while money is due and the user has the
            // remove-zero right. The dialog shows the current due and the existing remove-zero
            // amount divided by Master.rate, and the amount entered is multiplied back by the
            // rate. Example: rate 0.5 and an existing row of 1 show 2; entering 0.4 adds 0.2.
            if (Master.Dueinamt <= 0)
            {
                return;
            }
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("现金抹零", OwnerWindow))
            {
                return;
            }
            #endregion
            #region 界面
            decimal removeZeroAmt = 0m;
            t_sale_paywayDto removeZeroModel = SalePaywaylist.FirstOrDefault(x => x.payid == Constants.PAY_REMOVE);
            if (removeZeroModel != null)
            {
                removeZeroAmt = removeZeroModel.payamt;
            }
            var view = new PayRemoveZeroView(Master.ShowDueinamt, removeZeroAmt/ Master.rate);
            bool? result = view.ShowDialog(OwnerWindow);
            #endregion
            if (result == true)
            {
                PayRemoveZeroViewModel vm = (PayRemoveZeroViewModel)view.DataContext;
                decimal removeZero = vm.RemoveZeroAmt* Master.rate;
                // The amount is recorded in three places: RemoveZero, which lowers the due;
                // HandRemoveZeroAmt, which CalcMasterInfo reads again whenever totals are
                // recomputed; and the remove-zero payment row written by SaveRemoveZeroLog.
                Master.RemoveZero += removeZero;
                Master.Dueinamt = Master.Dueinamt;
                Master.HandRemoveZeroAmt += removeZero;
                RemoveZeroRemark = vm.Reason;
                SeviceLayer.Log4NetService.NotesToFile("订单" + Master.billno + "抹零" + removeZero + "总数" + Master.RemoveZero);
                SaveRemoveZeroLog(removeZero);
                //操作日志
                Master.opertype = 4;
                Master.operremark = vm.Reason;
                Master.operamt = removeZero;
            }
        }

        /// <summary>
        /// 保存抹零
        /// </summary>
        /// <param name="removeZeroAmt"></param>
        private void SaveRemoveZeroLog(decimal removeZeroAmt)
        {
            // Adds the amount to the single remove-zero row, or creates that row through
            // InsertSalePaywayDto when it is missing, and copies RemoveZeroRemark onto the
            // remove-zero payway. Without a configured remove-zero method nothing is recorded and
            // the screen is not refreshed.
            t_bi_paywayDto payWayDto = PaywayList.FirstOrDefault(u => u.payid.Equals(Constants.PAY_REMOVE));
            if (payWayDto != null)
            {
                payWayDto.payremark = RemoveZeroRemark;
                t_sale_paywayDto saleRemoveZero = SalePaywaylist.FirstOrDefault(a => a.payid.Equals(Constants.PAY_REMOVE));
                if (saleRemoveZero != null)
                {
                    // Updating the row in place keeps one remove-zero row per bill. payamt and
                    // faceamt grow by the amount, and rramt by the amount times the rate. Example:
                    // a row of 0.5 plus 0.3 at rate 1 becomes 0.8 in all three fields.
                    saleRemoveZero.payamt = saleRemoveZero.payamt + removeZeroAmt;
                    saleRemoveZero.rramt = saleRemoveZero.rramt + removeZeroAmt * payWayDto.rate;
                    saleRemoveZero.faceamt = saleRemoveZero.faceamt + removeZeroAmt;
                }
                else
                {
                    SalePaywaylist = paBusiness.InsertSalePaywayDto(Master.saleid, payWayDto, removeZeroAmt, 0, SalePaywaylist);
                }
                InitPayText();
                CalcMasterPayment();
            }
        }
        #endregion
        /// <summary>
        /// 更多支付方式中选择支付
        /// </summary>
        /// <param name="obj"></param>
        private void ActionOtherPay(object obj)
        {
            // Hides the popup first, then handles the click exactly like a main-panel button.
            ShowMorePopup = false;
            popup = 0;
            ActionPay(obj);
        }
        /// <summary>
        /// 点击更多支付方式
        /// </summary>
        /// <param name="obj"></param>
        private void ActionShowOtherPayway(object obj)
        {
            // popup mirrors ShowMorePopup as 0 or 1, so each click of the more button flips the
            // popup between shown and hidden.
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
        /// 取消支付
        /// </summary>
        private void ActionCancel()
        {
            // Asks before leaving only when there are rows that closing would reverse. Remove-zero
            // rows, pre-settlement rows (fornowflag 1) and deposit rows don't count, which matches
            // the rows the cancel helpers skip. Answering no keeps the dialog open with every row
            // intact.
            if (SalePaywaylist.Where(x => x.payid != Constants.PAY_REMOVE && x.fornowflag != 1 && string.IsNullOrWhiteSpace(x.depositonlyid)).Count() > 0)
            {
                if (CMessageBox.Show("是否退出当前支付？", "", CMessageBoxButton.YesNo) != CMessageBoxResult.OK)
                {
                    return;
                }
            }
            ClosePayManageView();
        }

        #region  确认支付
        /// <summary>
        /// 确认支付
        /// </summary>
        private void ActionOK()
        {
            // isconfirm stops a second confirm while one is running. It is cleared after
            // PayComDispose even if that throws, because the catch takes every exception.
            if (isconfirm)
            {
                return;
            }
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("确认支付", OwnerWindow))
            {
                return;
            }
            // The typed amount is validated before anything is logged or booked. A failed check
            // leaves the rows and the header unchanged.
            if (SelectComMessage() < 0)
            {
                return;
            }
            SeviceLayer.Log4NetService.NotesToFile("点击确认支付");
            // Sets the shared CommBusiness.bprintfp receipt flag from the dialog's toggle before
            // settling, so the checkbox state decides whether a receipt is printed.
            if (TicPrintFlag)
            {
                CommBusiness.bprintfp = true;//结账打印小票
            }
            else
            {
                CommBusiness.bprintfp = false;
            }
            isconfirm = true;
            try
            {
                PayComDispose(SelectPayway);
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("确认支付异常" + ex.ToString());
                CMessageBox.Show(ex.Message);
            }
            isconfirm = false;
        }
        /// <summary>
        /// 判断支付的值
        /// </summary>
        /// <returns></returns>
        private int SelectComMessage()
        {
            #region 验证
            // Returns 1 when the typed amount may be booked, or -1 after telling the user why not.
            // Text that doesn't parse counts as 0. It passes the range checks and is caught only
            // by the empty-or-zero check, which applies only while Dueinamt is non-zero.
            decimal payAmt;
            decimal.TryParse(PayAmtText, out payAmt);
            if (payAmt > Constants.MaxNumber)
            {
                CMessageBox.Show(ConstantMessages.MaxNumberOverflowWarning);
                // An amount over Constants.MaxNumber, or a negative one outside refund mode, also
                // clears the input so the bad value can't be confirmed again.
                PayAmtText = "";
                return -1;
            }
            if (refundMode == false)
            {
                if (payAmt < 0)
                {
                    CMessageBox.Show(ConstantMessages.MinNumberOverflowWarning);
                    PayAmtText = "";
                    return -1;
                }
            }
            if (SelectPayway == null)
            {
                CMessageBox.Show(ConstantMessages.PleaseSelectPayWarning);
                return -1;
            }
            if (Master.Dueinamt != 0)
            {
                // While money is due, an empty or zero amount is refused. With nothing due, an
                // empty input is allowed so confirm can settle a fully paid bill.
                if (string.IsNullOrWhiteSpace(PayAmtText) || (!string.IsNullOrWhiteSpace(PayAmtText) && payAmt == 0))
                {
                    CMessageBox.Show(ConstantMessages.PayAmtNullWarning, "", CMessageBoxButton.OK);
                    return -1;
                }
            }
            //找零金额
            decimal changeAmt;
            decimal.TryParse(ChangeAmtText, out changeAmt);
            // With ChangeAmtLessHundred set to "1", change of 100 or more is refused. Example:
            // Showamt 20 and 150 typed give change 130, so the payment is refused.
            if (CommBusiness.cashRegisterParam.ChangeAmtLessHundred == "1" && changeAmt >= 100)
            {
                CMessageBox.Show(ConstantMessages.ChangeAmtMoreHunderOverFlowWarning);
                return -1;
            }
            if (refundMode)
            {
                if (!string.IsNullOrWhiteSpace(PayAmtText))
                {
                    // A refund may not exceed the bill. Example: payment -30, typed -50 and
                    // Showamt -60 give |-80| > |-60|, so it is refused.
                    if (Math.Abs(Master.payment + payAmt) > Math.Abs(Master.Showamt))
                    {
                        //退款金额大于实结
                        CMessageBox.Show(ConstantMessages.PaymentReOverFlowWarning);
                        return -1;
                    }
                }
            }

            #endregion
            return 1;
        }

        /// <summary>
        /// 操作支付业务
        /// </summary>
        /// <param name="payWay"></param>
        private void PayComDispose(t_bi_paywayDto payWay)
        {
            #region 判断返回的对象
            // Booking step used by every payment path. It adds a row for payWay with the amount in
            // PayAmtText and recalculates the header. When nothing remains due, it uploads card
            // and coupon charges, settles the deposit, saves the bill and closes the dialog on
            // success. Callers set PayAmtText, and for card payments the member fields on payWay,
            // beforehand.
            if (payWay == null)
            {
                CMessageBox.Show(ConstantMessages.PayWayIsNullWarning);
                return;
            }
            decimal payAmt;
            decimal.TryParse(PayAmtText, out payAmt);
            decimal changeAmt;
            decimal.TryParse(ChangeAmtText, out changeAmt);
            SeviceLayer.Log4NetService.NotesToFile("金额已经付完掩饰");
            // 线上支付完成-自动结账
            if (Master.Dueinamt <= 0)
            {
                if (SalePaywaylist.Where(c => c.payid != Constants.PAY_REMOVE).Count() > 0)
                {
                    List<t_sale_paywayDto> salePaywayList = paBusiness.QuerySalePaywayList(Master.saleid);
                    if (salePaywayList != null && salePaywayList.Count() > 0)
                    {
                        decimal paySum = salePaywayList.Sum(c => c.rramt);
                        if (paySum >= Master.amt)
                        {
                            SeviceLayer.Log4NetService.NotesToFile("线上结账已完成 账单" + Master.saleid + "清除界面数据");
                            BaseOKClose();
                            return;
                        }
                    }
                }
            }
            #endregion
            // A row is added while something is due, or when the bill shown is zero (Showamt 0). A
            // zero amount still adds a row when there is no remove-zero row yet, so a zero bill
            // can get a row.
            if (Master.Dueinamt != 0 || Master.Showamt == 0)
            {
                if (payWay != null)
                {
                    SeviceLayer.Log4NetService.NotesToFile("支付方式" + payWay.name + "支付" + PayAmtText);
                }
                //支付
                if (payAmt != 0 || SalePaywaylist.Where(c => c.payid == Constants.PAY_REMOVE).Count() <= 0)
                {
                    SalePaywaylist = paBusiness.InsertSalePaywayDto(Master.saleid, payWay, payAmt, changeAmt, SalePaywaylist);
                }
            }

            // Saving needs at least one row. Without one the user is told, the event is logged,
            // and nothing is recalculated.
            if (SalePaywaylist.Count <= 0)
            {
                CMessageBox.Show(ConstantMessages.SalePaywayZeroCountWarning);
                SeviceLayer.Log4NetService.NotesToFile(ConstantMessages.SalePaywayZeroCountWarning);
                return;
            }

            // Every member-card row must carry a vipid, because UploadMemberPay sends the charge
            // by that id.
            if (SalePaywaylist.FirstOrDefault(c => c.payid == Constants.PAY_VIP && string.IsNullOrWhiteSpace(c.vipid)) != null)
            {
                CMessageBox.Show(ConstantMessages.MemberPayWayZeroVipIdWarning);
                return;
            }
            //计算支付
            Master = paBusiness.PayCalculation(Master, SelectPayway, payAmt);
            //客显
            printDisplayBusiness.DisplayHandle(Master.changeamt.ToString(), DisplayInfoType.ShowChange);
            // The input is cleared so the next amount starts empty. InitPayText refills it
            // afterwards only when PayAllMoney is "1" or in refund mode.
            PayAmtText = "";
            // The bill settles when the due is exactly zero, when it is below zero outside refund
            // mode (an overpayment that gives change), or when the shown due is zero.
            if (Master.Dueinamt == 0 || ((refundMode == false && Master.Dueinamt <= 0) || Master.ShowDueinamt == 0))
            {
                //上传会员卡、专用券、通卡支付，失败则不结账
                if (UploadOnlinePay() < 0)
                {
                    return;
                }
                ReturnDeposit();
                // Payment is recomputed from the rows' payamt, leaving out remove-zero rows, so a
                // remove-zero amount is never counted as money taken.
                Master.payment = SalePaywaylist.Where(c => c.payid != Constants.PAY_REMOVE).Sum(a => a.payamt);
                //退货不找零
                if (refundMode)
                {
                    Master.changeamt = 0;
                }
                //现金支付弹出钱箱
                if (SalePaywaylist.Where(c => c.payid == Constants.PAY_CASH).Count() > 0)
                {
                    // The cash drawer opens only when the bill includes at least one cash row.
                    CashBusiness.PushCashBoxHandle();
                }
                //预结算支付
                if (IsTempPay && CommBusiness.tableParam.TableStopPay == "1")
                {
                    BusinessResult fornowResult = paBusiness.SavePayawyFornow(Master, TempPayFornowID, DetailList, SalePaywaylist);
                    if (fornowResult.Success)
                    {
                        BaseOKClose();
                        return;
                    }
                    CMessageBox.Show(fornowResult.Message + "不影响下次请用挂单恢复");
                }
                else
                {
                    if (paBusiness.SavePayInfo(Master, BaseHelper.ToObservableCollection(DetailList), SalePaywaylist))
                    {
                        BaseOKClose();
                        return;
                    }
                    CMessageBox.Show("保存支付信息失败");
                }
            }

            // Refreshes the input, the quick-cash list and the per-method totals after a partial
            // payment. Cash is selected again while something is still due.
            InitPayText();
            CalcMasterPayment();
            if (Master.Dueinamt != 0)
            {
                SelectDefaultPayWay();
            }
        }
        /// <summary>
        /// 快捷支付
        /// </summary>
        /// <param name="obj"></param>
        private void ActionCashFastPay(object obj)
        {
            // Quick-cash button handler, where obj is the button text. It books exactly that
            // amount through the selected method, or cash if none is selected. A method shown as a
            // button (paytype 1) is refused unless it is cash.
            if (obj == null)
            {
                return;
            }
            string payAmtText = obj.ToString();
            if (string.IsNullOrWhiteSpace(payAmtText))
            {
                return;
            }
            if (Master.Dueinamt == 0)
            {
                return;
            }
            decimal payAmt = 0m;
            if (string.IsNullOrWhiteSpace(payAmtText))
            {
                return;
            }
            decimal.TryParse(payAmtText, out payAmt);
            if (payAmt == 0)
            {
                return;
            }
            //没有付款方式
            if (SelectPayway == null)
            {
                SelectDefaultPayWay();
            }
            if (SelectPayway == null)
            {
                CMessageBox.Show("请选择付款方式");
                return;
            }
            if (!SelectPayway.payid.Equals(Constants.PAY_CASH) && SelectPayway.paytype == 1)
            {
                CMessageBox.Show("使用快捷支付方式不能选择按钮形式的支付方式");
                return;
            }
            // Master.rate is refreshed from the selected method. PayAmtText ends up as the button
            // amount, which is what SelectComMessage and PayComDispose read. Example: due 37.5 and
            // the "50" button book 50, and the change then sent to the display comes from
            // Master.changeamt after PayCalculation.
            PayAmtText = Master.ShowDueinamt.ToString("f2");
            ChangeAmtText = "0";
            Master.rate = SelectPayway.rate;
            if (!string.IsNullOrWhiteSpace(PayAmtText) && Master.rate != 0)
            {
                PayAmtText = (Convert.ToDecimal(PayAmtText) / Master.rate).ToString("f2");
            }
            PayAmtText = payAmtText;
            if (SelectComMessage() < 0)
            {
                return;
            }
            PayComDispose(SelectPayway);
        }
        #endregion


        /// <summary>
        /// 获取快捷支付金额
        /// </summary>
        private void FastPayInfoView()
        {
            // Builds the quick-cash amounts from the due. The list holds the exact due, the next
            // multiples of 5 (only above 100), 10, 50 and 100, and below 100 one more value of 50
            // or 100 plus the due's remainder modulo 10. The values are then sorted and duplicates
            // removed.
            decimal factAmt = Master.Dueinamt;
            decimal hundredAmt = 0m;
            if (factAmt == 100)
            {
                hundredAmt = 100;
            }
            else
            {
                // hundredAmt is the next hundred strictly above the due, except that a due of
                // exactly 100 stays 100. Example: 250 gives 300 and 99 gives 100. It fills every
                // slot that no rule below overwrites.
                hundredAmt = ((int)(factAmt / 100) + 1) * 100;
            }
            decimal[] fastAmts = new decimal[] { factAmt, hundredAmt, hundredAmt, hundredAmt, hundredAmt, hundredAmt, hundredAmt, hundredAmt };
            if (factAmt % 5 != 0 && factAmt > 100)
            {
                fastAmts[1] = ((int)(factAmt / 5) + 1) * 5;
            }
            if (factAmt % 10 != 0)
            {
                fastAmts[2] = ((int)(factAmt / 10) + 1) * 10;
            }
            if (factAmt % 50 != 0)
            {
                fastAmts[3] = ((int)(factAmt / 50) + 1) * 50;
            }
            if (factAmt % 100 != 0)
            {
                fastAmts[4] = ((int)(factAmt / 100) + 1) * 100;
            }
            // Example with due 37.5: the array is [37.5, 100, 40, 50, 100, 100, 57.5, 100]. Slot 1
            // stays 100 because the multiple-of-5 rule applies only above 100, and slot 6 is 50 +
            // 7.5.
            if (factAmt < 50)
            {
                if (factAmt % 5 != 0)
                {
                    fastAmts[6] = 50 + factAmt % 10;
                }
            }
            else if (factAmt < 100 && factAmt % 5 != 0)
            {
                fastAmts[6] = 100 + factAmt % 10;
            }
            //排序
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
                decimal amt = fastAmts[i];
                //去重
                if (string.IsNullOrWhiteSpace(FastPayText.FirstOrDefault(c => c == amt.ToString())))
                {
                    if (!refundMode)
                    {
                        FastPayText.Add(amt.ToString());
                    }
                    else
                    {
                        FastPayText.Add(amt >= 0 ? "" : amt.ToString());
                    }
                }
            }
            // With fewer than five entries, the largest amount is added again for every index up
            // to 5, giving six entries. Example: a due of 100 fills every slot with 100, dedup
            // leaves one entry, and five more copies of 100 are added.
            if (FastPayText.Count < 5)
            {
                for (int i = FastPayText.Count; i <= 5; i++)
                {
                    FastPayText.Add(maxAmt.ToString());
                }
            }
        }

        /// <summary>
        /// 计算主界面显示
        /// </summary>
        private void CalcMasterPayment()
        {
            // Sets every method's payamt to 0, then sums the rows by payid into the matching
            // PaywayList entry so each button shows what it has paid. Rows whose payid is not in
            // PaywayList, such as the removed takeout platforms, are not shown.
            // TotalOtherPaywayAmt is the total for methods in the popup list.
            foreach (var item in PaywayList)
            {
                item.payamt = 0;//重置
            }
            //绑定支付方式值
            var salePayWayGroupBy = SalePaywaylist.GroupBy(c => c.payid);
            foreach (var item in salePayWayGroupBy)
            {
                var bindPayWay = PaywayList.FirstOrDefault(c => c.payid.Equals(item.Key));
                if (bindPayWay != null)
                {
                    bindPayWay.payamt = item.Sum(q => q.payamt);
                }
            }
            TotalOtherPaywayAmt = SalePaywaylist.Where(c => BindOtherPaywayList.ToList().Exists(g => g.payid.Equals(c.payid))).Sum(e => e.payamt);
        }

        /// <summary>
        /// 输入金额修改
        /// </summary>
        /// <param name="obj"></param>
        private void ActionTextChanged(object obj)
        {
            //计算找零
            if (!string.IsNullOrWhiteSpace(PayAmtText) && SelectPayway != null && !refundMode && SelectPayway.changeflag == 1)
            {
                // Live change is calculated only for methods with changeflag 1 outside refund
                // mode. The total paid is the typed amount plus ShowPayment, and whatever exceeds
                // Showamt is change. Example: Showamt 95, ShowPayment 20 and 100 typed give change
                // "25.00".
                decimal totalPayAmt = 0m;
                decimal payAmt = 0m;
                decimal.TryParse(PayAmtText, out payAmt);
                totalPayAmt = payAmt + Master.ShowPayment;
                if (totalPayAmt > Master.Showamt)
                {
                    ChangeAmtText = (totalPayAmt - Master.Showamt).ToString("f2");
                }
                else
                {
                    ChangeAmtText = "0";
                }
            }
            //退货金额转为负数
            if (refundMode && !string.IsNullOrWhiteSpace(PayAmtText) && PayAmtText.Trim() != "" && PayAmtText.Substring(PayAmtText.Length - 1, 1) != "")
            {
                // In refund mode the typed text is turned negative with two decimals, for example
                // "12" becomes "-12.00". Text that isn't a number is left as typed because the
                // conversion error is caught.
                try
                {
                    PayAmtText = (Math.Abs(Convert.ToDecimal(PayAmtText)) * -1).ToString("f2");
                }
                catch
                {
                }
            }
            // With nothing due, any input is cleared, since there is nothing left to book.
            if (Master.Dueinamt == 0)
            {
                PayAmtText = "";
                return;
            }
            SeviceLayer.Log4NetService.NotesToFile("" + PayAmtText);
        }

        #region  折扣相关
        /// <summary>
        /// 账单级打折
        /// </summary>
        private void ActionBillDiscount()
        {
            // A bill discount needs detail lines, the bill-discount right, and no payment yet.
            // Master.payment > 0 blocks it, because CalcMasterTotal below clears every booked row.
            // Cancelling the discount dialog changes nothing.
            if (DetailList.Count <= 0)
            {
                return;
            }
            if (!UserAuthManageHelper.CheckMenuAuth("账单级折扣", OwnerWindow))
            {
                return;
            }
            if (Master.payment > 0)
            {
                CMessageBox.Show(ConstantMessages.PaymentDiscountWarning);
                return;
            }
            var view = new PosDiscountView(CurrentTable, DetailList);
            if (view.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            PosDiscountViewModel vm = (PosDiscountViewModel)view.DataContext;
            SeviceLayer.Log4NetService.NotesToFile(string.Format("账单折扣{0}，新版账单级折扣原因{1}", vm.Discount, vm.Reason));
            #region 计算折扣
            foreach (t_sale_detail_tmpDto detail in DetailList)
            {
                // Product info is loaded once for each line that lacks it. Lines whose product has
                // dscflag other than 1 are skipped, and so are gifts (presentflag 1). A line whose
                // product info still can't be found is discounted.
                if (detail.ProductInfo == null)
                {
                    detail.ProductInfo = saleDetailBusiness.GetDetailProductInfo(detail);
                }
                if (detail.ProductInfo != null && detail.ProductInfo.dscflag != 1)
                {
                    SeviceLayer.Log4NetService.NotesToFile("商品:" + detail.productname + " " + ConstantMessages.GoodsNoDiscount);
                    continue;
                }
                //赠送不能打折
                if (detail.presentflag == 1)
                {
                    SeviceLayer.Log4NetService.NotesToFile("商品:" + detail.productname + " " + ConstantMessages.PresentProdNoDiscount);
                    continue;
                }
                saleDetailBusiness.DetailDiscount(detail, vm.Discount, vm.Reason);
                //原始的详单也要打折
                t_sale_detail_tmpDto detailTableOrg = DetailListOrg?.FirstOrDefault(c => c.onlyid.Equals(detail.onlyid));
                //找到对应的账单数据
                if (detailTableOrg != null)
                {
                    saleDetailBusiness.DetailDiscount(detailTableOrg, vm.Discount, vm.Reason);
                }
            }

            //计算主单总额
            CalcMasterTotal();
            #endregion
        }

        /// <summary>
        /// 计算总金额
        /// </summary>
        public void CalcMasterTotal()
        {
            // Recomputes the header from DetailList, then drops every booked row and reruns
            // CalcMasterInfo, which rebuilds the remove-zero row and reloads pre-settlement rows.
            // In this class it runs only after ActionBillDiscount has checked that nothing is
            // paid, or through LoginVip when only remove-zero rows exist.
            tableMasterBusiness.MasterCalc(CurrentTable, DetailList);
            Master.Dueinamt = Master.Dueinamt;
            SalePaywaylist.Clear();
            CalcMasterInfo();
        }
        #endregion
        #region  会员相关
        /// <summary>
        /// 会员登录
        /// </summary>
        private void ActionMemberLogin()
        {
            // Reads a card and makes it the current member, repricing the bill if nothing is paid
            // yet. Nothing is charged; the result of LoginVip is not used.
            LoginVip();
        }

        /// <summary>
        /// 会员卡支付
        /// </summary>
        /// <param name="payWay"></param>
        private void MemberCardPay(t_bi_paywayDto payWay = null)
        {
            #region 验证
            // Charges the loaded member's card for the remaining due, capped by the member limit
            // and the balance, after a password check. A null payWay means the configured
            // member-card method is used, as SetMember does. Every early return leaves the rows
            // and the balance unchanged.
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
            decimal nowMoney = Member.nowmoney;
            // Outside refund mode, a member who has topped up but has no balance left is refused.
            // In refund mode, a member who has never topped up is refused, since there is nothing
            // on the card to refund to.
            if (refundMode == false)
            {
                if (Member.alladdmoney > 0 && nowMoney <= 0)
                {
                    CMessageBox.Show(ConstantMessages.MemberNowMoneyNotEnoughWarning);
                    return;
                }
            }
            if (refundMode == true)
            {
                if (Member.alladdmoney <= 0)
                {
                    CMessageBox.Show(ConstantMessages.MemberRefundNotAddMoneyWarning);
                    return;
                }
            }
            if (SalePaywaylist != null)
            {
                // A card can't be combined with an Alipay row or a Douyin voucher row that has
                // favcardnotpay 1. Either one blocks the card payment.
                short useFavourNum = (short)SalePaywaylist.Where(c => c.payid == Constants.PAY_ALIPAY && c.favcardnotpay == 1).Count();
                if (useFavourNum > 0)
                {
                    CMessageBox.Show(ConstantMessages.MemberCardFavourPayWarning);
                    return;
                }
            }
            if (SalePaywaylist != null)
            {//抖音团购券不可与会员卡同用
                short useFavourNum = (short)SalePaywaylist.Where(c => c.payid == Constants.PAY_DOUYIN && c.favcardnotpay == 1).Count();
                if (useFavourNum > 0)
                {
                    CMessageBox.Show(ConstantMessages.MemberCardFavourPayWarning);
                    return;
                }
            }
            if (refundMode == false)
            {
                if (Member.nowmoney <= 0)
                {
                    return;
                }
            }

            // Card payments need the online system. Offline, a refund returns without a message
            // while a sale shows a warning.
            if (CommBusiness.systemParam.IsOnline == false)
            {
                if (refundMode == false)
                    CMessageBox.Show(ConstantMessages.ShouldBeOnlineWarning, CMessageBoxIcon.Question, Constants.Prompt);
                return;
            }

            decimal payAmt = Master.ShowDueinamt;
            // If the balance doesn't cover the due, the user may pay part of it. Example: balance
            // 30 and due 50 bring up a prompt; answering yes goes on, and the amount is capped to
            // 30 further down.
            if (nowMoney - payAmt < 0)
            {
                if (CMessageBox.Show(ConstantMessages.MemberNowMOneyNotEnough + nowMoney.ToString() + ConstantMessages.NotCanPayByMemberCard, "询问", CMessageBoxButton.YesNo) != CMessageBoxResult.OK)
                {
                    return;
                }
            }
            //默认支付方式
            t_bi_paywayDto DefautltPayway = ObjectCopierExtensions.DeepClone<t_bi_paywayDto>(payWay);
            if (DefautltPayway == null)
            {
                PaywayList.ForEach(u => { u.IsSelected = false; });
                var Payway = PaywayList.FirstOrDefault(c => c.payid.Equals(Constants.PAY_VIP));
                if (Payway == null)
                {
                    SeviceLayer.Log4NetService.NotesToFile("会员卡支付 - 默认支付方式数据库丢失");
                    return;
                }
                else
                {
                    Payway.IsSelected = true;
                    DefautltPayway = ObjectCopierExtensions.DeepClone<t_bi_paywayDto>(Payway);
                }
            }
            // An empty or zero input defaults to the whole due, and the change box is reset.
            if (string.IsNullOrWhiteSpace(PayAmtText) || Convert.ToDecimal(PayAmtText) == 0)
            {
                PayAmtText = payAmt.ToString("f2");
                ChangeAmtText = "0";
            }
            decimal currentPayAmt = Convert.ToDecimal(PayAmtText);
            #endregion
            #region 金额修改
            // The amount is capped three times in order: by the member's sale limit when it is
            // positive, by the balance, and by the due. Example: typed 200, limit 150, balance 120
            // and due 200 give 120. CheckMemberSaleLimit can still refuse the capped amount.
            if (!refundMode)
            {
                #region 限额
                //会员限额
                var vipLimit = MemberManageHelper.memberBusiness.GetVIPSaleLimitAmount(Member, Master.Showamt);
                if (vipLimit > 0)
                {
                    if (currentPayAmt > vipLimit)
                    {
                        currentPayAmt = vipLimit;
                    }
                }
                if (nowMoney < currentPayAmt)
                {
                    currentPayAmt = nowMoney;
                }
                if (currentPayAmt > payAmt)
                {
                    currentPayAmt = payAmt;
                }

                if (MemberManageHelper.CheckMemberSaleLimit(Master, Member, SalePaywaylist, currentPayAmt) < 0)
                {
                    return;
                }
                #endregion
            }
            if (!refundMode)
            {
                // The card password is asked only for sales, not refunds. A wrong or cancelled
                // password stops the payment before the balance changes.
                if (MemberManageHelper.CheckVipPassword(Member, OwnerWindow) < 0)
                {
                    return;
                }
            }
            #endregion
            //扣减会员余额
            Member.nowmoney = Member.nowmoney - (currentPayAmt);
            #region 界面
            // The member's id, number, name, type and new balance are stamped on the payway, and
            // InsertSalePaywayDto copies them into the row from there.
            DefautltPayway.vipid = Member.vipid;
            DefautltPayway.vipno = Member.vipno;
            DefautltPayway.vipname = Member.vipname;
            DefautltPayway.vipnowmoney = Member.nowmoney;
            DefautltPayway.viptypeid = Member.typeid;
            PayAmtText = currentPayAmt.ToString("f2");//默认全部
            PayComDispose(DefautltPayway);
            #endregion
        }
        /// <summary>
        /// 会员卡带优惠券支付
        /// </summary>
        /// <param name="payWay"></param>
        private void MemberCouponPay(t_bi_paywayDto payWay = null)
        {
            #region 验证
            // Runs the same checks as MemberCardPay except the balance ones, then opens the coupon
            // dialog. Coupons that are selected with qty > 0 are booked first through
            // FavourablePayWay; then the card amount chosen in the dialog is charged if anything
            // is still due.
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
            if (refundMode == true)
            {
                if (Member.alladdmoney <= 0)
                {
                    CMessageBox.Show(ConstantMessages.MemberRefundNotAddMoneyWarning);
                    return;
                }
            }
            if (SalePaywaylist != null)
            {
                short useFavourNum = (short)SalePaywaylist.Where(c => c.payid == Constants.PAY_ALIPAY && c.favcardnotpay == 1).Count();
                if (useFavourNum > 0)
                {
                    CMessageBox.Show(ConstantMessages.MemberCardFavourPayWarning);
                    return;
                }
            }
            if (SalePaywaylist != null)
            {//抖音团购券不可与会员卡同用
                short useFavourNum = (short)SalePaywaylist.Where(c => c.payid == Constants.PAY_DOUYIN && c.favcardnotpay == 1).Count();
                if (useFavourNum > 0)
                {
                    CMessageBox.Show(ConstantMessages.MemberCardFavourPayWarning);
                    return;
                }
            }

            if (CommBusiness.systemParam.IsOnline == false)
            {
                if (refundMode == false)
                    CMessageBox.Show(ConstantMessages.ShouldBeOnlineWarning, CMessageBoxIcon.Question, Constants.Prompt);
                return;
            }

            decimal payAmt = Master.ShowDueinamt;
            //默认支付方式
            t_bi_paywayDto DefautltPayway = ObjectCopierExtensions.DeepClone<t_bi_paywayDto>(payWay);
            if (DefautltPayway == null)
            {
                PaywayList.ForEach(u => { u.IsSelected = false; });
                var Payway = PaywayList.FirstOrDefault(c => c.payid.Equals(Constants.PAY_VIP));
                if (Payway == null)
                {
                    SeviceLayer.Log4NetService.NotesToFile("会员卡支付 - 默认支付方式数据库丢失");
                    return;
                }
                else
                {
                    Payway.IsSelected = true;
                    DefautltPayway = ObjectCopierExtensions.DeepClone<t_bi_paywayDto>(Payway);
                }
            }
            if (string.IsNullOrWhiteSpace(PayAmtText) || Convert.ToDecimal(PayAmtText) == 0)
            {
                PayAmtText = payAmt.ToString("f2");
            }
            decimal currentPayAmt = Convert.ToDecimal(PayAmtText);
            #endregion
            #region 界面
            PayMemberPayCouponView couponView = new PayMemberPayCouponView(Member, Master, DetailList, SalePaywaylist.ToList());
            var result = couponView.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            PaySelectCouponViewModel vm = (PaySelectCouponViewModel)couponView.DataContext;
            // Only coupons that are both selected and given a quantity count. If none are picked,
            // the dialog can still lead to a plain card charge.
            var selectVipFavList = vm.VipFavList.ToList().FindAll(z => z.IsSelected && z.qty > 0);
            if (selectVipFavList.Count > 0)
            {
                //优惠券支付方式
                t_bi_paywayDto favPayWay = paBusiness.QueryPayway(Constants.PAY_FAVOURABLE);
                if (favPayWay == null)
                {
                    CMessageBox.Show("使用优惠券数据丢失");
                    SeviceLayer.Log4NetService.NotesToFile("使用优惠券数据丢失");
                }
                else
                {
                    FavourablePayWay(favPayWay, selectVipFavList);
                    // Booking the coupons selects cash again, so the member-card method is
                    // selected once more before the card part.
                    InitSelectPayWay(DefautltPayway);
                }
            }
            //会员
            var totalCount = vm.PayAmt;
            // vm.PayAmt is the card amount chosen in the dialog. It is charged only when positive
            // and when the coupons did not already clear the due; the password is asked only for
            // sales.
            if (totalCount > 0 && Master.Dueinamt > 0)
            {
                if (!refundMode)
                {
                    if (MemberManageHelper.CheckVipPassword(Member, OwnerWindow) < 0)
                    {
                        return;
                    }
                }
                Member.nowmoney = Member.nowmoney - totalCount;
                DefautltPayway.vipid = Member.vipid;
                DefautltPayway.vipno = Member.vipno;
                DefautltPayway.vipname = Member.vipname;
                DefautltPayway.vipnowmoney = Member.nowmoney;
                DefautltPayway.viptypeid = Member.typeid;
                PayAmtText = totalCount.ToString("f2");//默认全部
                PayComDispose(DefautltPayway);
            }
            #endregion
        }
        /// <summary>
        /// 登录会员
        /// </summary>
        /// <returns>1成功  -1失败</returns>
        private int LoginVip()
        {
            // Reads a card through MemberManageHelper, checks its status and makes a DeepClone of
            // it the current member. Returns 1 on success, or -1 when reading is cancelled or the
            // status check fails.
            t_vip_infoDto memberInfo = MemberManageHelper.MemberRead(OwnerWindow);
            if (memberInfo == null)
            {
                return -1;
            }
            if (MemberManageHelper.CheckMemberOkStatus(memberInfo) < 0)
            {
                return -1;
            }
            // Prices are recalculated for the member only while nothing but remove-zero rows
            // exists. Once a real payment is booked, the totals stay as they are.
            bool isNotInSalePay = false;
            if (SalePaywaylist.Where(c => c.payid != Constants.PAY_REMOVE).Count() <= 0)
            {
                isNotInSalePay = true;
            }
            Member = ObjectCopierExtensions.DeepClone<t_vip_infoDto>(memberInfo);
            if (isNotInSalePay)
            {
                //数据重新加载
                RefashPriceByMember();
            }
            // The bill's member is replaced while nothing is paid, or set when the bill has none.
            // Otherwise only Member changes, for paying with this card.
            if (isNotInSalePay || string.IsNullOrWhiteSpace(Master.vipid))
            {
                Master.vipid = memberInfo.vipid;
                Master.vipno = memberInfo.vipno;
                Master.vipname = memberInfo.vipname;
                Master.vipmobile = memberInfo.mobile;
            }
            // The fresh server balance is reduced by the card rows already booked in this dialog
            // for the same member. Example: balance 100 and an earlier row with rramt 30 leave 70.
            if (SalePaywaylist.Count > 0)
            {//退货不用计算线上积分余额
                if (!refundMode)
                {
                    decimal vipPayAmt = SalePaywaylist.ToList().FindAll(a => a.vipid == Member.vipid && a.payid == Constants.PAY_VIP).Sum(b => b.rramt);//扣除已用会员卡支付的余额
                    if (vipPayAmt > 0)
                    {
                        if (refundMode)//退货逻辑
                        {
                            Member.nowmoney = Member.nowmoney + vipPayAmt;
                        }
                        else
                        {
                            Member.nowmoney = Member.nowmoney - vipPayAmt;
                        }
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// 根据会员信息重新计算单价
        /// </summary>
        private void RefashPriceByMember()
        {
            // DetailList is replaced by a copy of DetailListOrg, so the original prices stay. Each
            // line is repriced for the member, promotion gifts are worked out again, and then the
            // totals are recomputed.
            DetailList = ObjectCopierExtensions.DeepClone<List<t_sale_detail_tmpDto>>(DetailListOrg);
            //重新计算折扣单价
            for (int i = (DetailList.Count - 1); i >= 0; i--)
            {
                saleDetailBusiness.ReloadPrice(DetailList[i], Member, true);
            }
            PromotionsHelper.GetPresent(DetailList, CurrentTable, Member);
            CalcMasterTotal();
        }

        /// <summary>
        /// 上传会员卡、专用券、通卡支付
        /// </summary>
        /// <returns></returns>
        private int UploadOnlinePay()
        {
            // Uploads run in this order: member card, coupons, one-card. The first failure stops
            // the rest. Douyin vouchers are verified when they are added, in DouYinPayWay, not
            // here.
            if (UploadMemberPay() < 0)
            {
                return -1;
            }
            if (UploadCouponPay() < 0)
            {
                return -1;
            }
            if (UploadJKOneCardPay() < 0)
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 上传会员卡支付
        /// </summary>
        /// <returns></returns>
        private int UploadMemberPay()
        {
            // Charges each card row that has not been uploaded yet with its payamt and marks it
            // uploaded (onlinepayokflag 1), so a retry after a failed save does not charge it
            // twice. The server's new balance is stored on the row.
            List<t_sale_paywayDto> vipPays = SalePaywaylist.ToList().FindAll(a => a.payid == Constants.PAY_VIP && !string.IsNullOrWhiteSpace(a.vipid) && a.onlinepayokflag != 1);
            foreach (t_sale_paywayDto vipPay in vipPays)
            {
                decimal orderPrice = vipPay.payamt;
                BusinessResult result = apiMemberBusiness.MemberPay(Master.billno, vipPay.vipid, vipPay.vipno, vipPay.payid,
                    vipPay.payname, orderPrice);
                if (!result.Success)
                {
                    CMessageBox.Show(result.Message);
                    return -1;
                }
                vipPay.onlinepayokflag = 1;
                if (result.Data != null)
                {
                    t_vip_infoDto temp = (t_vip_infoDto)result.Data;
                    vipPay.vipnowmoney = temp.nowmoney;
                }
            }
            return 1;
        }

        /// <summary>
        /// 撤销已上传的支付
        /// </summary>
        /// <returns></returns>
        private int CancelOnlinePay()
        {
            // Runs all four reversals whatever each one returns. Each returns 1 if it reversed
            // anything, and any reversal brings up a message with the bill number. Always returns
            // 1.
            int memberCount = CancelMemberPay();
            int couponCount = CancelCouponPay();
            int elleNiaCount = CancelJKOneCardPay();
            int douYinCount = CancelDouYinPay();
            if (memberCount + couponCount + elleNiaCount + douYinCount > 0)
            {
                CMessageBox.Show(Master.billno + "");
            }
            return 1;
        }

        /// <summary>
        /// 撤销会员卡支付
        /// </summary>
        /// <returns></returns>
        private int CancelMemberPay()
        {
            // Reverses uploaded card rows by sending the same amount negated for the same bill and
            // member. Pre-settlement and deposit rows are left alone, and each reversed row's flag
            // goes back to 0.
            var list = SalePaywaylist.ToList().FindAll(c => c.payid == Constants.PAY_VIP
                  && !string.IsNullOrWhiteSpace(c.vipid) && c.onlinepayokflag == 1 && c.fornowflag != 1 && string.IsNullOrWhiteSpace(c.depositonlyid));
            foreach (var item in list)
            {
                decimal orderPrice = item.payamt;
                SeviceLayer.Log4NetService.NotesToFile(Master.billno + "撤退会员卡账号" + item.payname + "会员付款" + orderPrice.ToString());
                apiMemberBusiness.MemberPay(Master.billno, item.vipid, item.vipno, item.payid,
                      item.payname, orderPrice * -1);
                item.onlinepayokflag = 0;
            }
            if (list.Count == 0)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// 关闭支付界面
        /// </summary>
        private void ClosePayManageView()
        {
            // Reverses uploaded charges, logging any exception instead of passing it on. Then, for
            // a table checkout with PayReserveVip "1" whose member changed since opening, it saves
            // the bill header and lines on a background task before closing.
            SeviceLayer.Log4NetService.NotesToFile(Master.billno + "");
            try
            {
                CancelOnlinePay();
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("" + ex.ToString());
            }
            // Example: a bill opened without a member (VipId null) and then paid after a card read
            // has a Master.vipid that differs, so the bill is saved in the background. A bill
            // whose vipid is still null is never saved here.
            if (FastFoodFlag == 0 && payType == EnumPayType.Pay && CommBusiness.cashRegisterParam.PayReserveVip == "1" && Master.vipid != null && !Master.vipid.Equals(VipId))
            {
                Task.Run(() =>
                {
                    hostTableMasterTmpBusiness.upSaleMasterTmp(CurrentTable, DetailList, true);
                    SeviceLayer.Log4NetService.NotesToFile("" + Master.saleid + "" + Master.vipid + "" + Master.vipno);
                });
            }
            BaseClose();
        }
        #endregion

        #region  专用券
        /// <summary>
        /// 录入专用券支付
        /// </summary>
        /// <param name="payWay"></param>
        private void InputFavourablePay(t_bi_paywayDto payWay)
        {
            // Typed coupon numbers need the online system, money due and a sale rather than a
            // refund, plus a loaded member; one is read if missing. The number dialog calls
            // CheckFavourableNo for each entry, which fills inputFavourableList, and those coupons
            // are then booked.
            if (CommBusiness.systemParam.IsOnline == false)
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
            if (Member == null || ((BaseModel)Member).id == 0)
            {
                if (LoginVip() < 0)
                {
                    return;
                }
            }
            if (inputFavourableList == null)
            {
                inputFavourableList = new List<VipFavourableDto>();
            }
            // The list is emptied before the number dialog opens, so only coupons accepted in this
            // dialog get booked.
            inputFavourableList.Clear();
            var inputView = new PosInputNumberView(EnumPosInputNumberViewType.InputFavourableNo, new DelegatePosInputNumberCheck(CheckFavourableNo));
            if (inputView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            if (inputFavourableList.Count <= 0)
            {
                return;
            }
            FavourablePayWay(payWay, inputFavourableList);
        }

        /// <summary>
        /// 校验录入的券号
        /// </summary>
        /// <param name="favNo"></param>
        /// <returns></returns>
        private int CheckFavourableNo(string favNo)
        {
            // Looks the number up for the member and takes the coupon list from the third element
            // of ArrayData. Returns -1 with a message if the lookup fails, nothing matches, a
            // coupon is already booked, the per-bill count would be exceeded, or a category coupon
            // covers none of the lines.
            BusinessResult result = apiMemberBusiness.GetMemberFavPayList(Member.vipid, Master, DetailList, 100, 1, favNo);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return -1;
            }
            if ((object[])result.ArrayData != null)
            {
                inputFavourableList = ((ObservableCollection<VipFavourableDto>)((object[])result.ArrayData)[2]).ToList();
            }
            if (inputFavourableList == null || inputFavourableList.Count <= 0)
            {
                CMessageBox.Show("" + favNo + "");
                return -1;
            }
            foreach (var favourable in inputFavourableList)
            {
                //已使用的券
                if (SalePaywaylist.Any(c => c.vipFavourableDto != null && !string.IsNullOrWhiteSpace(c.vipFavourableDto.fno) && c.vipFavourableDto.fno.Equals(favourable.fno)))
                {
                    CMessageBox.Show("" + favNo + "");
                    return -1;
                }
                // Coupons that share fid and the same validity dates count together. Example: with
                // billcount 2 and two already booked, a third is refused. A billcount of 0 or less
                // skips the check.
                decimal usedQty = SalePaywaylist.Where(c => c.vipFavourableDto != null && c.vipFavourableDto.fid == favourable.fid && c.vipFavourableDto.validstart == favourable.validstart && c.vipFavourableDto.validend == favourable.validend).Sum(c => c.vipFavourableDto.qty);
                if (favourable.billcount > 0 && usedQty + 1 > favourable.billcount)
                {
                    CMessageBox.Show(string.Format("", favourable.name, favourable.billcount));
                    return -1;
                }
                favourable.qty = 1;
                // A category coupon (favtype 2) is worth its value on the matched lines. That
                // value is tested on a DeepClone of DetailList and must be positive.
                if (favourable.favtype == 2 && DravaTro.ViewModelHelper.PayManageHelper.GetFavPayAmtByItems(favourable, ObjectCopierExtensions.DeepClone<List<t_sale_detail_tmpDto>>(DetailList)) <= 0)
                {
                    CMessageBox.Show("");
                    return -1;
                }
            }
            return 1;
        }

        /// <summary>
        /// 专用券支付
        /// </summary>
        /// <param name="favPayWay"></param>
        /// <param name="selectVipFavList"></param>
        private void FavourablePayWay(t_bi_paywayDto favPayWay, List<VipFavourableDto> selectVipFavList)
        {
            // Books each coupon as its own row until nothing is due. A category coupon's value
            // comes from the matched lines; any other coupon is faceamt × qty. The amount booked
            // is the smaller of that value and the due. Example: due 30 and two 20 coupons in one
            // entry give 40, capped to 30, and later coupons are skipped.
            foreach (var selectFavourable in selectVipFavList)
            {
                if (Master.Dueinamt == 0)
                {
                    break;
                }
                //支付方式
                t_bi_paywayDto payWayDto = ObjectCopierExtensions.DeepClone<t_bi_paywayDto>(favPayWay);
                decimal amt = 0;
                if (selectFavourable.favtype == 2)
                {//类别券
                    amt = DravaTro.ViewModelHelper.PayManageHelper.GetFavPayAmtByItems(selectFavourable, DetailList);
                }
                else
                {
                    amt = selectFavourable.faceamt * selectFavourable.qty;//根据金额计算

                }
                if (amt != 0)
                {
                    decimal favFactAmt = Master.Dueinamt > amt ? amt : Master.Dueinamt;
                    payWayDto.faceamt = selectFavourable.faceamt;
                    payWayDto.voucher = selectFavourable.fno;
                    payWayDto.vipid = Member?.vipid;
                    payWayDto.vipFavourableDto = selectFavourable;
                    PayAmtText = favFactAmt.ToString("f2");
                    PayComDispose(payWayDto);
                }
            }
        }
        /// <summary>
        /// 专用券核销
        /// </summary>
        /// <returns></returns>
        private int UploadCouponPay()
        {

            // Verifies each coupon row that isn't verified yet against the bill and its lines, and
            // marks it on success. The first failure stops the loop, and earlier coupons stay
            // marked.
            foreach (var item in SalePaywaylist.ToList().FindAll(c => c.payid == Constants.PAY_FAVOURABLE && c.onlinepayokflag != 1))
            {
                BusinessResult UploadFavRresult = apiCouponBusiness.Verify(item.vipid, Master, DetailList, item.vipFavourableDto);
                if (!UploadFavRresult.Success)
                {
                    CMessageBox.Show(UploadFavRresult.Message);
                    return -1;
                }
                item.onlinepayokflag = 1;
            }
            return 1;
        }

        /// <summary>
        /// 撤销专用券核销
        /// </summary>
        /// <returns></returns>
        private int CancelCouponPay()
        {
            // Reverses verified coupon rows other than pre-settlement and deposit rows, calling
            // UnVerify with the row's member and the bill number for each one, then clears the
            // flag.
            var list = SalePaywaylist.ToList().FindAll(a => a.payid == Constants.PAY_FAVOURABLE && a.onlinepayokflag == 1 && a.fornowflag != 1 && string.IsNullOrWhiteSpace(a.depositonlyid));
            if (list.Count > 0)
            {
                foreach (var item in list)
                {
                    SeviceLayer.Log4NetService.NotesToFile(Master.billno + "撤退专用券" + item.payname + "会员付款" + item.payamt.ToString());
                    apiCouponBusiness.UnVerify(item.vipid, Master.billno);
                    item.onlinepayokflag = 0;
                }
                return 1;
            }
            return 0;
        }
        #endregion

        #region  会员读卡
        /// <summary>
        /// 读会员卡支付
        /// </summary>
        private void ActionMemberReadClick()
        {
            // The read button always reads a card, unlike the member-card payway button, which may
            // reuse the loaded member. It needs the member-card method to be configured.
            t_bi_paywayDto payWayDto = paBusiness.QueryPayway(Constants.PAY_VIP);
            if (payWayDto == null)
            {
                CMessageBox.Show("支付方式会员卡未定义");
                return;
            }
            if (LoginVip() > 0)
            {
                if (refundMode || Member.favcount <= 0)
                {
                    MemberCardPay(payWayDto);
                }
                else
                {
                    MemberCouponPay(payWayDto);
                }

            }
            SelectDefaultPayWay();
        }
        #endregion

        /// <summary>
        /// 按指定金额添加支付方式
        /// </summary>
        /// <param name="payWay"></param>
        /// <param name="payAmt"></param>
        /// <param name="changeAmt"></param>
        private void AddSalePayway(t_bi_paywayDto payWay, decimal payAmt, decimal changeAmt)
        {
            // Books a fixed amount without SelectComMessage and without the settlement step;
            // deposits and Douyin vouchers use it. PayCalculation runs with SelectPayway before
            // the row for payWay is added. The bill is not saved here even if the due reaches
            // zero, so settlement happens on the next confirm.
            PayAmtText = payAmt.ToString("f2");
            //计算支付
            Master = paBusiness.PayCalculation(Master, SelectPayway, payAmt);
            SalePaywaylist = paBusiness.InsertSalePaywayDto(Master.saleid, payWay, payAmt, changeAmt, SalePaywaylist);

            //界面
            InitPayText();
            CalcMasterPayment();
            if (Master.Dueinamt != 0)
            {
                SelectDefaultPayWay();
            }
        }

        #region 定金相关
        /// <summary>
        /// 初始化定金支付
        /// </summary>
        private void InitClickDepositPayFlag()
        {
            // Deposits are looked up only for table bills with TableDepositFlag "1" while online.
            // When a deposit exists it is kept in DepoistDto and the more area becomes visible. It
            // isn't applied until UseDepositFlag is set.
            if (FastFoodFlag != 0)
            {
                return;
            }
            if (CommBusiness.tableParam.TableDepositFlag != "1")
            {
                return;
            }
            if (CommBusiness.systemParam.IsOnline == false)
            {
                SeviceLayer.Log4NetService.NotesToFile("离线模式不查询订单定金数据");
                return;
            }
            var result = depositBusiness.GetDepositListBySaleID(CurrentTable.tmp.saleid);
            if (result.Success == false)
            {
                CMessageBox.Show("获取账单定金数据失败" + result.Message);
                return;
            }
            else
            {
                if (result.Data != null)
                {
                    DepoistDto = (t_deposit_flowDto)result.Data;
                }
            }

            if (DepoistDto == null)
            {
                return;
            }
            ShowMoreVisibility = Visibility.Visible;
            return;
        }
        /// <summary>
        /// 使用定金
        /// </summary>
        private void UseDeposit()
        {
            #region 使用定金
            if (DepoistDto == null)
            {
                return;
            }
            if (Master.Dueinamt <= 0)
            {
                return;
            }
            var payway = paBusiness.QueryPayway(DepoistDto.payid);
            if (payway == null)
            {
                SeviceLayer.Log4NetService.NotesToFile("支付方式" + DepoistDto.payid + "未维护");
                return;
            }
            payway.depositonlyid = DepoistDto.onlyid;
            payway.wxclientid = DepoistDto.third_order_no;
            payway.wxtrade = DepoistDto.trade_no;
            // The deposit covers at most the remaining due, then is converted by the method's
            // rate. Example: due 80, deposit rramt 100 and rate 0.8 give paywayPay 100; with
            // payamt 100, refundamt is 0.
            decimal depositMinPayAmt = Master.ShowDueinamt > DepoistDto.rramt ? DepoistDto.rramt : Master.ShowDueinamt;
            decimal paywayPay = depositMinPayAmt;
            if (payway.rate != 1 && payway.rate != 0)
            {
                paywayPay = depositMinPayAmt / payway.rate;
            }
            AddSalePayway(payway, paywayPay, 0);
            // The deposit is marked settled and the unused part is set as refundamt, never below
            // 0. ReturnDeposit passes that amount on at settlement.
            DepoistDto.status = (int)EnumDepositStatus.已结算;
            DepoistDto.refundamt = DepoistDto.payamt - paywayPay > 0 ? DepoistDto.payamt - paywayPay : 0;

            #endregion
        }
        /// <summary>
        /// 取消定金
        /// </summary>
        private void CancelDeposit()
        {
            // Without a deposit row, the whole deposit is marked for refund. Otherwise the last
            // deposit row is removed, its rramt is taken out of payment, its payamt is added to
            // refundamt, and the status goes back to unsettled.
            if (DepoistDto == null)
            {
                return;
            }
            var hasDeposit = SalePaywaylist.Where(c => !string.IsNullOrWhiteSpace(c.depositonlyid)).Any();
            if (!hasDeposit)
            {
                DepoistDto.refundamt = DepoistDto.payamt;
                return;
            }
            //目前定金不支付找零
            for (int i = SalePaywaylist.Count - 1; i >= 0; i--)
            {
                if (!string.IsNullOrWhiteSpace(SalePaywaylist[i].depositonlyid))
                {
                    decimal subPayAmt = SalePaywaylist[i].rramt;
                    Master.payment = Master.payment - subPayAmt;
                    DepoistDto.status = (int)EnumDepositStatus.未结算;
                    DepoistDto.refundamt = DepoistDto.refundamt + SalePaywaylist[i].payamt;//折算金额需要转换
                    SalePaywaylist.RemoveAt(i);
                    break;
                }
            }

            InitPayText();
            //计算电子支付信息
            CalcMasterPayment();
            if (Master.Dueinamt != 0)
            {
                SelectDefaultPayWay();
            }
            return;
        }
        /// <summary>
        /// 定金扣除金额
        /// </summary>
        private void DepositChanged()
        {
            // Called from the UseDepositFlag setter, so ticking the option applies the deposit and
            // unticking it takes the deposit back out.
            if (UseDepositFlag == true)
            {
                UseDeposit();
            }
            else
            {
                CancelDeposit();
            }
        }


        /// <summary>
        /// 返还定金信息
        /// </summary>
        private void ReturnDeposit()
        {
            // Called at settlement. It passes a DeepClone of the deposit to
            // PayManageHelper.ReturnDeposit and, when that succeeds with a positive refund, sets a
            // tip with the amount and the deposit's method asking staff to refund it by hand.
            if (DepoistDto == null)
            {
                return;
            }
            t_deposit_flowDto realRefunDto = ObjectCopierExtensions.DeepClone<t_deposit_flowDto>(DepoistDto);
            var mayOk = DravaTro.ViewModelHelper.PayManageHelper.ReturnDeposit(realRefunDto);
            if (mayOk && realRefunDto.refundamt > 0)
            {
                SettleAmtDtoTips = "存在定金金额需要现金返还,返还金额" + realRefunDto.refundamt.ToString("f2") + "（存的支付方式：" + realRefunDto.payname + "）" + "还请手动退款";
            }
        }

        #endregion
        #region  通用卡相关
        /// <summary>
        /// 通卡支付
        /// </summary>
        /// <param name="payWay"></param>
        private void JKOneCardPayWay(t_bi_paywayDto payWay)
        {
            // One-card payment needs the online system, card money enabled, money due and a card
            // that was read. Unlike the member card, it uses Dueinamt, not ShowDueinamt, for the
            // shortfall check and the default amount.
            if (CommBusiness.systemParam.IsOnline == false)
            {
                CMessageBox.Show(ConstantMessages.ShouldBeOnlineWarning, CMessageBoxIcon.Question, Constants.Prompt);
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
            t_vip_infoDto memberInfo = ReadElleNia();
            if (memberInfo == null)
            {
                return;
            }
            decimal nowMoney = memberInfo.nowmoney;
            if (refundMode == false)
            {
                if (nowMoney <= 0)
                {
                    CMessageBox.Show(ConstantMessages.MemberNowMoneyNotEnoughWarning);
                    return;
                }
            }
            // If the balance doesn't cover the due, answering yes sets the amount to the balance.
            // Example: balance 40 and due 60 give "40.00".
            if (nowMoney - Master.Dueinamt < 0)
            {
                if (CMessageBox.Show(ConstantMessages.MemberNowMOneyNotEnough + nowMoney.ToString() + ConstantMessages.NotCanPayByMemberCard, "询问", CMessageBoxButton.YesNo) != CMessageBoxResult.OK)
                {
                    return;
                }
                else
                {
                    PayAmtText = nowMoney.ToString("f2");
                }
            }
            if (string.IsNullOrWhiteSpace(PayAmtText) || Convert.ToDecimal(PayAmtText) == 0)
            {
                PayAmtText = Master.Dueinamt.ToString("f2");
            }
            decimal currentPayAmt = Convert.ToDecimal(PayAmtText);
            if (refundMode == false)
            {
                if (MemberManageHelper.CheckElleNiaVipPassword(memberInfo, OwnerWindow) < 0)
                {
                    return;
                }
            }
            // The card holder becomes the bill's member only when the bill has none yet.
            if (string.IsNullOrWhiteSpace(Master.vipid))
            {
                Master.vipid = memberInfo.vipid;
                Master.vipno = memberInfo.vipno;
                Master.vipname = memberInfo.vipname;
                Master.vipmobile = memberInfo.mobile;
            }
            //扣减卡内余额
            memberInfo.nowmoney = memberInfo.nowmoney - currentPayAmt;
            payWay.vipid = memberInfo.vipid;
            payWay.vipno = memberInfo.vipno;
            payWay.vipname = memberInfo.vipname;
            payWay.vipnowmoney = memberInfo.nowmoney;
            payWay.viptypeid = memberInfo.typeid;
            PayAmtText = currentPayAmt.ToString("f2");
            PayComDispose(payWay);
        }
        /// <summary>
        /// 读通用卡
        /// </summary>
        /// <returns></returns>
        private t_vip_infoDto ReadElleNia()
        {
            // Works like LoginVip but leaves Member alone. It reduces the card's balance by
            // one-card rows already booked for the same card, and returns null when reading is
            // cancelled or the status check fails.
            t_vip_infoDto elleNiaInfo = MemberManageHelper.MemberReadJKOneCard(OwnerWindow);
            if (elleNiaInfo == null)
            {
                return null;
            }
            if (MemberManageHelper.CheckMemberOkStatus(elleNiaInfo) < 0)
            {
                return null;
            }
            if (SalePaywaylist.Count > 0)
            {//退货不用计算线上积分余额
                if (!refundMode)
                {
                    decimal vipPayAmt = SalePaywaylist.ToList().FindAll(a => a.vipid == elleNiaInfo.vipid && a.payid == Constants.PAY_JKONECARD).Sum(b => b.rramt);//扣除已用通卡支付的余额
                    if (vipPayAmt > 0)
                    {
                        if (refundMode)//退货逻辑
                        {
                            elleNiaInfo.nowmoney = elleNiaInfo.nowmoney + vipPayAmt;
                        }
                        else
                        {
                            elleNiaInfo.nowmoney = elleNiaInfo.nowmoney - vipPayAmt;
                        }
                    }
                }
            }
            return elleNiaInfo;
        }

        /// <summary>
        /// 上传通卡支付
        /// </summary>
        /// <returns></returns>
        private int UploadJKOneCardPay()
        {
            // Charges each one-card row that isn't uploaded yet for payamt minus subsidyamt.
            // Example: 50 with a 5 subsidy sends 45 with the bill number. The first failure stops
            // the loop.
            List<t_sale_paywayDto> vipPays = SalePaywaylist.ToList().FindAll(a => a.payid == Constants.PAY_JKONECARD && !string.IsNullOrWhiteSpace(a.vipid) && a.onlinepayokflag != 1);
            foreach (t_sale_paywayDto vipPay in vipPays)
            {
                decimal orderPrice = vipPay.payamt;
                decimal subsidypayamt = vipPay.subsidyamt;
                decimal realpayamt = orderPrice - subsidypayamt;
                BusinessResult result = apiElleNiaMemberBusiness.OneCardMemberPay(vipPay.vipid, vipPay.vipno, vipPay.payid,
                    vipPay.payname, realpayamt, Master.billno, "");
                if (!result.Success)
                {
                    CMessageBox.Show(result.Message);
                    return -1;
                }
                vipPay.onlinepayokflag = 1;
            }
            return 1;
        }

        /// <summary>
        /// 撤销通卡支付
        /// </summary>
        /// <returns></returns>
        private int CancelJKOneCardPay()
        {
            // Reverses uploaded one-card rows other than pre-settlement and deposit rows, sending
            // the same net amount (payamt minus subsidyamt) to the unpay call.
            List<t_sale_paywayDto> vipPays = SalePaywaylist.ToList().FindAll(a => a.payid == Constants.PAY_JKONECARD && !string.IsNullOrWhiteSpace(a.vipid) && a.onlinepayokflag == 1 && a.fornowflag != 1 && string.IsNullOrWhiteSpace(a.depositonlyid));
            foreach (t_sale_paywayDto vipPay in vipPays)
            {
                if (vipPay.onlinepayokflag == 1)
                {
                    decimal orderPrice = vipPay.payamt;
                    decimal subsidypayamt = vipPay.subsidyamt;
                    decimal realpayamt = orderPrice - subsidypayamt;
                    SeviceLayer.Log4NetService.NotesToFile(Master.billno + "撤退通卡" + vipPay.payname + "会员付款" + realpayamt.ToString());
                    apiElleNiaMemberBusiness.OneCardMemberUnPay(vipPay.vipid, vipPay.vipno, vipPay.payid,
                        vipPay.payname, realpayamt, Master.billno);
                    vipPay.onlinepayokflag = 0;
                }
            }
            if (vipPays.Count == 0)
            {
                return 0;
            }
            return 1;
        }
        #endregion

        #region  抖音团购券
        /// <summary>
        /// 抖音支付
        /// </summary>
        /// <param name="payWay"></param>
        private void DouYinPayWay(t_bi_paywayDto payWay)
        {
            // Opens the Douyin dialog with the rows, lines and due. The voucher picked there is
            // checked with the server first, and only a successful check books a cloned payway row
            // that carries the order id as voucher, through AddSalePayway with the voucher's
            // payamt.
            if (CommBusiness.systemParam.IsOnline == false)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            if (Master.Dueinamt <= 0)
            {
                return;
            }
            PayDouYinView douYinView = new PayDouYinView(SalePaywaylist, DetailList, Master.Dueinamt);
            var flag = douYinView.ShowDialog(OwnerWindow);
            if (flag == false)
            {
                return;
            }
            PayDouYinViewModel viewModel = douYinView.DataContext as PayDouYinViewModel;
            var douYinFavourableModel = viewModel.douYinFavourableModel;
            decimal couponPayMoney = douYinFavourableModel.payamt;
            //验证团购券
            var result = apiDouYinPayBusiness.Verify(Master.billno, Master.saleid, douYinFavourableModel);
            if (!result.Success)
            {
                CMessageBox.Show("验证抖音团购券失败" + result.Message);
                SeviceLayer.Log4NetService.NotesToFile("验证抖音团购券失败" + result.Message);
                return;
            }
            t_bi_paywayDto payWayDto = ObjectCopierExtensions.DeepClone<t_bi_paywayDto>(payWay);
            payWayDto.voucher = douYinFavourableModel.order_id;
            AddSalePayway(payWayDto, couponPayMoney, 0);
        }

        /// <summary>
        /// 撤销抖音团购券
        /// </summary>
        /// <returns></returns>
        private int CancelDouYinPay()
        {
            // UnVerify takes only the sale id, so it is called with the same id once for each
            // matching row.
            var cancelList = SalePaywaylist.ToList().FindAll(c => c.payid == Constants.PAY_DOUYIN
                        && !string.IsNullOrWhiteSpace(c.voucher) && c.onlinepayokflag == 1 && c.fornowflag != 1);
            foreach (var item in cancelList)
            {
                SeviceLayer.Log4NetService.NotesToFile(Master.billno + "撤退抖音团购券" + item.payname + "会员付款" + item.payamt.ToString());
                apiDouYinPayBusiness.UnVerify(Master.saleid);
                item.onlinepayokflag = 0;
            }
            if (cancelList.Count == 0)
                return 0;
            return 1;
        }
        #endregion
        #endregion

#region C自动生成属性
public tableMasterTmpDto CurrentTable
{
get => currentTable;
set
{
currentTable = value;
RaisePropertyChanged(() => CurrentTable);
}
}
public string PayAmtText
{
get => payAmtText;
set
{
payAmtText = value;
RaisePropertyChanged(() => PayAmtText);
}
}
public string ChangeAmtText
{
get => changeAmtText;
set
{
changeAmtText = value;
RaisePropertyChanged(() => ChangeAmtText);
}
}
public bool PrintFlag
{
get => printFlag;
set
{
printFlag = value;
RaisePropertyChanged(() => PrintFlag);
}
}
private Visibility switchBoxTicketVisibility = Visibility.Collapsed;
public Visibility SwitchBoxTicketVisibility
{
get => switchBoxTicketVisibility;
set
{
switchBoxTicketVisibility = value;
RaisePropertyChanged(() => SwitchBoxTicketVisibility);
}
}
public bool TicPrintFlag
{
get => ticPrintFlag;
set
{
ticPrintFlag = value;
RaisePropertyChanged(() => TicPrintFlag);
}
}
private ObservableCollection<t_bi_paywayDto> bindPaywayList = new ObservableCollection<t_bi_paywayDto>();
public ObservableCollection<t_bi_paywayDto> BindPaywayList
{
get => bindPaywayList;
set
{
bindPaywayList = value;
RaisePropertyChanged(() => BindPaywayList);
}
}
private ObservableCollection<t_bi_paywayDto> bindOtherPaywayList = new ObservableCollection<t_bi_paywayDto>();
public ObservableCollection<t_bi_paywayDto> BindOtherPaywayList
{
get => bindOtherPaywayList;
set
{
bindOtherPaywayList = value;
RaisePropertyChanged(() => BindOtherPaywayList);
}
}

/// <summary>
/// Setting SelectPayway rebuilds the window title through SetPay before the view is notified.
/// </summary>
public t_bi_paywayDto SelectPayway
{
get => selectPayway;
set
{
selectPayway = value;
SetPay();
RaisePropertyChanged(() => SelectPayway);
}
}
public t_sale_master_tmpDto Master
{
get => master;
set
{
master = value;
RaisePropertyChanged(() => Master);
}
}
/// <summary>
/// Public field: 1 for a bill without a table id and 0 for a table bill. It decides the deposit
/// lookup and the member re-save on close.
/// </summary>
public int FastFoodFlag;
private ObservableCollection<string> fastPayText = new ObservableCollection<string>();
public ObservableCollection<string> FastPayText
{
get => fastPayText;
set
{
fastPayText = value;
RaisePropertyChanged("FastPayText");
}
}
private bool showMorePopup;
public bool ShowMorePopup
{
get => showMorePopup;
set
{
showMorePopup = value;
RaisePropertyChanged("ShowMorePopup");
}
}
private string winTitleText = "测试第一版";
public string winTitle
{
get => winTitleText;
set
{
winTitleText = value;
RaisePropertyChanged(() => winTitle);
}
}
/// <summary>
/// Focus callback for the amount input, set from outside. InitPayText calls it only when it is set,
/// while ActionPay calls it directly.
/// </summary>
public System.Action txtInputFocus;
private decimal totalOtherPaywayAmt;
public decimal TotalOtherPaywayAmt
{
get => totalOtherPaywayAmt;
set
{
totalOtherPaywayAmt = value;
RaisePropertyChanged(() => TotalOtherPaywayAmt);
}
}
public t_vip_infoDto Member
{
get => member;
set
{
member = value;
RaisePropertyChanged(() => Member);
}
}
public string TempPayFornowID
{
get => tempPayFornowID;
set
{
tempPayFornowID = value;
}
}
public string RemoveZeroRemark
{
get => removeZeroRemark;
set
{
removeZeroRemark = value;
}
}
/// <summary>
/// The bill's member id as it was when the dialog opened, compared in ClosePayManageView.
/// </summary>
private string VipId { get => vipId; set => vipId = value; }
/// <summary>
/// Public field holding the booked rows. InsertSalePaywayDto results are assigned back to it, and
/// because it is a field, replacing the collection raises no property change.
/// </summary>
public ObservableCollection<t_sale_paywayDto> SalePaywaylist = new ObservableCollection<t_sale_paywayDto>();
private Visibility showMoreVisibility = Visibility.Collapsed;
public Visibility ShowMoreVisibility
{
get => showMoreVisibility;
set
{
showMoreVisibility = value;
RaisePropertyChanged(() => ShowMoreVisibility);
}
}
/// <summary>
/// The deposit record loaded at opening. Its setter raises the ShowMoreVisibility notification
/// rather than one for itself.
/// </summary>
public t_deposit_flowDto DepoistDto
{
get => depoistDto;
set
{
depoistDto = value;
RaisePropertyChanged(() => ShowMoreVisibility);
}
}
/// <summary>
/// Setting this flag applies or takes back the deposit at once through DepositChanged, before the
/// view is notified.
/// </summary>
public bool UseDepositFlag
{
get => useDepositFlag;
set
{
useDepositFlag = value;
DepositChanged();
RaisePropertyChanged(() => UseDepositFlag);
}
}
/// <summary>
/// 退定金返还
/// </summary>
private string settleAmtDtoTips = "";
public string SettleAmtDtoTips
{
get => settleAmtDtoTips;
set
{
settleAmtDtoTips = value;
RaisePropertyChanged(() => SettleAmtDtoTips);
}
}
#endregion

#region C自动生成字段

/// <summary>
/// 账单明细上下文
/// </summary>
public List<t_sale_detail_tmpDto> DetailList = new List<t_sale_detail_tmpDto>();
/// <summary>
/// 原始账单明细
/// </summary>
public List<t_sale_detail_tmpDto> DetailListOrg;
/// <summary>
/// 退货模式
/// </summary>
public bool refundMode;
/// <summary>
/// 支付方式列表
/// </summary>
private List<t_bi_paywayDto> PaywayList;
/// <summary>
/// 如果是临时支付
/// </summary>
private bool IsTempPay;
/// <summary>
/// 业务类
/// </summary>
private IPayBusiness paBusiness = new PayBusiness();
/// <summary>
/// 产品类
/// </summary>
private IProductBusiness productBusiness = new ProductBusiness();

/// <summary>
/// 账单中心类
/// </summary>
private ISaleMasterTmpBusiness tableMasterBusiness = new SaleMasterTmpBusiness();
/// <summary>
/// 账单详单类
/// </summary>
private ISaleDetailTmpBusiness saleDetailBusiness = new SaleDetailTmpBusiness();
/// <summary>
/// 会员类
/// </summary>
private IApiMemberBusiness apiMemberBusiness = new ApiMemberBusiness();
/// <summary>
/// 专用券类
/// </summary>
private IApiCouponBusiness apiCouponBusiness = new ApiCouponBusiness();

/// <summary>
/// 分流数据处理
/// </summary>
private IApiSaleDetailPayBusiness apiSalePayBusiness = new ApiSaleDetailPayBusiness();

/// <summary>
/// Drives the customer display: the due is shown at opening and the change after each booking.
/// </summary>
private IDisplayBusiness printDisplayBusiness = new DisplayBusiness();
/// <summary>
/// 账单临时表
/// </summary>
private IHostTablePayTmpBusiness hostTablePayTmpBusiness = new HostTablePayTmpBusiness();
/// <summary>
/// 账单详单临时
/// </summary>
private IHostTableMasterTmpBusiness hostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();
/// <summary>
/// 定金类
/// </summary>
private IApiDepositBusiness depositBusiness = new ApiDepositBusiness();
/// <summary>
/// 钱箱类
/// </summary>
private ICashBoxBusiness CashBusiness = new CashBoxBusiness();
/// <summary>
/// 是否正在确认支付
/// </summary>
private bool isconfirm;
/// <summary>
/// 通卡会员类
/// </summary>
private IApiElleNiaMemberBusiness apiElleNiaMemberBusiness = new ApiElleNiaMemberBusiness();
/// <summary>
/// Verifies and reverses Douyin vouchers: Verify when a voucher is added, and UnVerify by sale id
/// when the dialog is closed.
/// </summary>
private IApiDouYinPayBusiness apiDouYinPayBusiness = new ApiDouYinPayBusiness();

/// <summary>
/// The callback given to the constructor, kept after its single call at opening.
/// </summary>
private Action<PayManageViewModel> actInit;
/// <summary>
/// Popup toggle state: 0 when the more popup is hidden, 1 when it is shown.
/// </summary>
private int popup = 0;
private tableMasterTmpDto currentTable;
private t_bi_paywayDto selectPayway;
private t_sale_master_tmpDto master;
private t_vip_infoDto member;
private EnumPayType payType;
private string vipId;
private string changeAmtText = "";
private string tempPayFornowID;
private string removeZeroRemark;
private string payAmtText = "";
private bool ticPrintFlag;
private bool printFlag = true;
private bool useDepositFlag;
private t_deposit_flowDto depoistDto;
/// <summary>
/// 录入的专用券
/// </summary>
private List<VipFavourableDto> inputFavourableList;
#endregion
    }
}
