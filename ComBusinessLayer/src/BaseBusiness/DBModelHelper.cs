/*
 * Brings the database schema in line with the table model classes (namespace Models.DBModels of
 * the Models assembly). CheckModelUpdate drives the whole pass: it makes sure the t_tableupdate_state
 * bookkeeping table exists, then handles each model type in turn. A missing table is created
 * through CreateTable and BuildCreateTableSyntax. When a type's LastUpdateDateTime attribute is
 * later than the stored date, columns are added (AddColumn), altered (UpdateColumn) or the table
 * is rebuilt with its rows copied back (UpdateDB, AlterColumnByTable), and indexes are added
 * (AddUpdateIndex). Each successful change writes the model date into t_tableupdate_state, so
 * later starts skip it. DbHelper.DbContext.DbContextType picks the SQL dialect and the column type
 * names from ConvetDbType.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using SeviceLayer.DbService;
using Table.Model;
using System.Collections.Generic;
using Models;
using Dapper;
using Model.Attributes;
using SeviceLayer;
using System.ComponentModel.DataAnnotations;
using Models.Attributes;
using System.ComponentModel;
using System.Data;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Has no fields. Every method works through the shared DbHelper.DbContext, so all statements
    /// use that context's connection and any transaction it has open.
    /// </summary>
    public class DBModelHelper
    {
        /// <summary>
        /// 检测更新数据模型数据库
        /// </summary>
        /// <returns></returns>
        public void CheckModelUpdate()
        {
            // One try covers the whole pass, so the first exception from any table ends the loop.
            // The remaining model types wait for the next run, and only the exception message is
            // logged at the catch.
            try
            {
                //读取Table。Model数据模型
                Assembly assembly = typeof(Models.DBModels.t_sale_master_tmp).Assembly;
                Type[] types = assembly.GetTypes();
                // Only this type's Name is used, to check for and create the table that stores
                // each table's last applied schema date.
                Type selfType = typeof(t_tableupdate_state);
                // Stays null when the state table is created during this run. The check further
                // down then skips every update comparison, so on that run tables are only created.
                List<t_tableupdate_state> tableupdate_StateLst = null;
                if (!IsExistsTable(selfType.Name))
                {
                    //如果不存在就创建
                    PropertyInfo[] selfProInfos = selfType.GetProperties();//获取所有属性
                    // CreateTable also inserts a state row for the bookkeeping table itself.
                    CreateTable(selfType.Name, selfProInfos);
                }
                else {
                     // Read once before the loop, so rows written during this pass are not seen
                     // until the next run.
                     tableupdate_StateLst = DbHelper.DbContext.From<t_tableupdate_state>().Select().ToList();
                }
                //获取所有的Model
                for (int i = 0; i < types.Length; i++)
                {
                    // Only types whose namespace is exactly "Models.DBModels" are handled; every
                    // other type in the assembly is ignored.
                    if (types[i].Namespace != "Models.DBModels")
                        continue;
                    // A table that does not exist yet is created with the model's current schema
                    // plus a baseline state row, then skipped, since there is nothing to migrate.
                    if (!IsExistsTable(types[i].Name))
                    {
                        //如果不存在就创建
                        PropertyInfo[] proInfos = types[i].GetProperties();//获取所有属性
                        CreateTable(types[i].Name, proInfos);
                        continue;
                    }
                    else {
                        if (tableupdate_StateLst != null) {
                            //获取最后修改时间
                            var updateState = tableupdate_StateLst.LastOrDefault(j =>{ 
                                return j.TableName == types[i].Name;
                            });
                            // A table that exists but has no state row is never migrated by this
                            // method.
                            if (updateState != null)
                            {//最后更新时间大于状态表中时间（则说明要更新）
                                object[] temAttrs = types[i].GetCustomAttributes(typeof(Model.Attributes.LastUpdateDateTimeAttribute), true);
                                if (temAttrs.FirstOrDefault() != null)
                                {
                                    // The attribute text is parsed with DateTime.Parse under the
                                    // current culture. Text that does not parse throws
                                    // FormatException, which ends the whole pass at the outer
                                    // catch.
                                    DateTime latestDateTime = DateTime.Parse(((Model.Attributes.LastUpdateDateTimeAttribute)temAttrs.FirstOrDefault()).DateTime);
                                    // Strictly greater, so a model date equal to the stored one
                                    // counts as up to date and nothing runs.
                                    if (latestDateTime > updateState.LastUpdateDateTime)
                                    {

                                        // These four tables are rebuilt in full by UpdateDB.
                                        // Afterwards they still fall through to the column
                                        // comparison below, like every other table.
                                        if (updateState.TableName == "t_operation_log" || updateState.TableName == "t_sync_center"
                                           || updateState.TableName == "t_tmp_unionpay" || updateState.TableName == "t_trans_buy_product")
                                        {
                                            PropertyInfo[] proInfos = types[i].GetProperties();//获取所有属性
                                            UpdateDB(types[i].Name, proInfos, latestDateTime);
                                        }
                                        PropertyInfo[] nproInfos = types[i].GetProperties();//获取所有属性
                                        // Lists the columns that currently exist in the database
                                        // table.
                                        var columnsLocal = GetTableColumnLists(types[i].Name);//根据实体模型获取实体模型字段
                                        // Raw counts are compared, and the property count includes
                                        // NotMapped properties. Example: 10 properties and 8
                                        // columns take the add branch; 10 and 10 take the alter
                                        // branch; 9 properties and 10 columns change nothing and
                                        // leave the state date as it is.
                                        if (nproInfos.Count() >= columnsLocal.Count())
                                        {
                                            if (nproInfos.Count() > columnsLocal.Count())
                                            {
                                                // Keys are property names, which also serve as index
                                                // names. Values are the column names taken from the
                                                // attribute.
                                                Dictionary<string, string[]> indexList =new Dictionary<string, string[]>();
                                                //代表被修改添加
                                                List<PropertyInfo> list = new List<PropertyInfo>();
                                                //修改
                                                foreach (PropertyInfo pro in nproInfos)
                                                {
                                                    object[] objs = pro.GetCustomAttributes(typeof(Models.Attributes.IndexAttribute), true);//读取索引
                                                    if (objs != null && objs.Count() > 0)
                                                    {
                                                        Models.Attributes.IndexAttribute indexAttribute = objs.FirstOrDefault() as Models.Attributes.IndexAttribute;
                                                    
                                                        indexList.Add(pro.Name,indexAttribute.IndexColumn);
                                                    }
                                                    // A property is a candidate for a new column when no
                                                    // live column has exactly its name (case-sensitive)
                                                    // and it is not marked NotMapped.
                                                    if (!columnsLocal.Any(j => j.name == pro.Name)
                                                        && pro.GetCustomAttributes(typeof(Model.Attributes.NotMappedAttribute), true).FirstOrDefault() == null)
                                                    {
                                                        list.Add(pro);
                                                    }
                                                }//循环模型字段
                                                // Indexes are handled before the missing columns are
                                                // added.
                                                AddUpdateIndex(indexList, types[i].Name, latestDateTime);
                                                if (list != null && list.Count != 0)
                                                {
                                                    foreach (PropertyInfo pro in list)
                                                    {
                                                        // Checks again against the database by selecting the
                                                        // column; FieldExist explains when it reports false.
                                                        if (!FieldExist(types[i].Name, pro.Name))
                                                        {
                                                            string datatype = ConvetDbType(pro);
                                                            string deValue = string.Empty;
                                                            //值对象
                                                            DefaultValueAttribute defaultDectAttr = pro.GetCustomAttributes(typeof(DefaultValueAttribute), true).FirstOrDefault() as DefaultValueAttribute;
                        
                                                            if (defaultDectAttr != null)
                                                            {
                                                                // Value is passed unquoted through ToString, and
                                                                // AddColumn adds the keyword, so DefaultValue(0)
                                                                // gives " DEFAULT 0". A null value adds no default.
                                                                deValue = defaultDectAttr.Value?.ToString();
                                                            }
                                                            // Each successful add also writes latestDateTime
                                                            // into this table's state row.
                                                            AddColumn(types[i].Name, pro.Name, datatype, deValue, latestDateTime);
                                                        }
                                                    }
                                                }
                                            }
                                            else if (nproInfos.Count() == columnsLocal.Count())
                                            {
                                                // Same number of properties and columns: no column
                                                // needs adding, but a property's name or type may
                                                // differ from the live column.
                                                Dictionary<string, string[]> indexList = new Dictionary<string, string[]>();
                                                foreach (PropertyInfo pro in nproInfos)
                                                {
                                                    object[] objs = pro.GetCustomAttributes(typeof(Models.Attributes.IndexAttribute), true);//读取索引
                                                    if (objs != null && objs.Count() > 0)
                                                    {
                                                       Models.Attributes.IndexAttribute indexAttribute = objs.FirstOrDefault() as Models.Attributes.IndexAttribute;
                                                     
                                                        indexList.Add(pro.Name, indexAttribute.IndexColumn);
                                                    }
                                                    if (pro.GetCustomAttributes(typeof(Model.Attributes.NotMappedAttribute), true).FirstOrDefault() == null) {
                                                        // On SQL Server, only a property with no column of
                                                        // the same name gets ALTER COLUMN with its converted
                                                        // type.
                                                        if (DbHelper.DbContext.DbContextType == DbContextType.MSSQL)
                                                        {
                                                            var columPlength = selfType.GetCustomAttributes(typeof(MaxLengthAttribute), true).FirstOrDefault();
                                                            if (columnsLocal.FirstOrDefault(j => j.name == pro.Name) == null)
                                                            {
                                                                string datatype = ConvetDbType(pro);
                                                                UpdateColumn(types[i].Name, pro.Name, datatype, latestDateTime);
                                                            }
                                                        }
                                                        else if (DbHelper.DbContext.DbContextType == DbContextType.MYSQL)
                                                        {
                                                            // On MySQL, the converted model type is compared
                                                            // with the live column's type as trimmed,
                                                            // case-sensitive strings.
                                                            var conlum = columnsLocal.FirstOrDefault(j =>  j.name == pro.Name);
                                                            var dbtype = ConvetDbType(pro).Trim();
                                                            var dbtype2 = conlum?.type.Trim();
                                                            if (conlum == null || dbtype != dbtype2)
                                                            {
                                                                // Still inside the property loop, so each
                                                                // mismatching property starts its own rebuild of the
                                                                // table with a freshly built CREATE statement.
                                                                var syntax = BuildCreateTableSyntax(types[i].Name,types[i].GetProperties());
                                                                AlterColumnByTable(types[i].Name,syntax, "", latestDateTime);
                                                            }
                                                        }
                                                    }
                                                       
                                                }
                                                // Indexes are handled again after the column
                                                // changes.
                                                AddUpdateIndex(indexList, types[i].Name, latestDateTime);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The sold-out screen's dish list (ProductBusiness.GetBindProductWarnList) reads
                // t_bi_productwarn, which is no table of its own: the chain's dishes at each store,
                // one row per store spec (specid, specprice, specname of t_bi_productwarnDto).
                if (DbHelper.DbContext.DbContextType == DbContextType.Sqlite)
                {
                    DbHelper.DbContext.Execute(@"CREATE VIEW IF NOT EXISTS t_bi_productwarn AS
                        SELECT p.*, s.id AS sid, ps.specid, ps.sellprice AS specprice, ps.specname FROM t_bi_product p
                        INNER JOIN sys_store s ON s.spid = p.spid
                        LEFT JOIN t_bi_product_spec ps ON ps.spid = p.spid AND ps.sid = s.id AND ps.productid = p.productid AND ps.status = 1");
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("更新表失败" + e.Message);
            }
        }
        /// <summary>
        /// 添加索引或修改索引
        /// </summary>
        /// <param name="indexList"></param>
        /// <param name="tableName"></param>
        /// <param name="dateTime"></param>
        private static void AddUpdateIndex(Dictionary<string, string[]> indexList, string tableName, DateTime dateTime)
        {
            // For each entry, SQL Server's sys.indexes is asked for an object matching the key.
            // When none is found, a nonclustered index is created over the listed columns and the
            // table's state date is advanced.
            if (indexList != null && indexList.Count() > 0) {
                foreach (var item in indexList) {
                    if (DbHelper.execSqlInt($"select count(1) from sys.indexes " +
                              $"where object_id=OBJECT_ID(N'{item.Key}')") == 0)
                    {
                        DbHelper.ExecuteSql("create nonclustered index " + item.Key + " on " + tableName + "( " + string.Join(",", item.Value) + ")");
                        Log4NetService.NotesToFile("添加" + item.Key + "字段索引成功！");
                        DbHelper.DbContext.From<t_tableupdate_state>().Set<DateTime>(nx => nx.LastUpdateDateTime, dateTime, true).Where(j => j.TableName == tableName, true).Update();
                    }
                }
            }

        }

        #region 创建数据库表

        /// <summary>
        /// Creates the table, then inserts a state row whose creation and update dates are a fixed
        /// baseline. Any model date later than that baseline triggers a comparison on a later run.
        /// </summary>
        private void CreateTable(string tableName, PropertyInfo[] pArray)
        {
            string TableSyntax = BuildCreateTableSyntax(tableName, pArray);
            DbHelper.DbContext.Execute(TableSyntax, null, null, null, true);
            var tableUpdateModel = new t_tableupdate_state()
            {
                CreateDateTime = DateTime.Parse("2017-01-01 00:00:00"),
                LastUpdateDateTime = DateTime.Parse("2017-01-01 00:00:00"),
                TableName = tableName
            };
            DbHelper.DbContext.From<t_tableupdate_state>().Insert(tableUpdateModel);
            //特殊处理
            if (tableName == "t_bill_graph_state")
            {
                // getdate() is SQL Server syntax. It seeds this table with one row whose three
                // states are zero.
                DbHelper.ExecuteSql("insert into t_bill_graph_state(CreateDateTime,LastUpdateDateTime,BillGraphState,DeliverState,SendOutState) values(getdate(),getdate(),0,0,0)");
            }

        }

        /// <summary>
        /// 拼接创建数据库表的语句
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="pArray"></param>
        /// <returns></returns>
        private string BuildCreateTableSyntax(string tableName, PropertyInfo[] pArray)
        {
            StringBuilder syntax = new StringBuilder();
            string format = string.Empty;
            // {0} is the table name and {1} the column list. The SQL Server form checks sys.Tables
            // first and MySQL uses IF NOT EXISTS, so running either against an existing table
            // creates nothing.
            if (DbHelper.DbContext.DbContextType == DbContextType.MSSQL)
            {
                format = @"IF NOT EXISTS(SELECT 1 FROM sys.Tables WHERE NAME='{0}')CREATE TABLE {0} ( {1} );{2}";
            }
            else
            {
                format = "CREATE TABLE IF NOT EXISTS {0} ({1});{2}";
            }
            //获取索引
            Dictionary<string, string[]> indexList = new Dictionary<string, string[]>();
            var uniqueIndexes = new HashSet<string>();
            foreach (PropertyInfo pInfo in pArray)
            {
                object[] objs = pInfo.GetCustomAttributes(typeof(Models.Attributes.IndexAttribute), true);//读取索引
                if (objs != null && objs.Count() > 0)
                {
                    Models.Attributes.IndexAttribute indexAttribute = objs.FirstOrDefault() as Models.Attributes.IndexAttribute;
                    indexList.Add(pInfo.Name, indexAttribute.IndexColumn);
                    if (indexAttribute.Unique) uniqueIndexes.Add(pInfo.Name);
                }
                // NotMapped properties get no column.
                if (pInfo.GetCustomAttributes(typeof(Model.Attributes.NotMappedAttribute), true).FirstOrDefault() == null)
                {//不是忽略属性   去重处理+主键
                    // A property named id in any letter case becomes the primary key, except in
                    // the listed tables. There id is an ordinary column, and some of these tables
                    // get an extra column appended after the loop.
                    if (pInfo.Name.ToLower() == "id" && tableName != "t_sync_center" && tableName != "t_user_role_functional__module_query"
                        && tableName != "t_trans_buy_product" && tableName != "t_printer_relation"
                        && tableName != "t_tmp_unionpay"
                        && tableName != "t_unionpaycatty" && tableName != "t_system_conf"
                        && tableName != "t_unionpay" && tableName != "t_unionpay_consume")
                    {
                        syntax.Append("" + pInfo.Name + "");
                        // With Identity the key is BIGINT IDENTITY(1,1); otherwise it is always
                        // VARCHAR(50), whatever the property's type.
                        if(pInfo.GetCustomAttributes(typeof(Model.Attributes.IdentityAttribute), true).FirstOrDefault() != null)
                            syntax.Append(DbHelper.DbContext.DbContextType == DbContextType.Sqlite ? " INTEGER PRIMARY KEY AUTOINCREMENT" : " BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY");
                        else
                            syntax.Append(" VARCHAR(50) NOT NULL PRIMARY KEY");
                        // Every column ends in a comma; the final one is cut off when the string
                        // is formatted.
                        syntax.Append(" ,");
                    }
                    else
                    {
                        syntax.Append("" + pInfo.Name + "");
                        //类型
                        syntax.Append(" " + ConvetDbType(pInfo));
                        //值对象
                        DefaultValueAttribute defaultDectAttr = pInfo.GetCustomAttributes(typeof(DefaultValueAttribute), true).FirstOrDefault() as DefaultValueAttribute;
                        if (defaultDectAttr != null)
                        {
                            // The default is appended unquoted, in the same way as in
                            // CheckModelUpdate.
                            syntax.Append(" DEFAULT " + defaultDectAttr.Value?.ToString() + "  ");
                        }
                        // A column marked Unique holds one row per value, so "replace into" overwrites it.
                        if (pInfo.GetCustomAttributes(typeof(Models.Attributes.UniqueAttribute), true).FirstOrDefault() != null)
                        {
                            syntax.Append(" UNIQUE");
                        }
                        syntax.Append(" ,");
                    }
                }

            }

            if (tableName == "t_operation_log")
            {
                // These appended columns come from the table name alone, not from any model
                // property; t_operation_log's column also carries a UNIQUE constraint.
                syntax.Append("UpdateVersionNumber VARCHAR(50) not null UNIQUE  ,");
            }
            else if (tableName == "t_user_role_functional__module_query")
            {
                syntax.Append(" CompanyName VARCHAR(50) ,");
            }
            else if (tableName == "t_printer_relation" || tableName == "t_unionpay")
            {
                syntax.Append("post_code VARCHAR(50) ,");
            }
            else if (tableName == "t_unionpaycatty" || tableName == "t_unionpay_consume")
            {
                syntax.Append("ModuleNumber VARCHAR(50) ,");
            }
            else if (tableName == "t_system_conf")
            {
                syntax.Append("PlatformNumber VARCHAR(50) ,");
            }
            else if (tableName == "t_sync_center")
            {
                syntax.Append("SiteSerial VARCHAR(50) ,");
            }
            else if (tableName == "t_role_scene")
            {
                syntax.Append("RoleNumber VARCHAR(50) ,");
            }
            else if (tableName == "t_tmp_unionpay")
            {
                syntax.Append("RevenueItemName VARCHAR(50) ,");
            }
            else if (tableName == "t_trans_buy_product")
            {
                syntax.Append("DepNum VARCHAR(50) ,");
            }
            //索引
            string indexSyntax = "";
            // One statement for each indexed property, run after the table is created. The log
            // records each index name.
            if (indexList != null && indexList.Count() > 0)
            {
                foreach (var item in indexList)
                {
                    indexSyntax += "create " + (uniqueIndexes.Contains(item.Key) ? "unique " : "") + "index " + item.Key + " on " + tableName + "(" + string.Join(",", item.Value) + ");";
                    Log4NetService.NotesToFile(" create index " + item.Key + "  on ");
                }
            }
            // Substring drops the trailing comma. If there are no mapped columns and no appended
            // one, the builder is empty and Substring(0, -1) throws ArgumentOutOfRangeException.
            return string.Format(format, tableName, syntax.ToString().Substring(0, syntax.Length - 1), indexSyntax);
        }

        #endregion
        #region 更新数据库表

        /// <summary>
        /// 查询是否存在 Model对应的数据库表
        /// </summary>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public bool IsExistsTable(string TableName)
        {
            // A count above zero means the table exists. Any engine other than SQL Server, MySQL or
            // SQLite always reports false.
            if (DbHelper.DbContext.DbContextType == DbContextType.MSSQL)
            {
                string Syntax = "select count(1) from sys.Tables where name='" + TableName + "'";
                return DbHelper.DbContext.ExecuteScalar<int>(Syntax, null, null, null, true) > 0;
            }
            else if (DbHelper.DbContext.DbContextType == DbContextType.MYSQL)
            {
                //2020年8月6日 增加判断条件
                string Syntax = "select count(1) from information_schema.tables where table_schema=database() and table_name=concat('" + TableName + "')";
                return DbHelper.DbContext.ExecuteScalar<int>(Syntax, null, null, null, true) > 0;
            }
            else if (DbHelper.DbContext.DbContextType == DbContextType.Sqlite)
                return DbHelper.TableExist(TableName);
            else
                return false;

        }
        /// <summary>
        /// 获取对象哥字段列表
        /// </summary>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public List<TableColumnList> GetTableColumnLists(string TableName)
        {
            //2020年8月6日 增加判断条件
            if (DbHelper.DbContext.DbContextType == DbContextType.MSSQL)
            {
                // Joins sys.columns to sys.types on system_type_id to list each column with a type
                // name and max_length; Dapper maps the result columns to TableColumnList by name.
                string Syntax = " select c.name,t.name,c.max_length from sys.columns c,sys.types t where c.object_id=OBJECT_ID('" + TableName + "') and c.system_type_id=t.system_type_id";
                return DbHelper.DbContext.Query<TableColumnList>(Syntax).ToList();
            }
            else if (DbHelper.DbContext.DbContextType == DbContextType.MYSQL)
            {
                // COLUMN_TYPE includes the length, for example varchar(50). Returns null for any
                // other engine.
                string Syntax = " select a.COLUMN_NAME as name,a.COLUMN_TYPE as typelength from information_schema.COLUMNS a where a.table_schema = database() and a.table_name = concat('" + TableName + "')";
                return DbHelper.DbContext.Query<TableColumnList>(Syntax).ToList();
            }
            else if (DbHelper.DbContext.DbContextType == DbContextType.Sqlite)
                return DbHelper.DbContext.Query<TableColumnList>("PRAGMA table_info(" + TableName + ")").ToList();
            else
                return null;
        }

        /// <summary>
        /// 判读数据表下是否存在该字段
        /// </summary>
        /// <param name="sTableName"></param>
        /// <param name="sFieldName"></param>
        /// <returns></returns>
        public bool FieldExist(string sTableName, string sFieldName)
        {
            try
            {
                // ExecuteScalar returns the first row's value in this column. The method is true
                // only when the column exists and that value is non-null, so an empty table or a
                // NULL first value also gives false.
                string Syntax = "select " + sFieldName + " from " + sTableName;
                return DbHelper.DbContext.ExecuteScalar<object>(Syntax, null, null, null, true) != null;
            }
            catch (Exception)
            {
                // Any error, such as a missing column or table, is reported as false.
                return false;
            }
        }
        /// <summary>
        /// 数据库表中增加列
        /// </summary>
        /// <param name="sTableName"></param>
        /// <param name="sFieldName"></param>
        /// <param name="type"></param>
        /// <param name="defaultvalue">默认值</param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public bool AddColumn(string sTableName, string sFieldName, string type, string defaultvalue, DateTime dateTime)
        {
            string syntax = string.Empty;
            // Both engines use the same ADD syntax.
            if (DbHelper.DbContext.DbContextType == DbContextType.MYSQL)
            {
                syntax = "ALTER TABLE " + sTableName + " ADD " + sFieldName + " " + type + "";
            }
            else
            {
                syntax = "ALTER TABLE " + sTableName + " ADD " + sFieldName + " " + type;
            }
            if (!string.IsNullOrWhiteSpace(defaultvalue))
            {
                syntax += " DEFAULT " + defaultvalue;
            }
            // On success the state row takes the new date. The result is true only if a state row
            // was updated, so a table with no state row returns false even though the column was
            // added.
            if (DbHelper.DbContext.ExecuteBool(syntax) == true)
            {//添加字段成功后，更新状态表
                var retlastcount = DbHelper.DbContext.From<t_tableupdate_state>().Set<DateTime>(j => j.LastUpdateDateTime, dateTime, true).Where(j => j.TableName == sTableName, true)
                    .Update();
                return retlastcount > 0 ? true : false;
            }
            return false;
        }

        /// <summary>
        /// 更新数据表中列
        /// </summary>
        /// <param name="sTableName"></param>
        /// <param name="sFieldName"></param>
        /// <param name="type"></param>
        /// <param name="updateDateTime"></param>
        /// <returns></returns>
        public bool UpdateColumn(string sTableName, string sFieldName, string type, DateTime updateDateTime)
        {
            // ALTER COLUMN is SQL Server syntax, and the column is always made nullable.
            string syntax = "ALTER table " + sTableName + " ALTER COLUMN " + sFieldName + " " + type + " NULL";
            if (DbHelper.DbContext.ExecuteBool(syntax) == true)
            {//修改字段长度成功后，更新状态表

                var retlastcount = DbHelper.DbContext.From<t_tableupdate_state>().Set<DateTime>(j => j.LastUpdateDateTime, updateDateTime, true).Where(j => j.TableName == sTableName, true).Update();
                return retlastcount > 0 ? true : false;
            }
            return false;
        }

        /// <summary>
        /// 根据备份数据更新表结构字段
        /// </summary>
        /// <param name="_tablename"></param>
        /// <param name="_tableSyntax"></param>
        /// <param name="_indexSyntax"></param>
        /// <returns></returns>
        public bool AlterColumnByTable(string _tablename, string _tableSyntax, string _indexSyntax, DateTime dateTime)
        {
            try
            {
                // Starts a transaction on the shared context, so every statement below runs inside
                // it.
                DbHelper.DbContext.BeginTransaction();
                bool errorFlg = false;
                string SQL = "";
                string backupTableName = "BackupTable_" + _tablename;
                //删除备份表
                if (IsExistsTable(backupTableName))
                {
                    // Removes a backup left behind by an earlier run before taking a new one.
                    DbHelper.DbContext.ExecuteBool(string.Format("drop table {0}", backupTableName));
                }
                //确定是否存在原表
                if (IsExistsTable(_tablename))
                {
                    //备份文件
                    SQL = string.Format("CREATE table {0} SELECT * from {1}", backupTableName, _tablename);
                    errorFlg = DbHelper.DbContext.ExecuteBool(SQL);
                    //删除原表
                    if (errorFlg)
                        errorFlg = DbHelper.DbContext.ExecuteBool(string.Format("drop table {0}", _tablename));
                    if (errorFlg)
                    {
                        // Runs the statement passed in by the caller; CheckModelUpdate passes the
                        // output of BuildCreateTableSyntax.
                        SQL = _tableSyntax;
                        errorFlg = DbHelper.DbContext.ExecuteBool(SQL);
                        if (errorFlg)
                        {
                            //复制原表数据
                            SQL = string.Format("insert into {0} select * from {1}", _tablename, backupTableName);
                            errorFlg = DbHelper.DbContext.ExecuteBool(SQL);
                            if (errorFlg)
                            {
                                if (!string.IsNullOrWhiteSpace(_indexSyntax))
                                {
                                    SQL = _indexSyntax;
                                    errorFlg = DbHelper.DbContext.ExecuteBool(SQL);
                                }
                                // Only after every step succeeds is the backup dropped, the state
                                // date written and the transaction committed.
                                if (errorFlg)
                                {
                                    //删除数据备份表
                                    DbHelper.DbContext.Execute($"drop table {backupTableName}", null, null, null, true);
                                    //修改状态表
                                    var count = DbHelper.DbContext.From<t_tableupdate_state>().Set<DateTime>(j => j.LastUpdateDateTime, dateTime, true).Where(j => j.TableName == _tablename, true).Update();
                                    DbHelper.DbContext.CommitTransaction();
                                    return true;
                                }
                            }
                        }
                    }
                }
                // Reached when the original table is missing or a step reports false; the
                // transaction is rolled back.
                DbHelper.DbContext.RollbackTransaction();
                return false;
            }
            catch (Exception ex)
            {
                // Any exception rolls back the transaction and is logged; the caller sees false.
                DbHelper.DbContext.RollbackTransaction();
                Log4NetService.NotesToFile("更新表失败：" + ex.Message);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// 把c#类型转成数据库类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>

        public string ConvetDbType(PropertyInfo type)
        {
            string ret = string.Empty;
            // Covers every engine except SQL Server, with MySQL-style type names.
            if (DbHelper.DbContext.DbContextType != DbContextType.MSSQL)
            {
                // Switches on the type's full name. A nullable type such as int? becomes
                // "System.Nullable`1[System.Int32]", falls to default, and since its BaseType is
                // System.ValueType it maps to VARCHAR(50).
                switch (type.PropertyType.ToString())
                {
                    case "System.Int64"://bigint
                        ret = "BIGINT";
                        break;
                    case "System.Int32":
                        ret = "INT";
                        break;
                    case "System.Boolean":
                        ret = "TINYINT(1)";
                        break;
                    case "System.DateTime":
                        ret = "DATETIME";
                        break;
                    case "System.Decimal":
                        ret = "decimal(18,4)";
                        break;
                    case "System.Byte[]"://二进制
                        ret = "BLOB";
                        break;
                    case "System.String":
                        // [MaxLength(200)] gives VARCHAR(200); a Text attribute gives TEXT; a
                        // string with neither gives VARCHAR(50).
                        var temAttrs = type.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.MaxLengthAttribute), true);//最大长度
                        if (temAttrs.FirstOrDefault() != null)
                        {
                            System.ComponentModel.DataAnnotations.MaxLengthAttribute maxLengthAttribute = (System.ComponentModel.DataAnnotations.MaxLengthAttribute)temAttrs.FirstOrDefault();
                            ret = "VARCHAR(" + maxLengthAttribute.Length.ToString() + ")";
                        }
                        else if (type.GetCustomAttributes(typeof(Models.Attributes.TextAttribute), true).FirstOrDefault() is Models.Attributes.TextAttribute)
                        {
                            ret = "TEXT";
                        }
                        else
                        {
                            ret = "VARCHAR(50)";
                        }
                        break;
                    default:

                        // An enum's BaseType is System.Enum, so enums are stored as INT; any other
                        // unlisted type falls back to VARCHAR(50).
                        if (type.PropertyType.BaseType.FullName == "System.Enum")//枚举类型
                        {
                            ret = "INT";
                        }
                        else
                        {
                            ret = "VARCHAR(50)";
                        }
                        break;
                }
            }
            else
            {
                // SQL Server names differ: bool is TINYINT and byte[] is VARBINARY(64). String
                // types are written in lowercase.
                switch (type.PropertyType.ToString())
                {
                    case "System.Int64"://bigint
                        ret = "BIGINT";
                        break;
                    case "System.Int32":
                        ret = "INT";
                        break;
                    case "System.Boolean":
                        ret = "TINYINT";
                        break;
                    case "System.DateTime":
                        ret = "DATETIME";
                        break;
                    case "System.Decimal":
                        ret = "DECIMAL(18,4)";
                        break;
                    case "System.Byte[]"://二进制
                        ret = "VARBINARY(64)";
                        break;
                    case "System.String":
                        var temAttrs = type.GetCustomAttributes(typeof(MaxLengthAttribute), true);//最大长度
                        if (temAttrs.FirstOrDefault() != null)
                        {
                            MaxLengthAttribute maxLengthAttribute = (MaxLengthAttribute)temAttrs.FirstOrDefault();
                            ret = "varchar(" + maxLengthAttribute.Length.ToString() + ")";
                        }
                        else if (type.GetCustomAttributes(typeof(Models.Attributes.TextAttribute), true).FirstOrDefault() is Models.Attributes.TextAttribute)
                        {
                            ret = "text";
                        }
                        else
                        {
                            ret = "varchar(50)";
                        }
                        break;
                    default:

                        if (type.PropertyType.BaseType.FullName == "System.Enum")//枚举类型
                        {
                            ret = "INT";
                        }
                        else
                        {
                            ret = "varchar(50)";
                        }
                        break;
                }
            }

            return ret;

        }
        /// <summary>
        /// 更新 解析xml更新数据库
        /// </summary>
        private void ExecuteTableModelScript()
        {
            // Reads TableModel.xml from the application base directory, using the system's default
            // ANSI code page.
            string xmlFilePath = AppDomain.CurrentDomain.BaseDirectory + "\\TableModel.xml";
            string syntax = "";
            if (File.Exists(xmlFilePath))
            {
                try
                {
                    string temRowdata;
                    using (StreamReader readerLine = new StreamReader(xmlFilePath, Encoding.Default))
                    {
                        while ((temRowdata = readerLine.ReadLine()) != null)
                        {
                            // Lines build up into a batch, and any line containing "##" runs that
                            // batch and starts a new one. Text after the last "##" is never run.
                            if (temRowdata.Contains("##")) //以“##”分割sql语句
                            {
                                DbHelper.DbContext.Execute(syntax, null, null, null, true);
                                syntax = "";
                            }
                            else
                            {
                                syntax += temRowdata + "\r\n";
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 更新数据库
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="pArray"></param>
        /// <param name="dateTime"></param>
        public void UpdateDB(string tableName, PropertyInfo[] pArray, DateTime dateTime)
        {
            try
            {
                // The copy is named tableName_New; a copy left over from an earlier run is dropped
                // first.
                if (IsExistsTable(tableName + "_New"))
                {
                    //清空数据库
                    string syntax = "DROP TABLE " + tableName + "_New";
                    DbHelper.DbContext.Execute(syntax, null, null, null, true);
                }


                // CREATE TABLE ... SELECT copies all rows into the copy before the original is
                // dropped and recreated from the model.
                string backupTablesyntax = "create table " + tableName + "_New select * from " + tableName;
                DbHelper.DbContext.Execute(backupTablesyntax, null, null, null, true);
                string SQl = "drop table " + tableName;
                DbHelper.DbContext.Execute(SQl, null, null, null, true);
                SQl = BuildCreateTableSyntax(tableName, pArray);
                DbHelper.DbContext.Execute(SQl, null, null, null, true);

                SQl = "insert into " + tableName + "(";

                // The column list takes every property in GetProperties order, including NotMapped
                // ones, while select * from the copy supplies columns in its own order; the two
                // are paired by position.
                foreach (var items in pArray)
                {

                    SQl += items.Name + ",";
                }
                SQl = SQl.TrimEnd(',');
                // Copy-back and dropping the copy go out as two statements in a single Execute
                // call.
                SQl += ") select * from " + tableName + "_New;drop table " + tableName + "_New";

                DbHelper.DbContext.Execute(SQl, null, null, null, true);
                //更新t_tableupdate_state表中记录
                //修改状态
                DbHelper.DbContext.From<t_tableupdate_state>().Set<DateTime>(j => j.LastUpdateDateTime, dateTime, true).Where(j => j.TableName == tableName, true).Update();
            }
            catch (Exception e)
            {
                // Nothing is rolled back, so if the copy-back fails the rows remain in the _New
                // table.
                Log4NetService.NotesToFile("更新表：" + tableName + "失败" + e.Message);
            }

        }

        /// <summary>
        /// 更新数据库打印设置表
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="pArray"></param>
        /// <param name="dateTime"></param>
        public void UpdateDBprintdetail(string tableName, PropertyInfo[] pArray, DateTime dateTime)
        {
            try
            {
                // Runs only when no t_printer_relation_New exists, so a leftover copy from a
                // failed run stops every later attempt.
                if (!IsExistsTable("t_printer_relation_New"))
                {
                    string SQl;
                    //备份老表
                    SQl = "create table t_printer_relation_New as select * from t_printer_relation";
                    DbHelper.DbContext.Execute(SQl);
                    //删除老表
                    SQl = "DROP TABLE t_printer_relation";
                    DbHelper.DbContext.Execute(SQl);
                    //创建新的表
                    SQl = BuildCreateTableSyntax(tableName, pArray);
                    DbHelper.DbContext.Execute(SQl);
                    //从副本重新 拷贝数据
                    SQl = "insert into t_printer_relation(id,companyId,sceneId,pringterType,deviceId,printeNum, printCount,printNumebersList,memo) SELECT id,companyId,sceneId,pringterType,deviceId,printeNum, printCount,printNumebersList,memo from t_printer_relation_New";
                    DbHelper.DbContext.Execute(SQl);
                    //删除副本
                    SQl = "DROP TABLE t_printer_relation_New";
                    DbHelper.DbContext.Execute(SQl);
                    Log4NetService.NotesToFile("update数据库打印设置表成功");
                    //更新t_tableupdate_state表中记录
                    //修改状态
                    DbHelper.DbContext.From<t_tableupdate_state>().Set<DateTime>(x => x.LastUpdateDateTime, dateTime, true).Where(j => j.TableName == tableName, true).Update();
                }
            }
            catch (Exception e)
            {
                // Steps that already ran are not undone; the rows may remain only in
                // t_printer_relation_New.
                Log4NetService.NotesToFile("update数据库打印设置表失败" + e.Message);
            }

        }
    }
}
