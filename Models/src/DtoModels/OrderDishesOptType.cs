/*
 * The kind of operation a dish line (t_sale_detail_tmpDto.opertype) carries, as the POS view model
 * compares it. The business layer writes 1 for a line as ordered (the default), 2 for a return line
 * (GetRefundDtail), 3 for a gift and 4 for a discount; no code in the tree writes the combination,
 * taste or table-ordered kinds, so they take values after those.
 */
namespace Models.DtoModels
{
    // POS view model: operation kinds of a dish line
    public enum OrderDishesOptType
    {
        OPTTYPE_DETAIL = 1,
        OPTTYPE_RETURNONLY = 2,
        OPTTYPE_COMB = 5,
        OPTTYPE_TASTE = 6,
        OPTTYPE_TABLEORDERED = 7,
    }
}
