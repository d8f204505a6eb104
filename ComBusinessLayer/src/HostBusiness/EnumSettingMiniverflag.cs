/*
 * The store's miniverflag under which orders also print at the front desk (vouchers, labels): 2,
 * the value TableMasterTmpBusiness.2 tests at the same place. Written from its caller.
 */
namespace ComBusinessLayer.HostBusiness
{
    public enum EnumSettingMiniverflag
    {
        前厅后厨双打 = 2
    }
}
