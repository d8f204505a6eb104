using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using System.Linq;
using Xunit;

namespace DravaTro.Tests.SeedRows
{
    /// <summary>
    /// The screens' jobs that need the shipped seed's dishes, pay ways and print templates, from an online login
    /// and the store's download (SeedRowsProbe).
    /// </summary>
    [Collection("HeadOffice")]
    public class SeedRowsTests
    {
        private readonly HeadOfficeFixture headOffice;

        public SeedRowsTests(HeadOfficeFixture headOffice)
        {
            this.headOffice = headOffice;
        }

        [Fact]
        public void A_dish_is_discounted_90_percent_and_another_given()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<SeedRowsProbe>().DiscountAndGift(headOffice.Url);

                // 2 x 18 at 90 %; the noodle soup given keeps its price as the gift's value
                Assert.Equal(new[] { "True 1 32.40", "True 1 0.00 22.00" }, r);
            }
        }

        [Fact]
        public void A_weighed_dish_is_repriced_on_the_scale()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<SeedRowsProbe>().WeighedRepriced(headOffice.Url);

                Assert.Equal(new[] { "Steamed fish", "0.75 40.00 30.00" }, r);
            }
        }

        [Fact]
        public void Small_change_is_removed_with_the_pay_screens_remove_way()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<SeedRowsProbe>().RemoveSmallChange(headOffice.Url);

                Assert.Contains("REMOVE", r[0].Split(','));
                Assert.Equal(new[] { "True 82.00", "REMOVE 0.50", "18.00" }, new[] { r[1], r[2], r[3] });
            }
        }

        [Fact]
        public void A_sale_ticket_lays_out_its_dishes_and_total_from_the_shipped_template()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = folder.Create<SeedRowsProbe>().SaleTicket(headOffice.Url);

                Assert.True(r[0].StartsWith("True"), r[0]);
                Assert.Contains("单号:B-SR-1", r);
                // each dish's row: its name, quantity and amount (as PrintAllTicketInfo pads them for the 58 mm width)
                Assert.Contains("Fried rice2.00  20.00", r.Select(l => l.Trim()));
                Assert.Contains("Noodle soup1.00  22.00", r.Select(l => l.Trim()));
                Assert.Contains("合计:42.00", r);
                Assert.Contains("支付:Cash:42.00,", r);
            }
        }
    }
}
