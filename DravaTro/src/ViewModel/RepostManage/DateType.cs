/*
 * The date ranges the product sales reports offer; their names are the keys of the reports'
 * DateTypeList. Written from its callers, with only the members
 * they use.
 */
namespace DravaTro.ViewModel.RepostManage
{
    public enum DateType
    {
        昨天,
        最近三十天
    }
}
