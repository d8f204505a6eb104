/*
 * Keeps the database schema in step with entity classes loaded by reflection from Model.dll,
 * producing SQLite or SQL Server DDL according to DbHelper.DbContext.DbContextType.
 * CheckModelUpdate drives the pass: it makes sure the t_tableupdate_state tracking table exists,
 * then walks every type in the Model.Item namespace, creating missing tables or, when the type's
 * LastUpdateDateTime attribute is newer than its tracking row, adding missing columns or changing
 * columns whose types differ. GetCreateTableSql and ConvetDbType turn properties into DDL, while
 * IsExistsTable, GetTableColumnLists and FieldExist read the live schema. Each successful change
 * writes the attribute's timestamp back into the tracking row, so the same change is not applied
 * again on the next run.
 */
using Dapper;
using Models.Attributes;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Holds no fields. Every method works through the shared DbHelper.DbContext, so all calls use
    /// that context's connection and any transaction open on it.
    /// </summary>
    public class DBModelHelper
    {
        /// <summary>
        /// 通过反射实体更新数据库
        /// </summary>
        public void CheckModelUpdate()
        {
            // Any exception is logged and swallowed here. A failure on one type therefore ends the
            // pass, and no later types are processed on this run.
            try
            {
                // The relative path is resolved against the process's current directory, not the
                // application base directory.
                var tsfs = Assembly.LoadFrom(@"Model.dll").GetTypes();
                var DataBaseType = typeof(Table.Model.t_tableupdate_state);
                // tablelist stays null when the tracking table has just been created. The else-if
                // below then skips every existing table on this run, so only missing tables are
                // created.
                List<Table.Model.t_tableupdate_state> tablelist = null;
                if (!IsExistsTable(DataBaseType.Name))
                {
                    var p = DataBaseType.GetProperties();

                    CreateTable(DataBaseType.Name, p);
                }
                else
                {
                    // Reads all tracking rows once. Rows that CreateTable inserts later in this
                    // pass are not in this snapshot.
                    tablelist = DbHelper.DbContext.From<Table.Model.t_tableupdate_state>().Select().ToList();
                }
                for (int i = 0; i < tsfs.Length; i++)
                {
                    // Only types whose namespace is exactly Model.Item are treated as tables, and
                    // the class name is used as the table name.
                    if (tsfs[i].Namespace == "Model.Item")
                    {
                        if(!IsExistsTable(tsfs[i].Name))
                        {
                            var p = tsfs[i].GetProperties();
                            CreateTable(tsfs[i].Name, p);
                        }
                        else if(tablelist!=null)
                        {
                            // If a table has several tracking rows, the last one returned wins.
                            var t_tableupdate_State = tablelist.LastOrDefault(j => j.TableName == tsfs[i].Name);
                            if (t_tableupdate_State != null)//如果不是第一次建表
                            {
                                // Types without the attribute are created when missing but never
                                // altered afterwards.
                                if (tsfs[i].GetCustomAttributes(typeof(Model.Attributes.LastUpdateDateTimeAttribute), true).FirstOrDefault() is Model.Attributes.LastUpdateDateTimeAttribute lastUpdateAttr)
                                {
                                    // The attribute string is parsed with the current culture. A
                                    // malformed value throws, and the outer catch then ends the
                                    // whole pass.
                                    DateTime lastUpdateDateTime = DateTime.Parse(lastUpdateAttr.DateTime);

                                    // CreateTable stores a fixed early timestamp, so the first
                                    // attribute date after it triggers an update. Afterwards, an
                                    // update runs only when the attribute carries a later date
                                    // than the one last written back.
                                    if (lastUpdateDateTime > t_tableupdate_State.LastUpdateDateTime)
                                    {
                                        // t_user gets an extra step through UpdateDB, and then
                                        // still goes through the general column comparison below.
                                        if (t_tableupdate_State.TableName == "t_user")
                                        {
                                            var p1 = tsfs[i].GetProperties();
                                            UpdateDB(tsfs[i].Name, p1, lastUpdateDateTime);
                                        }
                                        var p = tsfs[i].GetProperties();
                                        var columnTypes = GetTableColumnLists(tsfs[i].Name);
                                        // When the entity has fewer properties than the table has
                                        // columns, nothing is done, so columns are never dropped.
                                        if (p.Count() >= columnTypes.Count())
                                        {
                                            if (p.Count() > columnTypes.Count())//说明多了列,可能出现
                                            {
                                                // Collects properties with no column of the same
                                                // name. This comparison is case-sensitive.
                                                List<PropertyInfo> pl = new List<PropertyInfo>();
                                                foreach (var item in p)
                                                {
                                                    if (!columnTypes.Any(j => j.name == item.Name))
                                                    {
                                                        pl.Add(item);
                                                    }
                                                }
                                                if (pl != null && pl.Count != 0)
                                                {
                                                    foreach (var item in pl)
                                                    {
                                                        // FieldExist checks again without regard to case, so
                                                        // a column that differs only in case is not added a
                                                        // second time.
                                                        if (!FieldExist(tsfs[i].Name, item.Name))
                                                        {
                                                            string dbType1 = ConvetDbType(item); //创建时类型转换
                                                            string defaultvalue = string.Empty;
                                                            // The default value's text is used as is. For
                                                            // example, DefaultValue(0) produces " default 0".
                                                            if (item.GetCustomAttributes(typeof(DefaultValueAttribute), true).FirstOrDefault() is DefaultValueAttribute attr)
                                                            {
                                                                defaultvalue = attr.Value?.ToString();
                                                            }
                                                            // Each column is added and stamped separately, and a
                                                            // failed add does not stop the remaining ones.
                                                            AddColumn(tsfs[i].Name, item.Name, dbType1, defaultvalue, lastUpdateDateTime);
                                                        }
                                                    }
                                                }
                                            }
                                            else if (p.Count() == columnTypes.Count())//列数相同判断类型
                                            {
                                                // Reached only when property and column counts
                                                // match. Each property is checked on its own, so
                                                // several statements can run for one table.
                                                foreach (var item in p)
                                                {
                                                    //如果是SQLITE 通过DBINFO来获取列类型
                                                    if (DbHelper.DbContext.DbContextType == DbContextType.SQLite)
                                                    {
                                                        // ConvetDbType output starts with a space, so it is
                                                        // trimmed before being compared with typelength. A
                                                        // property typed int matches only a same-named
                                                        // column whose typelength is "int".
                                                        var dbtype = columnTypes.FirstOrDefault(j => j.name == item.Name && j.typelength == ConvetDbType(item).Trim());
                                                        if (dbtype == null)
                                                        {
                                                            string dbType1 = ConvetDbType(item);
                                                            // Runs when no column matches both the name and the
                                                            // converted type.
                                                            UpdateColumn(tsfs[i].Name, item.Name, dbType1, lastUpdateDateTime);
                                                        }
                                                    }
                                                    else if (DbHelper.DbContext.DbContextType == DbContextType.MSSql)//如果是MSSQL 通过TABLEINFO来获取列类型 如果类型不符合则重新创建表
                                                    {
                                                        // On SQL Server the property is matched to a column
                                                        // by name only. The type comparison below then
                                                        // decides whether the table is rebuilt.
                                                        var dbtypeDefine = columnTypes.FirstOrDefault(j => j.name == item.Name);

                                                        var type = ConvetDbType(item).Trim();
                                                        var typeDefine = dbtypeDefine?.type.Trim();
                                                        // A missing column or any difference in type leads
                                                        // to a full rebuild. The rebuild is repeated for
                                                        // each property that differs.
                                                        if (dbtypeDefine == null || type != typeDefine)
                                                        {
                                                            // The whole table is recreated from every current
                                                            // property, not just the column that differs.
                                                            string createTable = GetCreateTableSql(tsfs[i].Name, tsfs[i].GetProperties());
                                                            // The empty index argument makes AlterColumnByTable
                                                            // skip its index step.
                                                            AlterColumnByTable(tsfs[i].Name, createTable, "", lastUpdateDateTime);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and the caller sees no failure.
                Log4NetService.NotesToFile("更新数据库出错" + ex.Message);
            }
        }

        /// <summary>
        /// Creates table a from properties c and inserts its tracking row with both stamps set to
        /// one fixed early timestamp. This also runs for the tracking table itself, so it gets its
        /// own row.
        /// </summary>
        private void CreateTable(string a, PropertyInfo[] c)
        {
            var createTableSql = GetCreateTableSql(a, c);
            DbHelper.DbContext.Execute(createTableSql);
            var update_State = new Table.Model.t_tableupdate_state { CreateDateTime = DateTime.Parse("1996/1/1 00:00:00"), LastUpdateDateTime = DateTime.Parse("1996/1/1 00:00:00"), TableName = a };
            DbHelper.DbContext.From<Table.Model.t_tableupdate_state>().Insert(update_State);
            if (a == "t_car")
            {
                DbHelper.ExecuteSql(@"   ");
            }
        }

        /// <summary>
        /// Returns the CREATE statement for table a. For example, on SQLite a table t_x with Id
        /// marked Identity and Name carrying MaxLength(20) gives "CREATE TABLE IF NOT EXISTS t_x
        /// (Id integer PRIMARY KEY AUTOINCREMENT,Name varchar(20)) ;".
        /// </summary>
        private string GetCreateTableSql(string a, PropertyInfo[] c)
        {
            StringBuilder columns = new StringBuilder();
            string createSql = string.Empty;
            if (DbHelper.DbContext.DbContextType == DbContextType.SQLite)
            {
                createSql = "CREATE TABLE IF NOT EXISTS {0} ({1}) ;";
            }
            else
            {
                // The SQL Server form has no IF NOT EXISTS, so callers check IsExistsTable first.
                createSql = "CREATE TABLE [dbo].{0} ({1}) ;";
            }
            foreach (PropertyInfo item in c)
            {
                // A property named id in any letter case becomes an integer primary key. In the
                // five listed tables it is typed like any other column instead.
                if (item.Name.ToLower() == "id" && a != "t_card" && a != "t_businesstype" && 
                              a != "t_terminal_identity" && a != "t_member" && 
                              a != "t_xctomkitchendrawer")
                {
                    columns.Append(item.Name);
                    if (item.GetCustomAttributes(typeof(Model.Attributes.IdentityAttribute), true).FirstOrDefault() != null)
                    {
                        // Only an Identity-marked id gets auto-numbering. Otherwise it is a plain
                        // integer key, and the caller has to supply its values.
                        columns.Append(DbHelper.DbContext.DbContextType == DbContextType.SQLite ? " integer PRIMARY KEY AUTOINCREMENT" : " integer IDENTITY(1,1) PRIMARY KEY");
                    }
                    else
                    {
                        columns.Append(" integer PRIMARY KEY");
                    }
                    columns.Append(",");
                }
                else
                {
                    columns.Append(item.Name);
                    columns.Append(ConvetDbType(item));
                    // The default is appended without quotes, so a text default needs its quotes
                    // inside the attribute value.
                    if (item.GetCustomAttributes(typeof(DefaultValueAttribute), true).FirstOrDefault() != null)
                    {
                        DefaultValueAttribute defaultAttr = item.GetCustomAttributes(typeof(DefaultValueAttribute), true).FirstOrDefault() as DefaultValueAttribute;
                        columns.Append(" default " + defaultAttr.Value?.ToString() + " ");
                    }
                    columns.Append(",");
                }
            }
            // The constraint follows the last column's trailing comma. In that case TrimEnd below
            // finds no trailing comma to remove.
            if (a == "t_user")
            {
                columns.Append("UNIQUE (PersonNumber)");
            }
            else if (a == "t_card")
            {
                columns.Append("UNIQUE (CardSno)");
            }
            else if (a == "t_businesstype")
            {
                columns.Append("UNIQUE (TypeName)");
            }
            else if (a == "t_terminal_identity")
            {
                columns.Append("UNIQUE (ComputerName)");
            }
            else if (a == "t_member")
            {
                columns.Append("UNIQUE (MemberGuid)");
            }
            else if (a == "t_xctomkitchendrawer")
            {
                columns.Append("UNIQUE (XCDrawerNumber)");
            }

            // TrimEnd removes the comma left after the last column when no UNIQUE clause was
            // added.
            return string.Format(createSql, a, columns.ToString().TrimEnd(','));
        }

        /// <summary>
        /// 检测表是否存在
        /// </summary>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public bool IsExistsTable(string TableName)
        {
            // For SQL Server, OBJECT_ID resolves the name, and a count above zero means the table
            // exists.
            if (DbHelper.DbContext.DbContextType == DbContextType.MSSql)
            {
                string sql = "  select count(1) from sysobjects where id = OBJECT_ID(@TableName)";
                var result = DbHelper.DbContext.ExecuteScalar<int>(sql, new { TableName });
                return result > 0 ? true : false;
            }
            else if (DbHelper.DbContext.DbContextType == DbContextType.SQLite)
            {
                // For SQLite, only entries of type 'table' count, so a view with the same name is
                // not reported as a table.
                string sql = "  select count(1) from sqlite_master where type='table' and name=@TableName";
                var result = DbHelper.DbContext.ExecuteScalar<int>(sql, new { TableName });
                return result > 0 ? true : false;
            }

            // Any other context type is reported as having no such table.
            return false;
        }

        /// <summary>
        /// Returns each column's name and a type string, which has the length in parentheses for
        /// char types. Returns null for context types other than SQL Server and SQLite.
        /// </summary>
        public List<Models.TableColumnList> GetTableColumnLists(string TableName)
        {
            if (DbHelper.DbContext.DbContextType == DbContextType.MSSql)
            {
                // Joins syscolumns to systypes on xtype. Char-like types get the stored column
                // length appended, e.g. "nvarchar(100)".
                string sql = @" SELECT name ,ty.name+ CASE WHEN (ty.name LIKE '%char%' ) THEN '('+CAST(col.length AS NVARCHAR(10))+')' ELSE '' END typelength FROM   syscolumns col   ,   systypes ty   WHERE    col.xtype = ty.xtype   and col.id=OBJECT_ID(@TableName)  ";

                return DbHelper.DbContext.Query<Models.TableColumnList>(sql, new { TableName }).ToList();
            }
            else if (DbHelper.DbContext.DbContextType == DbContextType.SQLite)
            {
                string sql = @"  SELECT name, type || CASE WHEN (type LIKE '%char%' ) THEN '('||length" +
                                                   @"(name)||')' ELSE '' END as typelength  " +
                                                   @"FROM pragma_table_info(@TableName) ORDER BY cid;";
                return DbHelper.DbContext.Query<Models.TableColumnList>(sql, new { TableName }).ToList();
            }
            return null;
        }

        /// <summary>
        /// 判断某表某字段是否存在
        /// </summary>
        /// <param name="sTableName">表名</param>
        /// <param name="sFieldName">字段名</param>
        /// <returns>bool</returns>
        public bool FieldExist(string sTableName, string sFieldName)
        {
            try
            {
                //判断某表某字段是否存在
                string Sql = "select name from pragma_table_info(@TableName) where name = @FieldName COLLATE NOCASE ";

                return DbHelper.DbContext.ExecuteScalar<object>(Sql, new { TableName = sTableName, FieldName = sFieldName }) != null;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>   
        /// 为sqlite数据库添加列名
        /// </summary>   
        /// <param   name="tableName">tableName.ColumnName的名称, type定义类型</param>     
        /// <returns>成功：true；失败：false</returns>   
        public bool AddColumn(string sTableName, string sFieldName, string type, string defaultvalue, DateTime dateTime)
        {
            string sql = string.Empty;
            // SQLite's syntax takes the COLUMN keyword, while SQL Server's takes ADD alone.
            if (DbHelper.DbContext.DbContextType == DbContextType.SQLite)
            {
                // The table, column, type and default are placed into the SQL text directly, not
                // passed as parameters.
                sql = $"ALTER TABLE {sTableName} ADD COLUMN {sFieldName} {type}";
            }
            else
            {
                sql = $"ALTER TABLE {sTableName} ADD {sFieldName} {type}";
            }
            // A null, empty or blank default adds no default clause.
            if (!string.IsNullOrWhiteSpace(defaultvalue))
            {
                sql += " default " + defaultvalue;
            }
            //添加上次更新信息
            if (DbHelper.DbContext.ExecuteBool(sql))
            {
                // Returns true only when the ALTER succeeded and at least one tracking row for the
                // table took the new timestamp.
                return DbHelper.DbContext.From<Table.Model.t_tableupdate_state>().Set(i => i.LastUpdateDateTime, dateTime).Where(j => j.TableName == sTableName).Update() > 0;
            }
            return false;
        }


        /// <summary>   
        /// 为sqlite数据库改变列名
        /// </summary>   
        /// <param   name="tableName">tableName.ColumnName的名称, type定义类型</param>     
        /// <returns>成功：true；失败：false</returns>   
        public bool UpdateColumn(string sTableName, string sFieldName, string type, DateTime updateDateTime)
        {
            // The column is declared nullable. The tracking stamp is written only if the statement
            // succeeds.
            string sql = $"ALTER TABLE {sTableName} alter COLUMN {sFieldName} {type} null";

            if (DbHelper.DbContext.ExecuteBool(sql))
            {
                return DbHelper.DbContext.From<Table.Model.t_tableupdate_state>().Set(i => i.LastUpdateDateTime, updateDateTime).Where(j => j.TableName == sTableName).Update() > 0;
            }
            return false;
        }

        /// <summary>   
        /// 为sqlite,mssql数据库改变列名
        /// </summary>   
        /// <param   name="tableName">tableName.ColumnName的名称, type定义类型</param>     
        /// <returns>成功：true；失败：false</returns>   
        public bool AlterColumnByTable(string _tablename, string _tableSyntax, string _indexSyntax, DateTime dateTime)
        {
            // Rebuilds a table inside a transaction: rename to a backup, create it from
            // _tableSyntax, copy the rows, optionally create an index, then drop the backup and
            // stamp the tracking row. Any failed step rolls everything back.
            try
            {
                DbHelper.DbContext.BeginTransaction();
                bool _bool = false;
                string _tableSql = "";
                // The backup name is the table name with an underscore in front, e.g. t_user
                // becomes _t_user.
                string _tempTableName = $"_{_tablename}";

                //判断备份表是否存在，如果存在需要先删除
                if (IsExistsTable(_tempTableName))
                {
                    // A backup left behind by an earlier interrupted run is dropped first so the
                    // rename cannot collide with it.
                    DbHelper.DbContext.ExecuteBool($"DROP TABLE {_tempTableName}");
                }
                //判断是否存在该表
                if (IsExistsTable(_tablename))
                {
                    //1、重命名表
                    _tableSql = $"ALTER TABLE {_tablename} RENAME TO {_tempTableName}";
                    // Each step runs only if the step before it returned true.
                    _bool = DbHelper.DbContext.ExecuteBool(_tableSql);
                    if (_bool)
                    {
                        //2、新建表
                        _tableSql = _tableSyntax;
                        _bool = DbHelper.DbContext.ExecuteBool(_tableSql);
                        if (_bool)
                        {
                            //3、将旧表的数据插入到新表
                            _tableSql = $"INSERT INTO {_tablename} SELECT * FROM {_tempTableName}";
                            _bool = DbHelper.DbContext.ExecuteBool(_tableSql);
                            if (_bool)
                            {
                                //4、如果有索引则创建新的索引，如果没有则不执行
                                if (!string.IsNullOrWhiteSpace(_indexSyntax))
                                {
                                    _tableSql = _indexSyntax;
                                    _bool = DbHelper.DbContext.ExecuteBool(_tableSql);
                                }
                                // With no index syntax, _bool still holds the result of the copy,
                                // so the table is finished.
                                if (_bool)
                                {
                                    //5、删除旧表
                                    DbHelper.DbContext.Execute($"DROP TABLE {_tempTableName}");
                                    //6、添加上次更新信息
                                    DbHelper.DbContext.From<Table.Model.t_tableupdate_state>().Set(i => i.LastUpdateDateTime, dateTime).Where(j => j.TableName == _tablename).Update();
                                    DbHelper.DbContext.CommitTransaction();
                                    return true;
                                }

                            }
                        }
                    }
                }
                // Reached when the table is missing or any step returned false. Nothing is
                // committed in that case.
                DbHelper.DbContext.RollbackTransaction();
                return false;
            }
            catch (Exception ex)
            {
                // Exceptions also roll back, then are logged and reported as false.
                DbHelper.DbContext.RollbackTransaction();
                Log4NetService.NotesToFile("数据库结构更新出错" + ex.Message);
                return false;
            }

        }
        /// <summary>
        /// 转化成数据库对应的类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string ConvetDbType(PropertyInfo type)
        {
            // Each result starts with a space so it can be appended straight after the column
            // name, and callers trim it before comparing.
            string dbType = string.Empty;
            if (DbHelper.DbContext.DbContextType == DbContextType.SQLite)
            {
                // Switches on the full type name. A nullable wrapper such as Nullable<double>
                // matches no case and goes to the default branch.
                switch (type.PropertyType.ToString())
                {
                    case "System.String":
                        {
                            // MaxLength takes precedence over Text when a property has both.
                            if (type.GetCustomAttributes(typeof(MaxLengthAttribute), true).FirstOrDefault() != null)
                            {
                                MaxLengthAttribute maxLengthAttr = type.GetCustomAttributes(typeof(MaxLengthAttribute), true).FirstOrDefault() as MaxLengthAttribute;
                                dbType = " varchar(" + maxLengthAttr.Length.ToString() + ")";
                            }
                            else if (type.GetCustomAttributes(typeof(TextAttribute), true).FirstOrDefault() is TextAttribute)
                            {
                                dbType = " text";
                            }
                            else
                            {
                                dbType = " varchar";
                            }
                        }
                        break;
                    case "System.Double":
                        dbType = " double";
                        break;
                    case "System.Single":
                        dbType = " float";
                        break;
                    case "System.Int32":
                        dbType = " int";
                        break;
                    case "System.Int64":
                        dbType = " long";
                        break;
                    case "System.Boolean":
                        dbType = " bit";
                        break;
                    case "System.DateTime":
                        dbType = " datetime";
                        break;
                    default:
                    {
                        // Structs whose direct base is System.ValueType, including nullable
                        // wrappers, map to int. Everything else maps to varchar, including enums,
                        // whose base is System.Enum.
                        if (type.PropertyType.BaseType.FullName == "System.ValueType")
                        {
                            dbType = " int";
                        }
                        else
                        {
                            dbType = " varchar";
                        }
                    }
                    break;
                }
            }
            else
            {
                // The SQL Server mapping differs for unmarked strings (nvarchar(MAX)), long
                // (bigint) and double (float).
                switch (type.PropertyType.ToString())
                {
                    case "System.String":
                        {
                            if (type.GetCustomAttributes(typeof(MaxLengthAttribute), true).FirstOrDefault() != null)
                            {
                                MaxLengthAttribute maxLengthAttr = type.GetCustomAttributes(typeof(MaxLengthAttribute), true).FirstOrDefault() as MaxLengthAttribute;
                                dbType = " nvarchar(" + maxLengthAttr.Length.ToString() + ")";
                            }
                            else if (type.GetCustomAttributes(typeof(TextAttribute), true).FirstOrDefault() is TextAttribute)
                            {
                                dbType = " text";
                            }
                            else
                            {
                                dbType = " nvarchar(MAX)";
                            }
                        }
                        break;
                    case "System.Double":
                        dbType = " float";
                        break;
                    case "System.Single":
                        dbType = " float";
                        break;
                    case "System.Int32":
                        dbType = " int";
                        break;
                    case "System.Int64":
                        dbType = " bigint";
                        break;
                    case "System.Boolean":
                        dbType = " bit";
                        break;
                    case "System.DateTime":
                        dbType = " datetime";
                        break;
                    default:
                    {
                        // Same struct test as the SQLite branch. Other types fall back to
                        // nvarchar(MAX).
                        if (type.PropertyType.BaseType.FullName == "System.ValueType")
                        {
                            dbType = " int";
                        }
                        else
                        {
                            dbType = " nvarchar(MAX)";
                        }

                    }
                    break;
                }
            }
            return dbType;
        }


        /// <summary>
        /// Runs UpdateData.txt from the application base directory as batches. Lines build up until
        /// a line containing GO, and then that batch is executed.
        /// </summary>
        private void OnlyExecuteSql()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory + "UpdateData.txt";
            string sql = "";
            if (File.Exists(path))
            {
                try
                {
                    string readline;
                    // Encoding.Default reads the file with the platform's default code page.
                    using (StreamReader sr = new StreamReader(path, Encoding.Default))
                    {
                        while ((readline = sr.ReadLine()) != null)
                        {
                            // The test is a substring match, so any line containing GO ends a
                            // batch and is itself dropped. Lines after the last such line are
                            // never executed.
                            if (readline.Contains("GO"))
                            {
                                DbHelper.DbContext.Execute(sql);
                                sql = "";
                            }
                            else
                            {
                                sql += readline + "\r\n ";
                            }

                        }
                    }
                }
                catch (Exception ex)
                {

                }
            }
        }

        /// <summary>
        /// Runs a fixed sequence of statements, including the CREATE for tableName built from
        /// pArray, and then stamps the tracking row with dateTime.
        /// </summary>
        public void UpdateDB(string tableName, PropertyInfo[] pArray, DateTime dateTime)
        {
            try
            {
                // The whole sequence runs only while t_user_sys does not exist.
                if (!IsExistsTable("t_user_sys"))//不存在表名则创建
                {

                    string sql = "";
                    DbHelper.DbContext.Execute(sql);

                    // On SQLite this CREATE has IF NOT EXISTS. On SQL Server it fails if the table
                    // already exists, and the catch below then skips the remaining statements.
                    sql = GetCreateTableSql(tableName, pArray);
                    DbHelper.DbContext.Execute(sql);

                    sql = @"";
                    DbHelper.DbContext.Execute(sql);

                    sql = @"";
                    DbHelper.DbContext.Execute(sql);


                    DbHelper.DbContext.Execute(@"");

                    // The stamp is written only after every statement above has succeeded.
                    DbHelper.DbContext.From<Table.Model.t_tableupdate_state>().Set(i => i.LastUpdateDateTime, dateTime).Where(j => j.TableName == tableName).Update();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so CheckModelUpdate carries on with the
                // column comparison for the table.
                Log4NetService.NotesToFile("数据库结构更新出错" + ex.Message);
            }



        }
    }
}
