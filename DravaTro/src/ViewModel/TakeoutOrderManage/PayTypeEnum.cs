/*
 * The sale-bill types under which the takeout import saves a platform's orders (TakeOutBusiness:
 * takeout 1 gives billtype 6, any other 5); the local-bill check counts an order's bills by them.
 * Written from its caller, TakeOutCheckLocalBillViewModel.
 */
namespace DravaTro.ViewModel.TakeoutOrderManage
{
    public enum PayTypeEnum
    {
        ElemeTakeout = 5,
        MeiTuanTakeout = 6
    }
}
