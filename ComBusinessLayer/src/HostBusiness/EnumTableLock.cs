/*
 * A table master's lockflag as TableMasterTmpBusiness sets it: 0 unlocked, 1 locked (the flag that
 * the screens pass to TableLock). Written from its caller.
 */
namespace ComBusinessLayer.HostBusiness
{
    public enum EnumTableLock
    {
        解锁 = 0,
        加锁 = 1
    }
}
