/*
 * Three codes, 0 to 2, in declared order Jiao, Yuan, ShiYuan.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public enum EnumAmountHandleDetail
    {
        Jiao = 0,
        Yuan = 1,
        ShiYuan = 2,
    }
}
