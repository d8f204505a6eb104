namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 条码类型
    /// </summary>
    public enum EnumBarcode
    {
        None,
        /// <summary>
        /// 商品条码
        /// </summary>
        BarCode,

        /// <summary>
        /// 商品编码
        /// </summary>
        ProductCode,

        /// <summary>
        /// 支付二维码
        /// </summary>
        PayCode,

        /// <summary>
        /// 微信会员码
        /// </summary>
        WXMemberCode,
        /// <summary>
        /// AI支付码
        /// </summary>
        ChaoAIPayCode

    }
}
