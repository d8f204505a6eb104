/*
 * Has the same signature as the PosManage DelegateTableOrderSuccess but is a distinct type, so a
 * handler must be wrapped to pass from one to the other.
 */
namespace DravaTro.ViewModel.Resevre
{
    public delegate void DelegateTableOrderSuccess();
}
