using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Xunit;

namespace DravaTro.Tests.Start
{
    /// <summary>A store's first start on the head-office stand-in's shipped seed: what the pay, member and reservation
    /// screens find once cashier 0001 has logged in and the loading screen has downloaded the store's data.</summary>
    [Collection("HeadOffice")]
    public class FreshStartTests
    {
        private readonly HeadOfficeFixture _headOffice;

        public FreshStartTests(HeadOfficeFixture headOffice)
        {
            _headOffice = headOffice;
        }

        [Fact]
        public void The_pay_screen_deposit_dialog_recharge_and_take_out_acceptance_find_the_downloaded_pay_ways()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<FreshStartProbe>();
                probe.Seed(_headOffice.Url, "t_bi_payway");
                // pay screen | deposit dialog | member recharge | the platform ways of Ele.me, Meituan and JD orders
                Assert.Equal(new[] { "Cash,bank,VIP,REMOVE", "Cash,bank", "Cash,bank", "TakeOut_Elm,metuan,TakeOut_JdDj" }, probe.PayWays());
            }
        }

        [Fact]
        public void A_member_pays_by_card_on_the_pay_screen()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<FreshStartProbe>();
                probe.Seed(_headOffice.Url, "t_bi_payway");
                // the card valid, member pay switched on for the machine, the member pay way, its split allowed (the member pays
                // capital and gift by its type's rate), paid, 25 off the balance, its capital part off the capital, the rest off the gift
                Assert.Equal("1|1|VIP|True |25|True", probe.MemberPays("V000001", 25m));
            }
        }

        [Fact]
        public void A_table_is_booked_with_a_down_payment_and_seated_with_it_as_the_tables_deposit()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<FreshStartProbe>();
                probe.Seed(_headOffice.Url, "t_bi_payway", "t_table_area", "t_table_info", "t_table_type");
                var r = probe.BookAndSeat(200m);
                // the booking's table | the down payment on the shift (EnumPCMoneyType.Reserve) | the table's deposit | seated |
                // the shift's down payment gone once it stands as the deposit
                Assert.Equal(new[] { "TB01", "CA 200 " + (int)ComBusinessLayer.BaseBusiness.EnumPCMoneyType.Reserve, "CA 200", "True 1", "" }, r);
            }
        }
    }
}
