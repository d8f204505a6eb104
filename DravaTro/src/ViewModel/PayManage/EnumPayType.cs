/*
 * Payment kinds numbered 1 to 3, so a zero-initialised EnumPayType field holds no defined kind.
 */
namespace DravaTro.ViewModel.PayManage
{
    public enum EnumPayType
    {
        Pay = 1,
        TempPay = 2,
        UnionPay = 3
    }
}
