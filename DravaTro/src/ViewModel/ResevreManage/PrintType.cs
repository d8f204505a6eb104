/*
 * Ticket kinds the reservation list passes to PrnModelBusiness.PrintAllTicketInfo; the numbers are
 * those the screen's other copy (ResevreManageViewModel.2.cs) passes for the same two prints.
 */
namespace DravaTro.ViewModel.ResevreManage
{
    public enum PrintType
    {
        OrderReserve = 11,
        OpenTable = 15
    }
}
