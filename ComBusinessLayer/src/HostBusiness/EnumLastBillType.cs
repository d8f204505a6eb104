/*
 * A take-out bill's lastbilltype after a refund, as TableMasterTmpBusiness tests it: 3 part
 * refunded (dishes returned), 4 wholly refunded, after the column's own list (1 unpaid, 2 paid,
 * 3 part refund, 4 full refund). Written from its caller.
 */
namespace ComBusinessLayer.HostBusiness
{
    public enum EnumLastBillType
    {
        外卖退菜单 = 3,
        外卖退全单 = 4
    }
}
