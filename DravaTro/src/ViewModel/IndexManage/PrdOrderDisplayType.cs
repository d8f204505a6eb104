/*
 * Display modes of the customer-facing second screen (t_bi_secondaryscreen_parameter.prderdisplay), written
 * from SecondaryScreenViewModel, which reads two of them. The values follow its other copy
 * (SecondaryScreenViewModel.2): 2 shows the order beside the dishes' pictures, which its timer turns through;
 * 0 collapses the order column and shows the pictures only; 1 is the remaining mode, the pictures with
 * the order column shown as the order fills.
 */
namespace DravaTro.ViewModel.IndexManage
{
    public enum PrdOrderDisplayType
    {
        图片信息_消费图片 = 1,
        消费信息_商品图片 = 2,
    }
}
