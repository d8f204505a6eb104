/*
 * Turns typed lambda filters into SQL text for one entity type and runs it through the shared
 * database context. It covers paging, counts, sums, existence checks, inserts, bulk inserts,
 * updates with concurrency checks and deletes. Builder calls such as Where, Set, OrderBy, GroupBy,
 * Filter and Skip only record expressions and paging in instance fields. Each terminal call then
 * has the private Build methods render those fields into one statement, with table and column
 * names taken from the global metadata provider. Values travel in one shared parameter dictionary
 * that entity mapping and the expression resolvers fill. Nothing resets the recorded state, so
 * whatever an instance holds carries into every later statement it runs.
 */
using Dapper.Expressions;
using Model;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;

namespace Dapper
{
    /// <summary>
    /// Holds the recorded parts of a query for T; every public terminal method builds its SQL from
    /// the same fields, so the order of builder calls matters only where a list keeps call order
    /// (conditions, sort terms, groups).
    /// </summary>
    public class DbQuery<T> : IDbQuery<T>
    {
        /// <summary>
        /// Runs every statement. Its DbContextType chooses between SQL Server and SQLite syntax for
        /// paging and bulk insert, and its isTransaction flag decides whether entity and list
        /// inserts and entity updates go through ExecuteNoTransaction.
        /// </summary>
        private readonly IDbContext _context;
        /// <summary>
        /// Columns to leave out, set by Filter. The select, insert, bulk insert and update builders
        /// resolve it to comma-separated text, split it and skip any column whose name appears in
        /// it.
        /// </summary>
        private Expression _getColumnExpression;
        /// <summary>
        /// Projection set by the typed Select, Single, Sum and SumAsync overloads. When null,
        /// BuildColumnExpression falls back to every mapped column; Sum reuses it as the text
        /// inside SUM().
        /// </summary>
        private Expression _selectExpression;
        /// <summary>
        /// Column expression set by the typed Count overloads; it becomes the select list of the
        /// count statement only when no GroupBy is recorded.
        /// </summary>
        private Expression _countExpression;

        /// <summary>
        /// Named values sent with every statement this instance runs against _parameters.
        /// AddParameters writes entity values into it, and the where, having and set resolvers are
        /// handed it while rendering, so the clauses of one chain and their values share this
        /// dictionary.
        /// </summary>
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        /// <summary>
        /// Paging state read by BuildSelectPageExpression; its starting Index of -1 means no paging
        /// clause until Skip, Take, Page or Single sets it.
        /// </summary>
        private readonly PageInfo _page = new PageInfo();
        /// <summary>
        /// Table hint text stored by With; the select builder wraps it as a WITH (...) clause when
        /// it is not empty.
        /// </summary>
        private string _with = string.Empty;
        /// <summary>
        /// Conditions in the order Where added them; the first opens the WHERE clause and the rest
        /// are joined with AND.
        /// </summary>
        private readonly List<Expression> _whereExpressions = new List<Expression>();
        /// <summary>
        /// Column/value pairs for an explicit SET clause. When this list is empty, the entity
        /// update path writes every eligible mapped column instead.
        /// </summary>
        private readonly List<ExpressionPair> _setExpressions = new List<ExpressionPair>();
        /// <summary>
        /// Sort terms in call order, so the first OrderBy or OrderByDescending call is the primary
        /// sort.
        /// </summary>
        private readonly List<OrderPair> _orderExpressions = new List<OrderPair>();
        /// <summary>
        /// Group terms joined by commas behind GROUP BY; their presence also turns a count into a
        /// count of groups.
        /// </summary>
        private readonly List<Expression> _groupbyExpressions = new List<Expression>();
        /// <summary>
        /// HAVING conditions, joined with AND like the WHERE list and rendered with the same
        /// parameter dictionary.
        /// </summary>
        private readonly List<Expression> _havingExpressions = new List<Expression>();

        /// <summary>
        /// Only stores the context; no metadata is read and no SQL is built until a terminal method
        /// runs.
        /// </summary>
        public DbQuery(IDbContext context)
        {
            _context = context;
        }

        /// <summary>
        ///  添加参数
        /// </summary>
        /// <param name="entity"></param>
        private void AddParameters(T entity)
        {
            // The mapper's deserializer flattens the entity into name/value pairs; the insert
            // builder and bulk insert look these entries up by the C# property name, which is why
            // insert and update statements bind values as @CsharpName.
            var deserializer = GlobalSettings.EntityMapperProvider.GetDeserializer(typeof(T));
            var columns = deserializer(entity);
            foreach (var column in columns)
            {
                // Overwriting an existing key lets the same instance take a second entity: its
                // values replace the first one's instead of Add throwing on a duplicate key.
                if (_parameters.ContainsKey(column.Key))
                {
                    _parameters[column.Key] = column.Value;
                }
                else
                {
                    _parameters.Add(column.Key, column.Value);
                }
            }
        }
        /// <summary>
        /// 生成统计语句
        /// </summary>
        /// <returns></returns>
        private string BuildCountExpression()
        {
            // The count runs over the same table and WHERE conditions that Select would use;
            // ordering, paging and HAVING are not part of it.
            var table = GetTableInfo().TableName;
            var sColumn = "COUNT(*)";
            var where = BuildWhereExpression();
            var sPageList = BuildGroupExpression();
            if (sPageList.Length > 0)
            {
                // Remove(0, 10) cuts the ten characters of the leading " GROUP BY " so the grouped
                // columns become the inner select list. Example: a group that resolves to DeptId
                // gives SELECT DeptId FROM t WHERE ... GROUP BY DeptId, and the wrapper below
                // counts one row per distinct DeptId.
                sColumn = sPageList.Remove(0, 10);
            }
            else if (_countExpression != null)
            {
                // Without grouping, a typed Count expression replaces COUNT(*) as the select list;
                // ExecuteScalar then reads the first column of the first row of whatever it
                // selects.
                sColumn = new SelectExpressionResovle(_countExpression).Resovle();
            }
            var sqlStr = "SELECT " + sColumn + " FROM " + table + where + sPageList;
            if (sPageList.Length > 0)
            {
                // The derived table gets the alias ss because SQL Server rejects a subquery in
                // FROM without a name.
                sqlStr = "SELECT COUNT(*) FROM (" + sqlStr + ") ss";
                return sqlStr;
            }
            return sqlStr;
        }

        /// <summary>
        /// 生成求和语句
        /// </summary>
        /// <returns></returns>
        private string BuildSumExpression()
        {
            // Only WHERE applies here; groups, HAVING, sort terms and paging recorded on the
            // instance are left out. BuildColumnExpression renders the expression set by Sum, so a
            // sum over a column that resolves to Amount becomes SELECT SUM(Amount) FROM table
            // WHERE ....
            var table = GetTableInfo().TableName;
            var column = "SUM(" + BuildColumnExpression() + ")";
            var where = BuildWhereExpression();
            return "SELECT " + column + " FROM " + table + where;
        }

        /// <summary>
        /// 生成按主键查询语句
        /// </summary>
        /// <returns></returns>
        private string BuildGetExpression()
        {
            var table = GetTableInfo().TableName;
            var columns = GetColumnInfo();
            var column = BuildColumnExpression();
            // First() throws InvalidOperationException when no column is marked as primary key.
            // The key value is bound as @ID by Get and GetAsync, which pass their own dictionary
            // rather than _parameters, so recorded Where conditions are not part of this lookup.
            var where = " WHERE " + columns.Where(c => c.IsPrimaryKey).First().ColumnName + " = @ID";
            return "SELECT " + column + " FROM " + table + where;
        }

        /// <summary>
        /// 生成分页语句
        /// </summary>
        /// <returns></returns>
        private string BuildSelectPageExpression()
        {
            var table = GetTableInfo().TableName;
            var column = BuildColumnExpression();
            var where = BuildWhereExpression();
            var group = BuildGroupExpression();
            var having = BuildHavingExpression();
            var order = BuildOrderExpression();
            // Turns the hint text from With into a WITH (...) clause before it is placed into the
            // statement.
            var withText = string.Empty;
            if (_with != string.Empty)
            {
                withText = " WITH (" + _with + ") ";
            }
            string sql;
            // Index 0 comes from Take, Single or the first page on SQLite; SQL Server then takes
            // the first rows with TOP. Example: Take(10) gives SELECT TOP 10 ... FROM table ....
            if (_page.Index == 0 && _context.DbContextType == DbContextType.SqlServer)
            {
                sql = string.Format("SELECT TOP {0} {1} FROM {2}{3}{4}{5}{6}{7}", _page.Count, column, table, withText, where, group, having, order);
            }
            else if (_page.Index == 0 && _context.DbContextType == DbContextType.Sqlite)
            {
                // A count of 0 still emits LIMIT 0, so Take(0) on SQLite returns no rows rather
                // than every row.
                if (_page.Count == 0)
                {
                    sql = "SELECT " + column + " FROM " + table + withText + where + group + having + order + " LIMIT 0";
                }
                else
                {
                    sql = string.Format("SELECT {0} FROM {1}{2}{3}{4}{5}{6} LIMIT {7}", column, table, withText, where, group, having, order, _page.Count);
                }
            }
            else if (_page.Index > 0 && _context.DbContextType == DbContextType.SqlServer)
            {
                // OFFSET ... FETCH on SQL Server requires an ORDER BY, so the constant ORDER BY
                // (SELECT 0) is supplied when no sort term was recorded. Here Index is a row
                // offset: Page(3, 20) passes (3 - 1) * 20, giving OFFSET 40 ROWS FETCH NEXT 20
                // ROWS ONLY.
                if (order == string.Empty)
                {
                    order = " ORDER BY (SELECT 0)";
                }
                string number = string.Format(" OFFSET {0} ROWS FETCH NEXT {1} ROWS ONLY", _page.Index, _page.Count);
                sql = "SELECT " + column + " FROM " + table + withText + where + group + having + order + number;
            }
            else if (_page.Index > 0 && _context.DbContextType == DbContextType.Sqlite)
            {
                // Without a sort term, SQLite pages are taken in ROWID order so consecutive pages
                // follow one sequence.
                if (order == string.Empty)
                {
                    order = " ORDER BY ROWID";
                }
                // On SQLite Index is a page number and is multiplied by Count here: Page(3, 20)
                // passes Skip(2, 20), giving LIMIT 20 OFFSET 40. A direct Skip call on SQLite
                // therefore takes a page number, not a row count.
                string number = string.Format(" LIMIT {0} OFFSET {1}", _page.Count, _page.Index * _page.Count);
                sql = "SELECT " + column + " FROM " + table + withText + where + group + having + order + number;
            }
            else
            {
                // An Index below 0, the starting -1 when no paging was set, returns every matching
                // row with no limit.
                sql = "SELECT " + column + " FROM " + table + withText + where + group + having + order;
            }
            return sql;
        }

        /// <summary>
        /// 生成插入语句
        /// </summary>
        /// <returns></returns>
        private string BuildInsertExpression(bool isReturnId)
        {
            var toTableName = GetTableInfo().TableName;
            // Columns named by Filter are left out of the insert.
            var filters = new GroupExpressionResovle(_getColumnExpression).Resovle().Split(',');
            var columnInfos = GetColumnInfo();
            IEnumerable<DbColumnMetaInfo> columns;
            // For IdentityTable the identity column stays in the column list, so the value carried
            // by the entity is written; every other table leaves identity columns for the database
            // to generate.
            if (toTableName == "IdentityTable")
            {
                // Complex-type and not-mapped columns are never inserted. A column with a database
                // default is included only when the entity supplied a non-null value for it;
                // otherwise it is omitted and the default applies.
                columns = columnInfos
                    .Where(c => !filters.Contains(c.ColumnName) && c.IsNotMapped == false)
                    .Where(c => c.IsComplexType == false)
                    .Where(c => !c.IsDefault || (_parameters.ContainsKey(c.CsharpName) && _parameters[c.CsharpName] != null));
            }
            else
            {
                columns = columnInfos
                    .Where(c => !filters.Contains(c.ColumnName) && c.IsNotMapped == false && c.IsIdentity == false)
                    .Where(c => c.IsComplexType == false)
                    .Where(c => !c.IsDefault || (_parameters.ContainsKey(c.CsharpName) && _parameters[c.CsharpName] != null));
            }
            var keys = string.Join(",", from p in columns select p.ColumnName);
            // The column list uses database column names while the placeholders use C# property
            // names, matching the keys AddParameters stored.
            var vals = string.Join(",", from p in columns select "@" + p.CsharpName);
            var sql = $"INSERT INTO {toTableName} ({keys}) VALUES ({vals})";
            if (isReturnId)
            {
                // SCOPE_IDENTITY() on SQL Server and LAST_INSERT_ROWID() otherwise return the key
                // of the row just inserted, so the scalar result of the two-statement batch is the new key.
                sql += _context.DbContextType == DbContextType.SqlServer ? ";SELECT CAST(SCOPE_IDENTITY() AS INT)" : ";SELECT LAST_INSERT_ROWID()";
            }
            return sql;
        }

        private DbTableMetaInfo GetTableInfo()
        {
            // Table metadata for T from the global provider; its TableName is written unquoted
            // into every statement.
            return GlobalSettings.DbMetaInfoProvider.GetTable(typeof(T));
        }

        private List<DbColumnMetaInfo> GetColumnInfo()
        {
            // Column metadata for T; the flags on each entry (primary key, identity, default, not
            // mapped, complex type, concurrency check) decide which columns each statement uses.
            return GlobalSettings.DbMetaInfoProvider.GetColumns(typeof(T));
        }

        /// <summary>
        /// 批量插入数据
        /// </summary>
        /// <param name="entitys"></param>
        /// <param name="commandTimeout"></param>
        /// <param name="isReplace"></param>
        /// <returns></returns>
        private int InsertListData(IEnumerable<T> entitys, int? commandTimeout, bool isReplace = false)
        {
            string toTableName = GetTableInfo().TableName;
            var filters = new GroupExpressionResovle(_getColumnExpression).Resovle().Split(',');
            // Same column choice as the single insert except that identity columns are always
            // dropped and default columns are always kept, since all entities share one statement.
            List<DbColumnMetaInfo> columns = GetColumnInfo().Where(c => c.IsComplexType == false).ToList().Where((DbColumnMetaInfo c) => !filters.Contains(c.ColumnName) && c.IsNotMapped == false && c.IsIdentity == false).ToList();
            string keys = string.Join(",", from p in columns
                                           select p.ColumnName);
            // Placeholders are @ plus the C# property name; each parameter below takes its
            // name from the deserializer's key.
            string keystr = string.Join(",", from p in columns
                                           select "@" + p.CsharpName);
            StringBuilder builder = new StringBuilder();
            // With isReplace the statement is SQLite's REPLACE INTO, which deletes any row that
            // conflicts on a unique or primary key before inserting the new one; plain INSERT
            // fails on such a conflict.
            builder.Append($"{(isReplace ? "REPLACE" : "INSERT")} INTO {toTableName} ({keys}) VALUES ({keystr})");
            var deserializer = GlobalSettings.EntityMapperProvider.GetDeserializer(typeof(T));
            List<T> entityList = entitys.ToList();
            List<SQLiteParameter[]> parameterSets = new List<SQLiteParameter[]>();
            // One parameter array per entity, all run with the same statement text; null values
            // become DBNull.Value, the ADO.NET marker for SQL NULL.
            foreach  (var item in entityList)
            {
                var columnDict = deserializer(item);
                var data = new SQLiteParameter[columnDict.Count];
                var i = 0;
                foreach (var c in columnDict)
                {
                    data[i] = new SQLiteParameter($"@{c.Key}", c.Value == null ? DBNull.Value : c.Value);
                    i++;
                }
                parameterSets.Add(data);
            }
            string sql = builder.Remove(builder.Length - 1, 0).ToString();
            // Inside an open transaction the list goes through ExecuteNoTransaction, otherwise
            // through Execute; the returned number is whatever the context reports for the whole
            // list.
            if (_context.isTransaction)
            {
                return _context.ExecuteNoTransaction(sql, parameterSets, commandTimeout, null);
            }
            return _context.Execute(sql, parameterSets, commandTimeout, null);
        }

        /// <summary>
        /// 生成批量插入语句
        /// </summary>
        /// <param name="entitys"></param>
        /// <returns></returns>
        private string BuildBulkInsertExpression(IEnumerable<T> entitys)
        {
            var toTableName = GetTableInfo().TableName;
            var filters = new GroupExpressionResovle(_getColumnExpression).Resovle().Split(',');
            var columns = GetColumnInfo().Where(c => c.IsComplexType == false).ToList()
                .Where(c => !filters.Contains(c.ColumnName) && c.IsNotMapped == false && c.IsIdentity == false).ToList();
            var keys = string.Join(",", from p in columns select p.ColumnName);
            // Values are written as literals into one multi-row INSERT built only for SQL Server;
            // every other context type throws NotSupportedException, so the async list InsertAsync
            // fails on SQLite.
            if (_context.DbContextType != DbContextType.SqlServer)
            {
                throw new NotSupportedException();
            }

            var builder = new StringBuilder();
            builder.Append($"INSERT INTO {toTableName} ({keys}) VALUES ");
            var deserializer = GlobalSettings.EntityMapperProvider.GetDeserializer(typeof(T));
            var entityList = entitys.ToList();
            // Each entity becomes one parenthesised row, with commas between values and between
            // rows. Example: two entities over columns Name and Qty give INSERT INTO t (Name,Qty)
            // VALUES ('a',1),('b',2).
            for (int i = 0; i < entityList.Count; i++)
            {
                var values = deserializer(entityList[i]);
                builder.Append("(");
                for (int j = 0; j < columns.Count; j++)
                {
                    var column = columns[j];
                    // Values are looked up by C# property name, so every selected column needs an
                    // entry in the deserializer's output.
                    var value = values[column.CsharpName];
                    if (value == null)
                    {
                        // DEFAULT lets the database fill a column that has a default; other null
                        // values are written as NULL.
                        builder.Append(column.IsDefault ? "DEFAULT" : "NULL");
                    }
                    else if (column.CsharpType == typeof(bool) || column.CsharpType == typeof(bool?))
                    {
                        // Booleans are written as 1 or 0.
                        builder.Append(Convert.ToBoolean(value) ? 1 : 0);
                    }
                    else if (column.CsharpType == typeof(DateTime) || column.CsharpType == typeof(DateTime?))
                    {
                        // Dates are written as quoted text in yyyy-MM-dd HH:mm:ss.fff form,
                        // keeping milliseconds.
                        builder.Append(string.Format("'{0:yyyy-MM-dd HH:mm:ss.fff}'", value));
                    }
                    else if (column.CsharpType.IsValueType || (Nullable.GetUnderlyingType(column.CsharpType)?.IsValueType ?? false))
                    {
                        // Other value types, including nullable ones, are appended unquoted
                        // through their ToString form.
                        builder.Append(value);
                    }
                    else
                    {
                        // Everything else is treated as text and wrapped in single quotes after
                        // EscapeString.
                        var escaped = EscapeString(value.ToString());
                        builder.Append("'" + escaped + "'");
                    }
                    if (j + 1 < columns.Count)
                    {
                        builder.Append(",");
                    }
                }
                builder.Append(")");
                if (i + 1 < entityList.Count)
                {
                    builder.Append(",");
                }
            }
            return builder.Remove(builder.Length - 1, 0).ToString();
        }

        /// <summary>
        /// 生成更新语句
        /// </summary>
        /// <returns></returns>
        private string BuildUpdateExpression()
        {
            var toTable = GetTableInfo().TableName;
            // With Set pairs recorded, the statement is only those pairs plus the recorded Where
            // conditions; entity values and the concurrency column play no part.
            if (_setExpressions.Count > 0)
            {
                var where = BuildWhereExpression();
                var exec = BuildSetExpression();
                return $"UPDATE {toTable}{exec}{where}";
            }

            // Entity update: every mapped column except filtered, complex-type, identity, primary
            // key, not-mapped and concurrency-check columns is set from the parameter named after
            // its C# property.
            var filters = new GroupExpressionResovle(_getColumnExpression).Resovle().Split(',');
            var whereText = BuildWhereExpression();
            var columns = GetColumnInfo();
            var sets = columns
                .Where(c => !filters.Contains(c.ColumnName))
                .Where(c => c.IsComplexType == false)
                .Where(c => !c.IsIdentity && !c.IsPrimaryKey && !c.IsNotMapped)
                .Where(c => !c.IsConcurrencyCheck)
                .Select(c => c.ColumnName + " = @" + c.CsharpName);
            // With no Where recorded, the row is found by its primary key, or by the first column
            // when none is marked. A concurrency column adds a match on its current value, so a
            // row changed since it was read matches nothing and the update affects 0 rows.
            if (string.IsNullOrEmpty(whereText))
            {
                var key = columns.Where(c => c.IsPrimaryKey).FirstOrDefault() ?? columns.First();
                whereText = " WHERE " + key.ColumnName + " = @" + key.CsharpName;
                if (columns.Exists(c => c.IsConcurrencyCheck))
                {
                    var concurrency = columns.Where(c => c.IsConcurrencyCheck).FirstOrDefault();
                    whereText = whereText + " AND " + concurrency.ColumnName + " = @" + concurrency.CsharpName;
                }
            }
            var sql = "UPDATE " + toTable + " SET " + string.Join(",", sets);
            // 并发列写入新值
            if (columns.Exists(c => c.IsConcurrencyCheck))
            {
                // The concurrency column is set to a new value under the parameter New plus its C#
                // name, while the WHERE still compares the old value. Value types get whole
                // seconds since the Unix epoch in UTC, other types a 32-character GUID string.
                // A value left under this key by an earlier update is overwritten.
                var concurrency = columns.Where(c => c.IsConcurrencyCheck).FirstOrDefault();
                sql = sql + "," + concurrency.ColumnName + " = @New" + concurrency.CsharpName;
                if (concurrency.CsharpType.IsValueType)
                {
                    int timestamp = Convert.ToInt32((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
                    _parameters["New" + concurrency.CsharpName] = timestamp;
                }
                else
                {
                    string version = Guid.NewGuid().ToString("N");
                    _parameters["New" + concurrency.CsharpName] = version;
                }
            }
            // The WHERE text goes last, after every SET pair.
            sql += whereText;
            return sql;
        }

        /// <summary>
        /// 设置字段
        /// </summary>
        /// <returns></returns>
        private string BuildSetExpression()
        {
            // 设置参数
            var filters = new StringBuilder();
            // Each pair renders as column = value: the column side is resolved without parameters
            // and the value side is given _parameters. The constant Set overload stores
            // Expression.Constant(value), while the lambda overload lets the value refer to other
            // columns of T.
            foreach (var item in _setExpressions)
            {
                var sfilter = new BooleanExpressionResovle(item.Column).Resovle();
                // 获取数值参数集合
                var pairfilter = new BooleanExpressionResovle(item.Result, _parameters).Resovle();
                // 设置条件
                filters.Append($" {sfilter} = {pairfilter},");
            }
            var exec = string.Empty;
            if (filters.Length > 0)
            {
                // Drops the trailing comma left by the loop; BuildUpdateExpression calls this
                // method only when at least one pair exists.
                filters.Remove(filters.Length - 1, 1);
                exec = string.Format(" set {0}", filters);
            }
            return exec;
        }

        /// <summary>
        /// 生成删除语句
        /// </summary>
        /// <returns></returns>
        private string BuildDeleteExpression()
        {
            var toTableName = GetTableInfo().TableName;
            // With no Where recorded the WHERE text is empty and the statement deletes every row
            // of the table.
            var where = BuildWhereExpression();
            var sb = new StringBuilder();
            // 删除数据
            sb.Append($"delete from {toTableName}{ where}");
            return sb.ToString();
        }

        /// <summary>
        /// 字符串转义
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string EscapeString(string value)
        {
            // Single quotes are doubled, which is how SQL writes a quote inside a literal, and
            // outside SQL Server a backslash is put before '-', '\', '*' and '@'. Example: on SQL
            // Server O'Neil-2 becomes O''Neil-2.
            var sb = new StringBuilder();
            foreach (var ch in value)
            {
                if (ch == '\'')
                {
                    sb.Append("''");
                    continue;
                }
                if (_context.DbContextType != DbContextType.SqlServer && (ch == '-' || ch == '\\' || ch == '*' || ch == '@'))
                {
                    sb.Append('\\');
                }
                sb.Append(ch);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 生成存在的语句
        /// </summary>
        /// <returns></returns>
        private string BuildIsExistsExpression()
        {
            var toTable = GetTableInfo().TableName;
            var where = BuildWhereExpression();
            var group = BuildGroupExpression();
            var having = BuildHavingExpression();
            // The inner SELECT 1 carries WHERE, GROUP BY and HAVING, so with grouping it tests
            // whether any group passes HAVING; sort terms and paging are ignored. The CASE turns
            // EXISTS into one 1/0 value read by ExecuteScalar<bool>.
            return $"SELECT (CASE WHEN EXISTS (SELECT 1 FROM {toTable}{where}{group}{having}) THEN  1 ELSE 0 END)";
        }

        /// <summary>
        /// 生成查询列
        /// </summary>
        /// <returns></returns>
        private string BuildColumnExpression()
        {
            // With no projection, every mapped column not named by Filter is selected, aliased to
            // its property name when the names differ so rows map onto T. Example: column bill_no
            // for property BillNo renders as bill_no AS BillNo.
            if (_selectExpression == null)
            {
                var filters = new GroupExpressionResovle(_getColumnExpression).Resovle().Split(',');
                var columns = GetColumnInfo()
                    .Where(c => !filters.Contains(c.ColumnName) && c.IsNotMapped == false)
                    .Select(c => c.ColumnName != c.CsharpName ? c.ColumnName + " AS " + c.CsharpName : c.CsharpName);
                return string.Join(",", columns);
            }
            return new SelectExpressionResovle(_selectExpression).Resovle();
        }

        /// <summary>
        /// 生成条件语句
        /// </summary>
        /// <returns></returns>
        private string BuildWhereExpression()
        {
            var sb = new StringBuilder();
            // The first list element opens with WHERE and the rest join with AND. An empty list
            // gives an empty string, which every caller appends as is.
            foreach (var item in _whereExpressions)
            {
                var filter = new BooleanExpressionResovle(item, _parameters).Resovle();
                if (item == _whereExpressions.First())
                {
                    sb.Append(" WHERE " + filter);
                }
                else
                {
                    sb.Append(" AND " + filter);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 生成分组语句
        /// </summary>
        /// <returns></returns>
        private string BuildGroupExpression()
        {
            var sb = new StringBuilder();
            // Each group term's resolved text is joined with commas behind " GROUP BY ";
            // BuildCountExpression relies on this exact prefix when it cuts it off.
            foreach (var item in _groupbyExpressions)
            {
                var filter = new GroupExpressionResovle(item).Resovle();
                sb.Append(filter + ",");
            }
            var group = string.Empty;
            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);
                group = string.Format(" GROUP BY {0}", sb);
            }
            return group;
        }

        /// <summary>
        /// 生成HAVING语句
        /// </summary>
        /// <returns></returns>
        private string BuildHavingExpression()
        {
            var sb = new StringBuilder();
            // Same shape as the WHERE builder: the first condition opens HAVING and later ones
            // join with AND, rendered with the shared parameter dictionary.
            foreach (var item in _havingExpressions)
            {
                var filter = new BooleanExpressionResovle(item, _parameters).Resovle();
                if (item == _havingExpressions.First())
                {
                    sb.Append(" HAVING " + filter);
                }
                else
                {
                    sb.Append(" AND " + filter);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 生成排序语句
        /// </summary>
        /// <returns></returns>
        private string BuildOrderExpression()
        {
            var sb = new StringBuilder();
            // ORDER BY is written once before the first term, each term is followed by a comma,
            // and Trim removes the last one. No terms give an empty string, which the paging
            // branches test for.
            foreach (var item in _orderExpressions)
            {
                if (item == _orderExpressions.First())
                {
                    sb.Append(" ORDER BY ");
                }
                var filter = new OrderExpressionResovle(item.Expression, item.IsAscOrder).Resovle();
                sb.Append(filter);
                sb.Append(",");
            }
            return sb.ToString().Trim(new char[] { ',' });
        }

        /// <summary>
        /// Gets an entity from the database by its ID.
        /// </summary>
        /// <param name="id">The ID of the entity to get.</param>
        /// <returns>The entity with the corresponding ID.</returns>
        public async Task<T> GetAsync(object id)
        {
            // Returns default(T) when no row has that key.
            var sqlStr = BuildGetExpression();
            var parameters = new Dictionary<string, object>() { { "@ID", id } };
            return (await _context.QueryAsync<T>(sqlStr, parameters)).FirstOrDefault();
        }

        /// <summary>
        /// Retrieves the number of entities that match the current filter as an asynchronous operation.
        /// </summary>
        /// <param name="commandTimeout">The timeout value for the command</param>
        /// <returns>The number of entities that match the current filter</returns>
        public Task<int> CountAsync(int? commandTimeout = null)
        {
            // Runs the statement from BuildCountExpression, so GroupBy, Filter-free WHERE
            // conditions and a typed Count expression all shape the result.
            var sqlStr = BuildCountExpression();
            return _context.ExecuteScalarAsync<int>(sqlStr, _parameters, commandTimeout);
        }

        /// <summary>
        /// Retrieves the number of entities that match the current filter as an asynchronous operation.
        /// </summary>
        /// <typeparam name="TResult">The type of the result to be returned.</typeparam>
        /// <param name="expression">The lambda expression used to filter the entities.</param>
        /// <returns>The number of entities that match the current filter.</returns>
        public Task<int> CountAsync<TResult>(Expression<Func<T, TResult>> expression)
        {
            // The expression stays stored, so later counts on this instance use it too.
            _countExpression = expression;
            return CountAsync();
        }

        /// <summary>
        /// Deletes the current filter as an asynchronous operation.
        /// </summary>
        /// <param name="commandTimeout">The timeout value for the command.</param>
        /// <returns>The number of entities that were deleted.</returns>
        public Task<int> DeleteAsync(int? commandTimeout = null)
        {
            // Runs the recorded conditions as a DELETE; with none recorded every row of the table
            // is removed.
            var sqlStr = BuildDeleteExpression();
            return _context.ExecuteAsync(sqlStr, _parameters, commandTimeout);
        }

        /// <summary>
        /// Deletes the entities that match the given expression asynchronously.
        /// </summary>
        /// <param name="expression">The expression used to filter the entities.</param>
        /// <returns>The number of entities that were deleted.</returns>
        public Task<int> DeleteAsync(Expression<Func<T, bool>> expression)
        {
            // The condition is added to any already recorded, and the delete uses all of them.
            Where(expression: expression);

            return DeleteAsync();
        }

        /// <summary>
        /// 判断是否存在
        /// </summary>
        /// <param name="commandTimeout"></param>
        /// <returns></returns>
        public Task<bool> ExistsAsync(int? commandTimeout = null)
        {
            // Returns the single true/false value produced by the CASE in BuildIsExistsExpression.
            var sqlStr = BuildIsExistsExpression();
            return _context.ExecuteScalarAsync<bool>(sqlStr, _parameters, commandTimeout);
        }

        /// <summary>
        /// 判断是否存在
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public Task<bool> ExistsAsync(Expression<Func<T, bool>> expression)
        {
            // The condition is added to the recorded ones, so earlier Where calls still apply.
            Where(expression: expression);

            return ExistsAsync();
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="commandTimeout"></param>
        /// <returns></returns>
        public Task<int> UpdateAsync(int? commandTimeout = null)
        {
            // Without Set pairs nothing is sent and the task completes with 0.
            if (_setExpressions.Count > 0)
            {
                var sqlStr = BuildUpdateExpression();
                return _context.ExecuteAsync(sqlStr, _parameters, commandTimeout);
            }
            return Task.FromResult(0);
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public async Task<int> UpdateAsync(T entity)
        {
            // The entity's values are added before the statement is built, so the SET and key
            // parameters come from this entity.
            AddParameters(entity);
            var sqlStr = BuildUpdateExpression();
            var count = await _context.ExecuteAsync(sqlStr, _parameters);
            // Zero affected rows with a concurrency column means the key or the version no longer
            // matched, reported as DbUpdateConcurrencyException; without such a column a zero
            // count is returned as is.
            if (GetColumnInfo().Exists(c => c.IsConcurrencyCheck) && count == 0)
            {
                throw new DbUpdateConcurrencyException("更新失败，数据已被修改");
            }
            return count;
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public Task<int> InsertAsync(T entity)
        {
            // Inserts one entity through BuildInsertExpression and returns the count the context
            // reports.
            AddParameters(entity);
            var sqlStr = BuildInsertExpression(false);
            return _context.ExecuteAsync(sqlStr, _parameters);
        }

        /// <summary>
        /// 批量插入数据
        /// </summary>
        /// <param name="entitys"></param>
        /// <param name="commandTimeout"></param>
        /// <returns></returns>
        public async Task<int> InsertAsync(IEnumerable<T> entitys, int? commandTimeout = null)
        {
            // Null or empty input returns 0 without building a statement.
            if (entitys == null || entitys.Count() == 0)
            { return 0; }
            var sqlStr = BuildBulkInsertExpression(entitys);
            return await _context.ExecuteAsync(sqlStr, _parameters, commandTimeout);
        }

        /// <summary>
        /// 插入数据并返回编号
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public Task<int> InsertReturnIdAsync(T entity)
        {
            // The scalar result is the new key from the query BuildInsertExpression appends, read as an int.
            AddParameters(entity);
            var sqlStr = BuildInsertExpression(true);
            return _context.ExecuteScalarAsync<int>(sqlStr, _parameters);
        }

        /// <summary>
        /// 求和
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="expression"></param>
        /// <param name="commandTimeout"></param>
        /// <returns></returns>
        public async Task<TResult> SumAsync<TResult>(Expression<Func<T, TResult>> expression, int? commandTimeout = null)
        {
            // Setting _selectExpression also changes later Select calls on this instance, which
            // will project the same expression.
            _selectExpression = expression;
            var sqlStr = BuildSumExpression();
            return await _context.ExecuteScalarAsync<TResult>(sqlStr, _parameters, commandTimeout);
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="commandTimeout"></param>
        /// <returns></returns>
        public Task<IEnumerable<T>> SelectAsync(int? commandTimeout = null)
        {
            // Builds the paged select from every recorded clause and maps the rows onto T.
            string commandText = BuildSelectPageExpression();
            return _context.QueryAsync<T>(commandText, _parameters, commandTimeout);
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="expression"></param>
        /// <param name="commandTimeout"></param>
        /// <returns></returns>
        public Task<IEnumerable<TResult>> SelectAsync<TResult>(Expression<Func<T, TResult>> expression, int? commandTimeout = null)
        {
            // The projection replaces the default column list, and rows are mapped onto TResult.
            _selectExpression = expression;
            string commandText = BuildSelectPageExpression();
            return _context.QueryAsync<TResult>(commandText, _parameters, commandTimeout);
        }

        /// <summary>
        /// 单例
        /// </summary>
        /// <param name="commandTimeout"></param>
        /// <returns></returns>
        public async Task<T> SingleAsync(int? commandTimeout = null)
        {
            // Take(1) replaces any earlier paging, so the result is the first row of the filtered,
            // ordered set, or default when there is none.
            Take(1);
            var entities = await SelectAsync(commandTimeout);
            return entities.FirstOrDefault();
        }

        /// <summary>
        /// 单例
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="expression"></param>
        /// <param name="commandTimeout"></param>
        /// <returns></returns>
        public async Task<TResult> SingleAsync<TResult>(Expression<Func<T, TResult>> expression, int? commandTimeout = null)
        {
            // Take(1) also replaces earlier paging here before the projected select runs.
            Take(1);
            var entities = await this.SelectAsync(expression: expression, commandTimeout: commandTimeout);
            return entities.FirstOrDefault();
        }

        /// <summary>
        /// 按编号查询
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public T Get(object id)
        {
            // Same key lookup as GetAsync, run synchronously.
            var sqlStr = BuildGetExpression();
            var parameters = new Dictionary<string, object>() { { "@ID", id } };
            return _context.Query<T>(sqlStr, parameters).FirstOrDefault();
        }

        /// <summary>
        /// 统计数量
        /// </summary>
        /// <param name="commandTimeout"></param>
        /// <returns></returns>
        public int Count(int? commandTimeout = null)
        {
            // Synchronous form of CountAsync over the same statement.
            var sqlStr = BuildCountExpression();
            return _context.ExecuteScalar<int>(sqlStr, _parameters, commandTimeout, null, true);
        }

        /// <summary>
        /// 统计数量
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="expression"></param>
        /// <returns></returns>
        public int Count<TResult>(Expression<Func<T, TResult>> expression)
        {
            // The expression stays stored for later counts on this instance.
            _countExpression = expression;
            return Count();
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public int Insert(T entity)
        {
            AddParameters(entity);

            var commandText = BuildInsertExpression(false);

            // Inside a transaction the insert goes through ExecuteNoTransaction, as list inserts
            // and entity updates do; InsertReturnId makes no such check.
            if (_context.isTransaction)
            {
                return _context.ExecuteNoTransaction(commandText, _parameters);
            }

            return _context.Execute(commandText, _parameters);
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public int InsertReturnId(T entity)
        {
            AddParameters(entity);

            // Appends the new-key query and reads the new key as the scalar result.
            var commandText = BuildInsertExpression(true);

            return _context.ExecuteScalar<int>(commandText, _parameters, null, null, true);
        }
        /// <summary>
        /// 批量插入数据
        /// </summary>
        /// <param name="entitys"></param>
        /// <param name="commandTimeout"></param>
        public int Insert(IEnumerable<T> entitys, int? commandTimeout = null)
        {
            // Null or empty input returns 0; otherwise the rows are inserted with one
            // parameterised statement per entity.
            if (entitys == null || entitys.Count() == 0)
            { return 0; }
            return InsertListData(entitys, commandTimeout);
        }
        /// <summary>
        /// Same as the list Insert but with REPLACE INTO, so a row that clashes on a unique or
        /// primary key is replaced instead of failing.
        /// </summary>
        public int Replace(IEnumerable<T> entitys, int? commandTimeout = null)
        {
            if (entitys == null || entitys.Count() == 0)
            { return 0; }
            return InsertListData(entitys, commandTimeout,true);
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="commandTimeout"></param>
        /// <returns></returns>
        public int Update(int? commandTimeout = null)
        {
            // Without Set pairs nothing is sent and 0 is returned.
            if (_setExpressions.Count > 0)
            {
                var commandText = BuildUpdateExpression();
                return _context.Execute(commandText, _parameters, commandTimeout);
            }
            return 0;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public int Update(T entity)
        {
            // The entity's values feed the SET and key parameters built by BuildUpdateExpression.
            AddParameters(entity);
            var commandText = BuildUpdateExpression();
            var count = 0;
            if (_context.isTransaction)
            {
                count = _context.ExecuteNoTransaction(commandText, _parameters);
            }
            else
            {
                count = _context.Execute(commandText, _parameters);
            }
            // A concurrency column with zero affected rows raises DbUpdateConcurrencyException, as
            // in UpdateAsync.
            if (GetColumnInfo().Exists(c => c.IsConcurrencyCheck) && count == 0)
            {
                throw new DbUpdateConcurrencyException("更新失败，数据已被修改");
            }
            return count;
        }

        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="sTableName"></param>
        /// <returns></returns>
        public bool TableExist(string sTableName)
        {
            int iCount = 0;
            try
            {
                // Looks the name up in sqlite_master, so the answer is only meaningful on SQLite;
                // the name is bound as a parameter.
                string sql = "SELECT COUNT(*)  FROM sqlite_master  where type='table'  AND name = @name";
                var parameters = new Dictionary<string, object>() { { "name", sTableName } };
                object countValue = _context.ExecuteScalar<int>(sql, parameters, null, null, true);
                if (countValue != null)
                {
                    iCount = int.Parse(countValue.ToString());
                }
                if (iCount > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and reported as false, the same answer as a missing
                // table.
                Log4NetService.NotesToFile("表是否存在异常:" + e.Message);
                return false;
            }
        }
        /// <summary>
        /// 批量编辑
        /// </summary>
        /// <param name="updateList"></param>
        /// <param name="sid"></param>
        /// <param name="spid"></param>
        /// <returns></returns>
        public bool BatchUpdateList( IEnumerable<T> updateList, int sid, int spid)
        {
            var tableName = GetTableInfo().TableName;
            // An empty list never touches the table itself; for FK_Bill, FK_Group and FH_Order it
            // records a pending approval item in OP_Work instead, and the method returns false in
            // every empty case.
            if (updateList == null || updateList.Count() == 0)
            {
                if (tableName == "FK_Bill" || tableName == "FK_Group" || tableName == "FH_Order")
                {
                    // 添加一条审批代办信息到组表：OP_Work
                    string sqltext = string.Format("INSERT INTO OP_Work(Data,SubjectType,Subject,DocumentId,FKWorkStateId,OPId) VALUES('',{1},(select Name from OP_Subject where Id={1}),{2},(select 1 from OP_WorkState where Subject={1} and Rank=0),(SELECT  Id FROM OP_Employee WHERE id NOT IN (" +
                        "SELECT  EmployeeId FROM BD_Department_Employee WHERE DepartmentId IN( SELECT DepartmentId FROM BD_Department_Employee WHERE EmployeeId IN (SELECT  Id FROM OP_Employee WHERE" +
                        " Code='TCEO') AND IsDepMain=1) AND IsDepMain =1) AND Code='TCEO')) ", tableName, sid, spid);
                    // sid and spid are formatted into the text: sid as the subject type and the
                    // key for the subject name and work-state lookups, spid as DocumentId; OPId
                    // comes from a nested lookup on OP_Employee by Code.
                    _context.ExecuteBool(sqltext, null);
                }
                return false;
            }
            // Steps run in order and each runs only if the one before succeeded: drop any old
            // copy, copy the table into a table named with the suffix _B, replace the list rows
            // into that copy, delete every row from the table, copy the rows back, then empty the
            // copy. Example: FK_Bill uses FK_Bill_B.
            string subTabName = tableName + "_B";
            if (TableExist(subTabName))
            {
                //执行删除子表历史数据   
                var sql = string.Format("DROP TABLE {0}", subTabName);
                _context.ExecuteBool(sql, null);
            }
            // 先备份原表为B表
            // The copy is made from the table's own CREATE statement (SQLite keeps it as "CREATE
            // TABLE name (...)"), so it has the same primary key and the replace below updates
            // rows instead of adding a second row with the same key; then the rows are copied in.
            var createSql = _context.ExecuteScalar<string>("SELECT sql FROM sqlite_master WHERE type='table' AND name = @name", new Dictionary<string, object>() { { "name", tableName } }, null, null, true);
            var backupSql = string.Format("CREATE TABLE {0}{1};INSERT INTO {0} SELECT * FROM {2}", subTabName, createSql.Substring(("CREATE TABLE " + tableName).Length), tableName);
            if (_context.ExecuteBool(backupSql, null))
            {
                // 将更新数据存入B表
                if (ReplaceData(subTabName, "", updateList?.ToList()))
                {
                    // 清空原表
                    var clearDataSql = string.Format("DELETE FROM {0} ;", tableName);

                    // The table is cleared only after ReplaceData reported success for the copy. A
                    // failing later step undoes nothing: if the copy-back fails, the rows exist
                    // only in the _B table.
                    if (_context.ExecuteBool(clearDataSql, null))
                    {
                        // 从B表写回原表
                        var insertSql = string.Format("insert or replace into {0} select * from {1} order by rowid", tableName, subTabName);
                        if (_context.ExecuteBool(insertSql, null))
                        {
                            // 清空B表
                            var insertSubSql = string.Format("DELETE FROM {0} ;", subTabName);
                            // The result of emptying the _B table becomes the method's result; the
                            // empty table remains until the next call drops it.
                            return _context.ExecuteBool(insertSubSql, null);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 替换数据
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="data"></param>
        /// <param name="listData"></param>
        /// <returns></returns>
        public bool ReplaceData<TEntity>(string tablename, string data, List<TEntity> listData = null)
        {
            // WHERE 1=2 matches no rows, so the DataTable carries only the column layout of
            // tablename, used to decide which properties of TEntity are written.
            string sql = string.Format("select * from {0} where 1=2", tablename);
            var dtMain = ExecuteDataTable(sql);
            // A null table means ExecuteDataTable caught and logged an error, such as a missing
            // table.
            if (dtMain == null || dtMain.Columns.Count <= 0)
            {
                Log4NetService.NotesToFile("表" + tablename + "不存在！");
                return false;
            }
            if (listData == null)
            {
                // The JSON text in data is read only when no list is passed.
                listData = JsonConvert.DeserializeObject<List<TEntity>>(data);
            }
            // An empty or null list counts as success with nothing written.
            if (listData == null || listData.Count <= 0) return true;

            // Rows are written in batches of 5000, and page is Count / 5000 + 1. Example: 12000
            // rows give 3 batches (0-4999, 5000-9999, 10000-11999); exactly 5000 rows give 2, and
            // the second is empty and skipped because its field list stays blank.
            int page = listData.Count / 5000 + 1;
            // Public properties are matched to table columns by exact name; properties without a
            // matching column are ignored.
            var pis = typeof(TEntity).GetProperties();

            for (int k = 0; k < page; k++)
            {
                string sqlStr = "";
                string sFieldStr = "";
                string sValStr = "";
                var parameter = new List<SQLiteParameter[]>();
                for (int i = k * 5000; i < (k + 1) * 5000; i++)
                {
                    if (i >= listData.Count) break;

                    List<SQLiteParameter> sqlParams = new List<SQLiteParameter>();
                    foreach (var pi in pis)
                    {
                        var name = pi.Name;
                        if (dtMain.Columns.Contains(name))
                        {
                            var val = pi.GetValue(listData[i], null);
                            // The column and placeholder lists are built only while reading the
                            // first row of each batch; every row binds the same property names, so
                            // one statement serves the whole batch.
                            if (i == k * 5000)
                            {
                                sFieldStr += (sFieldStr.Length == 0 ? "" : ",") + name;
                                sValStr += (sValStr.Length == 0 ? "@" : ",@") + name;
                            }
                            SQLiteParameter sqlParam = new SQLiteParameter();
                            sqlParam.ParameterName = "@" + name;
                            // null is sent as DBNull.Value so the column receives SQL NULL.
                            sqlParam.Value = val == null ? DBNull.Value : val;
                            sqlParams.Add(sqlParam);
                        }
                    }
                    if (sqlParams.Count > 0)
                    {
                        SQLiteParameter[] prm = sqlParams.ToArray();
                        parameter.Add(prm);
                    }
                }
                if (!string.IsNullOrWhiteSpace(sFieldStr))
                {
                    sqlStr = String.Format("replace into {0}({1}) values ({2})", tablename, sFieldStr, sValStr);
                    // Each batch runs in its own transaction. A batch whose Execute returns 0 or
                    // less is rolled back and the method returns false, while batches committed
                    // before it stay written.
                    _context.BeginTransaction();
                    int iCount;
                    try
                    {
                        iCount = _context.Execute(sqlStr, parameter);
                    }
                    catch
                    {
                        _context.RollbackTransaction();
                        throw;
                    }
                    if (iCount <= 0)
                    {
                        _context.RollbackTransaction();
                        return false;
                    }
                    _context.CommitTransaction();
                }
            }
            return true;
        }
        /// <summary>
        /// 执行Query，返回DataTable对象,输出成功的数据
        /// </summary>
        /// <param name="SqlStr"></param>
        /// <returns></returns>
        public DataTable ExecuteDataTable(string SqlStr)
        {
            try
            {
                // Runs the text on the context's connection through a SQLite adapter and returns
                // the first result table. Any error is logged with the SQL text and null is
                // returned, which ReplaceData treats as a missing table.
                SQLiteDataAdapter objAdapter = new SQLiteDataAdapter(SqlStr, _context.Connection);
                var ds = new DataSet();
                objAdapter.Fill(ds);
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile($"数据库命令错误:SQLID-" + SqlStr + "\r\n发生错误:" + e.Message);
                return null;
            }
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="commandTimeout"></param>
        /// <returns></returns>
        public int Delete(int? commandTimeout = null)
        {
            // Synchronous delete with the recorded conditions; with none, every row of the table
            // is removed.
            var commandText = BuildDeleteExpression();
            return _context.Execute(commandText, _parameters, commandTimeout);
        }

        /// <summary>
        /// Deletes a specified number of records or entities.
        /// </summary>
        /// <param name="expression">Expression used to filter which records or entities to delete.</param>
        /// <returns>The number of records or entities that were deleted.</returns>
        public int Delete(Expression<Func<T, bool>> expression)
        {
            // The condition joins any already recorded before the delete runs.
            this.Where(expression: expression);
            return Delete();
        }

        /// <summary>
        /// This method checks if an element exists in the list based on the given command timeout.
        /// </summary>
        /// <param name="commandTimeout">The maximum amount of time the command is allowed to run before it is canceled.</param>
        /// <returns>True if the element exists, false otherwise.</returns>
        public bool Exists(int? commandTimeout = null)
        {
            // Synchronous form of ExistsAsync over the same CASE WHEN EXISTS statement.
            var commandText = BuildIsExistsExpression();
            return _context.ExecuteScalar<bool>(commandText, _parameters, commandTimeout, null,true);
        }

        /// <summary>
        /// Checks if any records exist that match a given expression.
        /// </summary>
        /// <param name="expression">The expression to check for matches.</param>
        /// <returns>True if any records match the expression, false otherwise.</returns>
        public bool Exists(Expression<Func<T, bool>> expression)
        {
            // The condition joins the recorded ones, so earlier Where calls still narrow the
            // check.
            this.Where(expression: expression);

            return this.Exists();
        }

        /// <summary>
        /// 添加列
        /// </summary>
        /// <param name="column"></param>
        /// <param name="value"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public IDbQuery<T> Set<TResult>(Expression<Func<T, TResult>> column, TResult value, bool condition = true)
        {
            // The value is wrapped as a constant expression so BuildSetExpression resolves both
            // Set overloads the same way.
            if (condition)
            {
                _setExpressions.Add(new ExpressionPair { Column = column, Result = Expression.Constant(value) });
            }
            return this;
        }

        /// <summary>
        /// 添加列
        /// </summary>
        /// <param name="column"></param>
        /// <param name="expression"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public IDbQuery<T> Set<TResult>(Expression<Func<T, TResult>> column, Expression<Func<T, TResult>> expression, bool condition = true)
        {
            // The value side is a lambda over T, so it can compute the new value from the row's
            // own columns.
            if (condition)
            {
                _setExpressions.Add(new ExpressionPair { Column = column, Result = expression });
            }
            return this;
        }

        /// <summary>
        /// 添加分组
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public IDbQuery<T> GroupBy<TResult>(Expression<Func<T, TResult>> expression)
        {
            // Group terms keep call order and are rendered comma-separated.
            _groupbyExpressions.Add(expression);
            return this;
        }

        /// <summary>
        /// 添加HAVING
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public IDbQuery<T> Having(Expression<Func<T, bool>> expression, bool condition = true)
        {
            // A false condition leaves the query unchanged, so optional HAVING clauses can be
            // chained inline.
            if (condition)
            {
                _havingExpressions.Add(expression);
            }
            return this;
        }

        /// <summary>
        /// 排序
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="expression"></param>
        /// <returns></returns>
        public IDbQuery<T> OrderBy<TResult>(Expression<Func<T, TResult>> expression)
        {
            // Ascending term; terms keep call order, so earlier calls sort first.
            _orderExpressions.Add(new OrderPair { IsAscOrder = true, Expression = expression });
            return this;
        }

        /// <summary>
        /// 排序
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="expression"></param>
        /// <returns></returns>
        public IDbQuery<T> OrderByDescending<TResult>(Expression<Func<T, TResult>> expression)
        {
            // Descending term, rendered by the order resolver with IsAscOrder false.
            _orderExpressions.Add(new OrderPair { IsAscOrder = false, Expression = expression });
            return this;
        }

        /// <summary>
        /// Filters the expression using the specified column function.
        /// </summary>
        /// <param name="column">The function that projects the specified column from the entity.</param>
        /// <returns>An instance of the DbQuery with the specified column filter applied.</returns>
        public IDbQuery<T> Filter<TResult>(Expression<Func<T, TResult>> column)
        {
            // Replaces any earlier filter; its resolved text is split on commas and compared with
            // column names to drop columns from select, insert and update lists.
            _getColumnExpression = column;
            return this;
        }

        /// <summary>
        /// Returns a query representing the specified page and count.
        /// </summary>
        /// <param name="index">The index of the page.</param>
        /// <param name="count">The number of items per page.</param>
        /// <param name="condition">Optional filter to apply.</param>
        /// <returns>An IDbQuery representing the specified page.</returns>
        public IDbQuery<T> Page(int index, int count, bool condition = true)
        {
            // index is 1-based. SQLite receives index - 1 as a page number and SQL Server receives
            // (index - 1) * count as a row offset; see BuildSelectPageExpression for both
            // formulas.
            if (condition)
            {
                if (_context.DbContextType == DbContextType.Sqlite)
                {
                    Skip(index - 1, count);
                }
                else
                {
                    Skip((index - 1) * count, count);
                }
            }
            return this;
        }

        /// <summary>
        /// Applies a lock on a table for concurrency control.
        /// </summary>
        /// <param name="lockname">The name of the lock to apply.</param>
        /// <returns>Returns an instance of the DbQuery class.</returns>
        public IDbQuery<T> With(string lockname)
        {
            // The leading space keeps the hint apart from the table name once
            // BuildSelectPageExpression wraps it.
            _with = " " + lockname;
            return this;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="commandTimeout"></param>
        /// <returns></returns>
        public IEnumerable<T> Select(int? commandTimeout = null)
        {
            // Synchronous select over every recorded clause, mapped onto T.
            var sqlStr = BuildSelectPageExpression();
            return _context.Query<T>(sqlStr, _parameters, commandTimeout);
        }

        /// <summary>
        /// Returns the sum of the specified expression in the database.
        /// </summary>
        /// <param name="expression">The expression to calculate the sum of.</param>
        /// <param name="commandTimeout">The command timeout in seconds.</param>
        /// <returns>The sum of the specified expression in the database.</returns>
        public TResult Sum<TResult>(Expression<Func<T, TResult>> expression, int? commandTimeout = null)
        {
            // The expression stays stored, so later Select calls on this instance project it as
            // well.
            _selectExpression = expression;

            var sqlStr = BuildSumExpression();

            return _context.ExecuteScalar<TResult>(sqlStr, _parameters, commandTimeout, null, true);
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="expression"></param>
        /// <param name="commandTimeout"></param>
        /// <returns></returns>
        public IEnumerable<TResult> Select<TResult>(Expression<Func<T, TResult>> expression, int? commandTimeout = null)
        {
            // The projection replaces the default column list and rows are mapped onto TResult.
            _selectExpression = expression;

            var commandText = BuildSelectPageExpression();

            return _context.Query<TResult>(commandText, _parameters, commandTimeout);
        }

        /// <summary>
        /// 单例
        /// </summary>
        /// <param name="commandTimeout"></param>
        /// <returns></returns>
        public T Single(int? commandTimeout = null)
        {
            // Take(1) overrides earlier paging before the select runs.
            this.Take(1);

            return Select(commandTimeout).FirstOrDefault();
        }

        /// <summary>
        /// 单例
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="expression"></param>
        /// <param name="commandTimeout"></param>
        /// <returns></returns>
        public TResult Single<TResult>(Expression<Func<T, TResult>> expression, int? commandTimeout = null)
        {
            // Take(1) overrides earlier paging before the projected select runs.
            this.Take(1);

            return Select(expression: expression, commandTimeout: commandTimeout).FirstOrDefault();
        }

        /// <summary>
        /// 添加跳跃数量
        /// </summary>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IDbQuery<T> Skip(int index, int count, bool condition = true)
        {
            // Index means a row offset on SQL Server and a page number on SQLite; a false
            // condition keeps the current paging.
            if (condition)
            {
                _page.Index = index;
                _page.Count = count;
            }
            return this;
        }

        /// <summary>
        /// Takes the specified number of elements from the beginning of the sequence.
        /// </summary>
        /// <param name="count">The number of elements to take.</param>
        /// <param name="condition">A boolean value that determines if the Take operation is conditional (optional).</param>
        /// <returns>The IDbQuery object with the Take operation applied.</returns>
        public IDbQuery<T> Take(int count, bool condition = true)
        {
            if (condition)
            {
                // Index 0 selects the TOP or LIMIT branch of the select builder, so count rows are
                // returned from the start.
                Skip(0, count);
            }
            return this;
        }

        /// <summary>
        /// 添加条件
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public IDbQuery<T> Where(Expression<Func<T, bool>> expression, bool condition = true)
        {
            // A false condition leaves the query unchanged, so optional filters can be chained
            // inline.
            if (condition)
            {
                _whereExpressions.Add(expression);
            }
            return this;
        }

        public bool BulkInsertList<TEntity>(IEnumerable<TEntity> list)
        {

            return false;
        }

        private class PageInfo
        {
            /// <summary>
            /// -1 marks that no paging was requested; Skip and Take overwrite it.
            /// </summary>
            public int Index { get; set; } = -1;

            public int Count { get; set; }
        }

        /// <summary>
        /// One sort term and its direction, kept in the order it was added.
        /// </summary>
        private class OrderPair
        {
            public bool IsAscOrder { get; set; } = true;

            public Expression Expression { get; set; }
        }

        /// <summary>
        /// Target column and value expression of one SET assignment.
        /// </summary>
        private class ExpressionPair
        {
            public Expression Column { get; set; }

            public Expression Result { get; set; }
        }
    }
}
