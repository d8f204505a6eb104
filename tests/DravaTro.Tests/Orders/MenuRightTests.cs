using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Xunit;

namespace DravaTro.Tests.Orders
{
    [Collection("HeadOffice")]
    public class MenuRightTests
    {
        private readonly HeadOfficeFixture _headOffice;

        public MenuRightTests(HeadOfficeFixture headOffice)
        {
            _headOffice = headOffice;
        }

        [Fact]
        public void The_cashiers_role_holds_the_rights_the_screens_check_the_waiters_only_the_table_menu_and_the_super_user_all()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<OrdersProbe>();
                probe.Seed(_headOffice.Url);

                // a report, quantity, price, discount, gift, delete, hold, settle, pay OK, recharge and the settings screen
                foreach (string right in new[] { "SHIFTRECORD", "2.2.1901", "2.2.1904", "PC-FastFood-Discount", "PC-PosManage-GiftFood",
                    "PC-FastFood-DetailDeleteAuth", "F_Hungup", "POS_SETTLEMENT", "SalePayOkAuth", "wapplymemcharge", "SET_PARAM" })
                {
                    Assert.True(probe.Allowed(right, "R01", "0001"), right);
                    Assert.False(probe.Allowed(right, "R02", "0002"), right);
                }
                Assert.True(probe.Allowed("btn_Table", "R02", "0002"));
                // the super user passes every check without a right of his own
                Assert.True(probe.Allowed("RESERVEDETAILRECORD", "R02", "superadmin"));
            }
        }
    }
}
