/*
 * Five uint-backed codes, 0 to 4, with Dark as the zero default.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public enum DisplayInfoType : uint
    {
        Dark = 0,
        Price = 1,
        Total = 2,
        Payment = 3,
        Change = 4

    }
}
