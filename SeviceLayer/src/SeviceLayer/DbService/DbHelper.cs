/*
 * Gives static access to the application's SQLite configuration databases through a shared
 * connection field for each. Every query method refreshes the main one through getConnection before use.
 * Reads go through Dapper or SQLiteDataAdapter, and results are mapped onto objects by reflection:
 * DataSetToList and DataRowToModel match columns to properties, while ConvertToParamModel and
 * ConvertToshortcutkeyParamModel treat each row as a name/value pair and set the matching property
 * on an existing settings object. Almost every public operation catches its own exceptions, logs
 * them, returns a neutral value and passes the message to ShowMessageForm, which sends a form code
 * over the MVVM Light messenger for a few recognised error texts. GetCreateTableSQL and
 * ConvetDbType build CREATE TABLE text from property metadata, choosing column types by the
 * DbContext's type.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Models.Attributes;
using System.Text;
using System.Data.Common;
using GalaSoft.MvvmLight.Messaging;

namespace SeviceLayer.DbService
{
    /// <summary>
    /// All members are static, so the connection and the context are shared by the whole process,
    /// and every caller sees the same open connection.
    /// </summary>
    public class DbHelper
    {
        /// <summary>
        /// The single connection to linelaberConfig.db reused by every method; getConnection creates
        /// and reopens it until Dispose sets the field back to null.
        /// </summary>
        private static SQLiteConnection con;
        /// <summary>The connection to lableConfig.db, kept by getLableConnection.</summary>
        private static SQLiteConnection lableCon;
        /// <summary>
        /// Created lazily by the DbContext property and wrapping the shared connection from
        /// getConnection.
        /// </summary>
        private static DbContext dbContext;
        private static readonly object SyncLock = new object();

        public static DbContext DbContext
        {
            get
            {
                // The first access builds a SQLite-typed context around the shared connection and
                // returns it at once. Later accesses only make sure its connection is open.
                if (dbContext == null)
                {
                    dbContext = new DbContext(new DbContextBuilder
                    {
                        DbContextType = DbContextType.Sqlite,
                    
                        Connection =  getConnection()
                       
                    });
                    return dbContext;
                }
                else
                {
                    // A closed connection is reopened first. The second check then covers any
                    // other state that is not Open.
                    if (dbContext.Connection.State == ConnectionState.Closed)
                    {
                        dbContext.Open();
                    }
                    if (dbContext.Connection.State != ConnectionState.Open)
                    {
                        dbContext.Open();
                    }

                    return dbContext;
                }

            }

        }

        public static string getconStr()
        {
            // The file name is appended straight after BaseDirectory, so the path depends on
            // BaseDirectory ending with a directory separator. "foreign keys=true" turns on SQLite
            // foreign-key enforcement for this connection.
            string dbFullPath = string.Format(@"Data Source={0}linelaberConfig.db;Version=3;foreign keys=true", AppDomain.CurrentDomain.BaseDirectory);

            return dbFullPath;
        }

        #region getConnection 获取数据库连接实例
        /// <summary>
        /// 获取数据库连接实例
        /// </summary>
        public static SQLiteConnection getConnection()
        {
            // Opens only when needed. On any failure it logs the base directory and the message,
            // runs the retry/cancel check and returns null instead of throwing.
            try
            {
               
                string connectionStr = getconStr();
                // The first call creates and opens the connection. Once con exists, connectionStr
                // is not used again.
                if (con == null)
                {
                    con = new SQLiteConnection(connectionStr);
                    con.Open();
                }
                // A closed connection is reopened. The following check catches any remaining state
                // that is not Open.
                if (con.State == ConnectionState.Closed)
                {
                    con.Open();
                }
                if (con.State != ConnectionState.Open)
                {
                    con.Open();
                }
                return con;
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("加载主Config数据库程序根目录" + AppDomain.CurrentDomain.BaseDirectory + "时，异常错误信息：" + ex.Message);
                ShowMessageForm(ex.Message);
                return null;
            }
            
        }

        /// <summary>
        /// 获取数据库连接实例
        /// </summary>
        public static SQLiteConnection getLableConnection()
        {
            try
            {
                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;

                // Path.Combine and GetFullPath give an absolute path to lableConfig.db. Unlike
                // getconStr, this string does not turn on foreign keys.
                string connectionStr = string.Format(@"Data Source={0};Version=3", Path.GetFullPath(Path.Combine(baseDirectory, "lableConfig.db")));
                // This connection string is only used when lableCon is null.
                if (lableCon == null)
                {
                    lableCon = new SQLiteConnection(connectionStr);
                    lableCon.Open();
                }
                if (lableCon.State == ConnectionState.Closed)
                {
                    lableCon.Open();
                }
                if (lableCon.State != ConnectionState.Open)
                {
                    lableCon.Open();
                }
                return lableCon;
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("加载lableConfig数据库程序根目录" + AppDomain.CurrentDomain.BaseDirectory + "时，异常错误信息：" + ex.Message);
                ShowMessageForm(ex.Message);
                return null;
            }
            
        }
        #endregion

        #region 关闭数据库连接
        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        public static void Close()
        {
            // Closes the connection but keeps the instance, so the next getConnection reopens the
            // same object.
            if (con != null && con.State == ConnectionState.Open)
            {
                con.Close();
            }
        }
        #endregion

        #region 释放资源
        /// <summary>
        /// 释放资源
        /// </summary>
        public static void Dispose()
        {
            // Check if the connection is open and close it
            if (con != null && con.State == ConnectionState.Open)
            {
                con.Close();
            }
            // Dispose the connection
            if (con != null)
            {
                con.Dispose();
                // Clearing the field makes the next getConnection build a fresh connection from its
                // string.
                con = null;
            }
        }
        #endregion

        #region 基本方法

        #region 检查某表是否存在
        /// <summary>
        /// 检查表是否存在
        /// </summary>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public static bool TableExist(string sTableName)
        {
            int count = 0;
            try
            {
                // The table name is bound as a Dapper parameter and compared against the entries
                // of type 'table' in sqlite_master. A count of 1 means the table is present.
                string sql = "SELECT COUNT(*) FROM SQLITE_MASTER WHERE TYPE='table' AND NAME=@TABNAME";
                con = getConnection();
                object countValue = con.ExecuteScalar(sql, new { TABNAME = sTableName });
                if (countValue != null)
                {
                    // COUNT(*) comes back boxed as a 64-bit value. Parsing its text avoids a
                    // direct (int) cast, which would fail on a boxed Int64.
                    count = int.Parse(countValue.ToString());
                }
                if (count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("数据库操作错误：" + ex.Message);
                ShowMessageForm(ex.Message);
                // An error reads as "absent", so callers cannot tell a missing table from a failed
                // query.
                return false;
            }
        }
        #endregion

        #region 检查表中的某个字段是否存在
        /// <summary>
        /// 检查表中的某个字段是否存在
        /// </summary>
        /// <param name="TableName">表名</param>
        /// <param name="FieldName">字段名</param>
        /// <returns></returns>
        public static bool FieldExist(string sTableName, string sFieldName)
        {
            try
            {
                // Existence is tested by selecting the column and checking whether the statement
                // fails. A missing table or column throws and gives false. An empty table still
                // gives true.
                string sql = "SELECT " + sFieldName + " FROM " + sTableName;
                con = getConnection();
                object obj = con.ExecuteScalar(sql);
                return true;
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("数据库操作错误：" + ex.Message);
                ShowMessageForm(ex.Message);
                return false;
            }
        }
        #endregion

        #region 执行一条Sql语句
        /// <summary>
        /// 执行一条Sql语句
        /// </summary>
        /// <param name="Sqlstr"></param>
        /// <returns></returns>
        public static bool ExecuteSql(string Sqlstr)
        {
            // Returns true only after ExecuteNonQuery completes. The affected-row count is
            // discarded, so a statement that changes no rows still counts as success.
            bool isexec = false;

            try
            {
                con = getConnection();

                DbCommand sqlstr = new SQLiteCommand(con);

                sqlstr.CommandText = Sqlstr;

                sqlstr.ExecuteNonQuery();
                isexec = true;
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("ExecuteSql：" + Sqlstr + "，数据库操作错误：" + ex.Message);
                ShowMessageForm(ex.Message);
                isexec = false;
            }
            return isexec;
        }
        #endregion

        #region 执行一条带参的Sql语句
        /// <summary>
        /// 执行一条带参的Sql语句
        /// </summary>
        /// <param name="Sqlstr"></param>
        /// <returns></returns>
        public static bool ExecuteSql(string Sqlstr, SQLiteParameter[] param)
        {
            // Same contract as the overload without parameters: true after ExecuteNonQuery
            // returns, and false on any exception after logging and the form check.
            bool isexec = false;

            try
            {
                con = getConnection();

                SQLiteCommand sqlstr = new SQLiteCommand(con);
                sqlstr.CommandText = Sqlstr;
                sqlstr.Parameters.AddRange(param);
                sqlstr.ExecuteNonQuery();

                isexec = true;
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("ExecuteSql：" + Sqlstr + "，数据库操作错误：" + ex.Message);


                ShowMessageForm(ex.Message);
            }
            return isexec;
        }

        /// <summary>
        /// 显示可重试 or 取消
        /// </summary>
        /// <param name="message"></param>
        private static void ShowMessageForm(string message)
        {

            // Matches error texts by substring and sends an int code under the token
            // MessageSender_OpenForm. Whatever registers for that token decides what to show.
            // Branch order matters: a message containing LineNO, "exceeds current limit", getLine
            // and also getLabelIndex takes the first branch and sends 1, never 3. Messages that
            // match no branch send nothing and are only logged by the caller.
            if (message.Contains("LineNO") && message.Contains("exceeds current limit") &&message.Contains("getLine"))
            {
                Messenger.Default.Send<int>(1, "MessageSender_OpenForm");
            }
            else if (message.Contains("General error") && message.Contains("Unable to Run Query."))
            {
                // Code 2 is sent for a message containing both "General error" and "Unable to Run
                // Query.".
                Messenger.Default.Send<int>(2, "MessageSender_OpenForm");
            }
            else if (message.Contains("LineNO") && message.Contains("exceeds current limit") && message.Contains("getLabelIndex") && message.Contains("labelList must be specified"))
            {

                // Reached only when the text lacks getLine but has getLabelIndex and "labelList
                // must be specified" together with the LineNO limit words.
                Messenger.Default.Send<int>(3, "MessageSender_OpenForm");
            }

        }
        #endregion

        #region 执行多条带参数的SQL语句
        /// <summary>
        /// 执行多条带参数的SQL语句
        /// </summary>
        /// <param name="Sqlstr">SQL语句</param>
        /// <returns></returns>
        public static bool ExecuteSql(string Sqlstr, List<SQLiteParameter[]> paramList)
        {
            // Runs one statement once per parameter array inside a single transaction, so the
            // batch either commits as a whole or is rolled back.
            bool isOK = false;

            try
            {
                con = getConnection();

                using (SQLiteCommand sqlstr = new SQLiteCommand(con))
                {
                    using (SQLiteTransaction trans = con.BeginTransaction())
                    {
                        sqlstr.Transaction = trans;
                        try
                        {
                            sqlstr.CommandText = Sqlstr;
                            // An empty paramList runs nothing, commits an empty transaction and
                            // returns true.
                            foreach (var param in paramList)
                            {
                                sqlstr.Parameters.Clear();
                                sqlstr.Parameters.AddRange(param);
                                sqlstr.ExecuteNonQuery();
                            }
                            trans.Commit();
                            isOK = true;
                        }
                        catch (System.Exception ex)
                        {
                            // Rollback undoes every execution already done in this batch, and isOK
                            // stays false.
                            trans.Rollback();
                            Log4NetService.NotesToFile("SQL执行数据库操作错误：" + Sqlstr + "，数据库操作错误：" + ex.ToString());
                            ShowMessageForm(ex.Message);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Covers failures outside the transaction block, such as creating the command or
                // beginning the transaction on a connection that did not open.
                Log4NetService.NotesToFile("SQL执行数据库操作错误：" + Sqlstr + "，数据库操作错误：" + ex.ToString());
                ShowMessageForm(ex.Message);
            }

            // Every failure path leaves isOK false, so the statement is logged once more here on
            // top of the detailed entry.
            if (!isOK)
            {
                Log4NetService.NotesToFile("SQL执行数据库操作错误：" + Sqlstr);
            }

            return isOK;
        }
        #endregion

        #region 执行一条Sql语句并且返回执行结果
        /// <summary>
        /// 执行一条Sql语句并且返回执行结果
        /// </summary>
        /// <param name="Sqlstr"></param>
        /// <returns></returns>
        public static int execSqlInt(string Sqlstr)
        {
            // Returns the scalar result as an int, with 0 standing for a real zero, for no row,
            // for a NULL result and for an error alike.
            object scalar = null;

            int res = 0;

            try
            {
                con = getConnection();

                DbCommand sqlstr = new SQLiteCommand(con);

                sqlstr.CommandText = Sqlstr;

                scalar = sqlstr.ExecuteScalar();
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("execSqlInt语句执行结果：" + Sqlstr + "，数据库操作错误：" + ex.Message);

                ShowMessageForm(ex.Message);
            }

            // For example, SELECT MAX(x) on an empty table yields DBNull and returns 0, and a
            // boxed long 5 returns 5. This conversion sits outside the try, so a value beyond the
            // Int32 range raises OverflowException to the caller.
            if (scalar != null && scalar != DBNull.Value)
            {
                if (scalar.ToString().Length > 0)
                {
                    res = Convert.ToInt32(scalar);
                }
            }

            return res;
        }

        /// <summary>
        /// 执行一条Sql语句并且返回执行结果
        /// </summary>
        /// <param name="Sqlstr"></param>
        /// <returns></returns>
        public static int execSqlIntOne(string Sqlstr)
        {
            // Behaves like execSqlInt except when no value comes back.
            object scalar = null;

            int res = 0;

            try
            {
                con = getConnection();

                DbCommand sqlstr = new SQLiteCommand(con);

                sqlstr.CommandText = Sqlstr;

                scalar = sqlstr.ExecuteScalar();
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("execSqlInt语句执行结果：" + Sqlstr + "，数据库操作错误：" + ex.Message);

                ShowMessageForm(ex.Message);
            }

            if (scalar != null && scalar != DBNull.Value)
            {
                if (scalar.ToString().Length > 0)
                {
                    res = Convert.ToInt32(scalar);
                }
            }
            else
            {
                // Null or DBNull returns 10000 instead of 0. That covers no row, a NULL aggregate,
                // and an exception, which also leaves scalar null. An empty-text result still gives
                // 0.
                res = 10000;
            }

            return res;
        }

        /// <summary>
        /// 根据sql返回第一行第一列
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static object ExecuteScalar(string sql)
        {
            // Returns the raw first-row, first-column object through Dapper. Null stands for both
            // an error and an empty result.
            object result = null;

            try
            {
                con = getConnection();
                result = con.ExecuteScalar(sql);
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("ExecuteScalar语句执行结果：" + sql + "，数据库操作错误：" + ex.Message);

                ShowMessageForm(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 使用Dapper带参数执行SQL语句
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static object ExecuteScalar(string sql, object obj)
        {
            // Same as the one-argument overload, with obj's properties bound by Dapper as named
            // parameters.
            object result = null;

            try
            {
                con = getConnection();
                result = con.ExecuteScalar(sql, obj);
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("ExecuteScalar语句执行结果：" + sql + "，数据库操作错误：" + ex.Message);

                ShowMessageForm(ex.Message);
            }

            return result;
        }


        /// <summary>
        /// 检查数据文件是否受到损坏
        /// </summary>
        public static int CheckCorruption()
        {
            try
            {
                con = getConnection();
                SQLiteDataAdapter sqlite = new SQLiteDataAdapter("PRAGMA integrity_check", con);
                DataSet ds = new DataSet();
                sqlite.Fill(ds);
            }
            catch (System.Exception ex)
            {
                ShowMessageForm(ex.Message);
                if (ex.Message.Contains("malformed"))
                {
                    return -1;
                }
            }
            return 1;
        }
        #endregion

        #region ExecuteObject 获取第一行第一列的值（转换到T）
        /// <summary>
        /// 泛型，将CommandText生成的结果集赋值到T（返回值为第一行第一列的值）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="CommandText"></param>
        /// <returns></returns>
        public static T ExecuteObject<T>(string Sqlstr)
        {
            // Maps through ExecuteList<T>, which catches its own errors and returns null. The list
            // != null test below is therefore what handles a failed query, and this catch only
            // sees what ExecuteList lets through.
            List<T> list = new List<T>();
            try
            {
                list = ExecuteList<T>(Sqlstr);
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("执行语句出错：【" + Sqlstr + "】" + ex.Message);
                ShowMessageForm(ex.Message);
                return default(T);
            }
            if (list != null && list.Count > 0)
            {
                // T is built from the first row by DataSetToList's column-to-property matching.
                return list.First();
            }
            else
            {
                return default(T);
            }
        }

        /// <summary>
        /// 泛型，将CommandText生成的结果集赋值到T（返回值为第一行第一列的值）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="CommandText"></param>
        /// <returns></returns>
        public static T ExecuteObject<T>(string Sqlstr, object Param)
        {
            List<T> list = new List<T>();
            try
            {
                con = getConnection();

                // Dapper maps each row to T. For a simple T such as int or string it takes the
                // first column; for a class it matches columns to properties by name.
                IEnumerable<T> ls = con.Query<T>(Sqlstr, Param);
                foreach (var l in ls)
                {
                    list.Add(l);
                }
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("语句执行结果：【" + Sqlstr + "】数据库操作错误：" + ex.Message);

                ShowMessageForm(ex.Message);
            }
            // No row and an error both give default(T).
            if (list.Count > 0)
            {
                return list.First();
            }
            else
            {
                return default(T);
            }
        }

        #endregion

        #region ExecuteList 获取结果集合（转换到List<T>）
        /// <summary>
        /// 获取结果集合List<T>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="CommandText"></param>
        /// <returns></returns>
        public static List<T> ExecuteList<T>(string Sqlstr, object Param)
        {
            // Always returns a list, which is empty on error or when there are no rows. The
            // one-argument overload returns null on error instead.
            List<T> list = new List<T>();
            try
            {
                con = getConnection();
                IEnumerable<T> ls = con.Query<T>(Sqlstr, Param);
                foreach (var l in ls)
                {
                    list.Add(l);
                }
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("语句执行结果：【" + Sqlstr + "】数据库操作错误：" + ex.Message);

                ShowMessageForm(ex.Message);
            }
            return list;
        }

        /// <summary>
        /// 获取结果集合DataSet
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="CommandText"></param>
        /// <returns></returns>
        public static DataTable ExecuteDataTable(string SqlStr)
        {
            try
            {
                con = getConnection();

                SQLiteDataAdapter myda = new SQLiteDataAdapter(SqlStr, con);
                DataSet myds = new DataSet();
                myda.Fill(myds);

                // Only the first result table is returned. A statement that yields no result set
                // leaves the DataSet without tables, so Tables[0] throws and the catch turns that
                // into null.
                return myds.Tables[0];
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("语句执行结果：【" + SqlStr + "】数据库操作错误：" + ex.Message);
                ShowMessageForm(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 获取结果集合List<T>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="CommandText"></param>
        /// <returns></returns>
        public static List<T> ExecuteList<T>(string Sqlstr)
        {
            try
            {
                con = getConnection();

                SQLiteDataAdapter myda = new SQLiteDataAdapter(Sqlstr, con);
                DataSet myds = new DataSet();
                myda.Fill(myds);

                // Table 0 is mapped by DataSetToList, which matches column and property names
                // without regard to case.
                return DataSetToList<T>(myds, 0);
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("语句执行结果：【" + Sqlstr + "】数据库操作错误：" + ex.Message);
                ShowMessageForm(ex.Message);
            }

            return null;
        }
        #endregion

        /// <summary>
        /// 执行参数
        /// </summary>
        /// <param name="Sqlstr"></param>
        /// <param name="obj"></param>
        public static void ExecuteParamModel(string Sqlstr, object obj)
        {
            // Unlike the other helpers, this has no catch, so a failing open or query throws to
            // the caller. obj is filled in place from rows with Name and PValue columns.
            con = getConnection();
            SQLiteDataReader myReader = new SQLiteCommand(Sqlstr, con).ExecuteReader();
            ConvertToParamModel(myReader, obj);
        }

        /// <summary>
        /// 执行快捷键参数
        /// </summary>
        /// <param name="Sqlstr"></param>
        /// <param name="obj"></param>
        public static void ExecuteShortcutkeyParamModel(string Sqlstr, object obj)
        {
            // Same as ExecuteParamModel, but the rows are t_bi_shortcutkey rows (code, modifierskeyshow, key).
            con = getConnection();
            SQLiteDataReader myReader = new SQLiteCommand(Sqlstr, con).ExecuteReader();
            ConvertToshortcutkeyParamModel(myReader, obj);
        }

        #region ConvertToParamModel SqlDataReader(读取器)转换层（基于泛型）(转换到对象)
        /// <summary>
        /// SqlDataReader(读取器)转换为IList层（基于泛型）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static void ConvertToParamModel(IDataReader reader, object obj)
        {
            // Treats each row as one setting. The Name column picks the property with exactly that
            // name, case-sensitive, and PValue supplies its value. The value is converted to the
            // property type, or to the underlying type for a Nullable. Example: a row whose Name
            // equals an int? property's name with PValue "3" sets that property to 3. Rows whose
            // Name matches no property change nothing.
            Type t = obj.GetType();
            string Name = "";
            PropertyInfo[] Propertys = t.GetProperties();
            while (reader.Read())
            {
                foreach (PropertyInfo pi in Propertys)
                {
                    Name = pi.Name;
                    // Read-only properties and properties whose type name is List`1 are skipped.
                    if (pi.CanWrite && pi.PropertyType.Name != "List`1")
                    {
                        // A reader without a Name column throws here, outside the try, and the
                        // error reaches the caller.
                        if (reader["Name"]?.ToString() == Name)
                        {
                            try
                            {
                                object o = reader["PValue"];
                                // Null, DBNull or empty values leave the property unchanged, so it
                                // keeps what it held before.
                                if (o != DBNull.Value && o != null && o.ToString() != "")
                                {
                                    pi.SetValue(obj, Convert.ChangeType(o, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType), null);
                                }

                            }
                            catch (System.Exception ex)
                            {
                                // A value that cannot be converted is logged and skipped, so the
                                // remaining rows still load.
                                Log4NetService.NotesToFile("转换条形码打印时间字段出错：" + Name + ",错误信息：" + ex.Message);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// SqlDataReader(读取器)转换为快捷键IList层（基于泛型）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static void ConvertToshortcutkeyParamModel(IDataReader reader, object obj)
        {
            // Same mapping as ConvertToParamModel, but the code column selects the property and the
            // key is what is stored, joined again with its modifier as SetShortcutkeyParam split it
            // (modifierskeyshow "Ctrl" and key "S" give "Ctrl+S").
            Type t = obj.GetType();
            string Name = "";
            PropertyInfo[] Propertys = t.GetProperties();
            while (reader.Read())
            {
                foreach (PropertyInfo pi in Propertys)
                {
                    Name = pi.Name;
                    if (pi.CanWrite && pi.PropertyType.Name != "List`1")
                    {
                        if (reader["code"]?.ToString() == Name)
                        {
                            try
                            {
                                object o = string.IsNullOrEmpty(reader["modifierskeyshow"]?.ToString()) ? reader["key"] : reader["modifierskeyshow"] + "+" + reader["key"];
                                // Empty, null or DBNull entries leave the property untouched, and
                                // a failed conversion is logged without stopping later rows.
                                if (o != DBNull.Value && o != null && o.ToString() != "")
                                {
                                    pi.SetValue(obj, Convert.ChangeType(o, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType), null);
                                }

                            }
                            catch (System.Exception ex)
                            {
                                Log4NetService.NotesToFile("转换快捷键出错：" + Name + ",错误信息：" + ex.Message);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// 判断字段是否在SqlDataReader里存在
        /// </summary>
        /// <param name="idr"></param>
        /// <param name="ColumnName"></param>
        /// <returns></returns>
        private static bool DataReaderExist(IDataReader idr, string ColumnName)
        {
            // Scans the columns one by one with an exact, case-sensitive comparison. The column
            // count is read once when the loop starts.
            for (int count = idr.FieldCount, i = 0; i < count; i++)
            {
                if (idr.GetName(i).Equals(ColumnName))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region 数据行（DataRow）转Model
        /// <summary>
        /// 数据行（DataRow）转Model
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="DataRow"></param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow DataRow)
        {
            // A null row gives default(T). Otherwise T is created through its public parameterless
            // constructor, and only properties whose names appear as columns are set.
            if (DataRow == null) return default(T);

            T model = Activator.CreateInstance<T>();
            foreach (PropertyInfo p in typeof(T).GetProperties())
            {
                if (DataRow.Table.Columns.Contains(p.Name))
                {
                    try
                    {
                        if (DataRow[p.Name] != DBNull.Value)
                        {
                            p.SetValue(model, Convert.ChangeType(DataRow[p.Name], Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType), null);
                        }
                        else
                        {
                            // DBNull clears the property by passing null.
                            p.SetValue(model, null, null);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // A conversion error leaves that property at its constructed value, and
                        // the remaining properties are still mapped.
                        Log4NetService.NotesToFile("数据行（DataRow）转Model，字段名称 " + p + ",错误提示：" + ex.Message);
                        ShowMessageForm(ex.Message);
                    }
                }
            }
            return model;
        }
        #endregion

        #region DataSetToList 数据集（DataSet）转换层（基于泛型）
        /// <summary>
        /// 数据集（DataSet）转换层（基于泛型）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ds"></param>
        /// <param name="tableIndext">数据集第几个表</param>
        /// <returns></returns>
        public static List<T> DataSetToList<T>(DataSet ds, int tableIndext)
        {

            // Returns null rather than an empty list for a missing DataSet, a DataSet with no
            // tables or a negative index. An index past the last table throws.
            if (ds == null || ds.Tables.Count <= 0 || tableIndext < 0)
            {
                return null;
            }

            DataTable dt = ds.Tables[tableIndext];

            IList<T> list = new List<T>();
            PropertyInfo[] propertys = typeof(T).GetProperties();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // T needs a public parameterless constructor for Activator.CreateInstance.
                T t = Activator.CreateInstance<T>();

                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    foreach (PropertyInfo p in propertys)
                    {
                        // Names are compared after ToUpper, so a column USERID fills a property
                        // UserId.
                        if (dt.Columns[j].ColumnName.ToUpper().Equals(p.Name.ToUpper()))
                        {
                            try
                            {
                                // Null, DBNull and whitespace-only cells are skipped, leaving the
                                // property at its constructed value.
                                if (dt.Rows[i][j] != DBNull.Value && dt.Rows[i][j] != null && !string.IsNullOrWhiteSpace(dt.Rows[i][j].ToString()))
                                {
                                    if (p.PropertyType.IsEnum)
                                    {
                                        // The cast requires the cell to hold a boxed Int32. Any
                                        // other boxed type throws InvalidCastException, which the
                                        // catch logs before mapping continues.
                                        p.SetValue(t, (int)dt.Rows[i][j], null);
                                    }
                                    else
                                    {
                                        p.SetValue(t, Convert.ChangeType(dt.Rows[i][j], Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType), null);
                                    }
                                }                                    

                            }
                            catch (System.Exception ex)
                            {
                                Log4NetService.NotesToFile("数据集（DataSet）转换层（基于泛型）ExecuteList，字段名称 " + t + "," + p + ",错误提示：" + ex.Message);
                                ShowMessageForm(ex.Message);
                            }

                            // A column maps to at most one property, so the search stops at the
                            // first name match.
                            break;
                        }
                    }
                }

                list.Add(t);
            }

            // ToList copies the IList into a new List<T>.
            return list.ToList();
        }
        #endregion

        ///<summary>
        ///得到建表sql语句
        ///</summary>
        ///<returns></returns>
        public static string GetCreateTableSQL(string tableName, PropertyInfo[] pArray)
        {
            StringBuilder builder = new StringBuilder();
            string sql = string.Empty;
            // The table name is bracketed for SqlServer and inserted as given otherwise. Reading
            // DbHelper.DbContext creates the context and opens the connection if needed.
            if (DbHelper.DbContext.DbContextType == DbContextType.SqlServer)
            {
                sql = "CREATE TABLE [{0}] ({1})";
            }
            else
            {
                sql = "CREATE TABLE {0} ({1})";
            }
            foreach (PropertyInfo p in pArray)
            {
                // A property named id, in any case, becomes an INTEGER primary key, which
                // auto-increments only when it carries IdentityAttribute.
                if (p.Name.ToLower() == "id")
                {
                    builder.Append(p.Name);
                    if (p.GetCustomAttributes(typeof(Model.Attributes.IdentityAttribute), true).FirstOrDefault() != null)
                    {
                        builder.Append(" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT");
                    }
                    else
                    {
                        builder.Append(" INTEGER NOT NULL PRIMARY KEY");
                    }
                    builder.Append(",");
                }
                else
                {
                    builder.Append(p.Name);
                    // Example on SQLite: a string property Name with MaxLength(50) gives "Name
                    // VARCHAR(50)".
                    builder.Append(ConvetDbType(p));
                    if (p.GetCustomAttributes(typeof(DefaultValueAttribute), true).FirstOrDefault() != null)
                    {
                        DefaultValueAttribute attribute = p.GetCustomAttributes(typeof(DefaultValueAttribute), true).FirstOrDefault() as DefaultValueAttribute;
                        // The default's ToString text is appended without quoting, so
                        // [DefaultValue(0)] gives " DEFAULT 0".
                        builder.Append(" DEFAULT " + attribute.Value?.ToString() + "");
                    }
                    builder.Append(",");
                }
            }
            return string.Format(sql, tableName, builder.ToString().TrimEnd(','));
        }

        ///<summary>
        ///.Net类型转换数据库类型
        ///</summary>
        ///<returns></returns>
        public static string ConvetDbType(PropertyInfo type)
        {
            // Every result starts with a space so it can follow the column name directly.
            string result = string.Empty;
            if (DbHelper.DbContext.DbContextType == DbContextType.SqlServer)
            {
                // Switches on the full type name. A Nullable such as int? has the name
                // System.Nullable`1[System.Int32], so it falls to the default branch. Its BaseType
                // is System.ValueType, which gives NVARCHAR(200).
                switch (type.PropertyType.ToString())
                {
                    case "System.Byte[]":
                        result = " VARBINARY(8000)";
                        break;
                    case "System.IntPtr":
                        result = " INT";
                        break;
                    case "System.Decimal":
                        result = " DECIMAL(38,12)";
                        break;
                    case "System.Double":
                        result = " DECIMAL(38,12)";
                        break;
                    case "System.Single":
                        result = " DECIMAL(38,12)";
                        break;
                    case "System.Int64":
                        result = " INT";
                        break;
                    case "System.Boolean":
                        result = " TINYINT";
                        break;
                    case "System.DateTime":
                        result = " DATETIME";
                        break;
                    case "System.Guid":
                        result = " NVARCHAR(100)";
                        break;
                    case "System.String":
                        // MaxLength takes priority over Text. Strings with neither attribute get
                        // length 200.
                        if (type.GetCustomAttributes(typeof(MaxLengthAttribute), true).FirstOrDefault() != null)
                        {
                            MaxLengthAttribute attribute = type.GetCustomAttributes(typeof(MaxLengthAttribute), true).FirstOrDefault() as MaxLengthAttribute; 
                            result = " NVARCHAR(" + attribute.Length.ToString() + ")";
                        }
                        else if (type.GetCustomAttributes(typeof(TextAttribute), true).FirstOrDefault() is TextAttribute)
                        {
                            result = " NVARCHAR(4000)";
                        }
                        else
                        {
                            result = " NVARCHAR(200)";
                        }
                        break;
                    default:
                        // Enums become integer columns, and any other type not listed above maps
                        // to NVARCHAR(200).
                        if (type.PropertyType.BaseType.FullName == "System.Enum")
                        {
                            result = " INTEGER";
                        }
                        else
                        {
                            result = " NVARCHAR(200)";
                        }
                        break;
                }
            }
            else
            {
                // The SQLite branch distinguishes only byte arrays, strings and enums. Every other
                // type, numeric or not, gets VARCHAR(200).
                switch (type.PropertyType.ToString())
                {
                    case "System.Byte[]":
                        result = " BLOB";
                        break;
                    case "System.String":
                        // As in the SqlServer branch, MaxLength wins over Text, and a string with
                        // neither becomes VARCHAR(200).
                        if (type.GetCustomAttributes(typeof(MaxLengthAttribute), true).FirstOrDefault() != null)
                        {
                            MaxLengthAttribute attribute = type.GetCustomAttributes(typeof(MaxLengthAttribute), true).FirstOrDefault() as MaxLengthAttribute;
                            result = " VARCHAR(" + attribute.Length.ToString() + ")";
                        }
                        else if (type.GetCustomAttributes(typeof(TextAttribute), true).FirstOrDefault() is TextAttribute)
                        {
                            result = " TEXT";
                        }
                        else
                        {
                            result = " VARCHAR(200)";
                        }
                        break;
                    default:
                        // Enum properties map to INT, which SQLite gives integer affinity.
                        if (type.PropertyType.BaseType.FullName == "System.Enum")
                        {
                            result = " INT";
                        }
                        else
                        {
                            result = " VARCHAR(200)";
                        }
                        break;
                }
            }
            return result;
        }
        #endregion
    }
}
