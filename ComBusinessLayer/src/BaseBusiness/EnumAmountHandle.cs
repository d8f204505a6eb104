/*
 * Codes for how an amount is handled: NoHandle 0, Round 1, Carry 2.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public enum EnumAmountHandle
    {
        NoHandle = 0,
        Round = 1,
        Carry = 2,
    }
}
