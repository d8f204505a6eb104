using GalaSoft.MvvmLight;

namespace DravaTro.ViewModel.Resevre
{
    /// <summary>
    /// 外带（立即模式）/餐饮（预定模式）点菜成功之后的回调
    /// </summary>
    public delegate void DelegateTableOrderSuccess(); 
}
