// Test helper: the business-layer calls the program makes, run inside a ProgramFolderCopy (its own
// linelaberConfig.db); each returns plain values for the test to check.
using ComBusinessLayer.BaseBusiness;
using SeviceLayer.DbService;
using System;
using System.Linq;

namespace DravaTro.Tests.Business
{
    public class BusinessProbe : MarshalByRefObject
    {
        /// <summary>Program.Main's DB-model check, then the tables it left, as SQLite lists them.</summary>
        public string[] CheckModelUpdate()
        {
            new DBModelHelper().CheckModelUpdate();
            return Tables();
        }

        /// <summary>A till whose table predates a model column: the column is dropped, then the next start's check runs.</summary>
        public string[] ColumnsAfterLaterStart(string table, string column)
        {
            DbHelper.ExecuteSql("ALTER TABLE " + table + " DROP COLUMN " + column);
            new DBModelHelper().CheckModelUpdate();
            return Columns(table);
        }

        public string[] Tables()
        {
            return DbHelper.ExecuteList<NameRow>("SELECT name FROM sqlite_master WHERE type = 'table'").Select(t => t.name).ToArray();
        }

        public string[] Indexes(string table)
        {
            return DbHelper.ExecuteList<NameRow>("SELECT name FROM sqlite_master WHERE type = 'index' AND tbl_name = '" + table + "'").Select(i => i.name).ToArray();
        }

        public string[] Columns(string table)
        {
            return DbHelper.ExecuteList<NameRow>("PRAGMA table_info(" + table + ")").Select(c => c.name).ToArray();
        }

        public class NameRow
        {
            public string name { get; set; }
        }
    }
}
