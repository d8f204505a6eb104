/*
 * Brings the database schema in line with the model classes in the Table.Model namespace of
 * Table.Model.dll, for SQL Server or SQLite depending on DbHelper.DbContext.DbContextType.
 * CheckModelUpdate drives everything. It creates absent tables through Add and Create. When a
 * class's LastUpdateDateTime attribute is newer than its stored t_tableupdate_state row, it adds
 * missing columns, alters column types on SQL Server, or rebuilds the table on SQLite through
 * AlterColumnByTable. ConvetDbType turns each property into the column type text used both for
 * building tables and for comparing with existing columns. Each successful change writes the
 * attribute's date back to the tracking row, so the same change is skipped on the next start.
 */
using Dapper;
using Model.Attributes;
using Models;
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
using Table.Model;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Holds no state of its own; every method works through the shared DbHelper.DbContext, so all
    /// changes go to whatever database that context currently targets.
    /// </summary>
    public class DBModelHelper
    {
        /// <summary>
        /// 检查模型更新
        /// </summary>
        public void CheckModelUpdate()
        {
            // The whole check runs in one try block, so the first exception stops work on every
            // remaining table; it is only logged and never rethrown, so startup continues.
            try
            {
                // Every type in the assembly is read, but only those in the Table.Model namespace
                // are treated as tables below, each public property becoming one column.
                Type[] types = Assembly.LoadFrom("Table.Model.dll").GetTypes();
                Type netModelInfo = Assembly.LoadFrom("Table.Model.dll").GetType("Table.Model.t_tableupdate_state");

                // Stays null when the netModelInfo table has to be created in this run; the loop
                // then only creates missing tables and skips every update comparison.
                List<t_tableupdate_state> updateStates = null;
               
                // This check must come before the loop, because its outcome decides whether the
                // tracking rows are loaded at all.
                if (!IsExistsTable(netModelInfo.Name))
                {
                    PropertyInfo[] tableTypeInfo = netModelInfo.GetProperties();
                    Add(netModelInfo.Name, tableTypeInfo);
                }
                else
                {
                    // All tracking rows are loaded once, and the loop looks them up in memory
                    // rather than querying per table.
                    updateStates = DbHelper.DbContext.From<t_tableupdate_state>().Select().ToList();
                }

                for (int i = 0; i < types.Length; i++)
                {
                    if (types[i].Namespace == "Table.Model")
                    {

                        // A missing table is created from all of its properties, and Add gives it
                        // a tracking row dated at the minimum DateTime.
                        if (!IsExistsTable(types[i].Name))
                        {
                            PropertyInfo[] tableTypeInfo = types[i].GetProperties();
                            Add(types[i].Name, tableTypeInfo);
                        }
                        else if (updateStates != null)
                        {
                            // When several tracking rows share a table name, the last one in the
                            // list is used; a table with no tracking row is never compared or
                            // updated.
                            t_tableupdate_state tableUpdateState = updateStates.LastOrDefault(j => j.TableName == types[i].Name);
                            if (tableUpdateState != null)
                            {
                                // Only classes carrying LastUpdateDateTimeAttribute take part. Its
                                // DateTime text is parsed with the current culture, and text that
                                // fails to parse throws and ends the whole check through the outer
                                // catch.
                                if (types[i].GetCustomAttributes(typeof(LastUpdateDateTimeAttribute), true).FirstOrDefault() != null)
                                {
                                    DateTime updateDateTime = DateTime.Parse((types[i].GetCustomAttributes(typeof(LastUpdateDateTimeAttribute), true).FirstOrDefault() as LastUpdateDateTimeAttribute).DateTime);
                                    // The comparison is strictly greater-than. A stored date equal
                                    // to the attribute's date does nothing, so only raising the
                                    // attribute's date triggers a schema comparison for that
                                    // class.
                                    if (updateDateTime > tableUpdateState.LastUpdateDateTime)
                                    {
                                        // For t_dish, UpdateDB runs before the generic column
                                        // comparison below and stamps the tracking row on its own.
                                        if (tableUpdateState.TableName == "t_dish")
                                        {
                                            PropertyInfo[] newDishCategoryArray = types[i].GetProperties();
                                            UpdateDB(types[i].Name, newDishCategoryArray, updateDateTime);
                                        }
                                        // The comparison goes by count. More properties than
                                        // columns means columns to add. An equal count means types
                                        // may differ. Fewer properties than columns leads to no
                                        // change at all.
                                        PropertyInfo[] pArray2 = types[i].GetProperties();
                                        //判断表行数量
                                        var colums = GetTableColumnLists(types[i].Name);
                                        //新类大于数据库
                                        if (pArray2.Count() >= colums.Count)
                                        {
                                            if (pArray2.Count() > colums.Count)
                                            {
                                                //新类与数据库对比
                                                List<PropertyInfo> propertyInfos = new List<PropertyInfo>();
                                                foreach (var item in pArray2)
                                                {
                                                    // Names are matched with ordinary case-sensitive
                                                    // string equality against the name field of each
                                                    // column row, so a property counts as missing when
                                                    // no column carries exactly its name.
                                                    if (!colums.Any(j => j.name == item.Name))
                                                        propertyInfos.Add(item);
                                                }
                                                if (propertyInfos != null && propertyInfos.Count > 0)
                                                {
                                                    foreach (var info in propertyInfos)
                                                    {
                                                        // FieldExist is a second check that queries the
                                                        // column directly; the column is added only when
                                                        // that check returns false.
                                                        if (!FieldExist(types[i].Name, info.Name))//不存在
                                                        {
                                                            string dbType = ConvetDbType(info);
                                                            string defaultValue = string.Empty;
                                                            // When the property has a DefaultValueAttribute, the
                                                            // text of its value is passed on to AddColumn, which
                                                            // adds the DEFAULT keyword.
                                                            if (info.GetCustomAttributes(typeof(DefaultValueAttribute), true).FirstOrDefault() is DefaultValueAttribute defaultValueAttribute)
                                                            {
                                                                defaultValue = defaultValueAttribute.Value?.ToString();
                                                            }
                                                            // AddColumn stamps the tracking row with
                                                            // updateDateTime after each successful ALTER, so
                                                            // every column added in this pass writes the same
                                                            // date.
                                                            AddColumn(types[i].Name, info.Name, dbType, defaultValue, updateDateTime);
                                                        }
                                                    }
                                                }
                                            }
                                            else if (pArray2.Count() == colums.Count)
                                            {
                                                // With equal counts, each property is looked up by
                                                // name and its column type is compared with the type
                                                // ConvetDbType produces.
                                                foreach (var item in pArray2)
                                                {
                                                    // On SQL Server the column is altered in place
                                                    // through UpdateColumn when it is absent by name or
                                                    // when its typelength text differs from the trimmed
                                                    // ConvetDbType output.
                                                    if (DbHelper.DbContext.DbContextType == DbContextType.SqlServer)
                                                    {
                                                        TableColumnList columeInfo = colums.FirstOrDefault(j => j.name == item.Name);
                                                        if (columeInfo == null || columeInfo.typelength != ConvetDbType(item).Trim())
                                                        {
                                                            string dbType = ConvetDbType(item);
                                                            UpdateColumn(types[i].Name, item.Name, dbType, updateDateTime);
                                                        }
                                                    }
                                                    else if (DbHelper.DbContext.DbContextType == DbContextType.Sqlite)
                                                    {
                                                        // SQLite's ALTER TABLE has no ALTER COLUMN. A
                                                        // renamed property or a changed type is therefore
                                                        // handled by rebuilding the whole table from the
                                                        // current class.
                                                        TableColumnList columeInfo = colums.FirstOrDefault(j => j.name == item.Name);
                                                        string currencyColumeDbType = ConvetDbType(item).Trim();
                                                        string sqliteColumeDbType = columeInfo?.type.Trim();
                                                        //类结构和数据库不同,可能的修改，重建表事务
                                                        if (columeInfo == null || currencyColumeDbType != sqliteColumeDbType)
                                                        {
                                                            // Create builds the full CREATE TABLE statement for
                                                            // the current class. The empty index argument means
                                                            // AlterColumnByTable runs no index statement after
                                                            // copying the rows.
                                                            string tableSynatx = Create(types[i].Name, types[i].GetProperties());
                                                            AlterColumnByTable(types[i].Name, tableSynatx, "", updateDateTime);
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
                // Only the exception message is logged, without the stack trace.
                Log4NetService.NotesToFile("检查模型更新出错,ComBusinessLayer.DBModelHelper.CheckModelUpdate(),\n" + ex.Message);
            }
        }

        /// <summary>
        /// 新增数据表
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="pArray">属性数组</param>
        private void Add(string tableName, PropertyInfo[] pArray)
        {
            // Creates the table first and writes its tracking row afterwards. If the CREATE
            // throws, no tracking row is inserted.
            string script = Create(tableName, pArray);
            DbHelper.DbContext.Execute(script);
            // Both dates are set to the minimum DateTime. On a later start, any LastUpdateDateTime
            // attribute on the class therefore counts as newer, and the column checks run.
            t_tableupdate_state updateInfo = new t_tableupdate_state
            {
                CreateDateTime = DateTime.Parse("0001-1-1"),
                LastUpdateDateTime = DateTime.Parse("0001-1-1"),
                TableName = tableName
            };
            DbHelper.DbContext.From<t_tableupdate_state>().Insert(updateInfo);
            // The seed row is inserted right after creation. Add runs only for tables that did not
            // exist, so the row is written once per table creation.
            if (tableName == "t_cony_ai_model_type")//是设置改版时
            {
                DbHelper.ExecuteSql(@"insert into `t_cony_ai_model_type`(`modelName`,`flag`,`sort`,`aiModelType`) values('自定义菜品','6',0,1);");
            }
        }

        /// <summary>
        /// 创建数据表语句
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="pArray">属性数组</param>
        /// <returns></returns>
        private string Create(string tableName, PropertyInfo[] pArray)
        {
            // Each column definition and each constraint is appended with a trailing comma. The
            // last comma is cut off before the statement is formatted.
            StringBuilder builder = new StringBuilder();
            string strArray = string.Empty;
            // The SQL Server form places the table in the dbo schema; the SQLite form uses the
            // bare name.
            if (DbHelper.DbContext.DbContextType == DbContextType.SqlServer)
            {
                strArray = "CREATE TABLE [dbo].[{0}]({1})";
            }
            else
            {
                strArray = "CREATE TABLE {0}({1})";
            }
            for (int i = 0; i < pArray.Length; i++)
            {
                // A property named autoid in any letter case becomes an integer column, except in
                // the listed tables. It is a PRIMARY KEY AUTOINCREMENT column (IDENTITY on SQL
                // Server) only when it carries IdentityAttribute. In the listed tables, autoid goes
                // through ConvetDbType like any other property.
                if (pArray[i].Name.ToLower() == "autoid" && tableName != "t_dish_sub" && tableName != "t_dish_practice"
                   && tableName != "t_combination_sub" && tableName != "t_combination" && tableName != "t_dish_category" && tableName != "t_setmealgroup" && tableName != "t_setmealgroupsub")
                {//autoid为主键自增字段
                    builder.Append(pArray[i].Name);
                    if (pArray[i].GetCustomAttributes(typeof(IdentityAttribute), true).FirstOrDefault() != null)
                        builder.Append(DbHelper.DbContext.DbContextType == DbContextType.SqlServer ? " [int] IDENTITY(1,1) PRIMARY KEY," : " integer PRIMARY KEY AUTOINCREMENT,");
                    else
                    {
                        builder.Append(" integer,");
                    }
                }
                else
                {
                    builder.Append(pArray[i].Name);//字段名
                    // The column type comes from ConvetDbType, followed by a DEFAULT clause when
                    // the property carries DefaultValueAttribute.
                    builder.Append(" " + ConvetDbType(pArray[i]));//字段类型和长度
                    /*设置默认值*/
                    if (pArray[i].GetCustomAttributes(typeof(DefaultValueAttribute), true).FirstOrDefault() != null)
                    {
                        DefaultValueAttribute defaultValue = pArray[i].GetCustomAttributes(typeof(DefaultValueAttribute), true).FirstOrDefault() as DefaultValueAttribute;
                        builder.Append(" DEFAULT " + defaultValue.Value?.ToString() + "");
                    }
                    /*设置默认值*/
                    builder.Append(",");
                }
            }
            /*如果是t_dish表增加外键*/
            if (tableName == "t_dish")
            {
                // Table-specific constraints are appended after all columns, each ending in a
                // comma like the column definitions, so the same trailing-comma cut applies.
                builder.Append("FOREIGN KEY (groupId) REFERENCES t_dish_category (autoId),");
                builder.Append("UNIQUE(dishid),");
            }
            /*如果是t_dish表增加外键*/

            /*如果是t_dish_sub表增加外键*/
            else if (tableName == "t_dish_sub")
            {
                builder.Append("UNIQUE(shopId,dishId),");
            }
            else if (tableName == "t_combination" || tableName == "t_setmealgroup")
            {
                builder.Append("FOREIGN KEY (dishId) REFERENCES t_dish (dishId),");
            }
            else if (tableName == "t_combination_sub" || tableName == "t_setmealgroupsub")
            {
                builder.Append("FOREIGN KEY (dishId) REFERENCES t_dish (dishId),");
            }
            else if (tableName == "t_dish_practice")
            {
                builder.Append("FOREIGN KEY (practiceId) REFERENCES t_practice (practiceId),");
            }
            else if (tableName == "t_dish_category")
            {
                builder.Append("FOREIGN KEY (parentGroupId) REFERENCES t_dish_category (groupId),");
            }
            /*如果是t_dish_sub表增加外键*/
            string script = string.Format(strArray, tableName, builder.ToString().Substring(0, builder.Length - 1));
            // If the property array is empty and no constraint was added, builder.Length - 1 is
            // -1, and the Substring before this line throws.
            return script;
        }

        /// <summary>
        /// 判断数据表是否存在
        /// </summary>
        /// <param name="TableName">表名</param>
        /// <returns></returns>
        public bool IsExistsTable(string TableName)
        {
            // Returns true only when the lookup finds something. Any context type other than SQL
            // Server or SQLite returns false.
            if (DbHelper.DbContext.DbContextType == DbContextType.SqlServer)
            {
                // On SQL Server both user tables and views count as existing.
                string script = @"SELECT 1 FROM dbo.sysobjects WHERE xtype in ('U ','V ') and name=@TableName";
                var result = DbHelper.DbContext.ExecuteScalar<int>(script, new { TableName }, null, null, true);
                return result > 0;
            }
            else if (DbHelper.DbContext.DbContextType == DbContextType.Sqlite)
            {
                // On SQLite only entries of type table count, so a view with the name does not.
                string script = @"SELECT count(*) FROM sqlite_master WHERE type='table' AND name=@TableName";
                var result = DbHelper.DbContext.ExecuteScalar<int>(script, new { TableName }, null, null, true);
                return result > 0;
            }
            return false;
        }
        /// <summary>
        /// 获取表的列表
        /// </summary>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public List<TableColumnList> GetTableColumnLists(string TableName)
        {
            // Each context type uses its own catalog query. Any other context type returns null.
            if (DbHelper.DbContext.DbContextType == DbContextType.SqlServer)
            {
                string script = @"Select (case When a.colorder=1 then d.name else '' end) 表名,	
                    (Case when a.colorder=1 then isnull(f.value,'') else '' end) 说明,        
                    a.name 名字,	
                    COLUMNPROPERTY( a.id,a.name,'PRECISION')  +  '['  +  col_name(a.id,1)   + ']' as typelength  
                    from syscolumns a left join systypes b on a.xtype=b.xusertype 
                    inner join   sysobjects d on a.id=d.id and d.xtype in ('U ','V ') and d.name<>'dtproperties'
                    left join   sys.extended_properties   f on   d.id=f.major_id   and   f.minor_id=0
                    where  d.name = @TableName";
                return DbHelper.DbContext.Query<TableColumnList>(script, new { TableName }).ToList();
            }
            else if (DbHelper.DbContext.DbContextType == DbContextType.Sqlite)
            {
                string script = @"pragma table_info([" + TableName + "])";
                return DbHelper.DbContext.Query<TableColumnList>(script).ToList();
            }
            return null;
        }
        /// <summary>
        /// 数据表是否包含某个字段
        /// </summary>
        /// <param name="sTableName">表名</param>
        /// <param name="sFieldName">字段名</param>
        /// <returns></returns>
        public bool FieldExist(string sTableName, string sFieldName)
        {
            try
            {
                // The query is built by concatenating the names. The method returns true when the
                // query runs and its first cell is not null. Any exception, such as an unknown
                // column, returns false.
                string script = "SELECT " + sFieldName + " FROM " + sTableName;
                return DbHelper.DbContext.ExecuteScalar<object>(script, null, null, null, true) == null ? false : true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 为数据表新增字段
        /// </summary>
        /// <param name="sTableName">表名</param>
        /// <param name="sFieldName">字段名</param>
        /// <param name="type">字段类型</param>
        /// <param name="defaultvalue">默认值</param>
        /// <returns></returns>
        public bool AddColumn(string sTableName, string sFieldName, string type, string defaultvalue, DateTime dateTime)
        {
            string addCommand = string.Empty;
            // SQL Server uses "add" and qualifies the table with dbo; SQLite needs "add column".
            if (DbHelper.DbContext.DbContextType == DbContextType.SqlServer)
                addCommand = @"alter table [dbo].[" + sTableName + @"] add " + sFieldName + " " + type;
            else
            {
                addCommand = @"alter table " + sTableName + @" add column " + sFieldName + " " + type;
            }
            // A DEFAULT clause is appended only when defaultvalue is not blank.
            if (!string.IsNullOrWhiteSpace(defaultvalue))
            {
                addCommand += " DEFAULT " + defaultvalue;
            }
            // Returns true only when the ALTER succeeds and at least one tracking row for the
            // table receives the new date.
            if (DbHelper.DbContext.ExecuteBool(addCommand))
                return DbHelper.DbContext.From<t_tableupdate_state>().Set(f => f.LastUpdateDateTime, dateTime).Where(j => j.TableName == sTableName).Update() > 0;
            return false;
        }
        /// <summary>
        /// 修改字段
        /// </summary>
        /// <param name="sTableName"></param>
        /// <param name="sFieldName"></param>
        /// <param name="type"></param>
        /// <param name="updateDateTime"></param>
        /// <returns></returns>
        public bool UpdateColumn(string sTableName, string sFieldName, string type, DateTime updateDateTime)
        {
            // Uses SQL Server syntax; CheckModelUpdate calls it only from its SQL Server branch.
            // The tracking row is stamped only after the ALTER succeeds.
            string alterSql = "ALTER TABLE [dbo].[" + sTableName + "] ALTER COLUMN " + " " + sFieldName + " " + type;
            if (DbHelper.DbContext.ExecuteBool(alterSql))
                return DbHelper.DbContext.From<t_tableupdate_state>().Set(f => f.LastUpdateDateTime, updateDateTime).Where(j => j.TableName == sTableName).Update() > 0;
            return false;
        }

        /// <summary>
        /// 添加字段通过修改表
        /// </summary>
        /// <returns></returns>
        public bool AlterColumnByTable(string _tablename, string _tableSyntax, string _indexSyntax, DateTime dateTime)
        {
            try
            {
                // Rebuilds a table in one transaction. It renames the old table aside, creates the
                // new one under the original name, copies the rows, optionally adds an index,
                // drops the old copy and stamps the tracking row. Commit happens only after every
                // step has succeeded.
                DbHelper.DbContext.BeginTransaction();
                bool result = false;
                string commondSql = "";
                // For example, rebuilding t_dish parks the old table as tmp_t_dish.
                var OriginTableName = "tmp_" + _tablename;
                //删除临时残留的表
                if (IsExistsTable(OriginTableName))
                {
                    DbHelper.DbContext.ExecuteBool(string.Format("drop table [{0}];", OriginTableName));
                }
                //修改老表名
                if (IsExistsTable(_tablename))
                {
                    // The old table must be renamed before _tableSyntax runs, because the new
                    // statement creates a table under the original name.
                    commondSql = string.Format("alter table {0}  rename to {1};", _tablename, OriginTableName);
                    result = DbHelper.DbContext.ExecuteBool(commondSql);
                    if (result)
                    {
                        commondSql = _tableSyntax;
                        result = DbHelper.DbContext.ExecuteBool(commondSql);
                        if (result)
                        {
                            //插入数据
                            commondSql = string.Format("insert into {0} select * from {1}", _tablename, OriginTableName);
                            // insert ... select * copies by column position. It therefore relies
                            // on the new table having the same number and order of columns as the
                            // old one, which is why CheckModelUpdate rebuilds only when the counts
                            // are equal.
                            result = DbHelper.DbContext.ExecuteBool(commondSql);
                            //创建索引
                            if (result)
                            {
                                // The index statement is optional; a blank _indexSyntax skips it
                                // and leaves result true.
                                if (!string.IsNullOrWhiteSpace(_indexSyntax))
                                {
                                    commondSql = _indexSyntax;
                                    result = DbHelper.DbContext.ExecuteBool(commondSql);
                                }
                                //删除临时表
                                if (result)
                                {
                                    // The temporary table is dropped and the tracking row is
                                    // stamped inside the transaction, so the commit applies both
                                    // together with the rebuild.
                                    DbHelper.DbContext.Execute(string.Format("drop table [{0}];", OriginTableName));
                                    DbHelper.DbContext.From<t_tableupdate_state>().Set(j=>j.LastUpdateDateTime,dateTime).Where(j=>j.TableName== _tablename).Update();
                                    DbHelper.DbContext.CommitTransaction();
                                   return true;//成功后推出
                                }
                            }
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                // Any exception rolls back every step of the rebuild, including the rename, and
                // the method returns false.
                DbHelper.DbContext.RollbackTransaction();
                Log4NetService.NotesToFile("添加字段通过修改表,ComBusinessLayer/Table/TableBB/TableBB.cs/MysqlDBInstall()," + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 实例化参数
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string ConvetDbType(PropertyInfo type)
        {
            string dbType = string.Empty;

            // The type is chosen from PropertyType.ToString() and the attributes. For example, a
            // string with MaxLength 50 gives [nvarchar](50) on SQL Server and text(50) on SQLite.
            // A string with TextAttribute gives ntext or text. Any other string gives length 255.
            if (DbHelper.DbContext.DbContextType == DbContextType.SqlServer)
            {
                switch (type.PropertyType.ToString())
                {
                    case "System.String":
                        if (type.GetCustomAttributes(typeof(MaxLengthAttribute), true).FirstOrDefault() != null)
                        {
                            MaxLengthAttribute attribute = type.GetCustomAttributes(typeof(MaxLengthAttribute), true).FirstOrDefault() as MaxLengthAttribute;
                            dbType = "[nvarchar](" + attribute.Length.ToString() + ")";
                        }
                        else if (type.GetCustomAttributes(typeof(TextAttribute), true).FirstOrDefault() is TextAttribute)
                        {
                            dbType = "[ntext]";
                        }
                        else
                        {
                            dbType = "[nvarchar](255)";
                        }
                        break;
                    case "System.Int32":
                        dbType = "[int]";
                        break;
                    case "System.Int64":
                        dbType = "[bigint]";
                        break;
                    case "System.Decimal":
                        dbType = "[decimal](18,2)";
                        break;
                    case "System.Double":
                        dbType = "[float]";
                        break;
                    case "System.Float":
                        dbType = "[float]";
                        break;
                    case "System.Single":
                        dbType = "[real]";
                        break;
                    case "System.DateTime":
                        dbType = "[datetime]";
                        break;
                    case "System.Byte":
                        dbType = "[int]";
                        break;
                    default:
                        // Types not listed above fall here. An enum becomes nvarchar(100). A
                        // nullable such as int? has the name System.Nullable`1[System.Int32] and
                        // the base type System.ValueType, so it becomes nvarchar(max) NULL here
                        // and blob on SQLite.
                        if (type.PropertyType.BaseType.FullName == "System.Enum")
                        {
                            dbType = "[nvarchar](100)";
                        }
                        else
                            dbType = "[nvarchar](max) NULL";
                        break;
                }
            }
            else
            {
                // On SQLite every integer width maps to integer, and every floating or decimal
                // type maps to real.
                switch (type.PropertyType.ToString())
                {
                    case "System.String":
                        if (type.GetCustomAttributes(typeof(MaxLengthAttribute), true).FirstOrDefault() != null)
                        {
                            MaxLengthAttribute attribute = type.GetCustomAttributes(typeof(MaxLengthAttribute), true).FirstOrDefault() as MaxLengthAttribute;
                            dbType = "text(" + attribute.Length.ToString() + ")";
                        }
                        else if (type.GetCustomAttributes(typeof(TextAttribute), true).FirstOrDefault() is TextAttribute)
                        {
                            dbType = "text";
                        }
                        else
                        {
                            dbType = "text(255)";
                        }
                        break;
                    case "System.Int32":
                        dbType = "integer";
                        break;
                    case "System.Int64":
                        dbType = "integer";
                        break;
                    case "System.Decimal":
                        dbType = "real";
                        break;
                    case "System.Double":
                        dbType = "real";
                        break;
                    case "System.Float":
                        dbType = "real";
                        break;
                    case "System.Single":
                        dbType = "real";
                        break;
                    case "System.DateTime":
                        dbType = "datetime";
                        break;
                    case "System.Byte":
                        dbType = "integer";
                        break;
                    default:
                        if (type.PropertyType.BaseType.FullName == "System.Enum")
                        {
                            dbType = "text(100)";
                        }
                        else
                            dbType = "blob";
                        break;
                }
            }
            return dbType;
        }
        /// <summary>
        /// 执行临时SQL
        /// </summary>
        private void ExcuteTempSql()
        {
            /*执行临时sql*/
            string path = AppDomain.CurrentDomain.BaseDirectory + "Table/tempSql.txt";
            // Reads Table/tempSql.txt under the application base directory with the system default
            // encoding. Lines without a semicolon are collected. When a line with a semicolon is
            // read, the collected text is executed and the buffer starts again. Any error stops
            // the run silently, so later statements are skipped.
            string tempSql = "";
            if (File.Exists(path))
            {
                try
                {
                    using (StreamReader reader = new StreamReader(path, Encoding.Default))
                    {
                        string rowStr;
                        while ((rowStr = reader.ReadLine()) != null)
                        {
                            if (rowStr.Contains(";"))
                            {
                                DbHelper.DbContext.Execute(tempSql);
                                tempSql = "";
                            }
                            else
                            {
                                tempSql += rowStr + "\n";
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            /*执行临时sql*/
        }

        /// <summary>
        /// 更新数据库，包括数据表、字段、参数属性等等
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="pArray"></param>
        /// <param name="dateTime"></param>
        public void UpdateDB(string tableName, PropertyInfo[] pArray, DateTime dateTime)
        {
            try
            {
                // Runs only while no table named dishaudit exists. It adds an int audit column to
                // t_dish, sets audit to 2 on every existing row and then stamps the tracking row
                // for tableName.
                if (!IsExistsTable("dishaudit"))
                {
                    string sql = "";
                    sql = "ALTER TABLE `t_dish` ADD COLUMN `audit` int;";
                    DbHelper.DbContext.Execute(sql);
                    DbHelper.DbContext.Execute("UPDATE t_dish SET audit = 2;");
                    DbHelper.DbContext.From<t_tableupdate_state>().Set(j => j.LastUpdateDateTime, dateTime).Where(j => j.TableName == tableName).Update();
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a failed step leaves the tracking row unchanged.
                SeviceLayer.Log4NetService.NotesToFile("更新数据库，包括数据表、字段、参数属性等等,ComBusinessLayer.BaseBusiness.DBModelHelper.UpdateDB(),\n" + ex.Message);
            }
        }
    }
}
