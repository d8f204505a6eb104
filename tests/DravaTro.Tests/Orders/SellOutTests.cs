using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Xunit;

namespace DravaTro.Tests.Orders
{
    [Collection("HeadOffice")]
    public class SellOutTests
    {
        readonly HeadOfficeFixture headOffice;

        public SellOutTests(HeadOfficeFixture headOffice)
        {
            this.headOffice = headOffice;
        }

        [Fact]
        public void Sold_out_limits_are_saved_changed_and_read_back_on_the_main_machine()
        {
            using (var folder = new ProgramFolderCopy())
            {
                // a second save of P1 updates its limit; the screen's list reads both back, once each
                Assert.Equal(new[] { "True True True", "P1 S1 3", "P2 S1 5" }, folder.Create<SellOutProbe>().Save());
            }
        }

        [Fact]
        public void Sold_out_limits_of_a_cloud_store_are_kept_by_the_head_office_and_deleted_there()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal(new[] { "True True True", "P1 S1 3", "P2 S1 5", "True True", "P1 S1 3" },
                    folder.Create<SellOutProbe>().SaveOnCloud(headOffice.Url));
            }
        }
    }
}
