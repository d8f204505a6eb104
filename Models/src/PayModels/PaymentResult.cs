/*
 * Gathers what a payment or refund call returns into one object of public fields, with no base
 * class and no change notification. Success, Status and LeShuaOrderStatus are separate fields that
 * nothing here keeps in step. The three failure flags let a caller tell a network timeout or a
 * failed connection apart from a general exception.
 */
namespace Models.PayModels
{
    /// <summary>
    /// 支付结果
    /// </summary>
    public class PaymentResult
    {

        public bool Success;   //支付是否成功

        public string PaymentNo;   //支付流水号

        public string OrderNo;    //订单号

        public string Message;    //消息提示

        /// <summary>
        /// Status is a string while LeShuaOrderStatus holds the same codes as an int, so a failure
        /// is the text "-1" here but the number -1 there.
        /// </summary>
        public string Status;     //支付状态[1支付成功 0支付中 -1支付失败 -99未知]

        public string OrderStatus;//订单状态[已上传 待上传 已撤消]

        public int LeShuaOrderStatus;    //乐刷订单状态 0支付中 -1支付失败 1支付成功 -99未知

        public string QrCode;     //条码

        public string PayWay;     //支付方式 WECHAT 微信 ALIPAY 支付宝

        public string ClientSN;   //终端号

        public string ResultCode;      //0000 成功 9999 失败

        //退款结果相关

        public string Amount;        //退款金额

        public string RefundOrderNo;  //退款流水号


        /// <summary>
        /// 是否出现异常，0未异常（默认），1-异常
        /// </summary>
        public bool IsException;


        /// <summary>
        /// 是否网络超时异常
        /// </summary>
        public bool IsWebException;

        /// <summary>
        /// 是否出现连接支付服务器异常
        /// </summary>
        public bool IsConnectServerFail;



        public string MerchantRefundId; //微信官方退款订单号，退款接口返回，注意这里的代理退款不需要此字段


        public string TradeType = "";
        public string wx_transaction_id;
        public string wx_merchant_id;
        public string wx_sub_merchant_id;
        public string wx_openid;
        public string transRecId = "";

        /// <summary>
        /// 正元二维码，调用支付宝返回数据会返回此结果值
        /// </summary>
        public string ZhengYuanQrCode = "";


        /// <summary>
        /// 交易来源
        /// </summary>
        public string transSource = "";


        public string ErrorCode = "";
        public string ClientSNCheck = "";
    }
}
