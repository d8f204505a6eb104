using DravaTro.Tests.SeviceLayer;
using System;
using Xunit;

namespace DravaTro.Tests.Lan
{
    /// <summary>
    /// The host machine's LAN API started by its own InitOwinHost on a 127.0.0.1 URL (the setting
    /// LAN_HOST_URL, else port 18765), called over real HTTP through the client classes that an
    /// extension register uses.
    /// </summary>
    public class LanApiTests
    {
        static string Url(int offset)
        {
            var uri = new Uri(Environment.GetEnvironmentVariable("LAN_HOST_URL") ?? "http://127.0.0.1:18765/");
            return new UriBuilder(uri) { Port = uri.Port + offset }.Uri.ToString();
        }

        [Fact]
        public void Host_sync_time_probe_answers_with_the_hosts_sync_time()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var host = folder.Create<LanProbe>();
                Assert.Equal("started", host.StartHost(Url(0)));

                var probe = host.ProbeSyncTime(Url(0));

                Assert.Equal("True", probe[0]);
                Assert.Equal(probe[3], probe[2]);
            }
        }

        [Fact]
        public void Request_naming_another_server_address_is_refused_by_the_middleware()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var host = folder.Create<LanProbe>();
                Assert.Equal("started", host.StartHost(Url(1)));
                // the host knows itself under another address than the one the request names
                host.SetHostAddress(Url(1).Replace("127.0.0.1", "localhost"));

                var probe = host.ProbeSyncTime(Url(1));

                Assert.Equal("False", probe[0]);
                Assert.Equal("消息参数错误,拒绝转发.", probe[1]);
            }
        }

        [Fact]
        public void Extension_lists_opens_orders_reads_moves_and_clears_a_table_on_the_host()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var host = folder.Create<LanProbe>();
                Assert.Equal("started", host.StartHost(Url(2)));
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
