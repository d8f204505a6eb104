namespace Models.PayModels
{
    public enum EnumPaymentPlatForm
    {
        Nothing = 0,
        /// <summary>
        /// 收钱吧
        /// </summary>
        ShouQianBa = 1,
        /// <summary>
        /// 乐刷
        /// </summary>
        LeShua = 2,
        /// <summary>
        /// 名老源支付
        /// </summary>
        LANVOVEXPay = 3,
        /// <summary>
        /// 百胜
        /// </summary>
        BYPay = 4,
        /// <summary>
        /// 工行
        /// </summary>
        ICBCJJXF = 5
    }
}
