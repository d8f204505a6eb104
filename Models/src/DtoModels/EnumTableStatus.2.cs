namespace Models.DtoModels
{
    public enum EnumTableStatus
    {
        /// <summary>
        /// 空闲
        /// </summary>
        Free = 0,
        /// <summary>
        /// 待下单
        /// </summary>
        ToBeOrder = 1,
        /// <summary>
        /// 待支付
        /// </summary>
        ToBePay = 2,
        /// <summary>
        /// 已预结账
        /// </summary>
        PrePaid = 3,
        /// <summary>
        /// 待清台
        /// </summary>
        ToBeCleared = 4,
    }
}
