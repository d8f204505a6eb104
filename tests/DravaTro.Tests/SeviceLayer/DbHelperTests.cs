using Models.DBModels;
using System.IO;
using Xunit;

namespace DravaTro.Tests.SeviceLayer
{
    public class DbHelperTests
    {
        [Fact]
        public void Table_is_created_from_the_model_attributes()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var db = folder.Create<DbProbe>();

                Assert.True(db.CreateTable<t_bi_payway_store>());

                var columns = db.Columns("t_bi_payway_store");
                Assert.Contains("id INTEGER 1", columns);
                Assert.Contains("payid VARCHAR(20) 0", columns);
                Assert.Contains("name VARCHAR(200) 0", columns);
                Assert.True(File.Exists(folder.Folder + "linelaberConfig.db"));
            }
        }

        [Fact]
        public void Label_connection_asked_for_after_the_main_one_opens_the_label_database()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal("lableConfig.db|linelaberConfig.db", folder.Create<DbProbe>().LabelAfterMainConnection());
            }
        }

        [Fact]
        public void Row_written_through_DbHelper_reads_back()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal("1|2|现金|0.5", folder.Create<DbProbe>().DbHelperRoundTrip());
            }
        }

        [Fact]
        public void Batch_ExecuteSql_binds_each_parameter_array_to_its_own_row()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal(new[] { "P01:现金", "P02:微信" }, folder.Create<DbProbe>().DbHelperBatchInsert());
            }
        }

        [Fact]
        public void DbQuery_writes_updates_and_reads_with_an_expression_filter()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal("微信|1|1|True", folder.Create<DbProbe>().DbQueryRoundTrip("P02"));
            }
        }

        [Fact]
        public void Rolled_back_transaction_leaves_no_row()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal(0, folder.Create<DbProbe>().RolledBackInsert());
            }
        }

        [Fact]
        public void Table_downloaded_again_with_a_unique_key_under_a_new_id_keeps_its_rows()
        {
            using (var folder = new ProgramFolderCopy())
            {
                Assert.Equal(new[] { "F1:开台:3", "F2:点菜:2" }, folder.Create<DbProbe>().ShortcutKeysDownloadedTwice());
            }
        }

        [Fact]
        public void NotesToFile_writes_a_line_to_the_log()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var log = folder.Folder + "log.txt";
                var config = "<log4net><appender name=\"file\" type=\"log4net.Appender.FileAppender\"><file value=\"" + log + "\"/>"
                    + "<layout type=\"log4net.Layout.PatternLayout\"><conversionPattern value=\"%logger %message%newline\"/></layout></appender>"
                    + "<logger name=\"loginfo\"><level value=\"INFO\"/><appender-ref ref=\"file\"/></logger></log4net>";

                folder.Create<DbProbe>().Log(config, "开台成功 A01");

                Assert.Equal("loginfo 开台成功 A01", File.ReadAllText(log).Trim());
            }
        }
    }
}
