/*
 * Defines a callback that adds a batch of temporary table records at once, and the three
 * operations a table-open view can perform.
 */
namespace DravaTro.ViewModel.TableManage
{
    /// <summary>
    /// The list is a reference type, so changes the callee makes to it are visible to the caller.
    /// The callee returns an int.
    /// </summary>
    public delegate int delegateTableAdd(System.Collections.Generic.List<Models.DtoModels.tableMasterTmpDto> addTableList);

    /// <summary>
    /// No values are given, so Open is 0, EditTable is 1 and DaTai is 2.
    /// </summary>
    public enum EnumTableOpenOperType
    {
        /// <summary>
        /// 开台
        /// </summary>
        Open,
        /// <summary>
        /// 编辑台位
        /// </summary>
        EditTable,
        /// <summary>
        /// 打台
        /// </summary>
        DaTai
    }
}
