using DravaTro.Tests.SeviceLayer;
using Xunit;

namespace DravaTro.Tests.Prom
{
    public class PromTests
    {
        [Fact]
        public void A_full_amount_discount_lowers_the_bill_it_reaches()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PromProbe>();
                probe.AddFullDiscount("PM1", 100m, 80m);

                // 2 x 30 + 50 = 110 reaches 100: every line at 80 %, the bill 88 of 110
                Assert.Equal(new[] { 110m, 88m, 22m }, probe.Checkout(new[] { 2m, 1m }, new[] { 30m, 50m }));
            }
        }
    }
}
