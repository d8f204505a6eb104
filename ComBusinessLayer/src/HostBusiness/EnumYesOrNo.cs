/*
 * A table master's upflag as TableMasterTmpBusiness sets it on saving: 0, not uploaded yet.
 * Written from its caller.
 */
namespace ComBusinessLayer.HostBusiness
{
    public enum EnumYesOrNo
    {
        不上传 = 0
    }
}
