/*
 * Declares the online payment operations: paying by scanned code or QR code, querying, refunding,
 * cancelling, and mapping pay-way codes. Calls return PaymentResult, except the platform getter
 * and the string helpers.
 */
using Models.PayModels;
using Models.DtoModels;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.IWebApiBusiness.IPayBusiness
{
    /// <summary>
    /// RefundQuery takes an earlier PaymentResult along with sn and client_sn, so a prior query
    /// result is passed back in.
    /// </summary>
    public interface IPaymentBusiness
    {
        /// <summary>
        /// Amounts are typed differently across methods: decimal here, int in PayBarcode, and
        /// strings in Precreate and Refund, so callers must convert the amount before each call.
        /// </summary>
        PaymentResult OnlinePay(t_bi_paywayDto byPayWay, string OnlinePayCode, decimal PayAmt,string BillNo, ObservableCollection<t_sale_detail_tmpDto> detailList = null);

        /// <summary>
        /// 查询
        /// </summary>
        PaymentResult Query(string sn, string client_sn);

        /// <summary>
        /// 二维码支付
        /// </summary>
        PaymentResult Precreate(string client_sn, string total_amount, string subject, string payway);
        /// <summary>
        /// 通过条码支付
        /// </summary>
        PaymentResult PayBarcode(string client_sn, int _total_amount, string dynamic_id, string subject, string payway, ObservableCollection<t_sale_detail_tmpDto> detailList = null);

        /// <summary>
        /// 退款
        /// </summary>
        PaymentResult Refund(string sn, string client_sn, string refund_amount, string paycode, string original_total_fee, string terminalsn, string paytype);
        /// <summary>
        /// 退款查询
        /// </summary>
        PaymentResult RefundQuery(string sn, string client_sn,PaymentResult queryResult);

        /// <summary>
        /// 取消订单
        /// </summary>
        PaymentResult Cancel(string sn, string client_sn);

        EnumPaymentPlatForm GetEnumPaymentPlatForm();

        /// <summary>
        /// One of three string-to-string pay-way helpers, alongside ConvertPayWay and
        /// GetReturnPayWay.
        /// </summary>
        string CheckPayWay(string PayNum);

        string ConvertPayWay(string payway);

        /// <summary>
        /// 二维码支付
        /// </summary>
        PaymentResult PrecreateByCode(string client_sn, string total_amount, string subject, string PayCode);

        /// <summary>
        /// 生成ClientSN需调用外建编号生成器
        /// </summary>
        string GetClientSNNew();

        /// <summary>
        /// 转换支付方式推送小票用
        /// </summary>
        string GetReturnPayWay(string payway);
    }
}
