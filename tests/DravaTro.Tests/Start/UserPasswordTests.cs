using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.Tests.WebApi;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DravaTro.Tests.Start
{
    /// <summary>
    /// The cashier's password change (UserInfoView → UpdateUserPwdViewModel: LoginBusiness.UpdateUserPwd)
    /// against the head-office stand-in, which holds the cashiers' passwords (seeded: 0002 / 5678).
    /// </summary>
    [Collection("HeadOffice")]
    public class UserPasswordTests
    {
        public UserPasswordTests(HeadOfficeFixture headOffice)
        {
            Constants.SERVER_URL = headOffice.Url;
        }

        static bool LoginTakes(ILoginBusiness login, string pwd)
        {
            return ClientSynBusiness.isSuccess(JObject.Parse(login.LoginSystem("demo", "0002", pwd)));
        }

        [Fact]
        public void A_changed_password_is_the_one_the_next_login_takes()
        {
            ILoginBusiness login = new LoginBusiness();

            Assert.False(login.UpdateUserPwd("U0002", "0000", "8765", "8765").Success);
            Assert.True(LoginTakes(login, "5678"));

            Assert.True(login.UpdateUserPwd("U0002", "5678", "8765", "8765").Success);
            try
            {
                Assert.True(LoginTakes(login, "8765"));
                Assert.False(LoginTakes(login, "5678"));
            }
            finally
            {
                login.UpdateUserPwd("U0002", "8765", "5678", "5678");
            }
        }

        [Fact]
        public void A_refused_change_shows_the_offices_reason()
        {
            var result = new LoginBusiness().UpdateUserPwd("U0002", "0000", "8765", "8765");

            Assert.False(result.Success);
            Assert.Equal("用户名或密码错误", result.Message);
        }
    }
}
