using System;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Models.DtoModels;
using Xunit;

namespace DravaTro.Tests.Pos
{
    /// <summary>
    /// The fast-food POS as a new user runs it: a downloaded dish added, the function bar, a bill settled,
    /// order-and-pay; each through the business calls the POS screens make, in their order.
    /// The store's categories, dishes and pay ways are its download of the head office's shipped seed.
    /// </summary>
    [Collection("HeadOffice")]
    public class PosScreenTests
    {
        readonly HeadOfficeFixture headOffice;

        public PosScreenTests(HeadOfficeFixture headOffice)
        {
            this.headOffice = headOffice;
        }

        [Fact]
        public void A_downloaded_dish_is_listed_and_added_by_touch_and_by_barcode()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.Seed(headOffice.Url);

                // the categories, the first one's dishes, the lines of the first dish touched and of the scanned one
                Assert.Equal("T01,T02|P0001,P0002,P0004,P0005|P0001,P0002", probe.TouchAndScan("690000000002"));
            }
        }

        [Fact]
        public void The_function_bar_shows_the_POS_functions_and_its_hold_button_holds_and_recalls()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.Seed(headOffice.Url);

                var bar = probe.FunctionBar();

                // the captions and methods of PosManageViewModel.ShortcutKeyCommand, in its order
                Assert.Equal(25, bar.Length);
                Assert.Equal(new[] { "收银登记:ActionRegisterBillCommand", "买单备注:ActionBillRemarkCommand" }, new[] { bar[0], bar[1] });
                Assert.Equal("重发打印:ResendPrint", bar[24]);
                // 收银登记 (ActionRegisterBillCommand): held, then recalled onto the new sale
                Assert.Equal(new[] { 1, 0, 1, 0 }, probe.HoldAndRecall("P0001"));
            }
        }

        [Fact]
        public void A_bill_is_settled_in_cash_with_change_and_by_two_pay_ways()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.Seed(headOffice.Url);

                // 4 x 18.00 = 72 due: 100 cash gives 28 change
                Assert.Equal(new[] { "72", "28", "True", "Cash 72 28" },
                    probe.Settle("P0001", 4, new[] { "Cash" }, new[] { 100m }));
                // bank card 50 (no change), then 40 cash on the 22 left: 18 change
                Assert.Equal(new[] { "72", "18", "True", "bank 50 0", "Cash 22 18" },
                    probe.Settle("P0001", 4, new[] { "bank", "Cash" }, new[] { 50m, 40m }));
            }
        }

        [Fact]
        public void Order_and_pay_saves_the_dishes_on_the_table_then_settles_the_bill()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.Seed(headOffice.Url);

                Assert.Equal(new[] { "True ", "1", "18", "2", "True", "Cash 18 2" }, probe.OrderAndPay("P0001", 20m));
            }
        }
    }

    /// <summary>The member issue dialog's card number (MemberIssueViewModel.SetVipNo) from the head office.</summary>
    [Collection("HeadOffice")]
    public class PosMemberIssueTests
    {
        public PosMemberIssueTests(HeadOfficeFixture headOffice)
        {
            Constants.SERVER_URL = headOffice.Url;
            if (CommBusiness.systemParam?.SysUserModel == null)
                CommBusiness.systemParam = new SystemParam { StoreInfo = new Models.DBModels.sys_store(), SysUserModel = new Models.DBModels.sys_user { userid = "U0001", name = "Cashier One" } };
        }

        [Fact]
        public void A_new_card_number_is_generated_for_the_type_and_a_held_one_is_not_given_again()
        {
            var members = new ApiMemberBusiness();
            string code = "T" + Guid.NewGuid().ToString("N").Substring(0, 4);

            BusinessResult first = members.GenerateVipCode(code);
            Assert.True(first.Success, first.Message);
            Assert.Equal(code + "000001", first.Data);
            var vip = new t_vip_infoDto { vipno = (string)first.Data, vipname = "New Member", typeid = "V1", mobile = "13900000008" };
            Assert.True(members.MemberAdd(vip, null, CommBusiness.systemParam.SysUserModel, "I" + Guid.NewGuid().ToString("N"), 0m).Success);

            Assert.Equal(code + "000002", members.GenerateVipCode(code).Data);
        }
    }
}
