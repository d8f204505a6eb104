/*
 * Builds and runs SQL for entity type T from a fluent chain of calls. Builder methods such as
 * Where, Set, OrderBy, GroupBy, Having, Page and Filter only record expressions or paging values
 * in instance fields. A terminal call (Select, Count, Insert, Update, Delete, Exists, Sum, Single
 * or an async form) assembles the statement from those fields and passes it, with the shared
 * _params dictionary, to the IDbContext. Table and column metadata come from GlobalSettings
 * providers, and the entity mapper turns each entity into a name/value dictionary. Builder calls
 * must come before the terminal call, and nothing is cleared afterwards, so conditions,
 * parameters, projections and paging carry into later calls on the same instance.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Linq.Expressions;
using Model;
using System.Threading.Tasks;
using Dapper.Expressions;
using System.Data;
using Newtonsoft.Json;
using SeviceLayer;
using SeviceLayer.DbService;

namespace Dapper
{
    /// <summary>
    /// Query object over T whose fields accumulate across calls; a fresh instance starts with no
    /// conditions, no projection and no paging.
    /// </summary>
    public class DbQuery<T> : IDbQuery<T>
    {
        /// <summary>
        /// Runs every statement and supplies the database type, the transaction state and the
        /// connection used by ExecuteDataTable.
        /// </summary>
        private readonly IDbContext _context;

        /// <summary>
        /// Member selector set by Filter; its resolved column names are left out of the select
        /// list, of inserts and of entity updates.
        /// </summary>
        private Expression filters;
        /// <summary>
        /// Projection used by Select&lt;TResult&gt;, Single&lt;TResult&gt; and Sum; once set it is
        /// also used by later argument-less selects on this instance, because
        /// GetSelectExpressionSql checks it first.
        /// </summary>
        private Expression SelectExpression;
        /// <summary>
        /// Column expression for Count&lt;TResult&gt;; GetCountSql uses it only when no GroupBy has
        /// been recorded.
        /// </summary>
        private Expression CountExpression;

        /// <summary>
        /// Parameter values shared by all generated statements: filled from entities by
        /// setParamFromEntity, handed to the expression resolvers, and sent with each command.
        /// </summary>
        private readonly Dictionary<string, object> _params = new Dictionary<string, object>();

        /// <summary>
        /// Paging state; PageIndex starts at -1, and at that value GetPageExpressionSql adds no row
        /// limit.
        /// </summary>
        private readonly Pages _pages = new Pages();
        /// <summary>
        /// Raw table hint text from With, placed inside WITH ( ... ) right after the table name.
        /// </summary>
        private string _withData = String.Empty;
        /// <summary>
        /// Conditions joined with AND into the WHERE clause, in the order they were added.
        /// </summary>
        private readonly List<Expression> _whereExpression = new List<Expression>();
        /// <summary>
        /// Recorded SET pairs; while this list is non-empty every update uses them instead of the
        /// entity's columns.
        /// </summary>
        private readonly List<SetExpressionModel> _setExpressions = new List<SetExpressionModel>();
        /// <summary>
        /// Sort keys in the order OrderBy and OrderByDescending were called.
        /// </summary>
        private readonly List<OrderExpressionModel> _orderByExpressions = new List<OrderExpressionModel>();
        /// <summary>
        /// Grouping expressions; when any exist, the count query switches to counting groups.
        /// </summary>
        private readonly List<Expression> _groupByExpression = new List<Expression>();
        /// <summary>
        /// Conditions for the HAVING clause, joined with AND.
        /// </summary>
        private readonly List<Expression> _havingExpression = new List<Expression>();
        public DbQuery(IDbContext context)
        {
            _context = context;
        }
        #region 私有方法
        /// <summary>
        /// 设置反射实体参数的参数
        /// </summary>
        private void setParamFromEntity(T entity)
        {
            // The mapper turns the entity into a dictionary keyed by property name, and these keys
            // are what the generated @Property placeholders refer to.
            foreach (var k in GlobalSettings.EntityMapperProvider.GetDeserializer(typeof(T)).Invoke(entity))
            {
                // Existing keys are overwritten rather than added, because Dictionary.Add throws
                // on a duplicate key when the same instance inserts or updates more than once.
                if (_params.ContainsKey(k.Key))
                {
                    _params[k.Key] = k.Value;
                }
                else
                {
                    _params.Add(k.Key, k.Value);
                }
            }
        }
        /// <summary>
        /// SQL语句获取行数
        /// </summary>
        /// <returns></returns>
        private string GetCountSql()
        {
            // Produces the row count for the recorded conditions, or the group count when GroupBy
            // was used.
            var tableName = GetTableMetaInfo().TableName;
            var select = " * ";
            var where = GetWhereExpressionSql();
            var groupBy = GetGroupByExpressionSql();
            if (groupBy.Length > 0)
            {
                // GetGroupByExpressionSql returns text that starts with the 10 characters " GROUP
                // BY ", so removing them leaves the bare column list: " GROUP BY Dept,Year"
                // becomes "Dept,Year".
                select = groupBy.Remove(0, 10);
            }
            else if (CountExpression != null)
            {
                select = new SelectExpressionResovle(CountExpression).Resovle();
            }

            // Without grouping this is COUNT(*) over matching rows, or COUNT(column) from
            // CountExpression, which in SQL counts only the non-null values of that column.
            var sql = " SELECT COUNT(" + select + ") FROM " + tableName + where + groupBy;

            // With grouping, the grouped select becomes a derived table and COUNT(*) counts its
            // rows, so ten rows spread over three departments give 3.
            if (groupBy.Length > 0)
            {
                sql = " SELECT COUNT(*) FROM ( SELECT " + select + " FROM " + tableName + where + groupBy + " ) AS COUNTSET ";
                return sql;
            }

            return sql;
        }
        /// <summary>
        /// SQL语句获取汇总信息
        /// </summary>
        /// <returns></returns>
        private string GetSumSql()
        {
            var tableName = GetTableMetaInfo().TableName;
            // The projection set by the caller is wrapped in SUM(); only WHERE conditions are
            // added, with no grouping or ordering.
            var sql = " SELECT SUM(" + GetSelectExpressionSql() + ") FROM " + tableName;
            var where = GetWhereExpressionSql();
            sql = sql + where;
            return sql;
        }

        /// <summary>
        /// 获取分页语句
        /// </summary>
        /// <returns>分页语句</returns>
        private string GetPageExpressionSql()
        {
            var tableName = GetTableMetaInfo().TableName;
            var select = GetSelectExpressionSql();
            var where = GetWhereExpressionSql();
            var groupBy = GetGroupByExpressionSql();
            var having = GetHavingExpressionSql();
            var orderBy = GetOrderByExpressionSql();

            // With("NOLOCK") produces " WITH ( NOLOCK ) " between the table name and the WHERE
            // clause.
            var withData = String.Empty;
            if (_withData != String.Empty)
            {
                withData = " WITH ( " + _withData + " ) ";
            }
            //SqlServer && 取第一页( 效率高)
            string Page = "";
            // PageIndex 0 is the value Take sets, so the first page on SQL Server uses TOP:
            // Take(10) gives SELECT TOP 10 ....
            if (_pages.PageIndex == 0 && _context.DbContextType == DbContextType.SqlServer)
            {
                Page = string.Format(@" SELECT TOP {0} {1} FROM {2}{3}{4}{5}{6}{7}", _pages.PageCount, select, tableName, withData, where, groupBy, having, orderBy);
            }
            else if (_pages.PageIndex == 0 && _context.DbContextType == DbContextType.Sqlite)
            {
                // Both SQLite first-page forms end in limit PageCount, so Take(1) from Single
                // gives "limit 1".
                if (_pages.PageCount == 0)
                {
                    Page = " SELECT  " + select + " FROM " + tableName + withData + where + groupBy + having + orderBy + " limit " + _pages.PageCount;
                }
                else
                {
                    Page = string.Format(@"SELECT {0} FROM {1} {2} {3} {4} {5} {6} limit  {7}", select, tableName, withData, where, groupBy, having, orderBy, _pages.PageCount);
                }

            }
            else if (_pages.PageIndex > 0 && _context.DbContextType == DbContextType.SqlServer)
            {
                // SQL Server accepts OFFSET ... FETCH only after an ORDER BY, so ORDER BY (SELECT
                // NULL) is supplied when no sort key was recorded, and row order is then
                // unspecified.
                if (orderBy == string.Empty)
                {
                    orderBy = " ORDER BY (SELECT NULL) ";
                }
                // On SQL Server, PageIndex already holds a row offset, because Page stores
                // (index-1)*count: Page(3, 20) gives OFFSET 40 ROWS FETCH NEXT 20 ROWS ONLY.
                string sqlPage = string.Format(@" OFFSET {0} ROWS FETCH NEXT {1} ROWS ONLY ", this._pages.PageIndex, _pages.PageCount);
                Page = " SELECT  " + select + " FROM " + tableName + withData + where + groupBy + having + orderBy + sqlPage;
            }
            else if (_pages.PageIndex > 0 && _context.DbContextType == DbContextType.Sqlite)
            {
                if (orderBy == string.Empty)
                {
                    // With no ORDER BY, whitespace is needed before the limit text, which has no
                    // leading space of its own.
                    orderBy = " \t ";
                }
                // On SQLite, PageIndex is a zero-based page number and the offset is computed
                // here: Page(3, 20) stores 2 and gives limit 20 offset 40.
                var limit = string.Format(@"limit {0} offset {1}", _pages.PageCount, _pages.PageIndex * _pages.PageCount);
                Page = " SELECT " + select + " FROM " + tableName + withData + where + groupBy + having + orderBy + limit;
            }
            else
            {
                // Reached when PageIndex is still -1 (no Page, Skip or Take) or for any other
                // database type; the query has no row limit.
                Page = " SELECT " + select + " FROM " + tableName + withData + where + groupBy + having + orderBy;
            }
            return Page;
        }
        /// <summary>
        /// 获取插入数据SQL
        /// </summary>
        /// <returns>插入数据SQL</returns>
        private string GetInsertExpressionSql(bool a)
        {
            var tableName = GetTableMetaInfo().TableName;
            // Column names produced by Filter are split on commas and compared against ColumnName
            // to drop those columns.
            var colums = new GroupExpressionResovle(filters).Resovle().Split(',');
            var columns = GetColumns();
            IEnumerable<DbColumnMetaInfo> columnss;
            // Identity columns are written explicitly only for the table named identity_table; for
            // every other table they are left to the database.
            if (tableName == "identity_table")
            {
                columnss = columns.Where(s => !colums.Contains(s.ColumnName) && !s.IsNotMapped)
                    .Where(s => !s.IsComplexType)
                    .Where(s => !s.IsDefault || _params.ContainsKey(s.CsharpName) && _params[s.CsharpName] != null);
            }
            else
            {
                // In both branches complex-type columns are skipped. A column marked IsDefault is
                // written only when _params holds a non-null value for its property, so otherwise
                // the database default applies.
                columnss = columns.Where(s => !colums.Contains(s.ColumnName) && !s.IsNotMapped && !s.IsIdentity)
                    .Where(s => !s.IsComplexType)
                    .Where(s => !s.IsDefault || _params.ContainsKey(s.CsharpName) && _params[s.CsharpName] != null);
            }
            // Column names and @-prefixed property names are emitted in the same order, so the nth
            // placeholder binds the nth column.
            var insertNames = string.Join(",", columnss.Select(s => s.ColumnName));

            var insertValues = string.Join(",", columnss.Select(s => "@" + s.CsharpName));

            var sql = " INSERT INTO " + tableName + "(" + insertNames + ") VALUES (" + insertValues + ")";
            // LAST_INSERT_ROWID is SQLite's id of the most recent insert; appending it makes the
            // batch's scalar result the new key, which InsertReturnId and InsertReturnIdAsync
            // read.
            if (a)
                sql += "; SELECT LAST_INSERT_ROWID() as [INSERT_ID]";
            return sql;
        }
        /// <summary>
        /// 批量插入实体
        /// </summary>
        /// <returns>影响行数</returns>
        private int InsertEntitys(IEnumerable<T> entitys, int? commandTimeout)
        {
            // Builds one parameterized INSERT and sends it with a list of parameter arrays, one
            // array per entity.
            var tableName = GetTableMetaInfo().TableName;
            var colums = new GroupExpressionResovle(filters).Resovle().Split(',');
            var columnss = GetColumns().Where(s => !s.IsComplexType).ToList()
                .Where(s => !colums.Contains(s.ColumnName) && !s.IsNotMapped && !s.IsIdentity).ToList();
            var insertNames = string.Join(",", columnss.Select(s => s.ColumnName));
            var insertValues = string.Join(",", columnss.Select(s => "@" + s.CsharpName));

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(" INSERT INTO " + tableName + "(" + insertNames + ") VALUES (" + insertValues + "); ");
            var action = GlobalSettings.EntityMapperProvider.GetDeserializer(typeof(T));
            List<T> list = entitys.ToList();
            List<SQLiteParameter[]> args = new List<SQLiteParameter[]>();
            foreach (var t in list)
            {
                // Every key the mapper returns becomes a parameter, including keys the statement
                // does not name; a null value becomes DBNull.Value, which ADO.NET uses for SQL
                // NULL.
                Dictionary<string, object> maps = action(t);

                SQLiteParameter[] a = new SQLiteParameter[maps.Count];
                int i = 0;
                foreach (var map in maps)
                {
                    a[i] = new SQLiteParameter("@" + map.Key, map.Value ?? DBNull.Value);
                    i++;
                }
                args.Add(a);
            }
            string w = stringBuilder.Remove(stringBuilder.Length - 1, 0).ToString();
            // When the context already has a transaction open, ExecuteNoTransaction is used;
            // otherwise Execute is called with its last flag set to true.
            if (_context.isTransaction)
                return _context.ExecuteNoTransaction(w, args, commandTimeout, null);
            return _context.Execute(w, args, commandTimeout, null, true);
        }
        /// <summary>
        /// 批量替换实体
        /// </summary>
        /// <returns>影响行数</returns>
        private int GetReplaceExpressionSql(IEnumerable<T> entitys, int? commandTimeout)
        {
            // REPLACE INTO in SQLite deletes any row that conflicts on a unique or primary key
            // before inserting the new one. Column selection and parameter building are the same
            // as in InsertEntitys.
            var tableName = GetTableMetaInfo().TableName;
            var colums = new GroupExpressionResovle(filters).Resovle().Split(',');
            var columnss = GetColumns().Where(s => !s.IsComplexType).ToList()
                .Where(s => !colums.Contains(s.ColumnName) && !s.IsNotMapped && !s.IsIdentity).ToList();
            var insertNames = string.Join(",", columnss.Select(s => s.ColumnName));
            var insertValues = string.Join(",", columnss.Select(s => "@" + s.CsharpName));

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(" REPLACE INTO " + tableName + "(" + insertNames + ") VALUES (" + insertValues + "); ");
            #region MyRegion
            var action = GlobalSettings.EntityMapperProvider.GetDeserializer(typeof(T));
            List<T> list = entitys.ToList();
            List<SQLiteParameter[]> args = new List<SQLiteParameter[]>();
            foreach (var t in list)
            {
                Dictionary<string, object> maps = action(t);

                SQLiteParameter[] a = new SQLiteParameter[maps.Count];
                int i = 0;
                foreach (var map in maps)
                {
                    a[i] = new SQLiteParameter("@" + map.Key, map.Value ?? DBNull.Value);
                    i++;
                }
                args.Add(a);
            }
            string w = stringBuilder.Remove(stringBuilder.Length - 1, 0).ToString();
            if (_context.isTransaction)
                return _context.ExecuteNoTransaction(w, args, commandTimeout, null);
            return _context.Execute(w, args, commandTimeout, null, true);
            #endregion
        }

        /// <summary>
        /// 特殊符号转义
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private string SpecialCharStringTransform(string obj)
        {
            // Escapes a value so it can be inlined into a quoted SQL literal. Each single quote is
            // doubled, so O'Neil becomes O''Neil. On databases other than SQL Server, the
            // characters -, \, * and @ also get a leading backslash, so a-b becomes a\-b.
            StringBuilder stringbuilder = new StringBuilder();
            for (int i = 0; i < obj.Length; i++)
            {
                char s = obj[i];
                if (s == '\'')
                {
                    stringbuilder.Append('\'');
                }
                else if (_context.DbContextType != DbContextType.SqlServer && (s == '-' || s == '\\' || s == '*' || s == '@'))
                {
                    stringbuilder.Append('\\');
                }
                stringbuilder.Append(s);
            }
            return stringbuilder.ToString();
        }
        /// <summary>
        /// 获取存在数据库SQL
        /// </summary>
        /// <returns>存在数据库SQL</returns>
        private string GetExists()
        {
            var tableName = GetTableMetaInfo().TableName;
            var where = GetWhereExpressionSql();
            var groupBy = GetGroupByExpressionSql();
            var having = GetHavingExpressionSql();
            // Counts matching rows, honouring grouping and HAVING; callers ask the context for
            // this scalar as bool.
            string sql = " SELECT COUNT(1) FROM " + tableName + where + groupBy + having;
            return sql;
        }

        /// <summary>
        /// 获取删除语句
        /// </summary>
        /// <returns></returns>
        private string GetDeleteExpressionSql()
        {
            var tableName = GetTableMetaInfo().TableName;
            var where = GetWhereExpressionSql();

            // With no Where recorded, the statement has no WHERE clause and applies to every row
            // of the table.
            string deleteSql = "DELETE FROM " + tableName + where;
            return deleteSql;
        }

        /// <summary>
        /// 获取需要查询表的信息
        /// </summary>
        /// <returns></returns>
        private DbTableMetaInfo GetTableMetaInfo()
        {
            // Metadata is looked up from the global provider by typeof(T) on every call.
            var tableMeta = GlobalSettings.DbMetaInfoProvider.GetTable(typeof(T));
            return tableMeta;
        }
        /// <summary>
        /// 返回需要更新或查询的对象属性信息
        /// </summary>
        /// <returns></returns>
        private List<DbColumnMetaInfo> GetColumns()
        {
            var columnsMeta = GlobalSettings.DbMetaInfoProvider.GetColumns(typeof(T));
            return columnsMeta;
        }

        /// <summary>
        /// 获取查询select(*)语句
        /// </summary>
        /// <returns></returns>
        private string GetSelectExpressionSql()
        {
            // Without a projection, the select list covers every mapped column not excluded by
            // Filter. A column is aliased when its name differs from the property, e.g. user_name
            // for UserName gives "user_name AS UserName", so results map back to properties.
            if (SelectExpression == null)
            {
                var colums = new GroupExpressionResovle(filters).Resovle().Split(',');
                var columns = GetColumns();
                var columnss = columns.Where(s => !colums.Contains(s.ColumnName) && !s.IsNotMapped);
                var ss = new StringBuilder();
                foreach (var s in columnss)
                {
                    if (s.ColumnName != s.CsharpName)
                    {
                        ss.Append(s.ColumnName + " AS " + s.CsharpName + ",");
                    }
                    else
                    {
                        ss.Append(s.CsharpName + ",");
                    }
                }
                var columnNames = ss.ToString().TrimEnd(',');
                return columnNames;
            }
            return new SelectExpressionResovle(SelectExpression).Resovle();

        }

        /// <summary>
        /// 获取查询Where语句
        /// </summary>
        /// <returns></returns>
        private string GetWhereExpressionSql()
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var whereExpression in _whereExpression)
            {
                var whereItem = new BooleanExpressionResovle(whereExpression, _params).Resovle();
                // The first condition gets WHERE and each later one gets AND, so two Where calls
                // produce " WHERE a AND b". _params is passed to the resolver alongside each
                // expression.
                if (whereExpression == _whereExpression.First())
                {
                    stringBuilder.Append(" WHERE " + whereItem);
                }
                else
                {
                    stringBuilder.Append(" AND " + whereItem);
                }
            }
            return stringBuilder.ToString();
        }
        /// <summary>
        /// 获取Group By 语句
        /// </summary>
        /// <returns></returns>
        private string GetGroupByExpressionSql()
        {

            StringBuilder stringBuilder = new StringBuilder();

            foreach (var groupByEx in _groupByExpression)
            {
                // Each GroupBy expression is resolved and followed by a comma. The trailing comma
                // is then removed and " GROUP BY " prefixed, and an empty list yields an empty
                // string, which callers test by length.
                var groupItem = new GroupExpressionResovle(groupByEx).Resovle();
                stringBuilder.Append(groupItem + ',');
            }
            string result = string.Empty;
            if (stringBuilder.Length > 0)
            {
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
                result = " GROUP BY " + stringBuilder;
            }
            return result;
        }

        private string GetHavingExpressionSql()
        {
            // Same shape as the WHERE builder: the first condition gets HAVING, later ones AND,
            // each resolved together with _params.
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var filter in _havingExpression)
            {
                var grpup = new BooleanExpressionResovle(filter, _params).Resovle();
                if (filter == _havingExpression.First())
                {
                    stringBuilder.Append(" HAVING " + grpup);
                }
                else
                {
                    stringBuilder.Append(" AND " + grpup);
                }
            }
            return stringBuilder.ToString();
        }
        /// <summary>
        /// 获取Order By 语句
        /// </summary>
        /// <returns></returns>
        private string GetOrderByExpressionSql()
        {
            // ORDER BY is written once, before the first key; each key is resolved with its
            // direction flag and followed by a space.
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var order in _orderByExpressions)
            {
                if (order == _orderByExpressions.First())
                {
                    stringBuilder.Append(" ORDER BY ");
                }


                var orderItem = new OrderExpressionResovle(order.Expression, order.IsAsc).Resovle();

                stringBuilder.Append(orderItem);
                stringBuilder.Append(' ');
            }

            return stringBuilder.ToString().Trim(',');
        }
        #endregion
        #region 异步方法

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<T> GetAsync(Object id)
        {
            // Uses its own one-entry dictionary named id instead of _params, so recorded Where
            // conditions and entity values play no part in the key lookup.
            var sql = Page_key_sql();
            var paramsuby = new Dictionary<string, object> { { "id", id } };
            var ss = await this._context.QueryAsync<T>(sql, paramsuby);
            return ss.FirstOrDefault();
        }
        /// <summary>
        /// 统计异步
        /// </summary>
        /// <returns></returns>
        public Task<int> CountAsync(int? commandTimeout = null)
        {
            // Returns the context's task directly, without awaiting it.
            var sql = GetCountSql();
            var s = _context.ExecuteScalarAsync<int>(sql, _params, commandTimeout, null);
            return s;
        }
        /// <summary>
        /// 表达式统计异步
        /// </summary>
        public Task<int> CountAsync<TResult>(Expression<Func<T, TResult>> expression)
        {
            // CountExpression stays set, so later Count calls on this instance count the same
            // column.
            CountExpression = expression;
            var s = CountAsync();
            return s;
        }
        /// <summary>
        /// 删除异步
        /// </summary>
        public Task<int> DeleteAsync(int? commandTimeout = null)
        {
            var sql = GetDeleteExpressionSql();
            var s = _context.ExecuteAsync(sql, _params, commandTimeout, null);
            return s;
        }
        /// <summary>
        /// 条件删除异步
        /// </summary>
        public Task<int> DeleteAsync(Expression<Func<T, bool>> expression)
        {
            // The condition is added to the instance's list, so it also limits any later statement
            // built from this query.
            Where(expression, true);
            return DeleteAsync();
        }
        /// <summary>
        /// 存在异步
        /// </summary>
        public Task<bool> ExistsAsync(int? commandTimeout = null)
        {
            // Runs the same count as GetExists, read by the context as a bool.
            var sql = GetExists();
            var s = _context.ExecuteScalarAsync<bool>(sql, _params, commandTimeout, null);
            return s;
        }
        /// <summary>
        /// 条件存在异步
        /// </summary>
        public Task<bool> ExistsAsync(Expression<Func<T, bool>> expression)
        {
            // The condition is stored permanently before the check.
            Where(expression, true);
            return ExistsAsync();
        }
        /// <summary>
        /// 更新SET异步
        /// </summary>
        public Task<int> UpdateAsync(int? commandTimeout = null)
        {
            // With no Set calls, nothing is sent and a completed task with result 0 is returned.
            if (_setExpressions.Count > 0)
            {
                var sql = GetUpdateExpressionSql();
                var x = _context.ExecuteAsync(sql, _params, commandTimeout, null);
                return x;
            }
            return Task.FromResult(0);
        } /// <summary>
          /// 更新实体异步       
          /// </summary>
        public async Task<int> UpdateAsync(T entity)
        {
            // Entity values go into _params first, because the generated SET and WHERE text refers
            // to them as @PropertyName.
            setParamFromEntity(entity);
            var sql = GetUpdateExpressionSql();
            var atff = await _context.ExecuteAsync(sql, _params);
            // When a concurrency column exists and no row was affected, the key/version pair
            // matched nothing, and this is raised as DbUpdateConcurrencyException; without such a
            // column, 0 is simply returned.
            if (GetColumns().Exists(s => s.IsConcurrencyCheck) && atff == 0)
            {
                throw new DbUpdateConcurrencyException("DbConcurrencyFailedExceptionmessage");
            }
            return atff;
        }
        /// <summary>
        /// 插入异步
        /// </summary>
        public Task<int> InsertAsync(T entity)
        {
            // Single-row insert without the trailing row-id query.
            setParamFromEntity(entity);
            var sql = GetInsertExpressionSql(false);
            var s = _context.ExecuteAsync(sql, _params);
            return s;
        }
        /// <summary>
        /// 批量插入异步：只返回成功行数
        /// </summary>
        public async Task<int> InsertAsync(IEnumerable<T> entitys, int? commandTimeout = null)
        {
            // Null or empty input returns 0 without touching the database; Count() enumerates the
            // sequence here, and InsertSql enumerates it again.
            if (entitys == null || entitys.Count() == 0)
            {
                return 0;
            }

            // InsertSql inlines every value as a literal and handles only SQL Server; for any
            // other database type it throws NotSupportedException.
            var sql = InsertSql(entitys);
            var resutle = 0;
            resutle = await _context.ExecuteAsync(sql, _params, commandTimeout);
            return resutle;
        }
        /// <summary>
        /// 插入异步：返回主键值
        /// </summary>
        public async Task<int> InsertReturnIdAsync(T entity)
        {
            setParamFromEntity(entity);
            var sql = GetInsertExpressionSql(true);
            // The scalar is the LAST_INSERT_ROWID value selected after the insert.
            var _id = await _context.ExecuteScalarAsync<int>(sql, _params);
            return Convert.ToInt32(_id);
        }
        /// <summary>
        /// 求和异步
        /// </summary>
        public async Task<TResult> SumAsync<TResult>(Expression<Func<T, TResult>> expression, int? commandTimeout = null)
        {
            // The summed column stays in SelectExpression, so later selects on this instance use
            // it as their column list.
            SelectExpression = expression;
            var sql = GetSumSql();
            var a = await _context.ExecuteScalarAsync<TResult>(sql, _params, commandTimeout, null);
            return a;
        }
        /// <summary>
        /// 选择返回TResult： 按条件查询异步 
        /// </summary>
        public Task<IEnumerable<T>> SelectAsync(int? commandTimeout = null)
        {
            // Applies the recorded conditions, grouping, HAVING, ordering and paging.
            var sql = GetPageExpressionSql();
            var s = _context.QueryAsync<T>(sql, _params, commandTimeout, null);
            return s;
        }

        /// <summary>
        /// 选择类型异步
        /// </summary>
        public Task<IEnumerable<TResult>> SelectAsync<TResult>(Expression<Func<T, TResult>> expression, int? commandTimeout = null)
        {
            // The projection is stored before the SQL is built, because GetSelectExpressionSql
            // reads the field.
            SelectExpression = expression;
            var sql = GetPageExpressionSql();
            var s = _context.QueryAsync<TResult>(sql, _params, commandTimeout, null);
            return s;
        }

        /// <summary>
        /// 获取单个数据类型异步
        /// </summary>
        public async Task<T> SingleAsync(int? commandTimeout = null)
        {
            // Take(1) replaces any earlier paging, limiting the query to one row with TOP 1 or
            // limit 1. The first result is returned, or default(T) when there is none.
            Take(1);

            var s = await SelectAsync(commandTimeout);
            return s.FirstOrDefault();
        }

        /// <summary>
        /// 获取单个TResult类型异步
        /// </summary>
        public async Task<TResult> SingleAsync<TResult>(Expression<Func<T, TResult>> expression, int? commandTimeout = null)
        {
            // Same one-row limit, applied to the projected query.
            Take(1);

            var s = await SelectAsync(expression, commandTimeout);
            return s.FirstOrDefault();
        }
        #endregion
        #region 同步方法

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public T Get(Object id)
        {
            // Same primary-key lookup as GetAsync, run synchronously.
            var sql = Page_key_sql();
            var paramsuby = new Dictionary<string, object> { { "id", id } };
            var ss = this._context.Query<T>(sql, paramsuby);
            return ss.FirstOrDefault();
        }
        /// <summary>
        /// 统计
        /// </summary>
        /// <returns></returns>
        public int Count(int? commandTimeout = null)
        {
            // Same count text as CountAsync.
            var sql = GetCountSql();
            var s = _context.ExecuteScalar<int>(sql, _params, commandTimeout, null);
            return s;
        }
        /// <summary>
        /// 表达式统计
        /// </summary>
        public int Count<TResult>(Expression<Func<T, TResult>> expression)
        {
            // CountExpression persists, as in CountAsync.
            CountExpression = expression;
            var s = Count();
            return s;
        }
        /// <summary>
        /// 插入实体
        /// </summary>
        /// <returns>返回影响行数</returns>
        public int Insert(T entity)
        {
            // Inside an open transaction ExecuteNoTransaction is used; otherwise Execute is used.
            setParamFromEntity(entity);

            var sql = GetInsertExpressionSql(false);
            if (_context.isTransaction)
                return _context.ExecuteNoTransaction(sql, _params);
            return _context.Execute(sql, _params);
        }
        /// <summary>
        /// 插入实体
        /// </summary>
        /// <returns>返回主键ID</returns>
        public int InsertReturnId(T entity)
        {
            setParamFromEntity(entity);
            // Reads LAST_INSERT_ROWID as the scalar result.
            var sql = GetInsertExpressionSql(true);
            var s = _context.ExecuteScalar<int>(sql, _params);

            return s;
        }
        /// <summary>
        /// 批量插入：只返回成功行数
        /// </summary>
        public int Insert(IEnumerable<T> entitys, int? commandTimeout = null)
        {
            // Null or empty input returns 0 before any SQL is built.
            if (entitys == null || entitys.Count() == 0)
            {
                return 0;
            }
            return InsertEntitys(entitys, commandTimeout);
        }
        /// <summary>
        /// 批量替换
        /// </summary>
        public int Replace(IEnumerable<T> entitys, int? commandTimeout = null)
        {
            // Null or empty input returns 0 before any SQL is built.
            if (entitys == null || entitys.Count() == 0)
            {
                return 0;
            }
            return GetReplaceExpressionSql(entitys, commandTimeout);
        }
        /// <summary>
        /// 更新实体集（使用SET、 where）
        /// </summary>
        public int Update(int? commandTimeout = null)
        {
            // Only the Set path is used here; with no recorded pairs, 0 is returned without a
            // database call.
            if (_setExpressions.Count > 0)
            {
                var sql = GetUpdateExpressionSql();
                return _context.Execute(sql, _params, commandTimeout, null);
            }
            return 0;
        }
        /// <summary>
        /// 更新实体集
        /// </summary>
        public int Update(T entity)
        {
            // Fills _params from the entity and builds an update, which uses the entity's columns
            // only when no Set pairs are recorded.
            setParamFromEntity(entity);
            var sql = GetUpdateExpressionSql();
            int atff = 0;
            if (_context.isTransaction)
                atff = _context.ExecuteNoTransaction(sql, _params);
            else
                atff = _context.Execute(sql, _params);
            // Zero affected rows with a concurrency column means the version did not match, and
            // this is raised as an exception.
            if (GetColumns().Exists(s => s.IsConcurrencyCheck) && atff == 0)
            {
                throw new DbUpdateConcurrencyException("DbConcurrencyFailedExceptionmessage");
            }
            return atff;
        }
        /// <summary>
        /// 按条件删除
        /// </summary>
        public int Delete(int? commandTimeout = null)
        {
            var sql = GetDeleteExpressionSql();
            var s = _context.Execute(sql, _params, commandTimeout, null);
            return s;
        }
        /// <summary>
        /// 按条件删除
        /// </summary>
        public int Delete(Expression<Func<T, bool>> expression)
        {
            // The condition stays on the instance after the delete.
            Where(expression);
            return Delete();
        }
        /// <summary>
        /// 存在同步
        /// </summary>
        public bool Exists(int? commandTimeout = null)
        {
            // Counts matching rows and reads the result as bool.
            var sql = GetExists();
            var x = _context.ExecuteScalar<bool>(sql, _params, commandTimeout, null);
            return x;
        }
        /// <summary>
        /// 存在同步
        /// </summary>
        public bool Exists(Expression<Func<T, bool>> expression)
        {
            // The condition stays on the instance after the check.
            Where(expression);
            return Exists();
        }
        #endregion

        #region IDbQuery<T> 接口实现

        /// <summary>
        /// 设置批量更新
        /// </summary>
        public IDbQuery<T> Set<TResult>(Expression<Func<T, TResult>> column, TResult value, bool condition = true)
        {
            // When condition is false nothing is recorded, so optional assignments can be chained
            // without branching.
            if (condition)
            {
                // The value is boxed and wrapped as a constant expression of type object for the
                // resolver.
                _setExpressions.Add(new SetExpressionModel
                {
                    Column = column,
                    Value = Expression.Constant((object)value)
                });
            }
            return this;
        }

        /// <summary>
        /// 设置批量更新
        /// </summary>
        public IDbQuery<T> Set<TResult>(Expression<Func<T, TResult>> column, Expression<Func<T, TResult>> expression, bool condition = true)
        {
            if (condition)
            {
                // The value is a second lambda over T that the resolver translates, instead of a
                // constant.
                _setExpressions.Add(new SetExpressionModel
                {
                    Column = column,
                    Value = expression
                });
            }
            return this;
        }

        /// <summary>
        /// Unconditional; each call adds another grouping expression.
        /// </summary>
        public IDbQuery<T> GroupBy<TResult>(Expression<Func<T, TResult>> expression)
        {
            _groupByExpression.Add(expression);
            return this;
        }

        /// <summary>
        /// A false condition records nothing.
        /// </summary>
        public IDbQuery<T> Having(Expression<Func<T, bool>> expression, bool condition = true)
        {
            if (condition)
            {
                _havingExpression.Add(expression);
            }
            return this;
        }

        /// <summary>
        /// 按条件排序（升序）
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public IDbQuery<T> OrderBy<TResult>(Expression<Func<T, TResult>> expression)
        {
            // Keys accumulate, so a later call adds a secondary sort after the earlier ones.
            _orderByExpressions.Add(new OrderExpressionModel
            {
                IsAsc = true,
                Expression = expression
            });
            return this;
        }
        /// <summary>
        /// 按条件排序（倒序）
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public IDbQuery<T> OrderByDescending<TResult>(Expression<Func<T, TResult>> expression)
        {
            // Recorded with IsAsc false.
            _orderByExpressions.Add(new OrderExpressionModel
            {
                IsAsc = false,
                Expression = expression
            });
            return this;
        }
        /// <summary>
        /// 过滤器
        /// </summary>
        public IDbQuery<T> Filter<TResult>(Expression<Func<T, TResult>> column)
        {
            // Replaces any earlier filter; only one exclusion expression is kept.
            this.filters = column;
            return this;
        }
        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public IDbQuery<T> Page(int index, int count, bool condition = true)
        {
            if (condition)
            {
                // Page takes a 1-based page number. On SQLite, Skip receives the zero-based page
                // number (Page(1, 20) stores 0); on other types it receives the row offset
                // (Page(3, 20) stores 40). This matches how GetPageExpressionSql reads PageIndex
                // for each database.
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
        /// 数据加锁 with
        /// </summary>
        public IDbQuery<T> With(string lockname)
        {
            // Replaces any earlier hint; the text is inserted as given.
            this._withData = lockname;
            return this;
        }
        /// <summary>
        /// 查询所有数据
        /// </summary>
        public IEnumerable<T> Select(int? commandTimeout = null)
        {
            // Plain select over T using the recorded state.
            var sql = GetPageExpressionSql();
            return _context.Query<T>(sql, _params, commandTimeout, null);
        }

        /// <summary>
        /// 求和返回TResult
        /// </summary>
        public TResult Sum<TResult>(Expression<Func<T, TResult>> expression, int? commandTimeout = null)
        {
            // The projection is stored before GetSumSql reads it.
            SelectExpression = expression;
            var sql = GetSumSql();
            var s = _context.ExecuteScalar<TResult>(sql, _params, commandTimeout, null);
            return s;
        }
        /// <summary>
        /// 选择返回TResult
        /// </summary>
        public IEnumerable<TResult> Select<TResult>(Expression<Func<T, TResult>> expression, int? commandTimeout = null)
        {
            // The projection persists for later selects on this instance.
            SelectExpression = expression;
            var sql = GetPageExpressionSql();
            var s = _context.Query<TResult>(sql, _params, commandTimeout, null);
            return s;
        }
        /// <summary>
        /// 获取单个（类型）
        /// </summary>
        public T Single(int? commandTimeout = null)
        {
            // Take(1) overrides earlier paging.
            Take(1);
            return Select(commandTimeout).FirstOrDefault();
        }
        /// <summary>
        /// 获取单个（TResult类型）
        /// </summary>
        public TResult Single<TResult>(Expression<Func<T, TResult>> expression, int? commandTimeout = null)
        {
            // Take(1) overrides earlier paging.
            Take(1);
            return Select(expression, commandTimeout).FirstOrDefault();
        }

        /// <summary>
        /// 取索引后的数据
        /// </summary>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns>当前查询</returns>
        public IDbQuery<T> Skip(int index, int count, bool condition = true)
        {
            if (condition)
            {
                // Both values are stored as given. The index is read as a row offset on SQL Server
                // but as a page number on SQLite.
                this._pages.PageIndex = index;
                this._pages.PageCount = count;
            }
            return this;
        }
        /// <summary>
        /// 获取部分数据
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public IDbQuery<T> Take(int count, bool condition = true)
        {
            if (condition)
            {
                // Take is Skip with index 0, which sends the query through the first-page
                // branches.
                Skip(0, count);
            }
            return this;
        }
        /// <summary>
        /// 过滤查询条件
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public IDbQuery<T> Where(Expression<Func<T, bool>> expression, bool condition = true)
        {

            if (condition)
            {
                // Conditions only accumulate; no method here removes them.
                _whereExpression.Add(expression);
            }
            return this;
        }
        #endregion

        #region 拼接Sql语句
        /// <summary>
        /// 根据ID查询语句
        /// </summary>
        private string Page_key_sql()
        {
            var tableName = GetTableMetaInfo().TableName;
            var columns = GetColumns();
            var insertNames = GetSelectExpressionSql();
            // First throws InvalidOperationException when T has no primary-key column; the key
            // value binds to @id.
            var key = " WHERE " + columns.First(s => s.IsPrimaryKey).ColumnName + " = @id ";
            return "SELECT " + insertNames + " FROM " + tableName + key;
        }

        /// <summary>
        /// 批量插入实体SQL脚本
        /// </summary>
        /// <returns></returns>
        private string InsertSql(IEnumerable<T> entitys)
        {
            var tableName = GetTableMetaInfo().TableName;
            // Columns are chosen as in InsertEntitys: not excluded by Filter, simple, mapped and
            // not identity.
            var colums = new GroupExpressionResovle(filters).Resovle().Split(',');
            var columns = GetColumns().Where(s => !s.IsComplexType).ToList()
                .Where(s => !colums.Contains(s.ColumnName) && !s.IsNotMapped && !s.IsIdentity).ToList();
            var insertNames = string.Join(",", columns.Select(s => s.ColumnName));

            StringBuilder stringBuilder = new StringBuilder();

            // Values are written into the statement text rather than bound as parameters, and only
            // SQL Server is handled.
            if (_context.DbContextType == DbContextType.SqlServer)
            {
                stringBuilder.Append(" INSERT INTO " + tableName + "(" + insertNames + ") VALUES\r\n");

                var action = GlobalSettings.EntityMapperProvider.GetDeserializer(typeof(T));
                List<T> list = entitys.ToList();
                for (int i = 0; i < list.Count; i++)
                {
                    var t = list[i];
                    Dictionary<string, object> maps = action(t);

                    stringBuilder.Append("(");
                    for (int j = 0; j < columns.Count; j++)
                    {
                        var column = columns[j];
                        // maps is read by property name, so a column whose property the mapper
                        // omits makes the indexer throw KeyNotFoundException.
                        var o = maps[column.CsharpName];
                        if (o == null)
                        {
                            // A null value becomes NULL for a column with a default and an empty
                            // string literal otherwise.
                            stringBuilder.Append(column.IsDefault ? "NULL" : "''");
                        }
                        else if (column.CsharpType == typeof(bool) || column.CsharpType == typeof(bool?))
                        {
                            // Booleans, nullable or not, become 1 or 0.
                            stringBuilder.Append((Convert.ToBoolean(o) == true) ? 1 : 0);
                        }
                        else if (column.CsharpType == typeof(DateTime) || column.CsharpType == typeof(DateTime?))
                        {
                            // DateTime values are quoted in the string form String.Format gives
                            // them, which follows the current culture.
                            stringBuilder.Append(String.Format("'{0}'", o));
                        }
                        else if (column.CsharpType.IsValueType || Nullable.GetUnderlyingType(column.CsharpType)?.IsValueType == true)
                        {
                            // Other value types and their nullable forms are appended unquoted in
                            // their string form, so 42 stays 42.
                            stringBuilder.Append(o);
                        }
                        else
                        {
                            // Strings and every other reference type are escaped and then
                            // single-quoted.
                            var mObj = SpecialCharStringTransform(o.ToString());
                            stringBuilder.Append(@"'" + mObj + @"'");
                        }
                        if (j + 1 < columns.Count)
                        {
                            stringBuilder.Append(",");
                        }
                    }

                    stringBuilder.Append(")");
                    // Rows are separated by commas, so two entities give ('a',1),('b',0).
                    if (i + 1 < list.Count)
                    {
                        stringBuilder.Append(",");
                    }
                }
                return stringBuilder.Remove(stringBuilder.Length - 1, 0).ToString();
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// 获取更新语句：有SET表达式时按SET更新，否则按实体各列更新（含乐观并发列）
        /// </summary>
        private string GetUpdateExpressionSql()
        {
            var tableName = GetTableMetaInfo().TableName;
            var stringBuilder = new StringBuilder();
            // Set mode: each recorded pair becomes column = value, with the column resolved
            // without parameters and the value resolved against _params, followed by the recorded
            // WHERE conditions.
            if (_setExpressions.Count > 0)
            {
                var where = GetWhereExpressionSql();
                foreach (var setExpression in _setExpressions)
                {
                    var column = new BooleanExpressionResovle(setExpression.Column).Resovle();
                    var value = new BooleanExpressionResovle(setExpression.Value, _params).Resovle();
                    stringBuilder.Append(column + " = " + value + ",");
                }
                return "UPDATE " + tableName + " SET " + stringBuilder.ToString().Trim(',') + where;
            }

            var colums = new GroupExpressionResovle(filters).Resovle().Split(',');
            var entityWhere = GetWhereExpressionSql();
            var columns = GetColumns();
            // Entity mode writes every column that is mapped, simple and not excluded by Filter,
            // and is neither identity, primary key nor concurrency column, as Column=@Property.
            var columnsAndParamsName = columns
                .Where(s => !colums.Contains(s.ColumnName))
                .Where(s => !s.IsComplexType)
                .Where(s => !s.IsIdentity && !s.IsPrimaryKey && !s.IsNotMapped)
                .Where(s => !s.IsConcurrencyCheck)
                .Select(s => s.ColumnName + "=@" + s.CsharpName);
            // With no Where recorded, the row is located by primary key, or by the first column
            // when none is marked. When a concurrency column exists, its current value from the
            // entity must also match, e.g. WHERE Id=@Id AND Version=@Version.
            if (string.IsNullOrEmpty(entityWhere))
            {
                var key = columns.FirstOrDefault(s => s.IsPrimaryKey) ?? columns.First();
                entityWhere = " WHERE " + key.ColumnName + "=@" + key.CsharpName;
                if (columns.Exists(s => s.IsConcurrencyCheck))
                {
                    var version = columns.FirstOrDefault(s => s.IsConcurrencyCheck);
                    entityWhere = entityWhere + " AND " + version.ColumnName + "=@" + version.CsharpName;
                }
            }
            var sql = " UPDATE " + tableName + " SET " + string.Join(",", columnsAndParamsName);
            // The concurrency column gets a new value under a separate parameter name,
            // @Row_Version plus the property name, so the old value stays bound for the WHERE
            // check.
            if (columns.Exists(s => s.IsConcurrencyCheck))
            {
                var version = columns.FirstOrDefault(s => s.IsConcurrencyCheck);
                sql = sql + "," + version.ColumnName + "=@Row_Version" + version.CsharpName;
                if (version.CsharpType.IsValueType)
                {
                    // A value-type version gets the whole seconds since the Unix epoch in UTC as
                    // an int; any other type gets a new Guid written as 32 hex digits without
                    // hyphens.
                    var timestamp = Convert.ToInt32((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
                    _params["@Row_Version" + version.CsharpName] = timestamp;
                }
                else
                {
                    var rowvers = Guid.NewGuid().ToString("N");
                    _params["@Row_Version" + version.CsharpName] = rowvers;
                }
            }
            sql += entityWhere;
            return sql;
        }

        #region 工具类

        /// <summary>
        /// 判断表是否存在
        /// </summary>
        /// <param name="sTableName"></param>
        /// <returns></returns>       
        public bool TableExist(String sTableName)
        {
            int count = 0;
            try
            {
                // SYSOBJECTS is a SQL Server catalog view; the table name is passed as the
                // @TableName parameter.
                string sSQL = @"SELECT COUNT(*) AS TabCount   FROM SYSOBJECTS WHERE NAME = @TableName";
                var param = new Dictionary<string, object> { { "TableName", sTableName } };
                object count1 = _context.ExecuteScalar<int>(sSQL, param, null, null);
                if (count1 != null)
                {
                    count = int.Parse(count1.ToString());
                }
                if (count > 0)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported as false.
                Log4NetService.NotesToFile("表字段" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 存储过程批量更新
        /// </summary>
        public bool BatchUpdateList(IEnumerable<T> updateList, int sid, int spid)
        {

            var tableName = GetTableMetaInfo().TableName;

            // When the list is null or empty and the table is Lv_Task_list or Task_list, the
            // stored procedure task_toexcel runs with table name, sid and spid, and false is
            // returned; other tables carry on with no rows.
            if (updateList == null || updateList.Count() == 0)
            {
                if (tableName == "Lv_Task_list" || tableName == "Lv_Task_list" || tableName == "Task_list")
                {
                    _context.ExecuteBool(string.Format("execute task_toexcel '{0}','{1}','{2}'", tableName, sid, spid));
                    return false;
                }
            }
            var lon_table_name = tableName + "_temp";
            // Everything from creating the temp table to the final copy runs inside one
            // transaction on the context.
            _context.BeginTransaction();
            try
            {
            //创建临时表
            var sSQL = "SELECT * into " + lon_table_name + " from  " + tableName + " where 1=2 ";
            // SELECT INTO with an always-false condition creates tableName_temp with the same
            // columns and no rows.
            var dtTemp = _context.ExecuteBool(sSQL);
            if (dtTemp)
            {

                // isrunTransaction true makes ReplaceData use the transaction opened here instead
                // of committing its own.
                if (ReplaceData(lon_table_name, "", updateList != null ? updateList.ToList() : null, true))
                {

                    // The batch deletes target rows whose id appears in the temp table, inserts
                    // every temp row with SELECT * (the column order matches because the temp
                    // table was copied from the target), then drops the temp table.
                    var ins = "select a.ID from " + tableName + " a inner join " + lon_table_name + " b on a.id=b.id ";
                    ins += "delete a from " + tableName + " a inner join " + lon_table_name + " b on a.id=b.id ";
                    ins += "insert into " + tableName + " select * from " + lon_table_name + " drop table " + lon_table_name;
                    var kojk = _context.ExecuteBool(ins);
                    // Commits only after the copy batch has run.
                    _context.CommitTransaction();
                    return kojk;
                }
            }
            }
            catch
            {
                // Any exception rolls back the whole transaction and is rethrown unchanged.
                _context.RollbackTransaction();
                throw;
            }
            // Reached when creating the temp table or ReplaceData reports failure; the work is
            // rolled back and false returned.
            _context.RollbackTransaction();
            return false;
        }

        /// <summary>
        /// 数据更新
        /// </summary>
        /// <typeparam name="T0">类型</typeparam>
        /// <param name="tablename">要更新的表名</param>
        /// <param name="data">要更新的数据</param>
        /// <param name="listData">列表数据</param>
        /// <param name="isrunTransaction">是否事务执行默认-否</param>
        public bool ReplaceData<T0>(String tablename, String data, List<T0> listData = null, bool isrunTransaction = false)
        {
            // The always-false WHERE returns no rows, only the column schema that decides which
            // properties of T0 are written.
            var sSQL = string.Format(@"select * from {0}  WHERE 1<>1;", tablename);

            //(1)、获取列名
            var dt = ExecuteDataTable(sSQL);
            if (dt == null || dt.Columns.Count <= 0)
            {
                Log4NetService.NotesToFile(tablename + "表无数据！");
                return false;
            }

            // When no list is given, data is parsed as a JSON array of T0.
            if (listData == null)
            {
                listData = JsonConvert.DeserializeObject<List<T0>>(data);
            }
            if (listData == null || listData.Count <= 0)
                return true;
            // Rows are sent in batches of 5000, with num = Count/5000 + 1: 12000 rows give 3
            // batches (0–4999, 5000–9999, 10000–11999). With exactly 10000 rows the third batch is
            // empty, and because parkey stays empty it sends nothing.
            var num = listData.Count / 5000 + 1;
            PropertyInfo[] listProperty = typeof(T0).GetProperties();
            for (int kk = 0; kk < num; kk++)
            {
                String sql = "";
                String parkey = "";
                String parVal = "";
                List<SQLiteParameter[]> pars = new List<SQLiteParameter[]>();
                for (int k = kk * 5000; k < (kk + 1) * 5000; k++)
                {
                    if (k >= listData.Count) break;
                    List<SQLiteParameter> lp = new List<SQLiteParameter>();
                    foreach (PropertyInfo aa in listProperty)
                    {
                        string propName = aa.Name;
                        if (dt.Columns.Contains(propName))
                        {
                            Object pvalue = aa.GetValue(listData[k], null);
                            // The column and @parameter lists come only from the first row of each
                            // batch, and every row in the batch reuses that statement with its own
                            // parameter array.
                            if (k == kk * 5000)
                            {
                                parkey = parkey + (parkey.Length == 0 ? "" : ",") + propName;
                                parVal = parVal + (parVal.Length == 0 ? "@" : ",@") + propName;
                            }
                            lp.Add(new SQLiteParameter()
                            {
                                ParameterName = "@" + propName,
                                Value = pvalue == null ? DBNull.Value : pvalue,
                            }
                         );
                        }
                    }
                    // A row with no properties matching table columns adds no parameter array.
                    if (lp.Count > 0)
                    {
                        SQLiteParameter[] p = lp.ToArray();
                        pars.Add(p);
                    }
                }
                if (!string.IsNullOrWhiteSpace(parkey))
                {
                    // REPLACE INTO overwrites rows that conflict on a key, and a LAST_INSERT_ROWID
                    // select follows.
                    sql = string.Format(@"replace into {0}({1}) values({2});select LAST_INSERT_ROWID();", tablename, parkey, parVal);
                    // With isrunTransaction, the caller's transaction is used and Execute gets
                    // false as its last argument; a result of zero or less returns false and
                    // leaves the rollback to the caller.
                    if (isrunTransaction)
                    {
                        if (_context.Execute(sql, pars, null, null, false) <= 0) return false;
                    }
                    else
                    {
                        // Otherwise each batch gets its own transaction, rolled back and reported
                        // as false when Execute returns zero or less, so batches already committed
                        // stay in place.
                        _context.BeginTransaction();
                        if (_context.Execute(sql, pars, null, null, true) <= 0)
                        {
                            _context.RollbackTransaction();
                            return false;
                        }
                        _context.CommitTransaction();
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 查询结果集
        /// </summary>
        /// <param name="SqlStr"></param>
        /// <returns></returns>
        public DataTable ExecuteDataTable(string SqlStr)
        {
            try
            {
                // The adapter uses the context's connection and Fill loads the result into a new
                // DataSet, whose first table is returned; on any error the SQL and message are
                // logged and null is returned.
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(SqlStr, _context.Connection);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(SqlStr + "表字段" + ex.Message);
                return null;
            }
        }
        #endregion
        /// <summary>
        /// 批量插入（始终返回 false）
        /// </summary>
        public bool BulkInsertList<T0>(IEnumerable<T0> list)
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Holds paging values. PageIndex -1 means no paging; at 0 or above it is a row offset on
        /// SQL Server and a page number on SQLite, and PageCount is the number of rows per page.
        /// </summary>
        private class Pages
        {
            private int _pageCount;
            private int _pageIndex = -1;

            public int PageIndex
            {
                get { return _pageIndex; }
                set { _pageIndex = value; }
            }

            public int PageCount
            {
                get { return _pageCount; }
                set { _pageCount = value; }
            }
        }

        /// <summary>
        /// A sort key plus its direction, ascending by default.
        /// </summary>
        private class OrderExpressionModel
        {
            private Expression _expression;
            private bool _isAsc = true;

            public bool IsAsc
            {
                get { return _isAsc; }
                set { _isAsc = value; }
            }

            public Expression Expression
            {
                get { return _expression; }
                set { _expression = value; }
            }
        }

        /// <summary>
        /// Pairs a member lambda naming the target column with its value, which is either a boxed
        /// constant or a lambda over T.
        /// </summary>
        private class SetExpressionModel
        {
            private Expression _column;
            private Expression _value;

            public Expression Column
            {
                get { return _column; }
                set { _column = value; }
            }

            public Expression Value
            {
                get { return _value; }
                set { _value = value; }
            }
        }
    }
}
