namespace Models.PayModels
{
    /// <summary>
    /// 好哒 状态
    /// </summary>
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
        /// 订单关闭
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
        /// 退款完成
        /// </summary>
        RefundOK = 11,

        /// <summary>
        /// 退款失败
        /// </summary>
        RefundFail = 12,
    }


    /// <summary>
    /// 第三方支付类型
    /// </summary>
    public enum EnumPaymentPlatForm
    {
        /// <summary>
        /// 什么都没有
        /// </summary>
        Nothing = 0,

        /// <summary>
        /// 收钱吧
        /// </summary>
        ShouQianBa = 1,

        /// <summary>
        /// 商米乐刷
        /// </summary>
        LeShua = 2,

        /// <summary>
        /// 铭立银
        /// </summary>
        LANVOVEXPay = 3,

        /// <summary>
        /// 北银
        /// </summary>
        BYPay = 4,

        /// <summary>
        /// 工行-聚结消费
        /// </summary>
        ICBCJJXF = 5,

    }

}
