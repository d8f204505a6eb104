using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.PosManage
{
    /// <summary>
    /// 点餐
    /// </summary>
    public partial class PosManageViewModel : BaseViewModel
    {
    }
}
