using DravaTro.Tests.SeviceLayer;
using DravaTro.Tests.WebApi;
using System;
using System.Linq;
using Xunit;

namespace DravaTro.Tests.Start
{
    /// <summary>
    /// From Program.Main's start, the login against the head-office stand-in (seed.json: store demo,
    /// cashier 0001 / 1234 of the role with the POS and table menus, cashier 0002 / 5678 of the role with
    /// the table menu only, the host machine), then the jobs of the main window and its settings.
    /// </summary>
    [Collection("HeadOffice")]
    public class StartJobsTests
    {
        readonly HeadOfficeFixture _headOffice;

        public StartJobsTests(HeadOfficeFixture headOffice)
        {
            _headOffice = headOffice;
        }

        LoginProbe LoggedIn(ProgramFolderCopy folder, string code = "0001", string pwd = "1234")
        {
            var probe = folder.Create<LoginProbe>();
            probe.Start(_headOffice.Url);
            Assert.StartsWith("in: ", probe.Online("demo", code, pwd));
            return probe;
        }

        [Fact]
        public void Online_login_sets_the_user_the_store_and_the_broker_the_main_window_reads()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<LoginProbe>();
                probe.Start(_headOffice.Url);
                Assert.Equal("in: Cashier One @ Demo Store", probe.Online("demo", "0001", "1234"));
                probe.RabbitUpdate();
            }
        }

        [Fact]
        public void Offline_login_after_an_online_one_finds_the_host_machine()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = LoggedIn(folder);
                foreach (string table in new[] { "sys_user", "sys_store", "sys_machine" })
                    probe.Download(table);

                Assert.Equal("http://127.0.0.1:8095/", probe.OfflineHost("demo", "0001", "1234"));
            }
        }

        [Fact]
        public void The_landing_POS_menu_opens_for_the_role_holding_it_and_another_cashier_needs_an_authoriser()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = LoggedIn(folder);
                foreach (string table in new[] { "sys_user", "sys_role", "sys_store", "sys_menu", "sys_auth" })
                    probe.Download(table);
                Assert.True(probe.MenuAllowed("btn_pos"));

                Assert.Equal("in: Cashier Two @ Demo Store", probe.Online("demo", "0002", "5678"));
                Assert.False(probe.MenuAllowed("btn_pos"));
                Assert.True(probe.MenuAllowed("btn_Table"));
                Assert.False(probe.AuthorisedBy("btn_pos", "0002", "5678"));
                Assert.True(probe.AuthorisedBy("btn_pos", "0001", "1234"));
            }
        }

        [Fact]
        public void A_full_download_over_the_local_rows_keeps_one_row_each()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = LoggedIn(folder);
                Assert.Equal(2, probe.Download("sys_user"));
                Assert.Equal(1, probe.Download("sys_store"));
                // the data-exchange screen's "all data" over what the login pass stored
                Assert.Equal(2, probe.Download("sys_user"));
                Assert.Equal(1, probe.Download("sys_store"));
            }
        }

        [Fact]
        public void Log_upload_sends_the_database_and_the_days_log_to_the_head_office()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = LoggedIn(folder);
                string note = "log upload " + Guid.NewGuid().ToString("N");

                Assert.Equal(new[] { "linelaberConfig.db", DateTime.Now.ToString("yyyyMMdd") + ".log (with the note)" },
                    probe.UpLoadLog(_headOffice.FtpPort, note));
            }
        }

        [Fact]
        public void The_month_start_clear_backs_up_the_database_the_program_opens()
        {
            using (var folder = new ProgramFolderCopy())
            {
                // named by the hour of the backup: the one at the start or, past the hour's turn, at the end of the login and backup
                DateTime start = DateTime.Now;
                string backup = Assert.Single(LoggedIn(folder).BackupDB());
                Assert.Contains(backup, new[] { start, DateTime.Now }.Select(t => "DataBase" + t.ToString("yyyyMMdd_HH") + ".db"));
            }
        }

        [Fact]
        public void A_saved_setting_is_read_back_and_a_type_discount_saved()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = LoggedIn(folder);
                Assert.Equal("7", probe.SaveAndReadSetting("7"));

                probe.Download("t_bi_type");
                Assert.Equal("T01=0,T02=8.5", probe.SaveTypeDiscount("T02", 8.5m));
            }
        }
    }
}
