using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using Xunit;

namespace DravaTro.Tests.LanStore
{
    /// <summary>
    /// The head-office stand-in's shipped LAN store (account lan, miniverflag 2) from a fresh start on two registers,
    /// each its own program folder: the first to log in is the store's host 01, whose login starts the LAN API
    /// (BelvaVo) at the address the office names; the second, another PC, is the extension 02, whose table screen works
    /// through the host.
    /// </summary>
    [Collection("HeadOffice")]
    public class LanStoreTests
    {
        // what the loading screen downloads and these screens read
        static readonly string[] Loading = { "sys_store", "sys_machine", "sys_user", "sys_role", "sys_auth", "t_bi_type", "t_bi_product", "t_bi_payway", "t_table_area", "t_table_type", "t_table_info" };

        readonly HeadOfficeFixture headOffice;

        public LanStoreTests(HeadOfficeFixture headOffice)
        {
            this.headOffice = headOffice;
        }

        [Fact]
        public void Logging_in_starts_the_hosts_LAN_API_and_the_extension_opens_and_orders_a_table_through_it()
        {
            using (var hostFolder = new ProgramFolderCopy())
            using (var extensionFolder = new ProgramFolderCopy())
            {
                var host = hostFolder.Create<LanStoreProbe>();
                Assert.Equal("in: LAN Cashier @ LAN Store", host.LogIn(headOffice.Url, null, "lan", "0001", "1234", Loading));
                Assert.Equal("host 01 serves http://127.0.0.1:18095/", host.InitMachineStatus());

                var extension = extensionFolder.Create<LanStoreProbe>();
                Assert.Equal("in: LAN Cashier @ LAN Store", extension.LogIn(headOffice.Url, "second register", "lan", "0001", "1234", Loading));
                Assert.Equal("extension 02 of host 01 at http://127.0.0.1:18095/, calls http://127.0.0.1:18095/", extension.InitMachineStatus());
                Assert.Equal(new[] { "host online", "L01:0:", "L02:0:" }, extension.TableScreen());

                string[] order = extension.OpenAndOrder("L01", "L0001");
                Assert.Equal("L0001 x 1 = 16", order[order.Length - 1]);
                // the bill stands in the host's database, and the extension's table list shows the table taken under it
                Assert.Equal(order, host.Bill("LT01"));
                Assert.Equal(new[] { "host online", "L01:2:" + order[0], "L02:0:" }, extension.TableScreen());
            }
        }
    }
}
