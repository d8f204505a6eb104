/*
 * Two ways of leaving the system. General is 0, so it is the default value.
 */
namespace DravaTro.ViewModel.IndexManage
{
    public enum EnumExitSystemType
    {
        General,
        ByHandOver
    }
}
