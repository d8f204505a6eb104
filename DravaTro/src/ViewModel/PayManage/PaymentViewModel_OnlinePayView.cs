/*
 * Callback type that takes a bill query number and returns a bool to the online payment flow.
 */
namespace DravaTro.ViewModel.PayManage
{
    public delegate bool OnlinePayRegisterBillDelegate(string queryBillNo);
}
