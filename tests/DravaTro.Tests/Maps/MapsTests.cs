using System;
using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Xunit;

namespace DravaTro.Tests.Maps
{
    /// <summary>Jobs whose rows the business layer converts by the program's maps (a held bill with a package fee, a set
    /// meal returned with its items), the offline start's function buttons and the settings screen's reason delete;
    /// from a store's first start on the head-office stand-in as shipped.</summary>
    [Collection("HeadOffice")]
    public class MapsTests
    {
        readonly string _url;

        public MapsTests(HeadOfficeFixture headOffice)
        {
            _url = headOffice.Url;
        }

        static T Run<T>(Func<MapsProbe, T> job)
        {
            using (var folder = new ProgramFolderCopy())
                return job(folder.Create<MapsProbe>());
        }

        [Fact]
        public void A_held_bill_with_a_package_fee_shows_in_the_order_list_and_is_recalled_with_all_its_lines()
        {
            Assert.Equal(new[] { "P0001,P0003|PackageCook", "P0001+PackageCook,P0003" }, Run(p => p.HoldPackageBill(_url)));
        }

        [Fact]
        public void A_returned_set_meal_takes_its_items_back_at_their_set_quantities()
        {
            // the seed's lunch set with its default items: fried rice (1) and two teas
            Assert.Equal("P0001:-1,P0003:-2,P0004:-1", Run(p => p.ReturnSetMeal(_url)));
        }

        [Fact]
        public void The_offline_start_fills_the_POS_pages_function_buttons()
        {
            Assert.True(Run(p => p.OfflineStartButtons(_url)) > 0);
        }

        [Fact]
        public void A_reason_deleted_in_settings_is_gone_from_the_local_lists()
        {
            Assert.Equal(new[] { "Guest asked,No onion", "Guest asked" }, Run(p => p.AddAndDeleteReason(_url)));
        }
    }
}
