/*
 * Runs the barcode payment dialog. DoPay checks the scanned code and the amount, then submits the
 * charge through iPaymentBusiness.OnlinePay. It then branches by payment platform: it either
 * accepts the immediate result or polls on a LoadingWait background worker. The submit's order
 * identifiers (_clientSNCheck, _orderNo) are shared state that the manual query, the cancel path
 * and SetRetrunValue all read. On success, ReturnPayway is filled before the dialog closes through
 * the OK action. Cancel first re-queries the order, and only a later cancel asks the provider to
 * close it, optionally parking the bill through the register delegate.
 */
using DravaTro.ViewModel;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness.IPayBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.PayModels;
using SeviceLayer;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.PayManage
{
    /// <summary>
    /// One instance serves one payment dialog. Its counters live for the life of the instance, and
    /// payTryTimes is only ever incremented, never reset.
    /// </summary>
    public class PayOnlineViewModel : BaseViewModel
    {
        /// <summary>
        /// 挂单登记委托
        /// </summary>
        public OnlinePayRegisterBillDelegate _delegateRegisterBill;

        #region 属性
        /// <summary>
        /// The amount is checked against Constants.AliPayMaxAmt before any charge, then passed
        /// unchanged to OnlinePay and to the spoken amount prompt.
        /// </summary>
        private decimal _payAmt;
        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal PayAmt
        {
            get { return _payAmt; }
            set { _payAmt = value; RaisePropertyChanged(() => PayAmt); }
        }
        /// <summary>
        /// iBarCodeBusiness classifies the barcode, iPayBusiness looks up configured payways, and
        /// iPaymentBusiness performs pay, query and cancel. The same instances are shared by DoPay,
        /// the query paths and cancel.
        /// </summary>
        private IBarCodeBusiness iBarCodeBusiness = new BarCodeBusiness();
        private IPayBusiness iPayBusiness = new PayBusiness();
        private IPaymentBusiness iPaymentBusiness = new PaymentBusiness();
        /// <summary>
        /// DoPay trims this before use, and an ordinary decline clears it so the cashier can scan
        /// again.
        /// </summary>
        private string _inputCode;
        /// <summary>
        /// 输入的条码
        /// </summary>
        public string InputCode
        {
            get { return _inputCode; }
            set { _inputCode = value; RaisePropertyChanged(() => InputCode); }
        }
        /// <summary>
        /// Reset to null at the start of every charge attempt and assigned only in SetRetrunValue.
        /// A non-null value therefore comes from a confirmed payment, or from the cashier
        /// confirming a close after repeated queries.
        /// </summary>
        public t_bi_paywayDto ReturnPayway;
        /// <summary>
        /// 交款单号
        /// </summary>
        private string BillNo;
        /// <summary>
        /// 自动获取的支付码
        /// </summary>
        public string PayCode;

        /// <summary>
        /// Turned off once an order exists or may exist at the provider, so the same code cannot be
        /// charged twice. This class never sets it back to true.
        /// </summary>
        private bool _OKButtonEnabled=true;

        /// <summary>
        /// 支付按钮可用状态 
        /// </summary>
        public bool OKButtonEnabled
        {
            get { return _OKButtonEnabled; }
            set { _OKButtonEnabled = value; RaisePropertyChanged(() => OKButtonEnabled); }
        }
        /// <summary>
        /// 是否正在支付
        /// </summary>
        public bool IsPaying;
        /// <summary>
        /// Becomes visible whenever an order may exist but its outcome is unknown, which is when
        /// ActionQuery has something to query.
        /// </summary>
        private Visibility _QueryButtonVisibility =Visibility.Collapsed;
        /// <summary>
        /// 查询按钮可见性 
        /// </summary>
        public Visibility QueryButtonVisibility
        {
            get { return _QueryButtonVisibility; }
            set { _QueryButtonVisibility = value; RaisePropertyChanged(() => QueryButtonVisibility); }
        }
        #endregion

        #region 按钮事件
        /// <summary>
        /// Each getter builds a new RelayCommand on every read. None of them has a CanExecute, so
        /// enabling the pay button depends on OKButtonEnabled instead.
        /// </summary>
        public ICommand CancelCommand { get { return new RelayCommand(ActionCancel); } }
        public ICommand OkCommand { get { return new RelayCommand(ActionOk); } }
        public ICommand QueryCommand { get { return new RelayCommand(ActionQuery); } }
        #endregion

        #region 字段
        /// <summary>
        /// _clientSNCheck and _orderNo are copied from the submit result whenever an order may
        /// exist. ActionQuery and ActionCancel treat a blank _clientSNCheck as meaning nothing was
        /// sent.
        /// </summary>
        private string _clientSNCheck = "";
        private string _orderNo = "";
        /// <summary>
        /// Filled from the query result's OrderNo, only on the platforms that report
        /// LeShuaOrderStatus.
        /// </summary>
        public string third_order_id = "";
        /// <summary>
        /// 是否已支付成功
        /// </summary>
        private bool isPaySuccess;
        /// <summary>
        /// 支付次数
        /// </summary>
        private int payTryTimes;
        /// <summary>
        /// 查询按钮查询次数
        /// </summary>
        private int queryTimes;
        /// <summary>
        /// 取消时查询次数
        /// </summary>
        private int cancelTimes;
        /// <summary>
        /// 等待窗口查询结果
        /// </summary>
        private PaymentResult MRQueryWait;
        /// <summary>
        /// Sale lines passed through to OnlinePay. This is null when the constructor default is
        /// used.
        /// </summary>
        private ObservableCollection<t_sale_detail_tmpDto> DetailList;
        /// <summary>
        /// 支付方式编码
        /// </summary>
        private string _payWayCode;
        /// <summary>
        /// 自动挂单
        /// </summary>
        private bool autoRegisterBill = true;
        #endregion
        /// <summary>
        /// A non-blank payBarcode prefills InputCode, so a pre-scanned code can be paid with one
        /// Enter or OK. A blank one leaves the input empty, and DoPay will then ask for a code.
        /// </summary>
        public PayOnlineViewModel(decimal payAmt, string billNo, ObservableCollection<t_sale_detail_tmpDto> detailList = null,string payBarcode="")
        {
            PayAmt = payAmt;
            BillNo = billNo;
            PayCode = payBarcode;
            DetailList = detailList;
            if (!string.IsNullOrWhiteSpace(payBarcode))
            {
                InputCode = payBarcode;
            }
        }

        /// <summary>
        /// 文本框键盘事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TxtInput_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter from the scanner or keyboard submits the payment. Marking the event handled
            // keeps the key from reaching further handlers.
            if (e.Key == Key.Enter)
            {
                Pay();
                e.Handled = true;
            }
        }
        /// <summary>
        /// OK事件
        /// </summary>
        private void ActionOk()
        {
            Pay();
        }
        /// <summary>
        /// 支付
        /// </summary>
        public void Pay()
        {
            // IsPaying stops a second submit, such as a scanner Enter arriving with an OK click.
            // DoPay runs on the calling UI thread, including any modal wait, so the flag clears
            // only after the whole attempt has finished.
            if (IsPaying) return;
            IsPaying = true;
            DoPay();
            IsPaying = false;
        }

        #region 隐藏方法
        /// <summary>
        /// Validates the input, submits one charge and resolves its outcome. Every early exit shows
        /// a message and returns, so the result reaches the caller only through ReturnPayway and
        /// the close actions.
        /// </summary>
        private void DoPay(bool isAutoPay=false)
        {
            // A blank input stops here, before any counter or identifier changes.
            if (string.IsNullOrWhiteSpace(InputCode))
            {
                CMessageBox.Show(ConstantMessages.AliPayCodeInputFirst);
                return;
            }
            InputCode = InputCode.Trim();
            // A code that the barcode service classifies as the PAY_UNIONPAY kind needs that
            // payway configured before the general payway check runs.
            if (iBarCodeBusiness.IsUnionPayBarCode(InputCode))
            {
                if (iPayBusiness.QueryPayway(Constants.PAY_UNIONPAY) == null)
                {
                    CMessageBox.Show("请在【参数设置】的【支付方式设置】中增加【银联】支付方式", 3);
                    return;
                }
            }
            // The payway code is derived from the barcode itself and must exist among the
            // configured payways. It is kept in _payWayCode because the query and cancel paths
            // look the payway up again later.
            _payWayCode = iPaymentBusiness.CheckPayWay(InputCode);
            var payway = iPayBusiness.QueryPayway(_payWayCode);
            if (payway == null)
            {
                CMessageBox.Show("支付方式" + _payWayCode + "未在系统中定义，请在【参数设置】的【支付方式设置】中增加【" + _payWayCode + "】支付方式", 3);
                return;
            }
            // The limit in Constants.AliPayMaxAmt applies to every derived payway code alike.
            if (PayAmt > Constants.AliPayMaxAmt)//支付金额超限
            {
                CMessageBox.Show("交易金额大于支付宝条码支付限额 2000，请换其他支付方式重试交易", 3);
                return;
            }
            IsPaying = true;
            isPaySuccess = false;
            // Counts submissions across the whole dialog, including automatic retries. The network
            // retry limit below is based on this count.
            payTryTimes++;
            // Cleared so that a value left from an earlier attempt cannot be taken as this
            // attempt's success.
            ReturnPayway = null;
            var result = iPaymentBusiness.OnlinePay(payway, InputCode, PayAmt, BillNo, DetailList);
            if (result.Success)
            {
                // From here on an order exists, so further OK presses are disabled and the
                // identifiers are kept for query and cancel.
                OKButtonEnabled = false;
                _clientSNCheck = result.ClientSNCheck;
                _orderNo = result.OrderNo;
                // The first pair of platforms treats a successful submit as final, so the result
                // is recorded and the dialog closes at once.
                if (iPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.通联移Q || iPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.海科聚合支付)
                {
                    SetRetrunValue(payway, result);
                    _OkcloseAction();
                    return;
                }
                else if (iPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.LeShua
                    || iPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.快钱支付)
                {
                    var dialogResult = false;
                    MRQueryWait = null;
                    // The other pair reports LeShuaOrderStatus: 2 is paid, 8 is closed by the
                    // customer, and any other value is still pending and goes to polling.
                    if (result.LeShuaOrderStatus == 2)//成功
                    {
                        dialogResult = true;
                    }
                    else if (result.LeShuaOrderStatus == 8)//用户主动关闭，返回顾客界面
                    {
                        // Status 8 at submit time ends the attempt as a failure and closes the
                        // dialog without polling.
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.PayFail);
                        Log4NetService.NotesToFile("OnlinePayManage,交款单" + BillNo + "用户主动关闭订单，" + result.Message);
                        CMessageBox.Show(result.Message, 3);
                        BaseClose();
                        return;
                    }
                    else
                    {
                        // MRQueryWait is reset first because the worker writes its final query
                        // there. LeShuaQueryWork gets PaymentNo as its argument, and ShowDialog
                        // blocks until the worker ends or the wait is cancelled.
                        LoadingWait wait = new LoadingWait(ConstantMessages.AliPayingWarning, false, true, 60);
                        wait.BWAsyn.DoWork += LeShuaQueryWork;
                        wait.RunBWAsyn(result.PaymentNo);
                        var bResult = wait.ShowDialog();
                        if (bResult.GetValueOrDefault() == true)
                        {
                            dialogResult = true;
                        }
                        // A status of 8 seen while polling closes the dialog without success. The
                        // worker has already played the failure prompt and shown the message.
                        if (MRQueryWait != null)
                        {
                            if (MRQueryWait.LeShuaOrderStatus == 8)
                            {
                                BaseClose();
                                return;
                            }
                        }
                    }
                    // True only for an immediate status 2 or a true ShowDialog result. Otherwise
                    // execution falls through to showing the query button.
                    if (dialogResult)
                    {
                        SetRetrunValue(payway, result);
                        _OkcloseAction();
                        return;
                    }

                }
                // Reached when the submit succeeded but payment is not confirmed, for example
                // still pending after polling. The cashier must then use the query button or
                // cancel.
                QueryButtonVisibility = Visibility.Visible;
            }
            else
            {
                // On the first platform, a failed submit whose OrderStatus equals "2" is not a
                // final decline. It is handled as a pending order and polled, with the whole
                // result passed as the worker argument.
                if (iPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.通联移Q && result.OrderStatus != null && result.OrderStatus.Equals("2"))
                {
                    OKButtonEnabled = false;
                    QueryButtonVisibility = Visibility.Visible;
                    _clientSNCheck = result.ClientSNCheck;
                    _orderNo = result.OrderNo;
                    MRQueryWait = null;
                    LoadingWait wait = new LoadingWait(ConstantMessages.AliPayingWarning, false, true, 60);
                    wait.BWAsyn.DoWork += TongLianQueryWork;
                    wait.RunBWAsyn(result);
                    wait.ShowDialog();
                    if (MRQueryWait != null)
                    {
                        // After polling, "5" ends with the failure prompt and a non-success close,
                        // and "0" records success. Any other state, including a timeout, leaves
                        // the dialog open with the query button shown.
                        if (MRQueryWait.OrderStatus.Equals("5"))//买家撤销、交易关闭
                        {
                            PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.PayFail);
                            Log4NetService.NotesToFile("OnlinePayManage,交款单" + BillNo + "查询出交易关闭，支付失败," + MRQueryWait.Message);
                            CMessageBox.Show(MRQueryWait.Message, 3);
                            BaseClose();
                            return;
                        }
                        else if (MRQueryWait.OrderStatus.Equals("0"))//支付成功
                        {
                            SetRetrunValue(payway, result);
                            _OkcloseAction();
                            return;
                        }
                    }
                    return;
                }
                // Every remaining failure plays the failure prompt before any message.
                PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.PayFail);
                // A network error means the order may or may not have reached the provider, so it
                // is never treated as a plain decline.
                if (result.IsWebException)
                {
                    //获取超时自动查询支付结果
                    if (CommBusiness.systemParam.WechatPayTimeOutAutoQuery == "1"
                        && result.IsConnectServerFail
                        && payTryTimes < 3)//网络错误尝试重试3次
                    {
                        // With the auto-query option at "1" and a connection failure, DoPay calls
                        // itself again. With three consecutive connection failures, attempts 1 and
                        // 2 retry; attempt 3 sees payTryTimes at 3, stops retrying and falls
                        // through.
                        Log4NetService.NotesToFile("第" + payTryTimes + "次重试");
                        DoPay(true);
                        IsPaying = false;
                        return;
                    }
                    // Without a retry the outcome is unknown, so paying again is blocked and
                    // querying is offered.
                    OKButtonEnabled = false;
                    QueryButtonVisibility = Visibility.Visible;
                    _clientSNCheck = result.ClientSNCheck;
                    _orderNo = result.OrderNo;
                    // A connection failure warns the cashier not to charge again and closes the
                    // dialog. Other network errors keep the dialog open for a manual query.
                    if (result.IsConnectServerFail)
                    {
                        CMessageBox.Show("呼叫收银员检查网络情况，不要盲目再次支付",0,"正在交易中");
                        Log4NetService.NotesToFile("OnlinePayManage,交款单" + BillNo + "调用支付宝后网络连接超时，支付失败,支付状态交易失败");
                        BaseClose();
                        return;
                    }
                    CMessageBox.Show(ConstantMessages.PayWebExceptionTryQuery, 0, "正在交易中");
                    Log4NetService.NotesToFile("OnlinePayManage,交款单" + BillNo + "重新查询支付状态结果" + "调用支付宝后网络异常，支付失败");
                    return;

                }
                // An ordinary decline shows the message, clears the input and returns focus to it
                // for a new scan. OKButtonEnabled stays on.
                CMessageBox.Show(result.Message, 3);
                Log4NetService.NotesToFile("OnlinePayManage,交款单" + BillNo + "调用支付宝后支付失败，" + result.Message);
                InputCode = "";
                _focusAction();
            }
        }
        /// <summary>
        /// Runs on the worker thread and queries by the payment number up to 30 times, sleeping
        /// 2000 ms between tries: about a minute plus query time. It stops on cancellation, on
        /// status 8 (e.Cancel set, result kept in MRQueryWait) or on status 2 (e.Result and
        /// MRQueryWait set).
        /// </summary>
        private void LeShuaQueryWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            // 2秒查询一次
            var del = 1;
            var txnum = 30;
            for (del = 1; del <= txnum; del++)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                // Passes null as the order number and the payment number as the second argument. A
                // status of 0 means still pending and keeps the loop going.
                var queryV = iPaymentBusiness.Query(null, e.Argument.ToString());
                if (queryV.Success && queryV.LeShuaOrderStatus != 0)
                {
                    if (queryV.LeShuaOrderStatus == 8)
                    {
                        e.Cancel = true;
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.PayFail);
                        Log4NetService.NotesToFile("OnlinePayManage,交款单" + BillNo + "查询出订单已取消，支付失败," + queryV.Message);
                        CMessageBox.Show(queryV.Message, 3);
                        MRQueryWait = queryV;
                        break;
                    }
                    else if (queryV.LeShuaOrderStatus == 2)//支付成功
                    {
                        e.Result = queryV;
                        MRQueryWait = queryV;
                        break;
                    }
                }
                // Only on the first try, and only for one of the two LeShuaOrderStatus platforms,
                // a pending reply reports progress and plays the in-progress prompt once.
                if (del == 1 && iPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.LeShua && queryV.Success && queryV.LeShuaOrderStatus == 0)
                {
                    worker.ReportProgress(1);
                    PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.WechatPayPwd);
                }
                System.Threading.Thread.Sleep(2000);
            }
            //循环外，超过查询时间
            if (del > txnum)
            {
                // del passes 30 only when the loop ran out without a break; a break on try n
                // leaves del at n. For example, 30 pending replies end the loop with del at 31 and
                // land here.
                PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.PayFail);
                Log4NetService.NotesToFile("OnlinePayManage,交款单" + BillNo + "查询支付状态超时十分钟，支付失败");
                CMessageBox.Show("超过三十次支付结果查询，支付超时，请核对顾客是否支付成功", 2, "超时");
                e.Cancel = true;
            }
        }



        /// <summary>
        /// Uses the same 30-try, 2-second polling, but queries with both OrderNo and ClientSN from
        /// the submit result and reads the string OrderStatus. "5" cancels with the result in
        /// MRQueryWait and "0" sets e.Result. For those outcomes it plays and shows nothing,
        /// leaving that to DoPay.
        /// </summary>
        private void TongLianQueryWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            // 2秒查询一次
            var del = 1;
            var txnum = 30;
            var wParam = e.Argument as PaymentResult;
            for (del = 1; del <= txnum; del++)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                // A failed query is not final here; the loop waits and tries again.
                var queryV = iPaymentBusiness.Query(wParam.OrderNo, wParam.ClientSN);
                if (queryV.Success)
                {
                    if (queryV.OrderStatus.Equals("5"))//交易关闭
                    {
                        e.Cancel = true;
                        MRQueryWait = queryV;
                        break;
                    }
                    else if (queryV.OrderStatus.Equals("0"))//支付成功
                    {
                        e.Result = queryV;
                        MRQueryWait = queryV;
                        break;
                    }
                }
                System.Threading.Thread.Sleep(2000);
            }
            //循环外，超过查询时间
            if (del > txnum)
            {
                PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.PayFail);
                Log4NetService.NotesToFile("OnlinePayManage,交款单" + BillNo + "查询支付状态超时十分钟，支付失败");
                CMessageBox.Show("超过三十次支付结果查询，支付超时，请核对顾客是否支付成功", 2, "超时");
                e.Cancel = true;
            }
        }
        /// <summary>
        /// 设置返回到交款页面的值
        /// </summary>
        private void SetRetrunValue(t_bi_paywayDto payway, PaymentResult result)
        {
            isPaySuccess = true;
            Log4NetService.NotesToFile(_clientSNCheck + "," + _orderNo + "调用付款成功，关闭窗口");
            if (result != null && !string.IsNullOrWhiteSpace(result.PayWay))//乐刷支付支付方式可能会变
            {
                var payway2 = iPayBusiness.QueryPayway(result.PayWay);
                if (payway2 != null)
                {
                    payway = payway2;
                }
            }
            if (payway == null)
            {
                payway = new t_bi_paywayDto();
                Log4NetService.NotesToFile("微支付返回的第三方交易不存在在支付方式对话表中");
            }
            PlayVoice.PlaySoundWithMoney(payway.payid, PayAmt);
            if (result != null)
            {
                payway.wxtrade = result.OrderNo;//服务端订单号
                payway.wxclientid = result.ClientSN;//终端流水号
                payway.wx_transaction_id = result.wx_transaction_id;
                payway.wx_merchant_id = result.wx_merchant_id;
                payway.wx_sub_merchant_id = result.wx_sub_merchant_id;
                payway.wx_openid = result.wx_openid;
            }
            ReturnPayway = payway;
        }
        #endregion

        #region 查询订单缓存行为
        /// <summary>
        /// 查询
        /// </summary>
        private void ActionQuery()
        {
            // With no submitted order there is nothing to query.
            if (string.IsNullOrWhiteSpace(_clientSNCheck))
            {
                CMessageBox.Show("第三方交易单号为空，无法进行查询。" + _clientSNCheck, 1);
                return;
            }

            Log4NetService.NotesToFile("OnlinePayManage,查询支付状态，第三方交易单号" + _clientSNCheck);
            // After three counted in-progress queries, the cashier is asked whether to give up.
            // Confirming the cancel records the configured payway through SetRetrunValue and
            // closes through BaseOKClose, the same close used on success.
            if (queryTimes >= 3)
            {
                CMessageBoxResult rs = CMessageBox.Show(ConstantMessages.PayOnlineTimeOut, CMessageBoxButton.OKCancel);
                if (rs == CMessageBoxResult.Cancel)
                {
                    return;
                }
                if (rs == CMessageBoxResult.OK)
                {
                    rs = CMessageBox.Show("取消本次交易么？", CMessageBoxButton.YesNO);
                    if (rs != CMessageBoxResult.Yes)
                    {
                        return;
                    }
                    Log4NetService.NotesToFile("OnlinePayManage,query支付状态多次,订单不成功，订单号" + _clientSNCheck);
                    var payway = iPayBusiness.QueryPayway(_payWayCode);
                    if (payway != null)
                    {
                        SetRetrunValue(payway, null);
                        BaseOKClose();
                        return;
                    }
                }
            }
            // Otherwise, or when the payway is no longer configured, a normal status query runs.
            QueryPayStatus();
        }

        /// <summary>
        /// 查询订单支付状态
        /// </summary>
        private void QueryPayStatus()
        {
            // The local function writes the query result into this captured variable, which is
            // read after DoLoading returns.
            PaymentResult MRQueryStatus = null;
            //异步处理查询状态逻辑
            void QueryStatus()
            {
                MRQueryStatus = iPaymentBusiness.Query(null, _clientSNCheck);
            }
            TelriVo.ViewModelHelper.WPFLoadingHelper.DoLoading(QueryStatus, "查询订单支付状态", false);
            if (MRQueryStatus != null && MRQueryStatus.Success)
            {
                // For the first pair of platforms, "0" is success and anything else shows the
                // provider message. A blank ErrorCode counts as in progress and increments
                // queryTimes, while an error code resets it to 0. For example, blank, blank,
                // coded, blank leaves queryTimes at 1.
                if (iPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.通联移Q || iPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.海科聚合支付)
                {
                    if (MRQueryStatus.OrderStatus == "0")//查询到支付成功
                    {
                        var payway = iPayBusiness.QueryPayway(_payWayCode);
                        if (payway != null)
                        {
                            SetRetrunValue(payway, MRQueryStatus);
                            CMessageBox.ShowOK(ConstantMessages.PaySuccessfully, "", 1);
                            BaseOKClose();
                            return;
                        }
                    }
                    else
                    {
                        var msg = MRQueryStatus.Message;
                        if (string.IsNullOrWhiteSpace(msg))
                        {
                            msg = "支付还未成功，请继续查询";
                        }
                        CMessageBox.Show(msg, 1);
                        if (string.IsNullOrWhiteSpace(MRQueryStatus.ErrorCode))//也可能是 出现其他网络或服务器错误，标志交易中
                        {
                            queryTimes++;
                        }
                        else
                            queryTimes = 0;
                        return;
                    }
                }
                else if (MRQueryStatus.LeShuaOrderStatus != 0)//0 正在交易中
                {
                    // Statuses 8 and 2 close the dialog as failure or success. Any other non-zero
                    // status falls through with nothing shown and queryTimes unchanged.
                    third_order_id = MRQueryStatus.OrderNo;
                    if (MRQueryStatus.LeShuaOrderStatus == 8)
                    {
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.PayFail);
                        Log4NetService.NotesToFile("OnlinePayManage,交款单" + BillNo + "查询出订单已取消，支付失败," + MRQueryStatus.Message);
                        var msg = MRQueryStatus.Message;
                        CMessageBox.Show(MRQueryStatus.Message, 3);
                        Log4NetService.NotesToFile(msg);
                        BaseClose();
                        return;
                    }
                    else if (MRQueryStatus.LeShuaOrderStatus == 2)//查询到支付成功
                    {
                        var payway = iPayBusiness.QueryPayway(_payWayCode);
                        if (payway != null)
                        {
                            SetRetrunValue(payway, MRQueryStatus);
                            CMessageBox.ShowOK(ConstantMessages.PaySuccessfully, "", 1);
                            BaseOKClose();
                            return;
                        }
                    }
                }
                else
                {
                    // Status 0 on the LeShuaOrderStatus platforms is still pending and always
                    // counts toward the three-query limit.
                    var msg = "支付还未成功，请继续查询";
                    CMessageBox.Show(msg, 1);
                    Log4NetService.NotesToFile(msg);
                    queryTimes++;
                    return;
                }
            }
            else
            {
                // A failed query only reports its message and changes no counter.
                var msg = MRQueryStatus != null ? MRQueryStatus.Message : ConstantMessages.PayWebExceptionTryQuery;
                CMessageBox.Show(msg, 3);
                Log4NetService.NotesToFile(msg);
            }
        }
        #endregion

        #region 取消交易
        /// <summary>
        /// Once an order exists, cancel works in two stages. The first press runs
        /// PayOnlineQueryComm, which increments cancelTimes unless it returned early. The next
        /// press asks the provider to close the order. For example, press 1 queries and leaves
        /// cancelTimes at 1, and press 2 calls iPaymentBusiness.Cancel.
        /// </summary>
        public void ActionCancel()
        {
            var tinfo = ConstantMessages.PayCancel;

            // Parking is switched off as soon as the cashier cancels. After that,
            // PayOnlineQueryComm does nothing when no order exists.
            autoRegisterBill = false;//关闭自动挂单
            // When no order was sent, the dialog closes at once, as success only if an earlier
            // attempt already recorded one. The cancel message appears only when a code had been
            // entered.
            if (string.IsNullOrWhiteSpace(_clientSNCheck))
            {
                if (!string.IsNullOrWhiteSpace(InputCode))
                {
                    CMessageBox.Show(tinfo, 3);
                }
                Log4NetService.NotesToFile("PayOnlineUI关闭，未调用付款,用户手动关闭交易");
                if (isPaySuccess)
                {
                    BaseOKClose();
                    return;
                }
                else
                {
                    BaseClose();
                    return;
                }
            }

            if (cancelTimes >= 1)
            {
                #region 取消交易，关闭订单
                if (!string.IsNullOrWhiteSpace(_clientSNCheck))
                {
                    PaymentResult _cancelResult = null;
                    void CancelOrder()
                    {
                        _cancelResult = iPaymentBusiness.Cancel(_orderNo, _clientSNCheck);
                    }
                    TelriVo.ViewModelHelper.WPFLoadingHelper.DoLoading(CancelOrder, "取消交易", false);
                    // Only a failed close needs handling here. A successful close, or no result at
                    // all, falls through to the ordinary cancel message.
                    if (_cancelResult != null && _cancelResult.Success==false)
                    {
                        #region 乐刷支付关闭订单
                        // On that platform, error code 48 means the order was already cancelled.
                        // This path still closes through SetRetrunValue and BaseOKClose, passing
                        // the cancel result.
                        if (CommBusiness.PaymentPlat == EnumPaymentPlatForm.LeShua
                            && "48".Equals(_cancelResult.ErrorCode))//订单已取消
                        {
                            CMessageBox.ShowOK("交易已取消", "", 3);
                            Log4NetService.NotesToFile("OnlinePayManage,查询支付状态，交易已取消");
                            var payway = iPayBusiness.QueryPayway(_payWayCode);
                            if (payway != null)
                            {
                                SetRetrunValue(payway, _cancelResult);
                                BaseOKClose();
                                return;
                            }
                        }
                        #endregion

                        // Parking is tried only when the auto-park option is "1", closing failed
                        // on a network error, and the platform is one of the LeShuaOrderStatus
                        // pair. A true return from the delegate changes the message to the
                        // parked-bill text.
                        if (CommBusiness.systemParam.WechatPayAutoRegisterBill == "1"
                            && _cancelResult.IsWebException)
                        {
                            if (iPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.LeShua || iPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.快钱支付)
                            {
                                if (_delegateRegisterBill != null)//自动挂单
                                {
                                    if (_delegateRegisterBill(_clientSNCheck))
                                    {
                                        tinfo = ConstantMessages.PayCancelAuotRegister;//挂单后取消成功
                                    }
                                }
                            }
                        }
                    }

                    Log4NetService.NotesToFile(_clientSNCheck + "关闭窗口");
                }
                // Every path through this branch that did not return ends here: the chosen message
                // is logged and shown, and the dialog closes without success.
                Log4NetService.NotesToFile(tinfo);
                CMessageBox.Show(tinfo, 3);
                BaseClose();
                return;
                #endregion
            }
            PayOnlineQueryComm();
        }
        #endregion

        #region 交易查询（同查询按钮）
        /// <summary>
        /// 交易查询
        /// </summary>
        private void PayOnlineQueryComm()
        {

            // Mirrors QueryPayStatus for the cancel path but counts with cancelTimes. It also
            // passes the query result to SetRetrunValue, so the provider identifiers reach
            // ReturnPayway.
            if (string.IsNullOrWhiteSpace(_clientSNCheck)&&!autoRegisterBill)
                return;
            Log4NetService.NotesToFile("OnlinePayManage,查询支付状态，第三方交易单号" + _clientSNCheck);
            #region 查询是否支付成功
            // A give-up prompt after three counted cancel queries; confirming closes through
            // BaseOKClose with the configured payway recorded.
            if (cancelTimes >=3)
            {
                CMessageBoxResult rs = CMessageBox.Show(ConstantMessages.PayOnlineTimeOut, CMessageBoxButton.OKCancel);
                if (rs == CMessageBoxResult.Cancel)
                {
                    return;
                }
                rs = CMessageBox.Show("取消本次交易么？", CMessageBoxButton.YesNO);
                if (rs != CMessageBoxResult.Yes)
                {
                    return;
                }
                if (rs == CMessageBoxResult.Yes)
                {
                    Log4NetService.NotesToFile("OnlinePayManage,query支付状态多次,订单不成功，订单号" + _clientSNCheck);
                    var payway = iPayBusiness.QueryPayway(_payWayCode);
                    if (payway != null)
                    {
                        SetRetrunValue(payway, null);
                        BaseOKClose();
                        return;
                    }
                }
            }
            #endregion
            #region 异步处理查询状态逻辑

            PaymentResult MRQueryStatus = null;
            void QueryStatus()
            {
                MRQueryStatus = iPaymentBusiness.Query(null, _clientSNCheck);
            }
            TelriVo.ViewModelHelper.WPFLoadingHelper.DoLoading(QueryStatus, "查询订单支付状态", false);
            #endregion
            if (MRQueryStatus != null && MRQueryStatus.Success)
            {
                if (iPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.通联移Q || iPaymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.海科聚合支付)
                {
                    if (MRQueryStatus.OrderStatus == "0")//查询到支付成功
                    {
                        var payway = iPayBusiness.QueryPayway(_payWayCode);
                        if (payway != null)
                        {
                            SetRetrunValue(payway, MRQueryStatus);
                            CMessageBox.ShowOK(ConstantMessages.PaySuccessfully, "", 1);
                            BaseOKClose();
                            return;
                        }
                    }
                }
                else if (MRQueryStatus.LeShuaOrderStatus != 0)//0 正在交易中
                {
                    // Status 8 closes the dialog without returning, so cancelTimes is still
                    // incremented below.
                    third_order_id = MRQueryStatus.OrderNo;
                    if (MRQueryStatus.LeShuaOrderStatus == 8)
                    {
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.PayFail);
                        Log4NetService.NotesToFile("OnlinePayManage,交款单" + BillNo + "查询出订单已取消，支付失败," + MRQueryStatus.Message);
                        var msg = MRQueryStatus.Message;
                        CMessageBox.Show(MRQueryStatus.Message, 3);
                        Log4NetService.NotesToFile(msg);
                        BaseClose();
                    }
                    else if (MRQueryStatus.LeShuaOrderStatus == 2)//查询到支付成功
                    {
                        var payway = iPayBusiness.QueryPayway(_payWayCode);
                        if (payway != null)
                        {
                            SetRetrunValue(payway, MRQueryStatus);
                            CMessageBox.ShowOK(ConstantMessages.PaySuccessfully, "", 1);
                            BaseOKClose();
                            return;
                        }
                    }
                }
                else
                {
                    // A pending status on the LeShuaOrderStatus platforms only reports and logs;
                    // counting happens at the end of the method.
                    var msg = "支付还未成功，请继续查询";
                    CMessageBox.Show(msg, 1);
                    Log4NetService.NotesToFile(msg);
                }
            }
            else
            {
                var msg = MRQueryStatus != null ? MRQueryStatus.Message : ConstantMessages.PayWebExceptionTryQuery;
                CMessageBox.Show(msg, 2);
                Log4NetService.NotesToFile(msg);
            }
            // Reached by every path that did not return, so the next cancel press goes to the
            // close-order branch of ActionCancel.
            cancelTimes++;
        }
        #endregion
    }
}
