using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using System.Linq;
using Xunit;

namespace DravaTro.Tests.Print
{
    [Collection("HeadOffice")]
    public class PrintJobTests
    {
        private readonly HeadOfficeFixture _headOffice;

        public PrintJobTests(HeadOfficeFixture headOffice)
        {
            _headOffice = headOffice;
        }

        [Fact]
        public void Table_reprint_sends_the_bills_reprint_request_to_the_head_office()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PrintProbe>();
                var r = probe.TableReprint(_headOffice.Url, "B-PRN-1", "S-PRN-1");
                Assert.True(r[0] == "True", r[1]);
                // a task with no bill is refused with the office's message
                Assert.Equal(new[] { "False", "订单不存在" }, probe.TableReprint(_headOffice.Url, "", "S-PRN-1"));
            }
        }

        [Fact]
        public void Table_preprint_finds_this_machines_printer_and_fills_the_downloaded_bill_template()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<PrintProbe>().TablePrePrint(_headOffice.Url, "B-PRN-2");
                Assert.True(r[0] == "True", r[1]);
                Assert.Contains("单号:B-PRN-2", r[2]);
            }
        }

        [Fact]
        public void Kitchen_print_log_is_written_and_read_back_by_its_job()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<PrintProbe>().KitchenPrintLog("M-PRN-1");
                Assert.Equal(new[] { "1", "dishx2" }, r);
            }
        }

        [Fact]
        public void Choosing_a_bill_template_leaves_another_stores_active_template_alone()
        {
            using (var folder = new ProgramFolderCopy())
            {
                // this store: the old template off, the chosen one on; the other store's stays on
                Assert.Equal("0,1,1", folder.Create<PrintProbe>().TemplateChoice());
            }
        }
    }
}
