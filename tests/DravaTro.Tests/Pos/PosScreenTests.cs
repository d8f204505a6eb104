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
    /// </summary>
    public class PosScreenTests
    {
        [Fact]
        public void A_downloaded_dish_is_listed_and_added_by_touch_and_by_barcode()
        {
            // the head office's rows carry stopflag 0
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.AddType("01", "rice dishes");
                probe.AddProduct("P1", "rice", "690001", "01", 5, 2);
                probe.AddProduct("P2", "noodles", "690002", "01", 6, 1);

                Assert.Equal("01|P1,P2|P1,P2", probe.TouchAndScan("690002"));
            }
        }

        [Fact]
        public void The_function_bar_shows_the_POS_functions_and_its_hold_button_holds_and_recalls()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.AddProduct("P1", "rice", "690001", "01", 5, 1);

                var bar = probe.FunctionBar();

                // the captions and methods of PosManageViewModel.ShortcutKeyCommand, in its order
                Assert.Equal(25, bar.Length);
                Assert.Equal(new[] { "收银登记:ActionRegisterBillCommand", "买单备注:ActionBillRemarkCommand" }, new[] { bar[0], bar[1] });
                Assert.Equal("重发打印:ResendPrint", bar[24]);
                // 收银登记 (ActionRegisterBillCommand): held, then recalled onto the new sale
                Assert.Equal(new[] { 1, 0, 1, 0 }, probe.HoldAndRecall("P1"));
            }
        }

        [Fact]
        public void A_bill_is_settled_in_cash_with_change_and_by_two_pay_ways()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.AddProduct("P1", "rice", "690001", "01", 20.5m, 1);

                // 4 x 20.50 = 82 due: 100 cash gives 18 change
                Assert.Equal(new[] { "82", "18", "True", "Cash 82 18" },
                    probe.Settle("P1", 4, new[] { "Cash" }, new[] { 1 }, new[] { 100m }));
                // card 50 (no change), then 40 cash on the 32 left: 8 change
                Assert.Equal(new[] { "82", "8", "True", "Card 50 0", "Cash 32 8" },
                    probe.Settle("P1", 4, new[] { "Card", "Cash" }, new[] { 0, 1 }, new[] { 50m, 40m }));
            }
        }

        [Fact]
        public void Order_and_pay_saves_the_dishes_on_the_table_then_settles_the_bill()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<PosProbe>();
                probe.AddProduct("P1", "rice", "690001", "01", 12m, 1);

                Assert.Equal(new[] { "True ", "1", "12", "8", "True", "Cash 12 8" }, probe.OrderAndPay("P1", 20m));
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
