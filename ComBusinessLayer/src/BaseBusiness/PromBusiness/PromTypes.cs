/*
 * Codes of the promotion bills (t_mp_pt_master) that PromFullToMoney names: the bill type of the
 * full-amount-off promotion (满减, 6, as PromBasicMethod.PromBillType holds it; the other
 * promotion classes set 1 to 8 the same way) and the apply types of a promotion (applytype 1 by
 * category, 2 by product, any other value the whole order).
 */
namespace ComBusinessLayer.BaseBusiness.PromBusiness
{
    public static class BillType
    {
        public const int mp_000006 = 6;
    }

    public static class ApplyType
    {
        public const int MType = 1;
        public const int Product = 2;
    }
}
