/*
 * A query over the table of T, as DbContext.From<T>() hands it out: builder calls (Where, Set,
 * OrderBy, GroupBy, Page, ...) return the query itself, terminal calls run the SQL. DbQuery<T> is
 * its implementation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Dapper
{
    public interface IDbQuery<T>
    {
        Task<T> GetAsync(object id);
        Task<int> CountAsync(int? commandTimeout = null);
        Task<int> CountAsync<TResult>(Expression<Func<T, TResult>> expression);
        Task<int> DeleteAsync(int? commandTimeout = null);
        Task<int> DeleteAsync(Expression<Func<T, bool>> expression);
        Task<bool> ExistsAsync(int? commandTimeout = null);
        Task<bool> ExistsAsync(Expression<Func<T, bool>> expression);
        Task<int> UpdateAsync(int? commandTimeout = null);
        Task<int> UpdateAsync(T entity);
        Task<int> InsertAsync(T entity);
        Task<int> InsertAsync(IEnumerable<T> entitys, int? commandTimeout = null);
        Task<int> InsertReturnIdAsync(T entity);
        Task<TResult> SumAsync<TResult>(Expression<Func<T, TResult>> expression, int? commandTimeout = null);
        Task<IEnumerable<T>> SelectAsync(int? commandTimeout = null);
        Task<IEnumerable<TResult>> SelectAsync<TResult>(Expression<Func<T, TResult>> expression, int? commandTimeout = null);
        Task<T> SingleAsync(int? commandTimeout = null);
        Task<TResult> SingleAsync<TResult>(Expression<Func<T, TResult>> expression, int? commandTimeout = null);
        T Get(object id);
        int Count(int? commandTimeout = null);
        int Count<TResult>(Expression<Func<T, TResult>> expression);
        int Insert(T entity);
        int InsertReturnId(T entity);
        int Insert(IEnumerable<T> entitys, int? commandTimeout = null);
        int Replace(IEnumerable<T> entitys, int? commandTimeout = null);
        int Update(int? commandTimeout = null);
        int Update(T entity);
        bool TableExist(string sTableName);
        bool BatchUpdateList(IEnumerable<T> updateList, int sid, int spid);
        bool ReplaceData<TEntity>(string tablename, string data, List<TEntity> listData = null);
        DataTable ExecuteDataTable(string SqlStr);
        int Delete(int? commandTimeout = null);
        int Delete(Expression<Func<T, bool>> expression);
        bool Exists(int? commandTimeout = null);
        bool Exists(Expression<Func<T, bool>> expression);
        IDbQuery<T> Set<TResult>(Expression<Func<T, TResult>> column, TResult value, bool condition = true);
        IDbQuery<T> Set<TResult>(Expression<Func<T, TResult>> column, Expression<Func<T, TResult>> expression, bool condition = true);
        IDbQuery<T> GroupBy<TResult>(Expression<Func<T, TResult>> expression);
        IDbQuery<T> Having(Expression<Func<T, bool>> expression, bool condition = true);
        IDbQuery<T> OrderBy<TResult>(Expression<Func<T, TResult>> expression);
        IDbQuery<T> OrderByDescending<TResult>(Expression<Func<T, TResult>> expression);
        IDbQuery<T> Filter<TResult>(Expression<Func<T, TResult>> column);
        IDbQuery<T> Page(int index, int count, bool condition = true);
        IDbQuery<T> With(string lockname);
        IEnumerable<T> Select(int? commandTimeout = null);
        TResult Sum<TResult>(Expression<Func<T, TResult>> expression, int? commandTimeout = null);
        IEnumerable<TResult> Select<TResult>(Expression<Func<T, TResult>> expression, int? commandTimeout = null);
        T Single(int? commandTimeout = null);
        TResult Single<TResult>(Expression<Func<T, TResult>> expression, int? commandTimeout = null);
        IDbQuery<T> Skip(int index, int count, bool condition = true);
        IDbQuery<T> Take(int count, bool condition = true);
        IDbQuery<T> Where(Expression<Func<T, bool>> expression, bool condition = true);
        bool BulkInsertList<TEntity>(IEnumerable<TEntity> list);
    }
}
