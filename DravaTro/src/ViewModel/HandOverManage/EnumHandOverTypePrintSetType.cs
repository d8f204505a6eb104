/*
 * Print-setting kinds for shift handover. Values start at 1, so a zero-initialised field matches
 * no named member.
 */
namespace DravaTro.ViewModel.HandOverManage
{
    public enum EnumHandOverTypePrintSetType
    {
        ProTypeSet = 1,
        TypeSet = 2
    }
}
