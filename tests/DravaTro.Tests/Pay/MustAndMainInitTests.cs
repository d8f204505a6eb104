using DravaTro.Tests.Pos;
using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.Start;
using DravaTro.Tests.WebApi;
using Xunit;

namespace DravaTro.Tests.Pay
{
    /// <summary>
    /// The jobs that read tables no model declared until now (t_must_area, t_must_food_step, t_must_master's isdeled
    /// and areaid, t_bd_dish*, the t_bi_productwarn view), on the schema DBModelHelper.CheckModelUpdate creates.
    /// </summary>
    [Collection("HeadOffice")]
    public class MustAndMainInitTests
    {
        readonly HeadOfficeFixture headOffice;

        public MustAndMainInitTests(HeadOfficeFixture headOffice)
        {
            this.headOffice = headOffice;
        }

        [Fact]
        public void The_main_window_init_runs_to_its_end_after_an_online_login()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var login = folder.Create<LoginProbe>();
                login.Start(headOffice.Url);
                Assert.StartsWith("in: ", login.Online("demo", "0001", "1234"));
                // what the loading window downloads and Init reads
                foreach (string table in new[] { "sys_store", "t_bi_type", "t_bi_product", "t_bi_payway", "t_bi_parameter", "t_printer_kitchen_set" })
                    login.Download(table);

                Assert.Equal("end", folder.Create<MustAndMainInitProbe>().MainInit());
            }
        }

        // The first tap checks the fast-food must rules (none here), then adds the dish; the bill is then paid in
        // cash with change after the pay button's must check, and saved.
        [Fact]
        public void A_first_tap_adds_the_dish_to_a_new_counter_bill_which_is_paid_with_change()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var pos = folder.Create<PosProbe>();
                pos.Seed(headOffice.Url);
                var probe = folder.Create<MustAndMainInitProbe>();

                Assert.Equal("0|P0001 1 18", probe.FirstTap("P0001"));
                Assert.Equal("True", probe.PayCheck(true, null, 1, new[] { "P0001" }, new[] { 1m }));
                Assert.Equal(new[] { "18", "2", "True", "Cash 18 2" }, pos.Settle("P0001", 1, new[] { "Cash" }, new[] { 20m }));
            }
        }

        // A downloaded rule of area A01 wants one P1 per guest: the table screen's pay check names it while the
        // bill has none, and lets the bill through with two (or another area's table); the seed's
        // table of that area is then refused its pay with one tea for two and paid in cash with change with two.
        [Fact]
        public void A_must_rule_per_guest_refuses_the_table_pay_without_its_dish_and_lets_it_through_with_it()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var pos = folder.Create<PosProbe>();
                pos.Seed(headOffice.Url);
                var probe = folder.Create<MustAndMainInitProbe>();
                probe.DownloadRule("M1", "Tea for each guest", "A01", "P0003");

                Assert.Equal("False Tea for each guest", probe.PayCheck(false, "A01", 2, new[] { "P0001" }, new[] { 1m }));
                Assert.Equal("True", probe.PayCheck(false, "A01", 2, new[] { "P0003", "P0001" }, new[] { 2m, 1m }));
                Assert.Equal("True", probe.PayCheck(false, "A02", 2, new[] { "P0001" }, new[] { 1m }));
                // the seed's table 01 (area A01) for two: one tea is refused, the second lets the pay through (2 x 6, 8 back)
                Assert.Equal("False Tea for each guest|True|12 8 True|False", probe.TablePay("01", 2, "P0003", 20m));
            }
        }

        [Fact]
        public void The_sold_out_screen_lists_the_stores_dishes()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var pos = folder.Create<PosProbe>();
                pos.Seed(headOffice.Url);
                pos.AddSpec("P0003", "S1", "Large", 8m, 1);

                Assert.Equal(new[] { "P0001 ", "P0002 ", "P0003 S1", "P0004 ", "P0005 " }, folder.Create<MustAndMainInitProbe>().SoldOutDishes());
            }
        }
    }
}
