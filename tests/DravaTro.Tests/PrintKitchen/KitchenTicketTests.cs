using DravaTro.Tests.Print;
using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Xunit;

namespace DravaTro.Tests.PrintKitchen
{
    [Collection("HeadOffice")]
    public class KitchenTicketTests
    {
        private readonly HeadOfficeFixture _headOffice;

        public KitchenTicketTests(HeadOfficeFixture headOffice)
        {
            _headOffice = headOffice;
        }

        [Fact]
        public void Dishes_paid_at_the_counter_and_then_ordered_at_a_table_print_a_kitchen_ticket_and_a_returned_dish_a_return_ticket_on_the_plans_printer()
        {
            using (var printer = new TicketPrinter())
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<KitchenProbe>();
                var rows = probe.SetUp(_headOffice.Url, "127.0.0.1");
                Assert.True(rows.Length == 2 && rows[0] == "0", string.Join("\n", rows));

                // the plan's print style (none chosen: 0) prints a ticket a dish; a counter bill has no table
                string counter = probe.CounterPay("P0001", "2", "P0003", "1");
                foreach (string dish in new[] { "Fried rice2", "Green tea1" })
                    Assert.True(printer.WaitFor(15000, "单号:" + counter, dish) != null, dish + "\n" + printer.All());

                string billno = probe.Order("P0002", "1", "P0003", "2");
                foreach (string dish in new[] { "Noodle soup1", "Green tea2" })
                    Assert.True(printer.WaitFor(15000, "桌台:Table 1", "单号:" + billno, dish) != null, dish + "\n" + printer.All());

                probe.Return(1);
                Assert.True(printer.WaitFor(15000, "桌台:Table 1", "退菜单号:" + billno, "Noodle soup-1") != null, printer.All());
            }
        }
    }
}
