using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using System;
using Xunit;

namespace DravaTro.Tests.Lan
{
    /// <summary>
    /// The host machine's LAN API started by its own InitOwinHost on a free port of 127.0.0.1,
    /// called over real HTTP through the client classes that an extension register uses.
    /// </summary>
    public class LanApiTests
    {
        static string Url()
        {
            return "http://127.0.0.1:" + HeadOfficeFixture.FreePort() + "/";
        }

        [Fact]
        public void Host_sync_time_probe_answers_with_the_hosts_sync_time()
        {
            using (var folder = new ProgramFolderCopy())
            {
                string url = Url();
                var host = folder.Create<LanProbe>();
                Assert.Equal("started", host.StartHost(url));

                var probe = host.ProbeSyncTime(url);

                Assert.Equal("True", probe[0]);
                Assert.Equal(probe[3], probe[2]);
            }
        }

        [Fact]
        public void Request_naming_another_server_address_is_refused_by_the_middleware()
        {
            using (var folder = new ProgramFolderCopy())
            {
                string url = Url();
                var host = folder.Create<LanProbe>();
                Assert.Equal("started", host.StartHost(url));
                // the host knows itself under another address than the one the request names
                host.SetHostAddress(url.Replace("127.0.0.1", "localhost"));

                var probe = host.ProbeSyncTime(url);

                Assert.Equal("False", probe[0]);
                Assert.Equal("消息参数错误,拒绝转发.", probe[1]);
            }
        }

        [Fact]
        public void Request_whose_body_is_plain_text_is_refused_by_the_middleware()
        {
            using (var folder = new ProgramFolderCopy())
            {
                string url = Url();
                var host = folder.Create<LanProbe>();
                Assert.Equal("started", host.StartHost(url));

                var reply = host.PostText(url + "api/host/GetHostSyncTime", "hello");

                Assert.Equal("400", reply[0]);
                Assert.Contains("消息参数错误,拒绝转发.", reply[1]);
            }
        }

        [Fact]
        public void Extension_lists_opens_orders_reads_moves_and_clears_a_table_on_the_host()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var host = folder.Create<LanProbe>();
                Assert.Equal("started", host.StartHost(Url()));
                Assert.Equal(new[] { "A01:0:", "A02:0:" }, host.Tables());

                string saleid = host.Open("A01");
                Assert.False(string.IsNullOrEmpty(saleid) || saleid.StartsWith("error"), saleid);
                Assert.Equal("saved", host.SaveOrder("A01", "P01", 2));
                Assert.Equal(new[] { "P01 x 2" }, host.Details("A01"));
                Assert.Equal("moved", host.Move("A01", "A02"));
                Assert.Equal(new[] { "A01:0:", "A02:2:" + saleid }, host.Tables());
                Assert.Equal(new[] { "P01 x 2" }, host.Details("A02"));
                Assert.Equal("cleared", host.Clear("A02"));
                Assert.Equal(new[] { "A01:0:", "A02:0:" }, host.Tables());
            }
        }
    }
}
