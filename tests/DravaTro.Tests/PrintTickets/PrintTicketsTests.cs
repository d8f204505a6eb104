using System;
using DravaTro.Tests.Print;
using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Xunit;

namespace DravaTro.Tests.PrintTickets
{
    /// <summary>
    /// One store's first start on a head-office stand-in of its own (so that the store's first receipt printer is the one
    /// added here), with the network receipt printer "Front 80" at 127.0.0.1; each test listens as that printer.
    /// </summary>
    public sealed class PrintTicketsStore : IDisposable
    {
        readonly HeadOfficeFixture _headOffice = new HeadOfficeFixture();
        readonly ProgramFolderCopy _folder = new ProgramFolderCopy();
        public readonly PrintTicketsProbe Probe;

        public PrintTicketsStore()
        {
            Probe = _folder.Create<PrintTicketsProbe>();
            Probe.Start(_headOffice.Url);
        }

        public void Dispose()
        {
            _folder.Dispose();
            _headOffice.Dispose();
        }
    }

    public class PrintTicketsTests : IClassFixture<PrintTicketsStore>
    {
        readonly PrintTicketsProbe probe;

        public PrintTicketsTests(PrintTicketsStore store)
        {
            probe = store.Probe;
        }

        [Fact]
        public void A_counter_pay_prints_the_sale_ticket_with_its_dish_total_and_pay_line()
        {
            using (var printer = new TicketPrinter())
            {
                var r = probe.CounterPay();
                Assert.Equal("True ", r[1]);
                Assert.True(printer.WaitFor(5000, r[0], "Fried rice", "合计:18.00", "Cash:18.00") != null, printer.All());
            }
        }

        [Fact]
        public void The_handover_slip_arrives()
        {
            using (var printer = new TicketPrinter())
            {
                Assert.Equal("True True ", probe.Handover());
                // its heading, the store and the cashier handing over
                Assert.True(printer.WaitFor(5000, "交班报表", "Demo Store", "Cashier One") != null, printer.All());
            }
        }

        [Fact]
        public void A_reprint_from_the_order_list_arrives()
        {
            // the sale's own ticket goes out before the printer listens
            string billno = probe.CounterPay()[0];
            using (var printer = new TicketPrinter())
            {
                Assert.Equal("True ", probe.Reprint(billno));
                Assert.True(printer.WaitFor(5000, billno, "Fried rice", "Cash:18.00") != null, printer.All());
            }
        }
    }
}
