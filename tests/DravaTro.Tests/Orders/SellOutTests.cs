using DravaTro.Tests.SeviceLayer;
using Xunit;

namespace DravaTro.Tests.Orders
{
    public class SellOutTests
    {
        [Fact]
        public void Sold_out_limits_are_saved_on_the_main_machine()
        {
            using (var folder = new ProgramFolderCopy())
            {
                // the existing limits are looked for in t_product_warn, and both are written there
                Assert.Equal(new[] { "True", "P1 S1 5", "P2 S1 5" }, folder.Create<SellOutProbe>().Save());
            }
        }
    }
}
