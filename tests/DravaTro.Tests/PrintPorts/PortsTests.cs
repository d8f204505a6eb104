using DravaTro.Tests.Print;
using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using System;
using Xunit;

namespace DravaTro.Tests.PrintPorts
{
    [Collection("HeadOffice")]
    public class PortsTests
    {
        readonly HeadOfficeFixture headOffice;

        public PortsTests(HeadOfficeFixture headOffice)
        {
            this.headOffice = headOffice;
        }

        [Fact]
        public void The_printer_dialogs_test_print_reaches_a_network_printer()
        {
            string name = "Front-" + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (var printer = new TicketPrinter())
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal("Normal", folder.Create<PortsProbe>().TestPrint(headOffice.Url, name, "7", "127.0.0.1"));
                Assert.True(printer.WaitFor(5000, name) != null, printer.All());
            }
        }

        [Fact]
        public void One_press_of_start_sets_a_new_printer_running_for_the_printer_thread()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.NotEqual(0, folder.Create<PortsProbe>().StartOnce(headOffice.Url, "K-" + Guid.NewGuid().ToString("N").Substring(0, 6)));
            }
        }
    }
}
