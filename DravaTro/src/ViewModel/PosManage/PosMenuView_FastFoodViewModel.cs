/*
 * Callback types that check entered number text and return an int, and a parameterless notice for
 * a sell-out.
 */
namespace DravaTro.ViewModel.PosManage
{
    public delegate int DelegatePosInputNumberCheck(string data);
    public delegate void DelegateSellOutSuccess();
}
