/*
 * Collects the outcome of one payment or refund call across several providers in one object. It
 * uses plain public fields with no change notices. Fields that are not set keep their defaults:
 * false, 0, null, or the empty strings and pay type given below.
 */
namespace  Models.PayModels
{
    /// <summary>
    /// A plain class with public fields, so callers read and write each value straight through.
    /// </summary>
    public class PaymentResult
    {
        /// <summary>
        /// 交易是否成功
        /// </summary>
        public bool Success;

        /// <summary>
        /// 支付流水号
        /// </summary>
        public string PaymentNo;

        /// <summary>
        /// 后台订单号
        /// </summary>
        public string OrderNo;

        /// <summary>
        /// 消息
        /// </summary>
        public string Message;

        /// <summary>
        /// 交易主状态 SUCCESS FAIL INPROGRESS 
        /// </summary>
        public string Status;

        /// <summary>
        /// 订单状态 NOTPAY PAYSUCCESS PAYFAIL
        /// </summary>
        public string OrderStatus;

        /// <summary>
        /// 乐刷订单状态
        /// </summary>
        public int LeShuaOrderStatus;

        /// <summary>
        /// 付款码
        /// </summary>
        public string QrCode;

        /// <summary>
        /// 付款方式
        /// </summary>
        public string PayWay;

        /// <summary>
        /// Vbill传过来的订单编号, 和OrderNo一样用于撤销等操作
        /// </summary>
        public string ClientSN;

        /// <summary>
        /// VBill的返回码, 0:成功 2006:用户输入密码次数超限
        /// </summary>
        public string ResultCode;

        /// <summary>
        /// 退款需要金额 
        /// </summary>
        public string Amount;

        /// <summary>
        /// 退款时需要原订单号, 云闪付会用到
        /// </summary>
        public string RefundOrderNo;


        /// <summary>
        /// 交易是否产生异常（警告：当设备本身出现异常时，此字段为true，代表支付有可能成功，需要查询VBill查询到订单是否成功）
        /// </summary>
        public bool IsException;

        /// <summary>
        ///  当抛出Web异常时 
        /// </summary>
        public bool IsWebException;

        /// <summary>
        /// 如  “网络不佳，无法查询订单支付状态，请通过聚合收款账户查询确认支付结果后再开具小票。如未支付，请联系前台人员重新开单支付！”
        /// </summary>
        public bool IsConnectServerFail;

        /// <summary>
        /// 微信退款单号
        /// </summary>
        public string MerchantRefundId;

        /// <summary>
        /// 微信支付返回字段（v3增加，dcms2.0保存订单信息时增加）
        /// </summary>
        public string wx_transaction_id;
        /// <summary>
        /// These three fields have no initializer and stay null unless the caller fills them.
        /// </summary>
        public string wx_merchant_id;
        public string wx_sub_merchant_id;
        public string wx_openid;

        /// <summary>
        /// Each new result takes the value of ModelHelper.PayTypeEn when it is built. Later changes
        /// to that value do not touch results already made.
        /// </summary>
        public string TradeType = ViewModels.ModelHelper.PayTypeEn;
        ///<summary>
        ///证源返回交易记录流水号
        ///</summary>
        public string transRecId = "";

        /// <summary>
        /// 证源微信支付二维码
        /// </summary>
        public string ZhengYuanQrCode = "";

        /// <summary>
        /// These three fields start as empty strings, not null, like transRecId and ZhengYuanQrCode
        /// above them.
        /// </summary>
        public string transSource = "";
        public string ErrorCode = "";
        public string ClientSNCheck = "";
    }
}
