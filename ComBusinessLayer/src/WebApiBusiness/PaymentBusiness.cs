/*
 * Routes every payment operation to one of four provider classes according to the shared
 * CommBusiness.PaymentPlat setting, which is read again on each call, and returns a failed
 * PaymentResult carrying ConstantMessages.PayFlatError when the setting is unknown. A barcode
 * payment starts at OnlinePay, which maps the on-screen pay method to a provider code with
 * ConvertPayWay, turns the amount into an integer count of hundredths and calls PayBarcode.
 * CheckPayWay picks a pay method from a scanned code's first two digits, and that result can then
 * feed ConvertPayWay. Refund is the only operation that can pick the provider from the original
 * transaction instead of the current setting.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness.IPayBusiness;
using Models.DtoModels;
using Models.PayModels;
using System;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// 支付统一实现类
    /// </summary>
    public class PaymentBusiness : IPaymentBusiness
    {
        /// <summary>
        /// A null byPayWay throws before any request is made. Convert.ToInt32 on a decimal rounds
        /// to the nearest integer, with ties going to the even number, and throws OverflowException
        /// outside the int range. For example, PayAmt 12.34 becomes 1234, and 0.125 becomes 12
        /// because 12.5 rounds to even. The subject is always sent empty.
        /// </summary>
        public PaymentResult OnlinePay(t_bi_paywayDto byPayWay, string OnlinePayCode, decimal PayAmt, string BillNo, ObservableCollection<t_sale_detail_tmpDto> detailList = null)
        {
            // byPayWay.payid把支付方式转换成各个厂家规定的支付方式
            string OnlinePayway = ConvertPayWay(byPayWay.payid);
            // 扫描条码向服务器发起支付请求
            return PayBarcode(BillNo, Convert.ToInt32(PayAmt * 100), OnlinePayCode, "", OnlinePayway, detailList);
        }

        /// <summary>
        /// OnlinePayCode支付方式
        /// </summary>
        /// <param name="PayNum"></param>
        /// <returns></returns>
        public string CheckPayWay(string PayNum)
        {
            // 根据扫码前两位数字，自动选择支付方式
            string OnlinePayCode = "";
            // A null PayNum throws here. A code shorter than two characters, or one whose prefix
            // matches no case below, returns the empty string, so callers must treat empty as
            // unrecognised.
            if (PayNum.Length >= 2)
            {
                string PayNumTwo = PayNum.Substring(0, 2);
                // Only the first two characters matter: a code starting 134 yields PAY_WECHAT, one
                // starting 28 yields PAY_ALIPAY, and one starting 62 yields PAY_UNIONPAY.
                switch (PayNumTwo)
                {
                    // 微信支付条码对应10， 11， 12， 13， 14， 15
                    case "10":
                    case "11":
                    case "12":
                    case "13":
                    case "14":
                    case "15":
                        OnlinePayCode = Constants.PAY_WECHAT;
                        break;
                    // 支付宝支付条码对应18, 25, 26, 27, 28, 29, 30
                    case "18":
                    case "25":
                    case "26":
                    case "27":
                    case "28":
                    case "29":
                    case "30":
                        OnlinePayCode = Constants.PAY_ALIPAY;
                        break;
                    // 银联支付条码对应62
                    case "62":
                        OnlinePayCode = Constants.PAY_UNIONPAY;
                        break;
                }
            }
            return OnlinePayCode;
        }

        /// <summary>
        /// 返回支付类型
        /// </summary>
        /// <returns></returns>
        public EnumPaymentPlatForm GetEnumPaymentPlatForm()
        {
            // Every dispatch in this class reads this shared setting at call time, so changing it
            // switches the provider for all later calls.
            return CommBusiness.PaymentPlat;
        }

        /// <summary>
        /// 转换支付方式，把界面上的支付方式转换成各个支付厂家认可的支付方式
        /// </summary>
        /// <param name="payway">界面上的支付方式</param>
        /// <returns>各个支付厂家认可的支付方式</returns>
        public string ConvertPayWay(string payway)
        {
            string strPayWay = "";
            // LeShua and BYPay both use the LeshuaBusiness codes. A pay method that
            // matches none of their checks leaves the result empty rather than passing through.
            switch (CommBusiness.PaymentPlat)
            {
                case EnumPaymentPlatForm.LeShua:
                case EnumPaymentPlatForm.BYPay:
                    if (payway == Constants.PAY_ALIPAY)
                    {
                        strPayWay = LeshuaBusiness.PAY_TYPE_ALIPAY;
                    }
                    else if (payway == Constants.PAY_WECHAT)
                    {
                        strPayWay = LeshuaBusiness.PAY_TYPE_WEIXIN;
                    }
                    else if (payway == Constants.PAY_UNIONPAY)
                    {
                        strPayWay = LeshuaBusiness.PAY_TYPE_YL;
                    }
                    else if (payway == Constants.PAY_DCPAY)
                    {
                        strPayWay = LeshuaBusiness.PAY_TYPE_DC;
                    }
                    break;
                // PAY_DCPAY has no mapping here, so for ShouQianBa it yields the empty string,
                // like any other unlisted method.
                case EnumPaymentPlatForm.ShouQianBa:
                    if (payway == Constants.PAY_ALIPAY)
                    {
                        strPayWay = ShowQianBaBusiness.PAY_TYPE_ALIPAY;
                    }
                    else if (payway == Constants.PAY_WECHAT)
                    {
                        strPayWay = ShowQianBaBusiness.PAY_TYPE_WEIXIN;
                    }
                    else if (payway == Constants.PAY_UNIONPAY)
                    {
                        strPayWay = ShowQianBaBusiness.PAY_TYPE_UNIONPAY;
                    }
                    break;
                // LANVOVEXPay and any other setting get the on-screen value unchanged.
                default:
                    strPayWay = payway;
                    break;
            }

            return strPayWay;
        }

        /// <summary>
        /// 支付查询
        /// </summary>
        /// <param name="sn">sn是开发者需要在收钱吧申请接入获得的</param>
        /// <param name="client_sn">client_sn是开发者自行生成的本次交易请求对应的订单号。请保证在单个sn下，订单号不会重复。</param>
        /// <returns>Success=true表示成功</returns>
        public PaymentResult Query(string sn, string client_sn)
        {
            // LeShua and BYPay look the payment up by client_sn only and ignore sn.
            switch (CommBusiness.PaymentPlat)
            {
                case EnumPaymentPlatForm.LeShua:
                    return LeshuaBusiness.PayQuery(client_sn);
                case EnumPaymentPlatForm.ShouQianBa:
                    return ShowQianBaBusiness.Query(sn, client_sn);
                case EnumPaymentPlatForm.LANVOVEXPay:
                    return LANVOVEXPayBusiness.Query(sn, client_sn);
                case EnumPaymentPlatForm.BYPay:
                    return BYPayBusiness.PayQuery(client_sn);
                default:
                    return new PaymentResult() { Success = false, Message = ConstantMessages.PayFlatError };
            }
        }

        /// <summary>
        /// 下单并返回收款二维码
        /// </summary>
        /// <param name="client_sn"></param>
        /// <param name="total_amount"></param>
        /// <param name="subject"></param>
        /// <param name="payway"></param>
        /// <returns></returns>
        public PaymentResult Precreate(string client_sn, string total_amount, string subject, string payway)
        {
            // The payway is converted before dispatch, so callers pass the on-screen pay method,
            // unlike PayBarcode, which sends its payway unconverted.
            payway = ConvertPayWay(payway);
            switch (CommBusiness.PaymentPlat)
            {
                case EnumPaymentPlatForm.LeShua:
                    return LeshuaBusiness.PayQrcode(client_sn, total_amount, payway);
                case EnumPaymentPlatForm.ShouQianBa:
                    return ShowQianBaBusiness.Precreate(client_sn, total_amount, subject, payway);
                case EnumPaymentPlatForm.LANVOVEXPay:
                    return new PaymentResult { Success = false, Message = "迈联无此接口方法" };
                case EnumPaymentPlatForm.BYPay:
                    return BYPayBusiness.PayQrcode(client_sn, total_amount, payway);
                default:
                    return new PaymentResult() { Success = false, Message = ConstantMessages.PayFlatError };
            }
        }

        /// <summary>
        /// 通过付款码，下单并向用户发起支付
        /// </summary>
        /// <param name="client_sn">请求流水号</param>
        /// <param name="total_amount"></param>
        /// <param name="subject"></param>
        /// <param name="PayCode">付款二维码</param>
        /// <returns></returns>
        public PaymentResult PrecreateByCode(string client_sn, string total_amount, string subject, string PayCode)
        {
            // A scanned PayCode is mapped to a pay method by CheckPayWay; one it does not know (a
            // pay method itself) goes on unchanged. Either is Precreate's payway argument, so it goes
            // through ConvertPayWay and the same provider dispatch.
            string payway = CheckPayWay(PayCode);
            return Precreate(client_sn, total_amount, subject, payway == "" ? PayCode : payway);
        }

        /// <summary>
        /// 支付(扫用户付款码)
        /// </summary>
        /// <param name="client_sn"></param>
        /// <param name="_total_amount"></param>
        /// <param name="dynamic_id"></param>
        /// <param name="subject"></param>
        /// <param name="payway"></param>
        /// <returns></returns>
        public PaymentResult PayBarcode(string client_sn, int _total_amount, string dynamic_id, string subject, string payway, ObservableCollection<t_sale_detail_tmpDto> detailList = null)
        {
            // The amount is already in hundredths (see OnlinePay) and is sent as its decimal
            // string, so 1234 becomes "1234". No conversion of payway happens here, so it must
            // already be a provider code.
            var total_amount = _total_amount.ToString();
            switch (CommBusiness.PaymentPlat)
            {
                case EnumPaymentPlatForm.LeShua:
                    return LeshuaBusiness.PayBarcode(client_sn, total_amount, dynamic_id, payway, detailList);
                case EnumPaymentPlatForm.ShouQianBa:
                    return ShowQianBaBusiness.Pay(client_sn, total_amount, dynamic_id, subject, payway);
                case EnumPaymentPlatForm.LANVOVEXPay:
                    // LANVOVEXPay ignores payway and subject, ShouQianBa ignores detailList, and
                    // LeShua and BYPay ignore subject.
                    return LANVOVEXPayBusiness.Pay(client_sn, total_amount, dynamic_id, detailList);
                case EnumPaymentPlatForm.BYPay:
                    return BYPayBusiness.PayBarcode(client_sn, total_amount, dynamic_id, payway, detailList);
                default:
                    return new PaymentResult() { Success = false, Message = ConstantMessages.PayFlatError };
            }
        }

        /// <summary>
        /// 退款(收钱吧terminalsn参数传空，迈联原支付方式传paytype参数)
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="client_sn"></param>
        /// <param name="refund_amount"></param>
        /// <param name="paycode"></param>
        /// <param name="original_total_fee"></param>
        /// <param name="terminalsn">收钱吧退款必传</param>
        /// <param name="paytype">原支付平台</param>
        /// <returns></returns>
        public PaymentResult Refund(string sn, string client_sn, string refund_amount, string paycode, string original_total_fee, string terminalsn, string paytype)
        {
            // A non-blank paytype names the provider of the original transaction and overrides
            // CommBusiness.PaymentPlat. int.Parse throws FormatException on non-numeric text, and
            // a number that matches no listed member falls to the default failure.
            if (!string.IsNullOrWhiteSpace(paytype))
            {
                var type = int.Parse(paytype);
                switch ((EnumPaymentPlatForm)type)
                {
                    case EnumPaymentPlatForm.LeShua:
                        return LeshuaBusiness.Refund(client_sn, sn, refund_amount, terminalsn);
                    case EnumPaymentPlatForm.ShouQianBa:
                        // For ShouQianBa the second argument is the current local time to the
                        // minute, twelve digits, so two refunds of one sn within the same minute
                        // pass the same value. client_sn and terminalsn are not sent.
                        string returnTime = DateTime.Now.ToString("yyyyMMddHHmm");
                        return ShowQianBaBusiness.Refund(sn, returnTime, refund_amount);
                    case EnumPaymentPlatForm.LANVOVEXPay:
                        // Only a paycode exactly equal to "WX_NATIVE" sends 3; any other value,
                        // null included, sends 1.
                        var _paytype = paycode == "WX_NATIVE" ? 3 : 1;
                        return LANVOVEXPayBusiness.Refund(sn, refund_amount, _paytype, original_total_fee);
                    case EnumPaymentPlatForm.BYPay:
                        return BYPayBusiness.Refund(client_sn, sn, refund_amount, original_total_fee);
                    default:
                        return new PaymentResult() { Success = false, Message = ConstantMessages.PayFlatError };
                }
            }
            // When paytype is null, empty or whitespace, the refund uses the current setting, with
            // the same per-provider calls as the branch above.
            switch (CommBusiness.PaymentPlat)
            {
                case EnumPaymentPlatForm.LeShua:
                    return LeshuaBusiness.Refund(client_sn, sn, refund_amount, terminalsn);
                case EnumPaymentPlatForm.ShouQianBa:
                    string returnTime = DateTime.Now.ToString("yyyyMMddHHmm");
                    return ShowQianBaBusiness.Refund(sn, returnTime, refund_amount);
                case EnumPaymentPlatForm.LANVOVEXPay:
                    var _paytype = paycode == "WX_NATIVE" ? 3 : 1;
                    return LANVOVEXPayBusiness.Refund(sn, refund_amount, _paytype, original_total_fee);
                case EnumPaymentPlatForm.BYPay:
                    return BYPayBusiness.Refund(client_sn, sn, refund_amount, original_total_fee);
                default:
                    return new PaymentResult() { Success = false, Message = ConstantMessages.PayFlatError };
            }
        }

        /// <summary>
        /// 退款查询
        /// </summary>
        /// <param name="paymentno"></param>
        /// <param name="orderno"></param>
        /// <returns></returns>
        public PaymentResult RefundQuery(string paymentno, string orderno, PaymentResult queryResult)
        {
            // queryResult is handed unchanged to LeShua and BYPay, while the other two
            // settings return fixed failures without calling a provider.
            switch (CommBusiness.PaymentPlat)
            {
                case EnumPaymentPlatForm.LeShua:
                    return LeshuaBusiness.RefundQuery(paymentno, orderno, queryResult);
                case EnumPaymentPlatForm.ShouQianBa:
                    return new PaymentResult { Success = false, Message = "收钱吧无此退款查询方法" };
                case EnumPaymentPlatForm.LANVOVEXPay:
                    return new PaymentResult { Success = false, Message = "迈联没有此接口" };
                case EnumPaymentPlatForm.BYPay:
                    return BYPayBusiness.RefundQuery(paymentno, orderno, queryResult);
                default:
                    return new PaymentResult() { Success = false, Message = ConstantMessages.PayFlatError };
            }
        }

        /// <summary>
        /// 取消支付
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="client_sn"></param>
        /// <returns></returns>
        public PaymentResult Cancel(string sn, string client_sn)
        {
            // LeShua and BYPay close the order by client_sn alone, and LANVOVEXPay
            // always reports failure with an empty Message.
            switch (CommBusiness.PaymentPlat)
            {
                case EnumPaymentPlatForm.LeShua:
                    return LeshuaBusiness.CloseOrder(client_sn);
                case EnumPaymentPlatForm.ShouQianBa:
                    return ShowQianBaBusiness.Cancel(sn, client_sn);
                case EnumPaymentPlatForm.LANVOVEXPay:
                    return new PaymentResult() { Success = false, Message = "" };
                case EnumPaymentPlatForm.BYPay:
                    return BYPayBusiness.CloseOrder(client_sn);
                default:
                    return new PaymentResult() { Success = false, Message = ConstantMessages.PayFlatError };
            }
        }

        /// <summary>
        /// 得到支付平台的订单号
        /// </summary>
        /// <returns></returns>
        public string GetClientSNNew()
        {
            // The order number comes from the provider class that matches the current setting. An
            // unknown setting returns the empty string, which callers should check before using it
            // as client_sn.
            switch (CommBusiness.PaymentPlat)
            {
                case EnumPaymentPlatForm.LeShua:
                    return LeshuaBusiness.GetClientSNNew();
                case EnumPaymentPlatForm.ShouQianBa:
                    return ShowQianBaBusiness.GetClientSNNew();
                case EnumPaymentPlatForm.LANVOVEXPay:
                    return LANVOVEXPayBusiness.GetClientSNNew();
                case EnumPaymentPlatForm.BYPay:
                    return BYPayBusiness.GetClientSNNew();

                default:
                    return "";
            }
        }

        /// <summary>
        /// 得到原交易方式
        /// </summary>
        /// <returns></returns>
        public string GetReturnPayWay(string payway)
        {
            // Every branch returns payway itself, so the result always equals the input, null
            // included.
            if (payway == Constants.PAY_WECHAT)
            {
                return Constants.PAY_WECHAT;
            }
            else if (payway == Constants.PAY_ALIPAY)
            {
                return Constants.PAY_ALIPAY;
            }
            else
            {
                return payway;
            }
        }
    }
}
