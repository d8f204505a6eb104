/*
 * Drives an online barcode payment dialog. The cashier scans or types a payment code, the view
 * model resolves a configured payway, sends the charge through IPaymentBusiness, and then settles
 * the outcome according to the payment platform. Pending charges are polled in a BackgroundWorker
 * behind a LoadingWait dialog, or the cashier queries and cancels by hand, and repeated
 * still-paying replies lead to a manual "customer has paid" confirmation. Every path that ends in
 * a confirmed payment goes through ConvertResultToReturnPayway, which fills ReturnPayway before an
 * OK close. ClientSNCheck, OrderNo and newBarCode are captured in Payfunction and reused later by
 * query, cancel and manual confirmation.
 */
using AutoMapper;
using TelriVo.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness.IPayBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using log4net;
using Models;
using Models.DtoModels;
using Models.PayModels;
using SeviceLayer;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using YuTooAiFoodPb;

namespace DravaTro.ViewModel.PayManage
{
    public class PayOnlineViewModel : BaseViewModel
    {
        /// <summary>
        /// Optional callback that ActionCancel invokes with ClientSNCheck when a LeShua cancel
        /// fails with a web exception and auto bill registration is on; a true return changes the
        /// message shown to the cashier.
        /// </summary>
        public OnlinePayRegisterBillDelegate _delegateRegisterBill;
/// <summary>
        /// 支付金额
        /// </summary>
        private decimal payAmt;
        public decimal PayAmt
        {
            get { return payAmt; }
            set
            {
                payAmt = value;
                base.RaisePropertyChanged(() => PayAmt);
            }
        }

        /// <summary>
        /// 条码扫描
        /// </summary>
        private string inputCode;

        /// <summary>
        /// Holds the scanned code; Payfunction trims it before charging and clears it after a plain
        /// failure so the next scan starts empty.
        /// </summary>
        public string InputCode
        {
            get { return inputCode; }
            set
            {
                inputCode = value;
                base.RaisePropertyChanged(() => InputCode);
            }
        }

        /// <summary>
        /// Set to false once Payfunction has an order on the platform, whether paid, pending or in
        /// doubt after a web error.
        /// </summary>
        private Boolean _okButtonEnabled = true;

        public Boolean OKButtonEnabled
        {
            get { return _okButtonEnabled; }
            set
            {
                _okButtonEnabled = value;
                base.RaisePropertyChanged(() => OKButtonEnabled);
            }
        }

        /// <summary>
        /// The payway handed back to the caller with the transaction ids filled in; cleared at the
        /// start of each charge attempt and set only by ConvertResultToReturnPayway.
        /// </summary>
        public t_bi_paywayDto ReturnPayway;

        /// <summary>
        /// 账单号
        /// </summary>
        private string BillNo;

        /// <summary>
        /// 渠道编码
        /// </summary>
        public string PayCode;
        /// <summary>
        /// Re-entry guard used by Pay, so a second Enter or OK while a charge is running returns at
        /// once.
        /// </summary>
        public bool IsPaying;

        /// <summary>
        /// True once ConvertResultToReturnPayway has run; ActionCancel then closes with OK instead
        /// of a plain close.
        /// </summary>
        private bool isLastQueryResultSuccess;
        /// <summary>
        /// Counts manual queries that came back still paying; at 3 or more ActionQuery offers
        /// manual confirmation before querying again.
        /// </summary>
        private int queryCount;
        /// <summary>
        /// Written by the polling workers and read on the UI thread after the LoadingWait dialog
        /// returns; reset to null before each poll so a result from an earlier poll is not read.
        /// </summary>
        private PaymentResult lastQueryResult;
        private ObservableCollection<t_sale_detail_tmpDto> DetailList;
        /// <summary>
        /// Counts Cancel presses that ran a status query while an order exists; from 1 on, the next
        /// Cancel press tries to cancel the order on the platform.
        /// </summary>
        private int cancelCount;

        /// <summary>
        /// Client serial of the order sent to the platform; it stays empty until OnlinePay leaves
        /// an order behind, and query and cancel both key on it.
        /// </summary>
        private string ClientSNCheck = "";
        private string OrderNo = "";
        /// <summary>
        /// Set to the platform order number when a LeShua-style query returns a final status.
        /// </summary>
        public string third_order_id = "";
        private bool queryAllowed = true;

        /// <summary>
        /// Starts collapsed and is shown when a charge leaves an order whose outcome still has to
        /// be queried.
        /// </summary>
        private Visibility _queryButtonVisibility = Visibility.Collapsed;

        public Visibility QueryButtonVisibility
        {
            get { return _queryButtonVisibility; }
            set
            {
                _queryButtonVisibility = value;
                base.RaisePropertyChanged(() => QueryButtonVisibility);
            }
        }

        /// <summary>
        /// Each get builds a new RelayCommand around the action, with no CanExecute check.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(ActionCancel); }
        }

        public ICommand OkCommand
        {
            get { return new RelayCommand(ActionOk); }
        }

        public ICommand QueryCommand
        {
            get { return new RelayCommand(ActionQuery); }
        }

        /// <summary>
        /// payBarcode fills PayCode and, when not blank, also InputCode, so a code captured before
        /// the dialog opened can be charged without scanning again.
        /// </summary>
        public PayOnlineViewModel(decimal payAmt, string billNo, ObservableCollection<t_sale_detail_tmpDto> detailList = null, string payBarcode = "")
        {
            this.PayAmt = payAmt;
            this.BillNo = billNo;
            this.PayCode = payBarcode;
            this.DetailList = detailList;
            if (!string.IsNullOrWhiteSpace(payBarcode))
            {
                InputCode = payBarcode;
            }
        }

        /// <summary>
        /// Each view model creates its own business objects; most platform branches below ask
        /// payment.GetEnumPaymentPlatForm().
        /// </summary>
        IBarCodeBusiness barCodeBusiness = new BarCodeBusiness();
        ComBusinessLayer.IBaseBusiness.IPayBusiness payBusiness = new ComBusinessLayer.BaseBusiness.PayBusiness();
        IPaymentBusiness payment = new PaymentBusiness();

        /// <summary>
        /// Enter starts the charge; marking the event handled keeps the text box from also
        /// processing the key.
        /// </summary>
        public void TxtInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Pay();
                e.Handled = true;
            }
        }

        /// <summary>
        /// 点击确定按钮
        /// </summary>
        private void ActionOk()
        {
            Pay();
        }

        /// <summary>
        /// Payfunction runs synchronously here, so IsPaying is cleared only after the charge, any
        /// polling dialog and any automatic resends have finished.
        /// </summary>
        public void Pay()
        {
            if (IsPaying)
            {
                return;
            }

            IsPaying = true;
            Payfunction();
            IsPaying = false;
        }

        /// <summary>
        /// Counts charge attempts over the view model's life and is never reset in this class; it
        /// caps automatic resends at three attempts in total, e.g. attempts 1 and 2 may resend,
        /// attempt 3 may not.
        /// </summary>
        int PayReTryCount = 0;
        /// <summary>
        /// Payway code derived from the scanned code by CheckPayWay; query, cancel and manual
        /// confirmation look the payway up again from it.
        /// </summary>
        string newBarCode;


        /// <summary>
        /// 发起在线支付
        /// </summary>
        private void Payfunction(Boolean hasRetry = false)
        {
            #region 1 先检查是否为银联的条码
            // An empty or blank code stops with a prompt before any platform call.
            if (string.IsNullOrWhiteSpace(InputCode))
            {
                CMessageBox.Show(ConstantMessages.AliPayCodeInputFirst, "", CMessageBoxButton.Confirm, CMessageBoxImage.Warning);
                return;
            }
            // Trimmed in place so the stored code, the payway check and the charge all use the
            // same value.
            InputCode = InputCode.Trim();

            // A UnionPay code is accepted only when the UnionPay payway is configured locally;
            // otherwise the charge never starts.
            if (barCodeBusiness.IsUnionPayBarCode(InputCode))
            {
                if (payBusiness.QueryPayway(Constants.PAY_UNIONPAY) == null)
                {
                    CMessageBox.Show("未找到该付款方式，请先在【基础资料-支付方式】中进行设置！", 3, "");
                    return;
                }
            }

            #endregion

            #region 获取支付方式
            // The code is mapped to a payway code first; if no payway is configured for it, a
            // message naming that code stops the charge.
            newBarCode = payment.CheckPayWay(InputCode);
            var payway = payBusiness.QueryPayway(newBarCode);
            if (payway == null)
            {
                CMessageBox.Show("未找到支付渠道：" + newBarCode + "，请先在【基础资料-支付方式】设置该支付方式！", 3, "");
                return;
            }
            #endregion

            // Each attempt resets the success flag and clears ReturnPayway, so a failed retry
            // cannot hand back a payway from an earlier attempt.
            IsPaying = true;
            isLastQueryResultSuccess = false;
            PayReTryCount++;

            ReturnPayway = null;
            // One synchronous call sends the charge; its result carries the identifiers
            // (ClientSNCheck, OrderNo, PaymentNo) used by all later polling, queries and cancels.
            var result = payment.OnlinePay(payway, InputCode, PayAmt, BillNo, DetailList);
            if (result.Success)
            {
                // Once the platform has accepted the order, OK is disabled and the identifiers are
                // kept for manual query and cancel.
                OKButtonEnabled = false;
                ClientSNCheck = result.ClientSNCheck;
                OrderNo = result.OrderNo;
                // For these two platforms a successful OnlinePay response is taken as paid, with
                // no polling.
                if (payment.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.HUIYUANYUN || payment.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.PAYWARES)
                {
                    ConvertResultToReturnPayway(payway, result);
                    _OkcloseAction();
                    return;
                }
                else if (payment.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.LESHUA || payment.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.LESHUAS01)
                {
                    // LeShua platforms report the order status inside a successful response:
                    // Success completes, Fail shows the reason and closes, and anything else is
                    // polled.
                    bool complete = false;
                    lastQueryResult = null;
                    if (result.LeShuaOrderStatus == (int)QueryOrderEnum.Success)
                    {
                        complete = true;

                    }
                    else if (result.LeShuaOrderStatus == (int)QueryOrderEnum.Fail)
                    {
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.laqianshibai);
                        Log4NetService.NotesToFile("账单号：" + BillNo + ",付款失败。" + result.Message);
                        //付款失败
                        CMessageBox.Show(result.Message, 3, "");
                        BaseClose();
                        return;
                    }
                    else
                    {
                        // Polls through Asyn_DoWork with result.PaymentNo, and a dialog result of
                        // true is taken as paid; afterwards a Fail stored by the worker closes the
                        // dialog with no further message, because the worker already showed one.
                        LoadingWait loadingWait = new LoadingWait(ConstantMessages.AliPayingWarning, false, true, 60);
                        loadingWait.BWAsyn.DoWork += new DoWorkEventHandler(Asyn_DoWork);
                        loadingWait.RunBWAsyn(result.PaymentNo);
                        bool? loadInnerResult = loadingWait.ShowDialog();
                        if (loadInnerResult == true)
                        {
                            //交易成功
                            complete = true;
                        }

                        //显示支付结果
                        if (lastQueryResult != null && lastQueryResult.LeShuaOrderStatus == (int)QueryOrderEnum.Fail)
                        {
                            BaseClose();
                            return;
                        }
                    }

                    // Complete orders fill ReturnPayway from the original charge result and close
                    // with OK.
                    if (complete)
                    {
                        ConvertResultToReturnPayway(payway, result);
                        _OkcloseAction();
                        return;
                    }
                }
                //所有方式都要显示查询按钮
                QueryButtonVisibility = Visibility.Visible;
            }
            else
            {
                #region 惠云专门的6003要显示查询按钮
                // A HUIYUANYUN failure with status USERPAYING means the customer is still
                // confirming; the order is kept and polled by AsynQuery_DoWork, which receives the
                // whole result.
                if (payment.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.HUIYUANYUN
                   && result.OrderStatus != null && result.OrderStatus.Equals("USERPAYING"))
                {
                    OKButtonEnabled = false;
                    QueryButtonVisibility = Visibility.Visible;
                    ClientSNCheck = result.ClientSNCheck;
                    OrderNo = result.OrderNo;

                    lastQueryResult = null;

                    LoadingWait loadingWait = new LoadingWait(ConstantMessages.AliPayingWarning, false, true, 60);
                    loadingWait.BWAsyn.DoWork += new DoWorkEventHandler(AsynQuery_DoWork);
                    loadingWait.RunBWAsyn(result);
                    loadingWait.ShowDialog();
                    //显示支付结果
                    if (lastQueryResult != null)
                    {
                        // Only PAYERROR and SUCCESS end here; any other outcome leaves the dialog
                        // open with the query button shown, and on SUCCESS ReturnPayway is filled
                        // from the original result rather than from lastQueryResult.
                        if (lastQueryResult.OrderStatus.Equals("PAYERROR"))
                        {
                            PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.laqianshibai);
                            Log4NetService.NotesToFile("账单号：" + BillNo + ",付款失败。" + lastQueryResult.Message);
                            //显示失败原因
                            CMessageBox.Show(lastQueryResult.Message, 3, "");
                            BaseClose();
                            return;
                        }
                        else if (lastQueryResult.OrderStatus.Equals("SUCCESS"))
                        {
                            //交易成功
                            ConvertResultToReturnPayway(payway, result);
                            _OkcloseAction();
                            return;
                        }
                    }
                }
                else
                {
                    // All other failures play the failure sound first.
                    PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.laqianshibai);
                    if (result.IsWebException)
                    {
                        // A resend happens only when the system parameter equals "是", the server
                        // could not be reached and fewer than three attempts were made; the nested
                        // call settles its own outcome, so this call just returns.
                        if (CommBusiness.systemParam.WechatPayTimeOutAutoQuery == "是" && result.IsConnectServerFail && PayReTryCount < 3)
                        {
                            Log4NetService.NotesToFile("再次发起支付" + PayReTryCount);
                            Payfunction(true);
                            IsPaying = false;
                            return;
                        }
                        // Past the resend check the order may already exist on the platform, so OK
                        // is blocked and the ids are kept for querying.
                        OKButtonEnabled = false;
                        QueryButtonVisibility = Visibility.Visible;
                        ClientSNCheck = result.ClientSNCheck;
                        OrderNo = result.OrderNo;
                        // An unreachable server closes the dialog; other web errors keep it open
                        // with a warning that a refund may be needed.
                        if (result.IsConnectServerFail)
                        {
                            CMessageBox.Show("", 0, ConstantMessages.AliPayingFailedExceptionWarning);
                            Log4NetService.NotesToFile("账单号：" + BillNo + "网络超时");
                            BaseClose();
                        }
                        else
                        {
                            CMessageBox.Show(ConstantMessages.AliPayingExceptionWarning, 0, ConstantMessages.TryToChargeBack);
                            Log4NetService.NotesToFile("账单号：" + BillNo + "超时,需要退款");
                        }
                        return;
                    }
                    else
                    {
                        // Plain failures leave no order, so the code is cleared and focus returned
                        // for a fresh scan.
                        CMessageBox.Show(result.Message, 3, "");
                        Log4NetService.NotesToFile("账单号：" + BillNo + "," + result.Message);
                        //输入框清除
                        InputCode = "";
                        _focusAction();
                    }
                }
                #endregion
            }

        }

        #region 手贝用
        /// <summary>
        /// Polls a LeShua-style order by the payment number passed as the worker argument, up to 30
        /// times with 2 seconds between queries, so about a minute of waiting. Only a successful
        /// query with a status other than Auditing ends the loop early; failed queries just wait
        /// and retry.
        /// </summary>
        private void Asyn_DoWork(object obj, DoWorkEventArgs e)
        {
            BackgroundWorker backgroundWorker = obj as BackgroundWorker;
            // The local queryCount hides the field of the same name, so polling here leaves the
            // manual-query counter unchanged.
            int queryCount = 1;
            int maxQuery = 30;
            for (queryCount = 1; queryCount <= maxQuery; queryCount++)
            {
                // Cancelling the LoadingWait ends the loop with e.Cancel set and no result.
                if (backgroundWorker.CancellationPending)
                {
                    // 订单将不会展现
                    e.Cancel = true;
                    break;
                }

                var resut = payment.Query(null, e.Argument.ToString());
                if (resut.Success)
                {

                    if (resut.LeShuaOrderStatus != (int)QueryOrderEnum.Auditing)
                    {
                        // Fail shows its own message here and sets e.Cancel, so Payfunction only
                        // has to close the dialog afterwards.
                        if (resut.LeShuaOrderStatus == (int)QueryOrderEnum.Fail)
                        {
                            // 已结果
                            e.Cancel = true;

                            PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.laqianshibai);
                            Log4NetService.NotesToFile("账单号：" + BillNo + ",付款失败。" + resut.Message);
                            //显示失败原因
                            CMessageBox.Show(resut.Message, 3, "");

                            lastQueryResult = resut;
                            break;
                        }
                        else if (resut.LeShuaOrderStatus == (int)QueryOrderEnum.Success)
                        {
                            // 已结果
                            e.Result = resut;

                            lastQueryResult = resut;
                            break;
                        }
                    }

                    // Progress 1 is reported and a prompt sound played only on the first attempt,
                    // only for LESHUA (not LESHUAS01), and only while the order is still Auditing.
                    if (queryCount == 1
                        && payment.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.LESHUA
                         && resut.Success
                        && resut.LeShuaOrderStatus == (int)QueryOrderEnum.Auditing)
                    {
                        backgroundWorker.ReportProgress(1);
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.qingbie);
                    }


                }

                Thread.Sleep(2000);
            }

            // The loop variable reaches 31 only when all 30 attempts ran without a break; a break
            // on attempt 30 leaves it at 30 and skips this warning.
            if (queryCount > maxQuery)
            {
                PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.laqianshibai);
                Log4NetService.NotesToFile("账单号：" + BillNo + "超过查询次数,交易结果未知，请到支付平台查询交易状态");
                CMessageBox.Show(ConstantMessages.QuerytErrorWarning, 2, ConstantMessages.Warning);
                e.Cancel = true;
            }
        }
        #endregion

        /// <summary>
        /// Same 30 × 2 s polling for a HUIYUANYUN order still in USERPAYING, queried by the
        /// original OrderNo and ClientSN; any OrderStatus other than PAYERROR or SUCCESS keeps
        /// polling.
        /// </summary>
        private void AsynQuery_DoWork(object obj, DoWorkEventArgs e)
        {
            BackgroundWorker backgroundWorker = obj as BackgroundWorker;
            int queryCount = 1;
            int maxQuery = 30;
            var payResult = (PaymentResult)e.Argument;
            for (queryCount = 1; queryCount <= maxQuery; queryCount++)
            {
                if (backgroundWorker.CancellationPending)
                {
                    // 订单将不会展现
                    e.Cancel = true;
                    break;
                }
                var resut = payment.Query(payResult.OrderNo, payResult.ClientSN);
                if (resut.Success)
                {
                    // No message is shown here for PAYERROR; Payfunction shows
                    // lastQueryResult.Message after the dialog returns.
                    if (resut.OrderStatus.Equals("PAYERROR"))
                    {
                        // 已结果
                        e.Cancel = true;
                        lastQueryResult = resut;
                        break;
                    }
                    else if (resut.OrderStatus.Equals("SUCCESS"))
                    {
                        // 已结果
                        e.Result = resut;

                        lastQueryResult = resut;
                        break;
                    }
                }

                Thread.Sleep(2000);
            }

            if (queryCount > maxQuery)
            {
                PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.laqianshibai);
                Log4NetService.NotesToFile("账单号：" + BillNo + "超过查询次数,交易结果未知，请到支付平台查询交易状态");
                CMessageBox.Show(ConstantMessages.QuerytErrorWarning, 2, ConstantMessages.Warning);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 打印支付声音
        /// </summary>
        /// <param name="payway"></param>
        /// <param name="result"></param>
        private void ConvertResultToReturnPayway(t_bi_paywayDto payway, PaymentResult result)
        {
            // Builds the payway returned to the caller and marks the dialog as paid, which
            // ActionCancel checks. A payway named in the result overrides the one passed in, and a
            // missing payway becomes an empty object so the sound and the close still happen.
            isLastQueryResultSuccess = true;
            Log4NetService.NotesToFile(ClientSNCheck + ",获取到支付信息,复核");
            if (result != null && !string.IsNullOrWhiteSpace(result.PayWay))
            {
                var paywayret = payBusiness.QueryPayway(result.PayWay);
                if (paywayret != null)
                {
                    payway = paywayret;
                }
            }
            if (payway == null)
            {
                payway = new t_bi_paywayDto();
                Log4NetService.NotesToFile("获取支付方式为null,复核");
            }
            // The success sound uses the final payway's payid together with the amount.
            PlayVoice.PlaySoundWithMoney(payway.payid, PayAmt);
            // With result null, as in manual confirmation, no transaction ids are copied and the
            // payway carries only what the lookup returned.
            if (result != null)
            {
                payway.wxtrade = result.OrderNo;
                payway.wxclientid = result.ClientSN;
                payway.wx_transaction_id = result.wx_transaction_id;
                payway.wx_merchant_id = result.wx_merchant_id;
                payway.wx_sub_merchant_id = result.wx_sub_merchant_id;
                payway.wx_openid = result.wx_openid;
            }
            ReturnPayway = payway;
        }

        /// <summary>
        /// 查询支付结果
        /// </summary>
        private void ActionQuery()
        {

            // Without a client serial there is no order to query, so the cashier only sees a
            // message.
            if (string.IsNullOrWhiteSpace(ClientSNCheck))
            {
                CMessageBox.Show(ConstantMessages.AliPayQueryFailed + ClientSNCheck + ConstantMessages.AliPayQueryFailedTxt, 1, "");
                return;
            }
            Log4NetService.NotesToFile("开始查询：" + ClientSNCheck);

            // After three still-paying replies the cashier can confirm by hand: Cancel stops, OK
            // needs a second OK, and then the payway from newBarCode is filled without transaction
            // ids. If that payway is not found, the code falls through to a normal query.
            if (queryCount >= 3)
            {
                var result3 = CMessageBox.Show(ConstantMessages.MaybeCustomerPayed, CMessageBoxButton.OKCancel);
                if (result3 == CMessageBoxResult.Cancel)
                {
                    return;
                }

                if (result3 == CMessageBoxResult.OK)
                {
                    result3 = CMessageBox.Show(ConstantMessages.WarningMustQueryTimesToReficeNo03, CMessageBoxButton.OK);
                    if (result3 != CMessageBoxResult.OK)
                    {
                        return;
                    }

                    Log4NetService.NotesToFile("启动人工支付确认，人工确认已支付" + ClientSNCheck);
                    var payway = payBusiness.QueryPayway(newBarCode);
                    if (payway != null)
                    {
                        ConvertResultToReturnPayway(payway, null);
                        BaseOKClose();
                        return;
                    }
                }
            }
            QueryPayResut();
        }

        private void QueryPayResut()
        {
            PaymentResult queryResult2 = null;
            // queryResult2 is filled by the delegate handed to WPFLoadingHelper.DoLoading and
            // checked right after that call; the query keys on ClientSNCheck only.
            WPFLoadingHelper.DoLoading(new Action(
               delegate ()
               {
                   queryResult2 = payment.Query(null, ClientSNCheck);
               }), ConstantMessages.QuerytingWarning, false);


            if (queryResult2 != null && queryResult2.Success)
            {
                if (payment.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.HUIYUANYUN
                    || payment.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.PAYWARES
                    )
                {
                    // Only SUCCESS completes; if the payway cannot be found the dialog stays open
                    // without a message.
                    if (queryResult2.OrderStatus == "SUCCESS")
                    {
                        var payway = payBusiness.QueryPayway(newBarCode);
                        if (payway != null)
                        {
                            ConvertResultToReturnPayway(payway, queryResult2);
                            CMessageBox.ShowOK(ConstantMessages.PaySuccessfully, "", 1);
                            BaseOKClose();
                        }
                    }
                    else
                    {
                        string txt = queryResult2.Message;
                        if (string.IsNullOrWhiteSpace(txt))
                        {
                            txt = ConstantMessages.WechatPaying;
                        }
                        CMessageBox.Show(txt, 1, "");
                        // A reply without an error code counts as still paying, and one with an
                        // error code resets the count. For example, three blank-code replies give
                        // queryCount 3, so the next ActionQuery offers manual confirmation.
                        if (string.IsNullOrWhiteSpace(queryResult2.ErrorCode))
                        {
                            queryCount++;
                        }
                        else
                        {
                            queryCount = 0;
                        }
                    }
                }
                else
                {
                    // LeShua-style status: Fail closes the dialog, Success completes it, and
                    // Auditing counts as still paying.
                    if (queryResult2.LeShuaOrderStatus != (int)QueryOrderEnum.Auditing)
                    {
                        //设置为第三方订单号
                        third_order_id = queryResult2.OrderNo;
                        if (queryResult2.LeShuaOrderStatus == (int)QueryOrderEnum.Fail)
                        {
                            PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.laqianshibai);
                            Log4NetService.NotesToFile("账单号：" + BillNo + ",付款失败。" + queryResult2.Message);
                            //显示失败原因
                            var txt = queryResult2.Message;
                            CMessageBox.Show(queryResult2.Message, 3, "");
                            Log4NetService.NotesToFile(txt);
                            BaseClose();
                        }
                        else if (queryResult2.LeShuaOrderStatus == (int)QueryOrderEnum.Success)
                        {
                            var payway = payBusiness.QueryPayway(newBarCode);
                            if (payway != null)
                            {
                                ConvertResultToReturnPayway(payway, queryResult2);
                                CMessageBox.ShowOK(ConstantMessages.PaySuccessfully, "", 1);
                                BaseOKClose();
                            }
                        }
                    }
                    else
                    {
                        var txt = ConstantMessages.WechatPaying;
                        CMessageBox.Show(txt, 1, "");
                        Log4NetService.NotesToFile(txt);
                        queryCount++;
                    }
                }
            }
            else
            {
                // Reached when the query itself failed; the message is shown and the dialog stays
                // open.
                var txt = queryResult2.Message;
                CMessageBox.Show(txt, 3, "");
                Log4NetService.NotesToFile(txt);
            }
        }

        /// <summary>
        /// 点【取消】按钮
        /// </summary>
        public void ActionCancel()
        {
            var txt = ConstantMessages.UserCancelledPayment;

            queryAllowed = false;
            // With no client serial no order exists, so the dialog closes, with OK if a payment
            // was already confirmed; the cancelled message appears only when a code had been
            // entered.
            if (string.IsNullOrWhiteSpace(ClientSNCheck))
            {
                if (!string.IsNullOrWhiteSpace(InputCode))
                {
                    CMessageBox.Show(txt, 3, "");
                }
                Log4NetService.NotesToFile("取消按钮");
                if (isLastQueryResultSuccess)
                {
                    BaseOKClose();
                }
                else
                {
                    BaseClose();
                }
                return;
            }
            else
            {
                // From the second press on (cancelCount at least 1), the order is cancelled on the
                // platform and the dialog closes as cancelled unless the platform reports the
                // order as paid.
                if (cancelCount >= 1)
                {
                    if (!string.IsNullOrWhiteSpace(ClientSNCheck))
                    {
                        PaymentResult resultCancel = null;
                        WPFLoadingHelper.DoLoading(new Action(
                           delegate ()
                           {
                               resultCancel = payment.Cancel(OrderNo, ClientSNCheck);
                           }), "正在取消,请耐心等候...", false);
                        if (resultCancel != null)
                        {
                            if (!resultCancel.Success)
                            {
                                // A LeShua cancel refused with OPP_SUCCESS means the customer
                                // already paid, so the payment is completed instead; if the payway
                                // is not found, the dialog goes on to close as cancelled.
                                if (CommBusiness.PaymentPlat == EnumPaymentPlatForm.LESHUA
                                && "OPP_SUCCESS".Equals(resultCancel.ErrorCode))
                                {
                                    CMessageBox.ShowOK("对方已支付", "", 3);
                                    Log4NetService.NotesToFile("对方已支付");
                                    var payway2 = payBusiness.QueryPayway(newBarCode);
                                    if (payway2 != null)
                                    {
                                        ConvertResultToReturnPayway(payway2, resultCancel);
                                        BaseOKClose();
                                        return;
                                    }
                                }
                                // On a web error during cancel with auto registration set to "是",
                                // LeShua platforms hand the client serial to
                                // _delegateRegisterBill, and a true return changes the text shown.
                                if (CommBusiness.systemParam.WechatPayAutoRegisterBill == "是" && resultCancel.IsWebException)
                                {
                                    // 通知登记账单
                                    if (payment.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.LESHUA
                        || payment.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.LESHUAS01)
                                    {
                                        if (_delegateRegisterBill != null)
                                        {
                                            if (_delegateRegisterBill(ClientSNCheck))
                                            {
                                                txt = ConstantMessages.ShopUserForceCancelOrder;
                                            }
                                        }
                                    }
                                }
                            }

                        }
                        Log4NetService.NotesToFile(ClientSNCheck + "|取消按钮ERROR");
                    }
                    Log4NetService.NotesToFile(txt);
                    CMessageBox.Show(txt, 3, "");
                    BaseClose();
                    return;
                }
            }
            #region


            //查询

            if (string.IsNullOrWhiteSpace(ClientSNCheck) && !queryAllowed)
            {
                return;
            }

            // On the first press with an order, the status is queried before the dialog may close.
            Log4NetService.NotesToFile("点击按钮：" + ClientSNCheck + "取消");
            if (cancelCount >= 3)
            {
                var result = CMessageBox.Show(ConstantMessages.MaybeCustomerPayed, CMessageBoxButton.OKCancel);
                if (result == CMessageBoxResult.Cancel)
                {
                    return;
                }
                result = CMessageBox.Show(ConstantMessages.WarningMustQueryTimesToReficeNo02, CMessageBoxButton.OK);
                if (result != CMessageBoxResult.OK)
                {
                    return;
                }

                if (result == CMessageBoxResult.OK)
                {
                    Log4NetService.NotesToFile("启动人工支付确认，人工确认已支付" + ClientSNCheck);
                    var payway = payBusiness.QueryPayway(newBarCode);
                    if (payway != null)
                    {
                        ConvertResultToReturnPayway(payway, null);
                        BaseOKClose();
                        return;
                    }
                }
            }

            // Same query and outcomes as QueryPayResut, except that queryCount is left unchanged.
            PaymentResult queryResult3 = null;
            WPFLoadingHelper.DoLoading(new Action(
                                            delegate ()
                                            {
                                                queryResult3 = payment.Query(null, ClientSNCheck);
                                            }), ConstantMessages.QuerytingWarning, false);

            if (queryResult3 != null && queryResult3.Success)
            {
                if (payment.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.HUIYUANYUN
                    || payment.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.PAYWARES
                    )
                {
                    if (queryResult3.OrderStatus == "SUCCESS")
                    {
                        var payway = payBusiness.QueryPayway(newBarCode);
                        if (payway != null)
                        {
                            ConvertResultToReturnPayway(payway, queryResult3);
                            CMessageBox.ShowOK(ConstantMessages.PaySuccessfully, "", 1);
                            BaseOKClose();
                            return;
                        }
                    }
                }
                else
                {
                    if (queryResult3.LeShuaOrderStatus != (int)QueryOrderEnum.Auditing)
                    {
                        //设置为第三方订单号
                        third_order_id = queryResult3.OrderNo;
                        if (queryResult3.LeShuaOrderStatus == (int)QueryOrderEnum.Fail)
                        {
                            PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.laqianshibai);
                            Log4NetService.NotesToFile("账单号：" + BillNo + ",付款失败。" + queryResult3.Message);
                            //显示失败原因
                            var txt2 = queryResult3.Message;
                            CMessageBox.Show(queryResult3.Message, 3, "");
                            Log4NetService.NotesToFile(txt2);
                            BaseClose();
                        }
                        else if (queryResult3.LeShuaOrderStatus == (int)QueryOrderEnum.Success)
                        {
                            var payway = payBusiness.QueryPayway(newBarCode);
                            if (payway != null)
                            {
                                ConvertResultToReturnPayway(payway, queryResult3);
                                CMessageBox.ShowOK(ConstantMessages.PaySuccessfully, "", 1);
                                BaseOKClose();
                                return;
                            }
                        }
                    }
                    else
                    {
                        var txt2 = ConstantMessages.WechatPaying;
                        CMessageBox.Show(txt2, 1, "");
                        Log4NetService.NotesToFile(txt2);
                    }
                }
            }
            else
            {
                var txt2 = queryResult3.Message;
                CMessageBox.Show(txt2, 2, "");
                Log4NetService.NotesToFile(txt2);
            }
            // Every press that reaches this point counts. For example, a first press on a pending
            // order gives cancelCount 1, so the next press cancels the order.
            cancelCount++;

            #endregion
        }
    }

}
