using System;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.Tests.WebApi;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;
using Xunit;

namespace DravaTro.Tests.Pay
{
    /// <summary>
    /// The member screens' business calls (MemberIssue/Edit/MoneyAdjust/PointAdjust/PointToMoney/Delay
    /// view models, the card-status buttons of MemberManageViewModel and the member pay of PayManageViewModel)
    /// against the head-office stand-in, which holds the members.
    /// </summary>
    [Collection("HeadOffice")]
    public class MemberCardTests
    {
        readonly IApiMemberBusiness members = new ApiMemberBusiness();
        readonly t_bi_paywayDto cash = new t_bi_paywayDto { payid = Constants.PAY_CASH, name = "Cash" };
        readonly sys_user saleUser = new sys_user { userid = "U0001", name = "Cashier One" };

        public MemberCardTests(HeadOfficeFixture headOffice)
        {
            Constants.SERVER_URL = headOffice.Url;
            if (CommBusiness.systemParam?.SysUserModel == null)
                CommBusiness.systemParam = new SystemParam { StoreInfo = new sys_store(), SysUserModel = saleUser };
        }

        static string[] Flow(string billno)
        {
            return DbHelper.ExecuteList<t_money_detail_pc>("SELECT * FROM t_money_detail_pc WHERE billno = @billno", new { billno })
                .Select(m => m.vipid + " " + m.payid + " " + m.rramt.ToString("0.##") + " " + m.itype)
                .ToArray();
        }

        t_vip_infoDto Issue(string billno, t_bi_paywayDto payway)
        {
            var vip = new t_vip_infoDto { vipno = "N" + Guid.NewGuid().ToString("N").Substring(0, 8), vipname = "New Member", typeid = "V1", mobile = "13900000009" };
            BusinessResult result = members.MemberAdd(vip, payway, saleUser, billno, 20m);
            Assert.True(result.Success, result.Message);
            return (t_vip_infoDto)result.Data;
        }

        [Fact]
        public void Issue_adds_the_member_and_keeps_the_card_fee_for_the_shift()
        {
            string billno = "I" + Guid.NewGuid().ToString("N");

            t_vip_infoDto vip = Issue(billno, cash);

            Assert.Equal("New Member", members.GetMemberInfo(vip.vipid).vipname);
            Assert.Equal(new[] { vip.vipid + " Cash 20 " + (int)EnumPCMoneyType.Issue }, Flow(billno));
        }

        [Fact]
        public void Edit_stores_the_changed_member()
        {
            t_vip_infoDto vip = Issue("I" + Guid.NewGuid().ToString("N"), null);
            vip.mobile = "13911112222";

            Assert.True(members.MemberUpdate(vip).Success);

            Assert.Equal("13911112222", members.GetMemberInfo(vip.vipid).mobile);
        }

        [Fact]
        public void Adjusting_money_takes_principal_and_gift_off_and_points_move_without_takings()
        {
            t_vip_infoDto vip = Issue("I" + Guid.NewGuid().ToString("N"), null);
            string billno = "A" + Guid.NewGuid().ToString("N");

            Assert.True(members.MemberChangeMoney("add", vip, billno, "adjust", 100m, 20m).Success);
            BusinessResult money = members.MemberChangeMoney("minus", vip, billno, "adjust", 10m, 5m);
            BusinessResult point = members.MemberChangePoint("add", vip, null, 30m, billno, "adjust");

            Assert.True(money.Success, money.Message);
            Assert.True(point.Success, point.Message);
            t_vip_infoDto now = members.GetMemberInfo(vip.vipid);
            Assert.Equal(new[] { 90m, 15m, 105m, 30m }, new[] { now.capitalmoney, now.givemoney, now.nowmoney, now.nowpoint });
            Assert.Empty(Flow(billno));
        }

        [Fact]
        public void Points_to_money_turns_points_into_balance_at_the_member_type_rate()
        {
            // type V1 of the stand-in: 1.00 for 100 points
            t_vip_infoDto vip = Issue("I" + Guid.NewGuid().ToString("N"), null);
            Assert.True(members.MemberChangePoint("add", vip, null, 250m, "P" + Guid.NewGuid().ToString("N"), "").Success);

            BusinessResult result = members.MemberPointToMoney(vip, saleUser, 200m);

            Assert.True(result.Success, result.Message);
            t_vip_infoDto now = members.GetMemberInfo(vip.vipid);
            Assert.Equal(50m, now.nowpoint);
            Assert.Equal(2m, now.nowmoney);
        }

        [Fact]
        public void Extending_validity_sets_the_new_end_date()
        {
            t_vip_infoDto vip = Issue("I" + Guid.NewGuid().ToString("N"), null);

            Assert.True(members.MemberRenewDate(vip, new DateTime(2030, 6, 30, 13, 45, 0)).Success);

            Assert.Equal(new DateTime(2030, 6, 30), members.GetMemberInfo(vip.vipid).validdate);
        }

        [Fact]
        public void Card_status_buttons_stop_and_reopen_the_card()
        {
            t_vip_infoDto vip = Issue("I" + Guid.NewGuid().ToString("N"), null);

            Assert.True(members.MemberCardStatusStop(vip).Success);
            Assert.Equal(2, members.GetMemberInfo(vip.vipid).cardstatus);
            Assert.True(members.MemberCardStatusOpen(vip).Success);
            Assert.Equal(1, members.GetMemberInfo(vip.vipid).cardstatus);
        }

        // PayManageViewModel.MemberPrepaidPay: the member's card line is charged on the head office when the bill is paid.
        [Fact]
        public void Member_pay_takes_the_bill_off_the_balance_and_a_short_balance_is_refused()
        {
            t_vip_infoDto vip = members.GetMemberInfo("V000001");
            string billno = "S" + Guid.NewGuid().ToString("N");

            BusinessResult paid = members.MemberPay(billno, vip.vipid, vip.vipno, Constants.PAY_VIP, "会员卡", 30m);
            BusinessResult refused = members.MemberPay(billno, vip.vipid, vip.vipno, Constants.PAY_VIP, "会员卡", vip.nowmoney);

            Assert.True(paid.Success, paid.Message);
            Assert.Equal(vip.nowmoney - 30m, ((t_vip_infoDto)paid.Data).nowmoney);
            Assert.False(refused.Success);
            Assert.Equal("会员余额不足", refused.Message);
            Assert.Equal(vip.nowmoney - 30m, members.GetMemberInfo("V000001").nowmoney);
        }
    }
}
