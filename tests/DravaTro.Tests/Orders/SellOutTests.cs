using DravaTro.Tests.SeviceLayer;
using Xunit;

namespace DravaTro.Tests.Orders
{
    public class SellOutTests
    {
        [Fact]
        public void Sold_out_limits_are_saved_changed_and_read_back_on_the_main_machine()
        {
            using (var folder = new ProgramFolderCopy())
            {
                // a second save of P1 updates its limit; the screen's list reads both back, once each
                Assert.Equal(new[] { "True True True", "P1 S1 3", "P2 S1 5" }, folder.Create<SellOutProbe>().Save());
            }
        }
    }
}
