/*
 * Coupon kinds (favtype) of a member's coupons as the coupon dialog adds them up: 1 counts at face
 * value times quantity, 2 is costed on the sale lines (PayManageHelper.GetFavPayAmtByItems), as the
 * dialog's other copy and the pay screen test them.
 */
namespace DravaTro.ViewModel.MemberManage
{
    public enum EnumFavourable
    {
        SendDiscount = 1,
        ItemScreenPrice = 2
    }
}
