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
    }
}
