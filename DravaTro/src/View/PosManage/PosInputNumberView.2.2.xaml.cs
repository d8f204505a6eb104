namespace DravaTro.View.PosManage
{
    public enum EnumPosInputNumberViewType
    {
        /// <summary>
        /// 快餐叫号
        /// </summary>
        FastFoodTableNo,
        /// <summary>
        /// 优惠券
        /// </summary>
        InputFavourableNo,
        CurFlag
    }
}
