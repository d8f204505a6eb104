using DravaTro.Tests.SeviceLayer;
using Xunit;

namespace DravaTro.Tests.Orders
{
    public class MenuRightTests
    {
        [Fact]
        public void A_report_opens_for_the_role_holding_its_right_and_for_the_super_user_only()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<OrdersProbe>();
                probe.Grant("SHIFTRECORD", "R1");

                Assert.True(probe.Allowed("SHIFTRECORD", "R1", "0001"));
                Assert.False(probe.Allowed("SHIFTRECORD", "R2", "0002"));
                Assert.False(probe.Allowed("RESERVEDETAILRECORD", "R1", "0001"));
                // the super user passes every check without a right of his own
                Assert.True(probe.Allowed("RESERVEDETAILRECORD", "R2", "superadmin"));
            }
        }
    }
}
