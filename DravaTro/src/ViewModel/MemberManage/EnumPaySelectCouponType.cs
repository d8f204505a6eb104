/*
 * Chooses between member payment and coupon selection. MemberPay is 0, so it is the default.
 */
namespace DravaTro.ViewModel.MemberManage
{
    public enum EnumPaySelectCouponType
    {
        MemberPay,
        SelectCoupon
    }
}
