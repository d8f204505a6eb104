namespace Models.DtoModels
{
    // POS view model: serving status of an order line, compared with t_sale_detail_tmpDto.state.
    // Nothing in the tree sets state, so every line holds 0 and none of these values is met;
    // they are kept above 0 for that reason.
    /// <summary>
    /// 点菜明细上菜状态
    /// </summary>
    public enum EnumOrderDishesServingStatus
    {
        /// <summary>
        /// 已加
        /// </summary>
        Added = 1,
        /// <summary>
        /// 已退
        /// </summary>
        Refund = 2,
        /// <summary>
        /// 不可用
        /// </summary>
        NotOk = 3
    }

    public static class EnumOrderDishesServingStatusExtensions
    {
        /// <summary>
        /// The status as the int stored in t_sale_detail_tmpDto.state.
        /// </summary>
        public static int ToInt(this EnumOrderDishesServingStatus status)
        {
            return (int)status;
        }
    }
}
