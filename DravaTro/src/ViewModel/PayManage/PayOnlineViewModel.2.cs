/*
 * Takes one scanned-code payment for a sale and drives it to a known outcome. Pay checks the
 * entered code, resolves a pay way and calls OnlinePay; depending on the configured platform it
 * accepts the result at once or polls Query on a background worker behind a modal wait dialog
 * until a success or failure status arrives. oriClientSN and oriOrderNo come from the first charge
 * response and are the shared key for every later Query and Cancel, so querying and reversing need
 * a charge to have returned them first. GoPaySuccess fills ReturnPayway. The counters
 * actionQueryTimes, actionCancelNumber and queryErrorTimes cap automatic retries and make the
 * cashier confirm after three rounds.
 */
using AutoMapper;
using DravaTro.Model.PubModels;
using DravaTro.Update;
using TelriVo.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness.IPayBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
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
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace DravaTro.ViewModel.PayManage
{
    /// <summary>
    /// 扫码付/在线卡支付
    /// </summary>
    public class PayOnlineViewModel : BaseViewModel
    {
        #region 构造

        /// <summary>
        /// Called with oriClientSN only when a Cancel fails with a web exception on the platforms
        /// that report LeShuaOrderStatus and WechatPayAutoRegisterBill is "1"; a true return
        /// switches the closing message, and a null delegate skips the step.
        /// </summary>
        public OnlinePayRegisterBillDelegate _delegateRegisterBill;

        /// <summary>
        /// Of these three, MyPaymentBusiness is the one that talks to the payment platform here
        /// (OnlinePay, Query, Cancel, platform kind); the other two classify bar codes and look up
        /// configured pay way records.
        /// </summary>
        IBarCodeBusiness bll_BarCode = new BarCodeBusiness();
        IPayBusiness MyPayBusiness = new PayBusiness();

        IPaymentBusiness MyPaymentBusiness = new PaymentBusiness();

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="payAmt">支付金额</param>
        /// <param name="billNo">销售单号</param>
        /// <param name="detailList">销售明细</param>
        /// <param name="payBarcode">付款的FQM</param>
        public PayOnlineViewModel(decimal payAmt, string billNo, ObservableCollection<t_sale_detail_tmpDto> detailList = null,
           string payBarcode = "")
        {
            PayAmt = payAmt;
            BillNo = billNo;
            PayCode = payBarcode;
            DetailList = detailList;

            // Prefilling InputCode lets a code scanned before the dialog opened be paid with a
            // single Enter or OK; a blank code leaves the input empty for scanning.
            if (!string.IsNullOrWhiteSpace(payBarcode))
            {
                InputCode = payBarcode;
            }
        }
        #endregion

        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal PayAmt
        {
            get { return _payAmt; }
            set { _payAmt = value; RaisePropertyChanged(() => PayAmt); }
        }
        private decimal _payAmt;

        /// <summary>
        /// 输入的扫码枪支付条码/银联支付条码/PayID、实体卡卡号
        /// </summary>
        public string InputCode
        {
            get { return _InputCode; }
            set { _InputCode = value; RaisePropertyChanged(() => InputCode); }
        }
        private string _InputCode;

        public bool OKButtonEnabled
        {
            get { return _OKButtonEnabled; }
            set { _OKButtonEnabled = value; RaisePropertyChanged(); }
        }
        bool _OKButtonEnabled = true;


        public Visibility QueryButtonVisibility
        {
            get { return _QueryButtonVisibility; }
            set { _QueryButtonVisibility = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// Starts collapsed and is made visible only after a charge has returned an order identity
        /// whose final status is still unknown, because QueryCheckBill has nothing to query before
        /// that.
        /// </summary>
        Visibility _QueryButtonVisibility = Visibility.Collapsed;


        /// <summary>
        /// 处理业务之后需要返回的支付方式
        /// </summary>
        public t_bi_paywayDto ReturnPayway;

        #region 属性


        /// <summary>
        /// 销售单号
        /// </summary>
        private string BillNo;

        /// <summary>
        /// Stays empty until a charge response arrives; ActionCancel, CancelClickAfterAction and
        /// QueryCheckBill treat an empty value as "nothing was charged, nothing to query or
        /// reverse".
        /// </summary>
        string oriClientSN = "";
        string oriOrderNo = "";

        public string PayCode; //传到服务器的条码
        /// <summary>
        /// Set by PayAction from CheckPayWay and reused by the query and cancel paths to reload the
        /// pay way record when they confirm success.
        /// </summary>
        private string payWayCode;//支付方式

        /// <summary>
        /// 是否正在支付中
        /// </summary>
        public bool IsPaying = false;

        /// <summary>
        /// 是刚才已经支付成功了
        /// </summary>
        bool isPayed = false;

        /// <summary>
        /// Incremented on every PayAction run, including automatic retries, and never reset here.
        /// For example, with two connection failures in a row the counter reaches 1, 2 and 3, and
        /// the third failure is no longer below 3, so it falls through to the manual query
        /// handling.
        /// </summary>
        int actionQueryTimes = 0; //已发起支付的次数
        /// <summary>
        /// Starts true and is set false at the start of every ActionCancel; CancelClickAfterAction
        /// uses it together with an empty oriClientSN to return without querying.
        /// </summary>
        bool isOKCloseButtonClicked = true;

        /// <summary>
        /// Written by the background worker thread and read on the UI thread after ShowDialog
        /// returns; PayAction resets it to null before each wait so a result from an earlier wait
        /// is not mistaken for the current one.
        /// </summary>
        PaymentResult tmpBackgroundQueryResult;
        /// <summary>
        /// Passed unchanged to OnlinePay and may be null when the constructor got no details.
        /// </summary>
        ObservableCollection<t_sale_detail_tmpDto> DetailList;

        #endregion

        #region 主要方法

        public ICommand CancelCommand
        {
            get { return new RelayCommand(ActionCancel); }
        }
        /// <summary>
        /// The first press with an order identity runs a status query through
        /// CancelClickAfterAction; later presses reverse the charge with Cancel and close the
        /// dialog whatever the outcome.
        /// </summary>
        public void ActionCancel()
        {
            // Default closing message; it is replaced only when the register delegate reports
            // success.
            string msgClose = ConstantMessages.ShouKuanYQX;

            isOKCloseButtonClicked = false;

            // Without an order identity there is nothing to reverse. The warning appears only if a
            // code was entered, and the dialog closes through BaseOKClose when GoPaySuccess
            // already ran, otherwise through BaseClose.
            if (string.IsNullOrWhiteSpace(oriClientSN))
            {
                if (!string.IsNullOrWhiteSpace(InputCode))
                {
                    CMessageBox.Show(msgClose, CMessageBoxIcon.Warning);
                }
                Log4NetService.NotesToFile("取消支付,当前的支付没有条码");
                if (isPayed)
                {
                    BaseOKClose();
                }
                else
                {
                    BaseClose();
                }
                return;
            }

            // actionCancelNumber counts cancel-path queries that finished without returning early.
            // At 0 the press queries; once it is 1 or more, the press reverses.
            if (actionCancelNumber >= 1)
            {
                if (!string.IsNullOrWhiteSpace(oriClientSN))
                {
                    PaymentResult cancelResult = null;
                    // DoLoading runs the Cancel call under a loading indicator; the result is
                    // captured into the local from inside the delegate and read after DoLoading
                    // returns.
                    WPFLoadingHelper.DoLoading(() =>
                    {
                        cancelResult = MyPaymentBusiness.Cancel(oriOrderNo, oriClientSN);
                    });

                    // A null result or a successful cancel falls straight through to the default
                    // message; only a reported failure is examined further.
                    if (cancelResult != null && cancelResult.Success == false)
                    {
                        // Registering the bill is tried only for a network-level failure, with the
                        // setting equal to "1" and one of the two platforms that report
                        // LeShuaOrderStatus.
                        if (CommBusiness.systemParam.WechatPayAutoRegisterBill == "1" && cancelResult.IsWebException)
                        {
                            if (MyPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.乐刷
                                || MyPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.孑盒利刷)
                            {
                                if (_delegateRegisterBill != null && _delegateRegisterBill(oriClientSN))
                                {
                                    msgClose = ConstantMessages.ShouKuanYQX_Register;
                                }
                            }
                        }
                    }
                    Log4NetService.NotesToFile(oriClientSN + "执行退款时的返回结果");
                }
                Log4NetService.NotesToFile(msgClose);
                // The message is shown and the dialog closed whether or not the reversal
                // succeeded.
                CMessageBox.Show(msgClose, CMessageBoxIcon.Warning);
                BaseClose();
            }
            else
            {
                CancelClickAfterAction();
            }
        }/// <summary>
         /// 回车处理
         /// </summary>
         /// <param name="sender"></param>
         /// <param name="e"></param>
        public void TxtInput_KeyDown(object sender, KeyEventArgs e)
        {
            // Marking the key handled stops other handlers of the routed event from processing the
            // same Return press after Pay has run.
            if (e.Key == Key.Return)
            {
                Pay();
                e.Handled = true;
            }
        }

        /// <summary>
        /// 回车处理
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(ActionOk); }
        }
        private void ActionOk()
        {
            Pay();
        }

        /// <summary>
        /// 点击查询按钮
        /// </summary>
        public ICommand QueryCommand
        {
            get { return new RelayCommand(QueryCheckBill); }
        }

        #endregion

        /// <summary>
        /// 实行支付
        /// </summary>
        /// <returns>返回支付成功的支付方式</returns>
        public void Pay()
        {
            // IsPaying is a reentrancy guard: while one Pay is running, another call from Enter or
            // OK returns without doing anything.
            if (IsPaying)
            {
                return;
            }
            IsPaying = true;

            PayAction();

            // Cleared once PayAction returns on any of its return paths, so the next Enter or OK
            // can start again.
            IsPaying = false;
        }

        /// <summary>
        /// 实行支付
        /// </summary>
        /// <returns>返回支付成功的支付方式</returns>
        private void PayAction(bool isAfterCancelAutoPay = false)
        {
            // An empty code returns before any state changes, so the attempt is not counted and
            // ReturnPayway keeps its value.
            if (string.IsNullOrWhiteSpace(InputCode))
            {
                CMessageBox.Show(ConstantMessages.AliPayCodeInputFirst, "", CMessageBoxButton.OK, CMessageBoxImage.Warning);
                return;
            }
            // Trimmed before classification so stray scanner whitespace does not change how the
            // code is recognised.
            InputCode = InputCode.Trim();

            // A UnionPay code also needs a pay way configured under PAY_UNIONPAY; this is checked
            // separately before the general CheckPayWay lookup.
            if (bll_BarCode.IsUnionPayBarCode(InputCode))
            {
                //检查当前店铺是否支持银联
                var tmpway = MyPayBusiness.QueryPayway(Constants.PAY_UNIONPAY);
                if (tmpway == null)
                {
                    CMessageBox.Show("银联扫码无法处理，没有银联支付方式！", CMessageBoxIcon.Warning);
                    return;
                }
            }

            // CheckPayWay maps the scanned code to a pay way code. The code is kept in the field
            // because the query and cancel paths later reload the same record on success.
            payWayCode = MyPaymentBusiness.CheckPayWay(InputCode);
            var payway = MyPayBusiness.QueryPayway(payWayCode);

            if (payway == null)
            {
                CMessageBox.Show("支付方式" + payWayCode + "未设置,无法处理", CMessageBoxIcon.Warning);
                return;
            }

            // Per-attempt reset: isPayed is cleared, the attempt is counted, and ReturnPayway is
            // nulled so a failed attempt cannot hand back a pay way from an earlier one.
            IsPaying = true;
            isPayed = false;
            actionQueryTimes++;

            ReturnPayway = null;

            PaymentResult result = MyPaymentBusiness.OnlinePay(payway, InputCode, PayAmt, BillNo, DetailList);

            // Success here means the platform accepted the charge request; whether the money
            // actually arrived depends on the platform branch below.
            if (result.Success)
            {
                // Disabling OK and saving the order identity ties every later query or cancel to
                // this charge instead of starting a second one.
                OKButtonEnabled = false;

                oriClientSN = result.ClientSNCheck;
                oriOrderNo = result.OrderNo;

                // On these two platforms an accepted charge is treated as final, so success is
                // recorded and the dialog closes at once.
                if (MyPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.老微信支付宝接口
                || MyPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.微信平台V3)
                {
                    //老微信处理 直接返回结果
                    GoPaySuccess(payway, result);
                    _OkcloseAction();
                    return;
                }
                else if (MyPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.乐刷
                    || MyPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.孑盒利刷)
                {
                    // On the LeShuaOrderStatus platforms, 2 means paid and 8 means failed; any
                    // other value means the outcome is pending and must be polled.
                    bool isread = false;

                    tmpBackgroundQueryResult = null;
                    if (result.LeShuaOrderStatus == 2)
                    {
                        isread = true;
                    }
                    else if (result.LeShuaOrderStatus == 8)
                    {
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.Fail);
                        Log4NetService.NotesToFile(BillNo + "支付失败:" + result.Message);
                        CMessageBox.Show(result.Message, CMessageBoxIcon.Warning);
                        BaseClose();
                        return;
                    }
                    else
                    {
                        // The wait dialog allows cancel and times out after 60 seconds. Its worker
                        // gets PaymentNo as its argument and polls BwAsyn_DoWork. A true dialog
                        // result is treated as paid.
                        LoadingWait loadw = new LoadingWait(ConstantMessages.AliPayingWarning, false, isWithCancel: true, timeOutSencond: 60);
                        loadw.BWAsyn.DoWork += BwAsyn_DoWork;
                        loadw.RunBWAsyn(result.PaymentNo);
                        var d = loadw.ShowDialog();
                        if (d == true)
                        {
                            isread = true;
                        }

                        // The worker records status 8 in tmpBackgroundQueryResult and has already
                        // shown the failure message, so the dialog just closes here without
                        // success.
                        if (tmpBackgroundQueryResult != null)
                        {
                            if (tmpBackgroundQueryResult.LeShuaOrderStatus == 8)
                            {
                                BaseClose();
                                return;
                            }
                        }
                    }

                    if (isread)
                    {
                        // Success is recorded from the original charge result, not from the polled
                        // one.
                        GoPaySuccess(payway, result);
                        _OkcloseAction();
                        return;
                    }

                }

                // Reached when the platform is in neither group, or when polling ended without a
                // final status (cancelled or timed out); the query button lets the cashier resolve
                // it later.
                QueryButtonVisibility = Visibility.Visible;
            }
            else
            {
                //付款方式特殊的处理，传第一次的条码进来查询
                if (MyPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.老微信支付宝接口)
                {
                    // Only on the first platform, a failed charge with status
                    // PaymentRealOrderStatus.等待用户付款 is still pending, so it is polled instead of
                    // reported as a failure.
                    if (result.OrderStatus != null
                        && result.OrderStatus.Equals(PaymentRealOrderStatus.等待用户付款.ToString()))
                    {
                        OKButtonEnabled = false;

                        QueryButtonVisibility = Visibility.Visible;
                        oriClientSN = result.ClientSNCheck;
                        oriOrderNo = result.OrderNo;

                        tmpBackgroundQueryResult = null;
                        LoadingWait loadw = new LoadingWait(ConstantMessages.AliPayingWarning, false, isWithCancel: true, timeOutSencond: 60);
                        loadw.BWAsyn.DoWork += BwAsyn_DoWork_2;
                        // The whole result is passed so that the worker can query by both OrderNo
                        // and ClientSN.
                        loadw.RunBWAsyn(result);
                        var d = loadw.ShowDialog();
                        // The dialog result is not used here; the outcome is read from
                        // tmpBackgroundQueryResult. If polling was cancelled or timed out, that
                        // field stays null and the method returns with the query button visible.
                        if (tmpBackgroundQueryResult != null)
                        {
                            if (tmpBackgroundQueryResult.OrderStatus.Equals(PaymentRealOrderStatus.支付失败.ToString()))
                            {
                                PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.Fail);
                                Log4NetService.NotesToFile(BillNo + "支付失败:" + tmpBackgroundQueryResult.Message);
                                CMessageBox.Show(tmpBackgroundQueryResult.Message, CMessageBoxIcon.Warning);
                                BaseClose();
                                return;
                            }
                            if (tmpBackgroundQueryResult.OrderStatus.Equals(PaymentRealOrderStatus.支付成功.ToString()))
                            {
                                //成功，传输数据
                                GoPaySuccess(payway, result);
                                _OkcloseAction();
                            }
                        }
                        // Returns in every case so the pending charge never reaches the generic
                        // failure handling below.
                        return;
                    }
                }

                PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.Fail);
                if (result.IsWebException)
                {
                    //网络异常,如果设置了可以自动查询，网络问题的话自动查询
                    if (CommBusiness.systemParam.WechatPayTimeOutAutoQuery == "1" &&
                        result.IsConnectServerFail && actionQueryTimes < 3)
                    {
                        Log4NetService.NotesToFile("已经自动查询了" + actionQueryTimes.ToString() + "次之后还是没有结果");

                        PayAction(true);

                        // Cleared after the retry chain returns so the next Enter or OK can start
                        // again.
                        IsPaying = false;
                        return;
                    }

                    // A network failure that is not retried leaves the charge state unknown, so
                    // the identity is kept and querying is enabled.
                    OKButtonEnabled = false;

                    QueryButtonVisibility = Visibility.Visible;

                    oriClientSN = result.ClientSNCheck;
                    oriOrderNo = result.OrderNo;

                    // When the server could not be reached, the dialog shows its advice and
                    // closes. Other network failures keep the dialog open so the cashier can press
                    // the query button.
                    if (result.IsConnectServerFail)
                    {
                        CMessageBox.Show(" 如果买家账户已经扣款,请点击取消撤销订单！,\r\n请点击查询按钮查询，再做判断！", 0, "");
                        Log4NetService.NotesToFile(BillNo + "如果买家账户已经扣款,请点击取消撤销订单！,请点击查询按钮查询，再做判断！");
                        BaseClose();
                        return;
                    }
                    CMessageBox.Show(" 网络异常,\r\n请点击查询按钮查询订单状态！", 0, "");
                    Log4NetService.NotesToFile(BillNo + "网络异常,请点击查询按钮查询订单状态!");
                    return;
                }
                else
                {
                    //支付错误
                    CMessageBox.Show(result.Message, CMessageBoxIcon.Warning);
                    Log4NetService.NotesToFile(BillNo + "支付状态没知道。具体信息:" + result.Message);

                    // An ordinary failure means the charge was not accepted. The input is cleared
                    // and refocused for a rescan, and OK stays enabled.
                    InputCode = "";
                    _focusAction();
                }
            }
        }

        #region 处理支付过程

        /// <summary>
        /// Runs on the worker thread. It queries by payment number up to 30 times, 2 seconds apart,
        /// which is about 60 seconds, the same as the dialog timeout.
        /// </summary>
        private void BwAsyn_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            int i = 1;
            int maxI = 30;
            for (i = 1; i <= maxI; i++)//查询30次没有结果退出
            {
                // Cancellation is checked once per round, so a cancel takes effect after the
                // current query and sleep finish.
                if (worker.CancellationPending == true)
                {
                    e.Cancel = true;
                    break;
                }
                //=2 支付成功   8支付失败
                PaymentResult r = MyPaymentBusiness.Query(null, e.Argument.ToString());
                // A status of 0 means the payment is still pending; only 2 and 8 end the loop, and
                // a query that did not succeed is simply retried.
                if (r.Success && r.LeShuaOrderStatus != 0)
                {
                    if (r.LeShuaOrderStatus == 8)
                    {
                        // For a failure, e.Cancel is set and the result is also stored in the
                        // shared field; PayAction reads that field to close without success.
                        e.Cancel = true;

                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.Fail);
                        Log4NetService.NotesToFile(BillNo + "支付失败:" + r.Message);
                        CMessageBox.Show(r.Message, CMessageBoxIcon.Warning);
                        tmpBackgroundQueryResult = r;
                        break;
                    }
                    else if (r.LeShuaOrderStatus == 2)
                    {
                        e.Result = r;
                        tmpBackgroundQueryResult = r;
                        break;
                    }
                }

                // Only on the first round, only on the 乐刷 platform and only while the status is
                // pending: progress is reported and the FirstToEnterPWD voice is played once.
                if (i == 1 && MyPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.乐刷
                    && r.Success && r.LeShuaOrderStatus == 0)
                {
                    worker.ReportProgress(1);
                    PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.FirstToEnterPWD);
                }

                Thread.Sleep(2000);
            }
            // i passes maxI only when the loop ran all 30 rounds without a break (i ends at 31),
            // so this branch means timeout and not cancel, success or failure.
            if (i > maxI)
            {
                //超时
                PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.Fail);
                Log4NetService.NotesToFile(BillNo + "未知道支付是否失败!");
                CMessageBox.Show(ConstantMessages.AliPayMayFail_MITimeOut, 2, ConstantMessages.AliPayMayFail_MITimeOutCaption);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Same polling loop as BwAsyn_DoWork, but it queries by OrderNo and ClientSN and compares
        /// the OrderStatus strings. It shows no failure message itself; PayAction does that after
        /// reading the shared field.
        /// </summary>
        private void BwAsyn_DoWork_2(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            int i = 1;
            int maxI = 30;

            // The argument must be the PaymentResult passed by PayAction; any other type makes
            // this cast throw.
            PaymentResult pr = ((PaymentResult)e.Argument);

            for (i = 1; i <= maxI; i++)//查询30次没有结果退出
            {
                if (worker.CancellationPending == true)
                {
                    e.Cancel = true;
                    break;
                }
                PaymentResult r = MyPaymentBusiness.Query(pr.OrderNo, pr.ClientSN);
                if (r.Success)
                {
                    if (r.OrderStatus.Equals(PaymentRealOrderStatus.支付失败.ToString()))
                    {
                        e.Cancel = true;
                        tmpBackgroundQueryResult = r;
                        break;
                    }
                    else if (r.OrderStatus.Equals(PaymentRealOrderStatus.支付成功.ToString()))
                    {
                        e.Result = r;
                        tmpBackgroundQueryResult = r;
                        break;
                    }
                }
                Thread.Sleep(2000);
            }
            if (i > maxI)
            {
                //超时
                PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.Fail);
                Log4NetService.NotesToFile(BillNo + "未知道支付是否失败!");
                CMessageBox.Show(ConstantMessages.AliPayMayFail_MITimeOut, 2, ConstantMessages.AliPayMayFail_MITimeOutCaption);
                e.Cancel = true;
            }
        }


        /// <summary>
        /// Sets isPayed, prefers the pay way named by the result's PayWay when that one is
        /// configured, and falls back to an empty record if neither exists. It copies the trade
        /// identifiers from the result when there is one and publishes the record through
        /// ReturnPayway. Callers that pass null get a pay way without trade identifiers.
        /// </summary>
        private void GoPaySuccess(t_bi_paywayDto payWayConfig, PaymentResult payResult)
        {
            isPayed = true;

            Log4NetService.NotesToFile(oriClientSN + "在线支付成功");
            if (payResult != null && !string.IsNullOrWhiteSpace(payResult.PayWay))
            {
                var tmpway = MyPayBusiness.QueryPayway(payResult.PayWay);
                if (tmpway != null)
                {
                    payWayConfig = tmpway;
                }
            }

            if (payWayConfig == null)
            {
                payWayConfig = new t_bi_paywayDto();
                Log4NetService.NotesToFile("支付方式为空");
            }
            //播放收款金额语音
            PlayVoice.PlaySoundWithMoney(payWayConfig.payid, PayAmt);

            if (payResult != null)
            {
                payWayConfig.wxtrade = payResult.OrderNo;
                payWayConfig.wxclientid = payResult.ClientSN;

                payWayConfig.wx_transaction_id = payResult.wx_transaction_id;
                payWayConfig.wx_merchant_id = payResult.wx_merchant_id;
                payWayConfig.wx_sub_merchant_id = payResult.wx_sub_merchant_id;
                payWayConfig.wx_openid = payResult.wx_openid;
            }

            ReturnPayway = payWayConfig;
        }

        #endregion

        #region 查询支付结果


        /// <summary>
        /// 取消后已查询的次数
        /// </summary>
        private int actionCancelNumber = 0;

        /// <summary>
        /// 查询失败的连续次数
        /// </summary>
        private int queryErrorTimes = 0;

        /// <summary>
        /// Set from OrderNo whenever a cancel-path or manual query returns a non-zero
        /// LeShuaOrderStatus.
        /// </summary>
        public string third_order_id = "";

        /// <summary>
        /// 取消时先查询支付结果
        /// </summary>
        void CancelClickAfterAction()
        {
            // Returns without a query when no charge identity exists and the call came from
            // ActionCancel.
            if (string.IsNullOrWhiteSpace(oriClientSN) && isOKCloseButtonClicked == false)
            {
                return;
            }

            Log4NetService.NotesToFile(oriClientSN + "查询1");
            // After three cancel-path queries, the cashier must confirm twice (Yes, then OK) to
            // record the payment as successful without querying again. If the pay way is missing,
            // execution falls through to another query.
            if (actionCancelNumber >= 3)
            {
                var result2 = CMessageBox.Show(ConstantMessages.YouHaveQuery3Times, CMessageBoxButton.YesNo);
                if (result2 == CMessageBoxResult.No) //查询退出
                {
                    return;
                }
                result2 = CMessageBox.Show(ConstantMessages.Y, CMessageBoxButton.OKCancel);
                if (result2 != CMessageBoxResult.OK)
                {
                    return;
                }
                Log4NetService.NotesToFile(oriClientSN + "查询退出");
                var payWayConfigQuery = MyPayBusiness.QueryPayway(payWayCode);
                if (payWayConfigQuery != null)
                {
                    GoPaySuccess(payWayConfigQuery, null);
                    BaseOKClose();
                    return;
                }
            }

            PaymentResult result = null;
            WPFLoadingHelper.DoLoading(() =>
            {
                result = MyPaymentBusiness.Query(null, oriClientSN);
            }, ConstantMessages.QueryPaymentStatus);

            if (result != null && result.Success)
            {
                // On these platforms only the success status ends the dialog; any other status
                // just reaches the counter increment at the end.
                if (MyPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.老微信支付宝接口
                    || MyPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.微信平台V3)
                {
                    if (result.OrderStatus == PaymentRealOrderStatus.支付成功.ToString())
                    {
                        var payWayConfigQuery = MyPayBusiness.QueryPayway(payWayCode);
                        if (payWayConfigQuery != null)
                        {
                            GoPaySuccess(payWayConfigQuery, result);
                            CMessageBox.ShowOK(ConstantMessages.PaySuccessfully, "", CMessageBoxIcon.Information);
                            BaseOKClose();
                            return;
                        }
                    }
                }
                else if (result.LeShuaOrderStatus != 0)
                {
                    third_order_id = result.OrderNo;

                    // Status 8 closes as failed and 2 closes as paid; other non-zero statuses fall
                    // through to the counter increment.
                    if (result.LeShuaOrderStatus == 8)
                    {
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.Fail);
                        Log4NetService.NotesToFile(BillNo + "支付失败:" + result.Message);
                        string msg = result.Message;
                        CMessageBox.Show(result.Message, CMessageBoxIcon.Warning);
                        Log4NetService.NotesToFile(msg);
                        BaseClose();
                    }
                    else if (result.LeShuaOrderStatus == 2)
                    {
                        var payWayConfigQuery = MyPayBusiness.QueryPayway(payWayCode);
                        if (payWayConfigQuery != null)
                        {
                            GoPaySuccess(payWayConfigQuery, result);
                            CMessageBox.ShowOK(ConstantMessages.PaySuccessfully, "", CMessageBoxIcon.Information);
                            BaseOKClose();
                            return;
                        }
                    }
                }
                else
                {
                    // Status 0 on a LeShuaOrderStatus platform means nothing is final yet, so the
                    // cashier is warned and the dialog stays open.
                    string msg = ConstantMessages.PaymentCheckCriticalServices;
                    CMessageBox.Show(msg, 1, "");
                    Log4NetService.NotesToFile(msg);
                }
            }
            else
            {
                string msg = result != null ? result.Message : ConstantMessages.PaymentCheckCriticalServices;
                CMessageBox.Show(msg, 2, "");
                Log4NetService.NotesToFile(msg);
            }
            // Incremented on every path that did not return, including after the failure close
            // above, so the next cancel press goes to the reversal branch in ActionCancel.
            actionCancelNumber++;
        }

        #endregion

        /// <summary>
        /// 查询本次支付结果
        /// </summary>
        private void QueryCheckBill()
        {
            // Querying needs the identity captured from a charge response.
            if (String.IsNullOrWhiteSpace(oriClientSN))
            {
                CMessageBox.Show("未找到支付流水号" + oriClientSN + ",请确认是否支付成功！", 1, "");
                return;
            }
            Log4NetService.NotesToFile("点击查询，使用老的的" + oriClientSN + "支付流水号查询");
            // After three counted query errors, a No answer stops here. A Yes answer asks a second
            // confirmation and, if that is OK, records success without querying. Every other
            // path goes on to QueryPayResult.
            if (queryErrorTimes >= 3)
            {
                var dresult = CMessageBox.Show(ConstantMessages.YouHaveQuery3TimesWantReqeury, CMessageBoxButton.YesNo);
                if (dresult == CMessageBoxResult.No)
                {
                    return;
                }
                else if (dresult == CMessageBoxResult.Yes)
                {
                    dresult = CMessageBox.Show(ConstantMessages.Y, CMessageBoxButton.OKCancel);
                    if (dresult != CMessageBoxResult.OK)
                    {
                        return;
                    }
                    Log4NetService.NotesToFile("点击查询,请求支付成功" + oriClientSN + "支付流水号");
                    var payWayConfigQuery = MyPayBusiness.QueryPayway(payWayCode);
                    if (payWayConfigQuery != null)
                    {
                        GoPaySuccess(payWayConfigQuery, null);
                        BaseOKClose();
                        return;
                    }
                }
            }
            //进行查询
            QueryPayResult();
        }

        /// <summary>
        /// Like the cancel-path query, but it closes only on a final status and keeps
        /// queryErrorTimes up to date for QueryCheckBill's three-strike prompt.
        /// </summary>
        private void QueryPayResult()
        {
            PaymentResult PayStatus = null;
            String msg = "";
            WPFLoadingHelper.DoLoading(() =>
            {
                PayStatus = MyPaymentBusiness.Query(null, oriClientSN);
            }, ConstantMessages.QueryPaymentStatus);

            if (PayStatus != null && PayStatus.Success)
            {
                if (MyPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.老微信支付宝接口
                    || MyPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.微信平台V3)
                {
                    if (PayStatus.OrderStatus == PaymentRealOrderStatus.支付成功.ToString())//支付成功
                    {
                        var payWayConfigQuery = MyPayBusiness.QueryPayway(payWayCode);
                        if (payWayConfigQuery != null)
                        {
                            // The query result is passed, so ReturnPayway carries the trade
                            // identifiers from this query.
                            GoPaySuccess(payWayConfigQuery, PayStatus);
                            CMessageBox.ShowOK(ConstantMessages.PaySuccessfully, "", CMessageBoxIcon.Information);
                            BaseOKClose();
                        }
                    }
                    else
                    {
                        msg = PayStatus.Message;

                        if (string.IsNullOrWhiteSpace(msg))
                        {
                            msg = ConstantMessages.PaymentCheckCriticalServices;
                        }
                        CMessageBox.Show(msg, 1, "");
                        // A blank ErrorCode counts as a query error and a non-blank one resets the
                        // count. For example, three blank-code replies in a row bring the count to
                        // 3 and trigger the prompt on the next press.
                        if (string.IsNullOrWhiteSpace(PayStatus.ErrorCode))
                        {
                            queryErrorTimes++;
                        }
                        else
                        {
                            queryErrorTimes = 0;
                        }
                    }
                }
                else if (PayStatus.LeShuaOrderStatus != 0)
                {
                    third_order_id = PayStatus.OrderNo;
                    if (PayStatus.LeShuaOrderStatus == 8)
                    {
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.Fail);
                        Log4NetService.NotesToFile(BillNo + "支付失败：" + PayStatus.Message);
                        CMessageBox.Show(PayStatus.Message, CMessageBoxIcon.Warning);

                        string retmsg = PayStatus.Message;
                        Log4NetService.NotesToFile(retmsg);
                        BaseClose();
                    }
                    else if (PayStatus.LeShuaOrderStatus == 2) //设置了自动查询订单支付成功时
                    {
                        var payWayConfigQuery = MyPayBusiness.QueryPayway(payWayCode);
                        if (payWayConfigQuery != null)
                        {
                            GoPaySuccess(payWayConfigQuery, PayStatus);
                            CMessageBox.ShowOK(ConstantMessages.PaySuccessfully, "", CMessageBoxIcon.Information);
                            BaseOKClose();
                        }
                    }
                }
                else
                {
                    msg = ConstantMessages.PaymentCheckCriticalServices;
                    CMessageBox.Show(msg, 1, "");
                    Log4NetService.NotesToFile(msg);
                    // A pending status (0) also counts toward the three-error prompt.
                    queryErrorTimes++;
                }
            }
            else
            {
                // A query that did not succeed shows its message but does not change
                // queryErrorTimes.
                msg = PayStatus != null ? PayStatus.Message : ConstantMessages.PaymentCheckCriticalServices;
                CMessageBox.Show(msg, 3, "");
                Log4NetService.NotesToFile(msg);
            }
        }
    }
}
