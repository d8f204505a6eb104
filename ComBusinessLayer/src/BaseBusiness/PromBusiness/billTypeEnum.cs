/*
 * Bill types (t_mp_pt_master.billtype) of the two gift promotions whose gift lines the promotion
 * dialog lets the cashier pick: buy-X-get-X on a product (PromXtoX, 4) and the full-amount gift
 * (PromFulltoX, 7), the numbers those classes set as PromBillType.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public enum billTypeEnum
    {
        /// <summary>
        /// 单品买赠 (PromXtoX)
        /// </summary>
        SingleItemDiscount = 4,
        /// <summary>
        /// 满额赠送商品 (PromFulltoX)
        /// </summary>
        MemberGiveProduct = 7,
    }
}
