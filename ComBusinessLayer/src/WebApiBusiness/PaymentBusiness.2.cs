/*
 * Routes payment requests to whichever provider CommBusiness.PaymentPlat selects: the LS, QB,
 * LANVOVEX or BY business classes, each reached through a switch. The shared platform value
 * therefore decides both the provider called and how the generic pay-way constants are turned into
 * provider codes by ConvertPayWay. Barcode payments enter through OnlinePay, which converts the
 * pay way and the amount before calling PayBarcode. Precreate converts the pay way itself. Any
 * platform without a case gets a failed PaymentResult carrying ConstantMessages.PayFlatError, or
 * an empty string for GetClientSNNew.
 */
using System;
using Models.PayModels;
using ComBusinessLayer.IWebApiBusiness.IPayBusiness;
using Models.DtoModels;
using System.Collections.ObjectModel;
using ComBusinessLayer.BaseBusiness;

namespace ComBusinessLayer.WebApiBusiness
{
    public class PaymentBusiness : IPaymentBusiness
    {
        /// <summary>
        /// The decimal amount becomes an integer count of hundredths before dispatch, e.g. 12.34
        /// becomes 1234. Convert.ToInt32 rounds half to even, so 0.005 becomes 0. The pay way is
        /// converted here because PayBarcode passes it on unchanged.
        /// </summary>
        public PaymentResult OnlinePay(t_bi_paywayDto byPayWay, string OnlinePayCode, decimal PayAmt, string BillNo, ObservableCollection<t_sale_detail_tmpDto> detailList = null)
        {
            string payway = ConvertPayWay(byPayWay.payid);
            return PayBarcode(BillNo, Convert.ToInt32(PayAmt * 100), OnlinePayCode, "", payway, detailList);
        }

        /// <summary>
        /// Infers the wallet from the first two characters of a scanned code, e.g. "134..." gives
        /// PAY_WECHAT and "28..." gives PAY_ALIPAY. A code shorter than two characters, or one with
        /// any other prefix, returns "". A null code throws on Length.
        /// </summary>
        public string CheckPayWay(string PayNum)
        {
            string _payway = "";
            if (PayNum.Length >= 2)
            {
                string tag = PayNum.Substring(0, 2);
                switch (tag)
                {
                    case "10":
                    case "11":
                    case "12":
                    case "13":
                    case "14":
                    case "15":
                        _payway = Constants.PAY_WECHAT;
                        break;
                    case "25":
                    case "26":
                    case "27":
                    case "28":
                    case "29":
                    case "30":
                        _payway = Constants.PAY_ALIPAY;
                        break;
                }
            }
            return _payway;
        }

        public EnumPaymentPlatForm GetEnumPaymentPlatForm()
        {
            return CommBusiness.PaymentPlat;
        }

        /// <summary>
        /// Under BY and LS, a pay way outside the four listed constants yields "". Under QB, only
        /// three are mapped, so PAY_DCPAY and any unknown value also yield "". Every other
        /// platform, including LANVOVEX, gets the input back unchanged.
        /// </summary>
        public string ConvertPayWay(string payway)
        {
            string _payway = "";
            switch (CommBusiness.PaymentPlat)
            {
                case EnumPaymentPlatForm.BY:
                case EnumPaymentPlatForm.LS:
                    if (payway == Constants.PAY_ALIPAY)
                    {
                        _payway = "2";
                    }
                    else if (payway == Constants.PAY_WECHAT)
                    {
                        _payway = "1";
                    }
                    else if (payway == Constants.PAY_UNIONPAY)
                    {
                        _payway = "3";
                    }
                    else if (payway == Constants.PAY_DCPAY)
                    {
                        _payway = "4";
                    }
                    break;
                case EnumPaymentPlatForm.QB:
                    if (payway == Constants.PAY_ALIPAY)
                    {
                        _payway = "6020";
                    }
                    else if (payway == Constants.PAY_WECHAT)
                    {
                        _payway = "2";
                    }
                    else if (payway == Constants.PAY_UNIONPAY)
                    {
                        _payway = "6021";
                    }
                    break;
                default:
                    _payway = payway;
                    break;
            }
            return _payway;
        }

        /// <summary>
        /// Providers key their lookup differently. LS and BY use only client_sn, while QB and
        /// LANVOVEX also receive sn.
        /// </summary>
        public PaymentResult Query(string sn, string client_sn)
        {
            switch (CommBusiness.PaymentPlat)
            {
                case EnumPaymentPlatForm.LS:
                    return LeshuaBusiness.PayQuery(client_sn);
                case EnumPaymentPlatForm.QB:
                    return ShowQianBaBusiness.Query(sn, client_sn);
                case EnumPaymentPlatForm.LANVOVEX:
                    return LANVOVEXPayBusiness.Query(sn, client_sn);
                case EnumPaymentPlatForm.BY:
                    return BYPayBusiness.PayQuery(client_sn);
            }
            return new PaymentResult() { Success = false, Message = ConstantMessages.PayFlatError };
        }

        /// <summary>
        /// Unlike PayBarcode, this converts the pay way itself, so callers pass the generic
        /// constant. LANVOVEX always fails here with its own message.
        /// </summary>
        public PaymentResult Precreate(string client_sn, string total_amount, string subject, string payway)
        {
            payway = ConvertPayWay(payway);
            switch (CommBusiness.PaymentPlat)
            {
                case EnumPaymentPlatForm.LS:
                    return LeshuaBusiness.PayQrcode(client_sn, total_amount, payway);
                case EnumPaymentPlatForm.QB:
                    return ShowQianBaBusiness.Precreate(client_sn, total_amount, subject, payway);
                case EnumPaymentPlatForm.LANVOVEX:
                    return new PaymentResult() { Success = false, Message = "麦联云付只能扫码支付！" };
                case EnumPaymentPlatForm.BY:
                    return BYPayBusiness.PayQrcode(client_sn, total_amount, payway);
            }
            return new PaymentResult() { Success = false, Message = ConstantMessages.PayFlatError };
        }

        /// <summary>
        /// Passes PayCode through as the pay way, so it goes through ConvertPayWay just like a
        /// pay-way constant would.
        /// </summary>
        public PaymentResult PrecreateByCode(string client_sn, string total_amount, string subject, string PayCode)
        {
            return Precreate(client_sn, total_amount, subject, PayCode);
        }

        /// <summary>
        /// The payway argument goes to the provider as given, so it must already be in provider
        /// form. QB is the only branch that uses subject, and LANVOVEX ignores payway.
        /// </summary>
        public PaymentResult PayBarcode(string client_sn, int _total_amount, string dynamic_id, string subject, string payway, ObservableCollection<t_sale_detail_tmpDto> detailList = null)
        {
            string total_amount = _total_amount.ToString();
            switch (CommBusiness.PaymentPlat)
            {
                case EnumPaymentPlatForm.LS:
                    return LeshuaBusiness.PayBarcode(client_sn, total_amount, dynamic_id, payway, detailList);
                case EnumPaymentPlatForm.QB:
                    return ShowQianBaBusiness.Pay(client_sn, total_amount, dynamic_id, subject, payway);
                case EnumPaymentPlatForm.LANVOVEX:
                    return LANVOVEXPayBusiness.Pay(client_sn, total_amount, dynamic_id, detailList);
                case EnumPaymentPlatForm.BY:
                    return BYPayBusiness.PayBarcode(client_sn, total_amount, dynamic_id, payway, detailList);
            }
            return new PaymentResult() { Success = false, Message = ConstantMessages.PayFlatError };
        }

        /// <summary>
        /// Argument order differs between branches: LS takes client_sn before sn, BY takes
        /// client_sn then sn plus original_total_fee, and QB takes neither client_sn nor
        /// original_total_fee.
        /// </summary>
        public PaymentResult Refund(string sn, string client_sn, string refund_amount, string paycode, string original_total_fee)
        {
            switch (CommBusiness.PaymentPlat)
            {
                case EnumPaymentPlatForm.LS:
                    return LeshuaBusiness.Refund(client_sn, sn, refund_amount);
                case EnumPaymentPlatForm.QB:
                    // QB's second argument is filled with the current local time formatted as
                    // yyyyMMddHHmmss rather than with an amount.
                    string total_amount = DateTime.Now.ToString("yyyyMMddHHmmss");
                    return ShowQianBaBusiness.Refund(sn, total_amount, refund_amount);
                case EnumPaymentPlatForm.LANVOVEX:
                    // A paycode of exactly "29" gives 3; every other value, including null, gives
                    // 1.
                    int server_payway = paycode == "29" ? 3 : 1;
                    return LANVOVEXPayBusiness.Refund(sn, refund_amount, server_payway, original_total_fee);
                case EnumPaymentPlatForm.BY:
                        return BYPayBusiness.Refund(client_sn,sn, refund_amount, original_total_fee);
            }
            return new PaymentResult() { Success = false, Message = ConstantMessages.PayFlatError };
        }

        /// <summary>
        /// Only LS and BY forward the earlier queryResult. QB and LANVOVEX fail with fixed
        /// messages.
        /// </summary>
        public PaymentResult RefundQuery(string paymentno, string orderno, PaymentResult queryResult)
        {
            switch (CommBusiness.PaymentPlat)
            {
                case EnumPaymentPlatForm.LS:
                    return LeshuaBusiness.RefundQuery(paymentno, orderno, queryResult);
                case EnumPaymentPlatForm.QB:
                    return new PaymentResult() { Success = false, Message = "钱宝不支持退款查询接口！" };
                case EnumPaymentPlatForm.LANVOVEX:
                    return new PaymentResult() { Success = false, Message = "麦联云付不支持退款查询接口！" };
                case EnumPaymentPlatForm.BY:
                    return BYPayBusiness.RefundQuery(paymentno, orderno, queryResult);
            }
            return new PaymentResult() { Success = false, Message = ConstantMessages.PayFlatError };
        }

        public PaymentResult Cancel(string sn, string client_sn)
        {
            switch (CommBusiness.PaymentPlat)
            {
                case EnumPaymentPlatForm.LS:
                    return LeshuaBusiness.CloseOrder(client_sn);
                case EnumPaymentPlatForm.QB:
                    return ShowQianBaBusiness.Cancel(sn, client_sn);
                case EnumPaymentPlatForm.LANVOVEX:
                    // LANVOVEX reports failure with an empty message, so callers cannot tell it
                    // apart by Message text.
                    return new PaymentResult() { Success = false, Message = "" };
                case EnumPaymentPlatForm.BY:
                    return BYPayBusiness.CloseOrder(client_sn);
            }
            return new PaymentResult() { Success = false, Message = ConstantMessages.PayFlatError };
        }

        /// <summary>
        /// Each provider generates its own client serial number. An unmatched platform returns "",
        /// which callers receive instead of a usable serial.
        /// </summary>
        public string GetClientSNNew()
        {
            switch (CommBusiness.PaymentPlat)
            {
                case EnumPaymentPlatForm.LS:
                    return LeshuaBusiness.GetClientSNNew();
                case EnumPaymentPlatForm.QB:
                    return ShowQianBaBusiness.GetClientSNNew();
                case EnumPaymentPlatForm.LANVOVEX:
                    return LANVOVEXPayBusiness.GetClientSNNew();
                case EnumPaymentPlatForm.BY:
                    return BYPayBusiness.GetClientSNNew();
            }
            return "";
        }

        /// <summary>
        /// Reverses only the BY/LS codes "1" and "2". Any other code, including every QB code
        /// except "2", comes back unchanged.
        /// </summary>
        public string GetReturnPayWay(string payway)
        {
            switch (payway)
            {
                case "1":
                    return Constants.PAY_WECHAT;
                case "2":
                    return Constants.PAY_ALIPAY;
            }
            return payway;
        }
    }
}
