/*
 * The table-screen buttons that need a menu right. Callers pass the member's name (ToString())
 * as the menu id to UserAuthManageHelper.CheckMenuAuth; the numbers are not used.
 */
namespace Models.EnumConst
{
    public enum UserMenu_Button
    {
        开台预订,
        通联开台,
        修改餐台人员,
        换台,
        合台,
        座台换单,
        锁台,
        清台,
        打抬,
        退单,
        结账,
        临时结账,
        中间件虚拟重印
    }
}
