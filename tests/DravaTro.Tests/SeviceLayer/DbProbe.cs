// Test helper: the calls the program makes on its local database, run inside a ProgramFolderCopy;
// each returns plain values for the test to check.
using ComBusinessLayer.BaseBusiness;
using Dapper;
using Models.DBModels;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace DravaTro.Tests.SeviceLayer
{
    public class DbProbe : MarshalByRefObject
    {
        public bool CreateTable<T>()
        {
            return DbHelper.ExecuteSql(DbHelper.GetCreateTableSQL(typeof(T).Name, typeof(T).GetProperties()));
        }

        /// <summary>"name type pk" for each column of the table, as SQLite holds it.</summary>
        public string[] Columns(string table)
        {
            return DbHelper.ExecuteList<TableColumn>("PRAGMA table_info(" + table + ")")
                .Select(c => c.name + " " + c.type + " " + c.pk).ToArray();
        }

        /// <summary>The label database's connection asked for after the main one, then the main one again: their files.</summary>
        public string LabelAfterMainConnection()
        {
            DbHelper.getConnection();
            return System.IO.Path.GetFileName(DbHelper.getLableConnection().FileName) + "|" + System.IO.Path.GetFileName(DbHelper.getConnection().FileName);
        }

        public string DbHelperRoundTrip()
        {
            CreateTable<t_bi_payway_store>();
            DbHelper.ExecuteSql("INSERT INTO t_bi_payway_store(spid, sid, payid, name, rate) VALUES (@spid, @sid, @payid, @name, @rate)", new[]
            {
                new SQLiteParameter("@spid", 1), new SQLiteParameter("@sid", 2), new SQLiteParameter("@payid", "P01"),
                new SQLiteParameter("@name", "现金"), new SQLiteParameter("@rate", 0.5m),
            });
            var row = DbHelper.ExecuteObject<t_bi_payway_store>("SELECT * FROM t_bi_payway_store WHERE payid = @payid", new { payid = "P01" });
            return row.id + "|" + row.sid + "|" + row.name + "|" + row.rate;
        }

        /// <summary>One insert with positional parameters run through the batch ExecuteSql with two arrays; "payid:name" of the rows.</summary>
        public string[] DbHelperBatchInsert()
        {
            CreateTable<t_bi_payway_store>();
            DbHelper.ExecuteSql("INSERT INTO t_bi_payway_store(spid, sid, payid, name) VALUES (1, 2, ?, ?)", new List<SQLiteParameter[]>
            {
                new[] { new SQLiteParameter { Value = "P01" }, new SQLiteParameter { Value = "现金" } },
                new[] { new SQLiteParameter { Value = "P02" }, new SQLiteParameter { Value = "微信" } },
            });
            return DbHelper.ExecuteList<t_bi_payway_store>("SELECT * FROM t_bi_payway_store ORDER BY id").Select(p => p.payid + ":" + p.name).ToArray();
        }

        public string DbQueryRoundTrip(string payid)
        {
            CreateTable<t_bi_payway_store>();
            var db = DbHelper.DbContext;
            db.From<t_bi_payway_store>().Insert(new t_bi_payway_store { spid = 1, sid = 2, payid = "P01", name = "现金" });
            db.From<t_bi_payway_store>().Insert(new t_bi_payway_store { spid = 1, sid = 2, payid = "P02", name = "微信" });
            db.From<t_bi_payway_store>().Set(p => p.stopflag, 1).Where(p => p.payid == payid).Update();
            var row = db.From<t_bi_payway_store>().Where(p => p.sid == 2 && p.payid == payid).Single();
            var count = db.From<t_bi_payway_store>().Where(p => p.stopflag == 0).Count();
            var exists = db.From<t_bi_payway_store>().Exists(p => p.payid == payid) && !db.From<t_bi_payway_store>().Exists(p => p.payid == "P09");
            return row.name + "|" + row.stopflag + "|" + count + "|" + exists;
        }

        /// <summary>Inserts one row in a transaction and rolls it back; gives the rows left.</summary>
        public int RolledBackInsert()
        {
            CreateTable<t_bi_payway_store>();
            using (var db = new DbContext(new DbContextBuilder { Connection = new SQLiteConnection(DbHelper.getconStr()), DbContextType = DbContextType.SQLite }))
            {
                db.Open();
                db.BeginTransaction();
                db.From<t_bi_payway_store>().Insert(new t_bi_payway_store { payid = "P09" });
                db.RollbackTransaction();
                return db.From<t_bi_payway_store>().Count();
            }
        }

        /// <summary>
        /// A download of the shortcut keys (BatchUpdateList, as LoginLoadingViewModel stores a table), then a second one
        /// that brings the key F1 of the same store and type under a new id; "code:name:id" of the rows left.
        /// </summary>
        public string[] ShortcutKeysDownloadedTwice()
        {
            new DBModelHelper().CheckModelUpdate();
            var db = DbHelper.DbContext;
            db.From<t_bi_shortcutkey>().BatchUpdateList(new List<t_bi_shortcutkey>
            {
                new t_bi_shortcutkey { id = 1, spid = 1, sid = 1, shortcutkeytype = "1", code = "F1", name = "开台" },
                new t_bi_shortcutkey { id = 2, spid = 1, sid = 1, shortcutkeytype = "1", code = "F2", name = "点菜" },
            }, 1, 1);
            db.From<t_bi_shortcutkey>().BatchUpdateList(new List<t_bi_shortcutkey>
            {
                new t_bi_shortcutkey { id = 3, spid = 1, sid = 1, shortcutkeytype = "1", code = "F1", name = "开台" },
            }, 1, 1);
            return db.From<t_bi_shortcutkey>().Select().OrderBy(k => k.code).Select(k => k.code + ":" + k.name + ":" + k.id).ToArray();
        }

        public void Log(string configXml, string line)
        {
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(configXml);
            log4net.Config.XmlConfigurator.Configure(doc.DocumentElement);
            global::SeviceLayer.Log4NetService.NotesToFile(line);
            log4net.LogManager.Shutdown();
        }

        public class TableColumn
        {
            public string name { get; set; }
            public string type { get; set; }
            public int pk { get; set; }
        }
    }
}
