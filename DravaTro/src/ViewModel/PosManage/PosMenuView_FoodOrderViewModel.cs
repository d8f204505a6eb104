/*
 * Parameterless callback for a successful table order. It is a different type from the same-named
 * delegate in the Resevre namespace.
 */
namespace DravaTro.ViewModel.PosManage
{
    public delegate void DelegateTableOrderSuccess();
}
