using DravaTro.Tests.SeviceLayer;
using Xunit;

namespace DravaTro.Tests.Sales
{
    /// <summary>
    /// Sale lines against promotions and sold-out limits, and the sold-out screen's dish pages, on the
    /// local SQLite database of a program-folder copy.
    /// </summary>
    public class SalesTests
    {
        [Fact]
        public void A_gift_line_with_more_units_than_the_gift_keeps_the_paid_units()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<SalesProbe>();
                probe.AddProduct("A", 10);
                probe.AddProduct("B", 4);
                probe.AddBuyXGetX("X1", "A", 2, "B", 1);

                // buy 2 A, get 1 B free: of the 3 B ordered, 2 stay paid (8) and 1 is given
                Assert.Equal(new[] { "2/8/0", "1/0/1" }, probe.GiftLines("A", 2, "B", 3));
            }
        }

        [Fact]
        public void A_promotion_still_applies_on_its_last_day()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<SalesProbe>();
                probe.AddFullDiscountEndingToday("PM1", 100m, 80m);

                Assert.Equal(new[] { 110m, 88m, 22m }, probe.Checkout(new[] { 2m, 1m }, new[] { 30m, 50m }));
            }
        }

        [Fact]
        public void Specs_under_one_product_limit_are_checked_together()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<SalesProbe>();

                // limit 10, 4 sold: 3 of one spec and 4 of another make 11
                Assert.False(probe.CheckSoldOut(new[] { "P", "P" }, new[] { "S1", "S2" }, new[] { 3m, 4m }, "P", 10, 4));
                Assert.True(probe.CheckSoldOut(new[] { "P", "P" }, new[] { "S1", "S2" }, new[] { 3m, 3m }, "P", 10, 4));
            }
        }

        [Fact]
        public void Sold_out_pages_count_the_store_specs_they_list()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<SalesProbe>();
                probe.AddProduct("P", 5);
                probe.AddSpec("P", "S1");
                probe.AddSpec("P", "S2");
                probe.AddSpec("P", "S3");

                // 3 rows, pages of 3 (2 rows and "next" on the first, 1 with "previous" after)
                Assert.Equal(new[] { "P S1", "P S2", "DownPageFlag", "total=3", "pages=2" }, probe.SoldOutPage(3, 1));
            }
        }
    }
}
