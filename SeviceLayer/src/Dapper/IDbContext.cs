/*
 * The database context that DbQuery<T> runs its statements through: the connection, the kind of
 * database, the context's transaction and the Dapper calls (query, execute, scalar) with their
 * async twins. DbContext is the implementation the program builds.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Threading.Tasks;

namespace Dapper
{
    public interface IDbContext
    {
        SQLiteConnection Connection { get; }
        DbContextType DbContextType { get; }
        /// <summary>
        /// True while a transaction begun by BeginTransaction is open.
        /// </summary>
        bool isTransaction { get; }
        void Open();
        void BeginTransaction();
        void CommitTransaction();
        void RollbackTransaction();
        IDbQuery<T> From<T>();
        IEnumerable<T> Query<T>(string sql, object param = null, int? commandTimeout = null, CommandType? commandType = null);
        Task<IEnumerable<T>> QueryAsync<T>(string sql, object param = null, int? commandTimeout = null, CommandType? commandType = null);
        int Execute(string sql, object param = null, int? commandTimeout = null, CommandType? commandType = null, bool isTransaction = false);
        int Execute(string sql, List<SQLiteParameter[]> paramList, int? commandTimeout = null, CommandType? commandType = null, bool isTransaction = false);
        Task<int> ExecuteAsync(string sql, object param = null, int? commandTimeout = null, CommandType? commandType = null);
        int ExecuteNoTransaction(string sql, object param = null, int? commandTimeout = null, CommandType? commandType = null);
        int ExecuteNoTransaction(string sql, List<SQLiteParameter[]> paramList, int? commandTimeout = null, CommandType? commandType = null);
        T ExecuteScalar<T>(string sql, object param = null, int? commandTimeout = null, CommandType? commandType = null, bool isTransaction = false);
        Task<T> ExecuteScalarAsync<T>(string sql, object param = null, int? commandTimeout = null, CommandType? commandType = null);
        bool ExecuteBool(string sql, object param = null, int? commandTimeout = null, CommandType? commandType = null);
        bool ExecuteBool(string sql, List<SQLiteParameter[]> paramList, int? commandTimeout = null, CommandType? commandType = null);
    }
}
