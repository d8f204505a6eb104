namespace Models.PayModels
{
    public enum EnumLeShuaQStatus
    {
        /// <summary>
        /// 支付中
        /// </summary>
        Paying = 0,
        /// <summary>
        /// 支付成功
        /// </summary>
        PayOK = 2,
        /// <summary>
        /// 关单
        /// </summary>
        OrderClose = 6,
        /// <summary>
        /// 支付失败
        /// </summary>
        PayFail = 8,
        /// <summary>
        /// 退款中
        /// </summary>
        Refunding = 10,
        /// <summary>
        /// 退款成功
        /// </summary>
        RefundOK = 11,
        /// <summary>
        /// 退款失败
        /// </summary>
        RefundFail = 12
    }
}
