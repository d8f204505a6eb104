using System;
using System.Linq;
using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.Start;
using Xunit;

namespace DravaTro.Tests.WebApi
{
    /// <summary>
    /// The head-office routes the screens reach, each answered from the stand-in's shipped seed and what the
    /// requests wrote, through the screens' business calls after an online login as cashier 0001 of store 1001.
    /// </summary>
    [Collection("HeadOffice")]
    public class HeadOfficeRoutesTests
    {
        readonly HeadOfficeFixture _headOffice;

        public HeadOfficeRoutesTests(HeadOfficeFixture headOffice)
        {
            _headOffice = headOffice;
        }

        HeadOfficeRoutesProbe LoggedIn(ProgramFolderCopy folder)
        {
            var login = folder.Create<LoginProbe>();
            login.Start(_headOffice.Url);
            Assert.StartsWith("in: ", login.Online("demo", "0001", "1234"));
            return folder.Create<HeadOfficeRoutesProbe>();
        }

        [Fact]
        public void Union_keeps_the_ordered_bill_as_it_stands_under_the_store()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = LoggedIn(folder).UnionAfterOrder();
                Assert.True(r[0] == "True ", string.Join("\n", r));
                Assert.Equal("2 1001", r[1]);   // still ordered (ToBePay), in the store that sent it
                Assert.Equal(r[3], r[2]);        // both bills in the main table's group
            }
        }

        [Fact]
        public void Reason_settings_list_add_change_and_delete_the_stores_reasons()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = LoggedIn(folder).Reasons();
                Assert.StartsWith("ReturnDish,", r[0]);   // the store's types, the first one's reasons worked on
                Assert.Equal(new[] { "Served wrong dish", "True True", "Served wrong dish,Cold soup", "Served wrong dish,Cold soup",
                    "True", "Served wrong dish" }, r.Skip(1));
            }
        }

        [Fact]
        public void Card_authorisation_passes_a_user_whose_role_holds_the_right_only()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = LoggedIn(folder);
                Assert.Equal("True 0001", probe.Authorise("0001", "btn_pos"));
                Assert.Equal("False 该用户无此功能权限", probe.Authorise("0002", "btn_pos"));
                Assert.Equal("False 卡号或编码不存在或用户已停用", probe.Authorise("C9999", "btn_pos"));
            }
        }

        [Fact]
        public void Shift_record_report_lists_the_stores_machines()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal("True 01 Demo Store", LoggedIn(folder).Machines());
            }
        }

        [Fact]
        public void Recharge_offers_the_member_types_presets_and_the_gift_of_the_amount_typed()
        {
            using (var folder = new ProgramFolderCopy())
            {
                // the member found by card number (vipno)
                Assert.Equal(new[] { "V000001", "100+10,200+30", "30 20" }, LoggedIn(folder).Recharge("8000001", 250));
            }
        }

        [Fact]
        public void Order_list_handover_and_statistics_read_the_uploaded_sale_and_its_return()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = LoggedIn(folder).SaleReturnHandoverStats();
                Assert.EndsWith(" 0", r[0]);
                Assert.DoesNotContain(",", r[0]);       // the search text finds the one bill
                Assert.Equal(r[0].Replace(" 0", " 2"), r[1]); // all returned after its return bill
                Assert.StartsWith("SK100101" + DateTime.Today.ToString("yyyyMMdd"), r[2]);
                Assert.Equal("Cash 1 44", r[3]);         // what was kept of the 50 tendered, counted in the takings
                Assert.Equal("2 44", r[4]);
            }
        }

        [Fact]
        public void Leave_collection_offers_the_goods_left_as_a_whole_number()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal("1 of 3", LoggedIn(folder).LeaveLeft());
            }
        }

        [Fact]
        public void Take_out_tab_polls_the_platforms_orders_and_accepts_and_refuses_them()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var r = LoggedIn(folder).TakeOut(_headOffice.Url);
                Assert.True(r.Length == 4, string.Join("\n", r));
                Assert.Equal("True 0", r[0]);   // the screen shows the service running (any channel "1" reads as closed)
                Assert.Equal("MT90001 2 0 1,MT90002 2 0 1,ELM90003 1 0 1", r[1]);
                Assert.Equal("True True", r[2]);
                Assert.Equal("MT90001 1,MT90002 10,ELM90003 0", r[3]);
            }
        }
    }
}
