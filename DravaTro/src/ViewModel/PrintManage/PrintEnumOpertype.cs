/*
 * The template group (opertype) that the label printer's job dialog (PrintLabelSignViewModel) asks
 * the head office's print_sign/kitchenlist for. Written from its
 * caller: PRINTER is 5, the label group its sibling for the other printers (PrintSignViewModel)
 * asks for ("1" bill, "2" kitchen, "5" label).
 */
namespace DravaTro.ViewModel.PrintManage
{
    public enum PrintEnumOpertype
    {
        PRINTER = 5
    }
}
