using System.ComponentModel;

namespace Models.DtoModels
{
    /// <summary>
    /// 餐桌的状态
    /// </summary>
    public enum EnumTableStatus
    {
        /// <summary>
        /// 空闲
        /// </summary>
        [Description("空闲")]
        Free = 0,
        /// <summary>
        /// 已开台  待点菜
        /// </summary>
        [Description("待点菜")]
        ToBeOrder = 1,
        /// <summary>
        /// 已开台  已点菜(待支付)
        /// </summary>
        [Description("待支付")]
        ToBePay = 2,
        /// <summary>
        /// 先付订单
        /// </summary>
        [Description("待清台")]
        PrePaid = 3,
        /// <summary>
        /// 已出结账单 已经全部支付 待清台
        /// </summary>
        [Description("待清台")]
        ToBeCleared = 4,
        // table: a temporary table, and the same once dishes have moved onto it (TableProducChangetPartViewModel)
        Temporary = 5,
        Temporary_Dinning = 6,
    }
}
