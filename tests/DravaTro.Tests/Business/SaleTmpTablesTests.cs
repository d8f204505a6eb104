using DravaTro.Tests.SeviceLayer;
using Xunit;

namespace DravaTro.Tests.Business
{
    public class SaleTmpTablesTests
    {
        [Fact]
        public void Open_tables_each_keep_all_their_dishes()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<TableOrderProbe>();
                // every bill and dish row of the sale-temp tables takes a key of its own
                Assert.Equal(new[] { "ok|2", "ok|2" }, probe.OpenAndOrder(new[] { "t1", "t2" }, new[] { "rice", "soup" }));
            }
        }

        [Fact]
        public void A_table_sent_to_the_kitchen_keeps_its_order_and_dishes()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<TableOrderProbe>();
                Assert.Equal("True|1|2", probe.SendToKitchen("t1", new[] { "rice", "soup" }));
            }
        }
    }
}
