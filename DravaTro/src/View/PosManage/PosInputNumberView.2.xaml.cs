/*
 * Lists the modes of the number-input view. The members have no explicit values, so
 * FastFoodTableNo is 0, InputFavourableNo is 1 and CurFlag is 2.
 */
namespace DravaTro.View.PosManage
{
    public enum EnumPosInputNumberViewType
    {
        FastFoodTableNo,
        InputFavourableNo,
        CurFlag
    }
}
