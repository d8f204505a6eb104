/*
 * Values are implicit, so Add is 0, Modi 1 and Del 2; reordering members changes them.
 */
namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 单据操作状态
    /// </summary>
    public enum EnumOperateStatus
    {
        Add,
        Modi,
        Del
    }
}
