/*
 * A bill's opertype as PayBusiness sets it: 0 a reverse checkout, 1 a normal checkout (the codes
 * t_sale_masterDto.opertype names).
 */
namespace ComBusinessLayer.BaseBusiness
{
    public enum Opertype
    {
        Deduction = 0,
        Normal = 1
    }
}
