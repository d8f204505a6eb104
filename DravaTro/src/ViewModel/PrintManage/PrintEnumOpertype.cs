/*
 * The template groups (opertype) that the label printer's job dialog (PrintLabelSignViewModel) asks
 * the head office's print_sign/kitchenlist for, one per list. Written from its
 * caller: the groups its sibling for the other printers (PrintSignViewModel) asks for ("1" bill,
 * "2" kitchen, "5" label); PRINTER is the label group.
 */
namespace DravaTro.ViewModel.PrintManage
{
    public enum PrintEnumOpertype
    {
        PAY = 1,
        KITCHEN = 2,
        PRINTER = 5
    }
}
