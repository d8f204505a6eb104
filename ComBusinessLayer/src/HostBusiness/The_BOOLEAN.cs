/*
 * Yes/no values of the dish flags (hangflag, callflag, urgeflag, ...) as TableMasterTmpBusiness
 * reads them: 1 yes, 0 no. Written from its caller.
 */
namespace ComBusinessLayer.HostBusiness
{
    public enum The_BOOLEAN
    {
        否 = 0,
        是 = 1
    }
}
