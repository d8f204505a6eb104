using DravaTro.Tests.SeviceLayer;
using System.Linq;
using Xunit;

namespace DravaTro.Tests.Screens
{
    public class ScreensBusinessTests
    {
        [Fact]
        public void Settings_save_a_parameter_and_read_it_back()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<ScreensProbe>();
                Assert.Equal("1", probe.SaveAndReadParameter(7, 3, "IsFreeDPI", "1"));
                // a second save of the same parameter replaces the first
                Assert.Equal("0", probe.SaveAndReadParameter(7, 3, "IsFreeDPI", "0"));
            }
        }

        [Fact]
        public void Handover_print_gives_the_cash_bill_counts_and_each_total_beside_its_count()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<ScreensProbe>();
                var lines = probe.CashPrintLines(2, 100m, 1, 30m);

                Assert.Equal("cash笔数和金额\n", lines[0]);
                Assert.Contains("正单:2", lines[1]);
                Assert.Contains("金额:100.00", lines[1]);
                Assert.Contains("退单:1", lines[2]);
                Assert.Contains("金额:30.00", lines[2]);
                var total = lines.Single(l => l.StartsWith("合计单数:"));
                Assert.Contains("合计单数:2", total);
                Assert.Contains("合计:100.00", total);
                var returned = lines.Single(l => l.StartsWith("退货单数:"));
                Assert.Contains("退货单数:1", returned);
                Assert.Contains("合计:30.00", returned);
            }
        }

        [Fact]
        public void Order_list_finds_the_day_s_orders_and_its_total_counts_only_the_orders_listed()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<ScreensProbe>();
                // opertype 2 is a bill the list leaves out; the page text's total must leave it out too
                var result = probe.QueryOrders("s1,1", "s2,1", "s3,2");

                Assert.Equal(new[] { "s1", "s2", "total=2" }, result);
            }
        }
    }
}
