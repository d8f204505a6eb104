using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Xunit;

namespace DravaTro.Tests.Dialogs
{
    /// <summary>
    /// The jobs of the dialogs that could not be confirmed, and of the members that were empty, through the
    /// ComBusinessLayer calls their view models and callers make (DialogsProbe).
    /// </summary>
    [Collection("HeadOffice")]
    public class DialogJobsTests
    {
        private readonly HeadOfficeFixture headOffice;

        public DialogJobsTests(HeadOfficeFixture headOffice)
        {
            this.headOffice = headOffice;
        }

        [Fact]
        public void A_temporary_dish_is_added_with_the_print_departments_and_reason_picked()
        {
            using (var folder = new ProgramFolderCopy())
            {
                string department = "DEPT-" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
                var r = folder.Create<DialogsProbe>().TempDish(headOffice.Url, department);

                Assert.Equal("不出单," + department, r[0]);
                // the line carries the picked departments (tpdishid, tpdishidzd) as a temporary dish
                Assert.Equal("True True 1", r[1]);
                Assert.Equal("Guest asked 36", r[2]);
            }
        }

        [Fact]
        public void Small_change_is_removed_with_the_reason_the_store_requires()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<DialogsProbe>().RemoveZero(headOffice.Url);

                Assert.Equal(new[] { "Round down for guest", "True False" }, new[] { r[0], r[1] });
                Assert.EndsWith(" 0.50 Round down for guest", r[2]);
            }
        }

        [Fact]
        public void A_confirmed_take_out_order_is_printed_on_the_stores_printer_with_its_template()
        {
            using (var folder = new ProgramFolderCopy())
            {
                // no receipt printer: the print path is reached and says so
                Assert.Contains("未设置打印机，打印单据失败！", folder.Create<DialogsProbe>().TakeOutPrint(headOffice.Url, false));
            }
            using (var printer = new DravaTro.Tests.Print.TicketPrinter())
            using (var folder = new ProgramFolderCopy())
            {
                // the printer and the take-out template: the template is laid out for the printer's width, no failure
                var log = folder.Create<DialogsProbe>().TakeOutPrint(headOffice.Url, true);
                Assert.Contains("外卖订单，新外卖打印流程开始", log);
                Assert.Contains("iLinSub=32", log);
                Assert.DoesNotContain(log, l => l.Contains("失败") || l.Contains("异常") || l.Contains("出错"));
                // the ticket reaches the network printer with the order's dish
                Assert.True(printer.WaitFor(5000, "Fried rice") != null, printer.All());
            }
        }
    }
}
