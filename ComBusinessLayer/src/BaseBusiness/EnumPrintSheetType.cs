/*
 * Sheet kinds are numbered 1 to 8 explicitly, so no member is zero and default(EnumPrintSheetType)
 * matches no name.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public enum EnumPrintSheetType
    {
        ProductChgSheet = 1,
        RefundSheet = 2,
        RePrintSheet = 3,
        TableHangSheet = 4,
        TableOrderSheet = 5,
        AddProductSheet = 6,
        HurryPrint = 7,
        TableChgSheet = 8,
    }
}
