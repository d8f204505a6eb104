using System;
using System.Linq;
using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Xunit;

namespace DravaTro.Tests.Links
{
    /// <summary>Jobs whose parts meet through a shared name: the AutoMapper maps they convert by, the take-out list that the
    /// sync fills and the screen reads, the recharge flag that login stores, the pickup-call switch, the update check's
    /// token and the set meal's quantities; against the head-office stand-in as shipped.</summary>
    [Collection("HeadOffice")]
    public class LinkTests
    {
        readonly string _url;

        public LinkTests(HeadOfficeFixture headOffice)
        {
            _url = headOffice.Url;
        }

        static T Run<T>(Func<LinkProbe, T> job)
        {
            using (var folder = new ProgramFolderCopy())
                return job(folder.Create<LinkProbe>());
        }

        [Fact]
        public void A_counter_bill_with_a_cooking_request_is_held_and_recalled_with_it()
        {
            Assert.Equal("2|P0001:1|less salt", Run(p => p.HoldAndRecall()));
        }

        [Fact]
        public void A_member_issued_with_one_OK_is_kept_here_and_found()
        {
            string[] r = Run(p => p.IssueMember(_url)).Split('|');
            Assert.StartsWith("N", r[0]);
            Assert.Equal(new[] { "Issued Member", "Issued Member" }, r.Skip(1));
        }

        [Fact]
        public void A_confirmed_scan_order_is_saved_here_and_its_receipt_printed()
        {
            // the seeded packed order (meal type 1) that no other test confirms or refuses
            Assert.Equal(new[] { "SP1005 2 True" }, Run(p => p.ConfirmAndPrintScanOrder(_url, "SP1005")));
        }

        [Fact]
        public void Take_out_orders_synced_from_the_platform_are_listed_and_counted()
        {
            string[] r = Run(p => { p.LogIn(_url); return p.SyncTakeOut(_url); });
            // the seeded platform orders, each counted under its status (other tests accept and refuse some)
            Assert.Equal("ELM90003,MT90001,MT90002", r[0]);
            Assert.All(r.Skip(1), c => Assert.Equal(c.Split(' ')[1], c.Split(' ')[0]));
            Assert.Equal(3, r.Skip(1).Sum(c => int.Parse(c.Split(' ')[0])));
        }

        [Fact]
        public void Login_stores_the_recharge_flag_and_a_recharge_of_200_with_30_gift_gives_230()
        {
            string[] r = Run(p => p.LogIn(_url) + "|" + p.Recharge(200m, 30m)).Split('|');
            // the amount boxes follow the machine's flag the head office sends at login (the seed's is on)
            Assert.Equal(new[] { "1", "1" }, r.Take(2));
            Assert.Equal(decimal.Parse(r[2]) + 230m, decimal.Parse(r[3]));
        }

        [Fact]
        public void A_paid_sale_with_its_pickup_code_is_on_the_voice_call_list_and_called()
        {
            string[] r = Run(p => p.PayAndCall(_url)).Split('|');
            Assert.False(string.IsNullOrWhiteSpace(r[0]));
            Assert.Equal(new[] { r[0], r[0] }, r.Skip(1));
        }

        [Fact]
        public void The_update_check_reaches_the_head_office()
        {
            // the stand-in offers no release: no newer version, and nothing failed on the way
            Assert.Equal(new[] { "none" }, Run(p => p.CheckUpdate(_url, "1000")));
        }

        [Fact]
        public void A_set_meal_picked_on_the_dialog_adds_its_items_at_their_quantities()
        {
            // the seed's lunch set: noodle soup (1) and two teas ticked besides the fried rice
            Assert.Equal("Main,Drink|P0002:1,P0003:2", Run(p => p.PickSetMeal(_url, "P0004")));
        }
    }
}
