/*
 * Type numbers the POS view model compares with a sale line's ptype_sn (POS view model).
 * TimePromotions: the type of the time-period optional dishes (分时可选商品) that a custom set-meal
 * template groups. No file of the tree writes ptype_sn or names this number, so 1 is not derived from data.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static class YtSnConstant
    {
        public const int TimePromotions = 1;
    }
}
