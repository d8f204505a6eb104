using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.Tests.WebApi;
using Models.DtoModels;
using Xunit;

namespace DravaTro.Tests.Pay
{
    /// <summary>
    /// The member password screen's business call (MemberChangePwdViewModel: ApiMemberBusiness.MemberChangePwd)
    /// against the head-office stand-in, which holds the member's password (seeded for V000002).
    /// </summary>
    [Collection("HeadOffice")]
    public class MemberPasswordTests
    {
        readonly IApiMemberBusiness members = new ApiMemberBusiness();

        public MemberPasswordTests(HeadOfficeFixture headOffice)
        {
            Constants.SERVER_URL = headOffice.Url;
        }

        [Fact]
        public void Password_change_is_refused_for_a_wrong_old_password_and_kept_for_the_right_one()
        {
            t_vip_infoDto vip = members.GetMemberInfo("V000002");
            string old = vip.password;

            BusinessResult wrong = members.MemberChangePwd(vip, old + "9", "111222");

            Assert.False(wrong.Success);
            Assert.Equal("原密码输入错误!", wrong.Message);
            Assert.Equal(old, members.GetMemberInfo("V000002").password);

            BusinessResult right = members.MemberChangePwd(vip, old, "111222");

            Assert.True(right.Success, right.Message);
            Assert.Equal("111222", ((t_vip_infoDto)right.Data).password);
            Assert.Equal("111222", members.GetMemberInfo("V000002").password);
        }
    }
}
