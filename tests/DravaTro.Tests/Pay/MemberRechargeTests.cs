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
    /// The member recharge screen's business call (MemberAddMoneyViewModel: ApiMemberBusiness.MemberAddMoney)
    /// against the head-office stand-in: the head office credits the member, and the store keeps the takings
    /// by payway in t_money_detail_pc for the shift.
    /// </summary>
    [Collection("HeadOffice")]
    public class MemberRechargeTests
    {
        readonly IApiMemberBusiness members = new ApiMemberBusiness();
        readonly t_bi_paywayDto cash = new t_bi_paywayDto { payid = Constants.PAY_CASH, name = "Cash" };
        readonly sys_user saleUser = new sys_user { userid = "U0001", name = "Cashier One" };

        public MemberRechargeTests(HeadOfficeFixture headOffice)
        {
            Constants.SERVER_URL = headOffice.Url;
            // the flow row carries the logged-in cashier, as after LoginViewModel
            if (CommBusiness.systemParam?.SysUserModel == null)
                CommBusiness.systemParam = new SystemParam { StoreInfo = new sys_store(), SysUserModel = saleUser };
        }

        static string[] Flow(string billno)
        {
            return DbHelper.ExecuteList<t_money_detail_pc>("SELECT * FROM t_money_detail_pc WHERE billno = @billno", new { billno })
                .Select(m => m.vipid + " " + m.payid + " " + m.rramt.ToString("0.##") + " " + m.givemoney.ToString("0.##") + " " + m.itype)
                .ToArray();
        }

        [Fact]
        public void Recharge_credits_the_member_and_keeps_the_takings_for_the_shift()
        {
            t_vip_infoDto vip = members.GetMemberInfo("V000001");
            decimal before = vip.nowmoney;
            string billno = "R" + Guid.NewGuid().ToString("N");

            BusinessResult result = members.MemberAddMoney(vip, cash, saleUser, billno, 100m, 20m, 0m);

            Assert.True(result.Success, result.Message);
            Assert.Equal(before + 120m, ((t_vip_infoDto)result.Data).nowmoney);
            Assert.Equal(before + 120m, members.GetMemberInfo("V000001").nowmoney);
            Assert.Equal(new[] { "V000001 Cash 100 20 " + (int)EnumPCMoneyType.AddMoney }, Flow(billno));
        }

        [Fact]
        public void Recharge_the_head_office_refuses_keeps_no_takings()
        {
            var unknown = new t_vip_infoDto { vipid = "V999999", vipno = "V999999", vipname = "Nobody" };
            string billno = "R" + Guid.NewGuid().ToString("N");

            BusinessResult result = members.MemberAddMoney(unknown, cash, saleUser, billno, 100m, 0m, 0m);

            Assert.False(result.Success);
            Assert.Equal("会员不存在", result.Message);
            Assert.Empty(Flow(billno));
        }
    }
}
