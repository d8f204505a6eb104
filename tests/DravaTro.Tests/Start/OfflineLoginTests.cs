using DravaTro.Tests.SeviceLayer;
using Xunit;

namespace DravaTro.Tests.Start
{
    public class OfflineLoginTests
    {
        [Fact]
        public void Offline_login_by_code_or_phone_checks_the_stored_password()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<StartProbe>();
                probe.Seed("demo", "0001", "13800000000", "1234");

                Assert.Equal("in: demo/0001", probe.OffLine(false, "demo", "0001", "1234"));
                Assert.Equal("in: demo/0001", probe.OffLine(true, "demo", "13800000000", "1234"));
                Assert.StartsWith("refused", probe.OffLine(false, "demo", "0001", "9999"));
                Assert.StartsWith("refused", probe.OffLine(true, "demo", "13800000000", "9999"));
                Assert.StartsWith("refused", probe.OffLine(false, "other", "0001", "1234"));
            }
        }
    }
}
