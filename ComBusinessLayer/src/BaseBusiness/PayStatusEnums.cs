/*
 * The state codes PayBusiness writes and compares, with the values its other copy
 * (PayBusiness.2.cs) writes as plain numbers for the same fields: a row's status (1 valid, as
 * BaseModel starts every record), a payment's paystatus (1 paid), a row's upflag (0 to be
 * uploaded, 1 uploaded), a switch parameter ("1" open) and a bill's billflag (0 normal).
 */
namespace ComBusinessLayer.BaseBusiness
{
    public enum Status
    {
        Valid = 1
    }

    public enum EnumOrderPayStatus
    {
        Paid = 1
    }

    public enum DataStatus
    {
        ToBeUploaded = 0,
        HaveBeenUploaded = 1
    }

    public enum EnumOpenStatus
    {
        Open = 1
    }

    public enum billflag
    {
        Normal = 0
    }
}
