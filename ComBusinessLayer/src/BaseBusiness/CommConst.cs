/*
 * Constant sets the POS view model reads and no file of the tree declares (POS view model).
 * EnumPriceSortFrom: where a sale line's price came from (t_sale_detail_tmpDto.pricesource).
 * SEL is 0: the line's plain selling price, the value every line carries, since nothing in the
 * tree writes another source into pricesource.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static class CommConst
    {
        public enum EnumPriceSortFrom
        {
            SEL = 0
        }
    }
}
