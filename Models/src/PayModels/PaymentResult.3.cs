namespace Models.PayModels
{
    /// <summary>
    /// 支付结果
    /// </summary>
    public class PaymentResult
    {
        /// <summary>
        /// 服务端 知道结果 不论成功还是失败
        /// </summary>
        public bool Success;

        /// <summary>
        /// 交易号
        /// </summary>
        public string PaymentNo;

        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderNo;

        /// <summary>
        /// 信息
        /// </summary>
        public string Message;

        /// <summary>
        /// 状态
        /// </summary>
        public string Status;

        /// <summary>
        /// 订单状态
        /// </summary>
        public string OrderStatus;

        /// <summary>
        /// 乐刷订单状态
        /// </summary>
        public int LeShuaOrderStatus = 0;

        /// <summary>
        /// 二维码
        /// </summary>
        public string QrCode;

        /// <summary>
        /// 支付类型
        /// </summary>
        public string PayWay;

        /// <summary>
        /// 返回的支付单号
        /// </summary>
        public string ClientSN;
        public string TradeType = "NATIVE";

        /// <summary>
        /// RetailPOS支付调用返回的结果
        /// </summary>
        public string ResultCode;

        /// <summary>
        /// 金额
        /// </summary>
        public string Amount;

        /// <summary>
        /// 本来支付返回的退款单号
        /// </summary>
        public string RefundOrderNo;

        /// <summary>
        /// 是否出现了异常(目前还有 乐刷异步结果为issued之前可以查询 都算异常)
        /// </summary>
        public bool IsException;
        /// <summary>
        /// 网络超时异常
        /// </summary>
        public bool IsWebException;
        /// <summary>
        /// 是否与服务器失去联系(订单状态未知)
        /// </summary>
        public bool IsConnectServerFail;
        /// <summary>
        /// RetailPOS支付调用返回的商户退款订单号
        /// </summary>
        public string MerchantRefundId;

        //交易号
        public string transRecId = "";

        public string wx_transaction_id;//微信订单号
        public string wx_merchant_id;//微信商户号
        public string wx_sub_merchant_id;//微信子商户号
        public string wx_openid;//微信 交易返回的支付人的openid

        //正元二维码
        public string ZhengYuanQrCode = "";

        //交易来源，int，1收银机，2自助机
        public string transSource = "";

        /// <summary>
        /// 失败原因
        /// </summary>
        public string ErrorCode = "";

        /// <summary>
        /// 多次支付收银机唯一标实
        /// </summary>
        public string ClientSNCheck = "";
    }
}
