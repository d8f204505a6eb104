/*
 * The database context over Dapper: one connection, the kind of database behind it and at most one
 * open transaction, which every statement run through the context joins. Statements run by Dapper
 * (Query, Execute, ExecuteScalar) open a closed connection and close it again afterwards; a
 * transaction keeps it open until it is committed or rolled back. From<T>() starts a DbQuery<T>
 * over the table of T. The list overloads of Execute run one statement once per parameter set (a
 * null list runs it once without parameters) and give the total of affected rows.
 */
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Threading.Tasks;

namespace Dapper
{
    public class DbContext : IDbContext, IDisposable
    {
        private SQLiteTransaction _transaction;

        public DbContext(DbContextBuilder builder)
        {
            Connection = builder.Connection;
            DbContextType = builder.DbContextType;
        }

        public SQLiteConnection Connection { get; }

        public DbContextType DbContextType { get; }

        public bool isTransaction
        {
            get { return _transaction != null; }
        }

        public void Open()
        {
            if (Connection.State != ConnectionState.Open)
            {
                Connection.Open();
            }
        }

        public void BeginTransaction()
        {
            Open();
            _transaction = Connection.BeginTransaction();
        }

        public void CommitTransaction()
        {
            _transaction?.Commit();
            _transaction = null;
        }

        public void RollbackTransaction()
        {
            _transaction?.Rollback();
            _transaction = null;
        }

        public IDbQuery<T> From<T>()
        {
            return new DbQuery<T>(this);
        }

        public IEnumerable<T> Query<T>(string sql, object param = null, int? commandTimeout = null, CommandType? commandType = null)
        {
            return Connection.Query<T>(sql, param, _transaction, true, commandTimeout, commandType);
        }

        public Task<IEnumerable<T>> QueryAsync<T>(string sql, object param = null, int? commandTimeout = null, CommandType? commandType = null)
        {
            return Connection.QueryAsync<T>(sql, param, _transaction, commandTimeout, commandType);
        }

        /// <summary>
        /// With isTransaction and no transaction open, the statement runs in a transaction of its
        /// own; otherwise it joins the open one, if any.
        /// </summary>
        public int Execute(string sql, object param = null, int? commandTimeout = null, CommandType? commandType = null, bool isTransaction = false)
        {
            // the callers' SQLiteParameter[] is one parameter set (Dapper would take each element for a set)
            if (param is SQLiteParameter[] parameters)
            {
                return Execute(sql, new List<SQLiteParameter[]> { parameters }, commandTimeout, commandType, isTransaction);
            }
            return InTransaction(isTransaction, () => Connection.Execute(sql, param, _transaction, commandTimeout, commandType));
        }

        public int Execute(string sql, List<SQLiteParameter[]> paramList, int? commandTimeout = null, CommandType? commandType = null, bool isTransaction = false)
        {
            return InTransaction(isTransaction, () => ExecuteList(sql, paramList, commandTimeout, commandType));
        }

        public Task<int> ExecuteAsync(string sql, object param = null, int? commandTimeout = null, CommandType? commandType = null)
        {
            return Connection.ExecuteAsync(sql, param, _transaction, commandTimeout, commandType);
        }

        /// <summary>
        /// Runs on the open transaction and leaves committing it to its owner.
        /// </summary>
        public int ExecuteNoTransaction(string sql, object param = null, int? commandTimeout = null, CommandType? commandType = null)
        {
            return Connection.Execute(sql, param, _transaction, commandTimeout, commandType);
        }

        public int ExecuteNoTransaction(string sql, List<SQLiteParameter[]> paramList, int? commandTimeout = null, CommandType? commandType = null)
        {
            return ExecuteList(sql, paramList, commandTimeout, commandType);
        }

        /// <summary>
        /// A scalar is a read, so it takes no transaction of its own whatever isTransaction says;
        /// it joins the open one, if any.
        /// </summary>
        public T ExecuteScalar<T>(string sql, object param = null, int? commandTimeout = null, CommandType? commandType = null, bool isTransaction = false)
        {
            return Connection.ExecuteScalar<T>(sql, param, _transaction, commandTimeout, commandType);
        }

        public Task<T> ExecuteScalarAsync<T>(string sql, object param = null, int? commandTimeout = null, CommandType? commandType = null)
        {
            return Connection.ExecuteScalarAsync<T>(sql, param, _transaction, commandTimeout, commandType);
        }

        /// <summary>
        /// True when the statement ran without error, whatever number of rows it touched; an error
        /// is logged and gives false.
        /// </summary>
        public bool ExecuteBool(string sql, object param = null, int? commandTimeout = null, CommandType? commandType = null)
        {
            try
            {
                Execute(sql, param, commandTimeout, commandType);
                return true;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ExecuteBool：" + sql + "，数据库操作错误：" + ex.Message);
                return false;
            }
        }

        public bool ExecuteBool(string sql, List<SQLiteParameter[]> paramList, int? commandTimeout = null, CommandType? commandType = null)
        {
            try
            {
                Execute(sql, paramList, commandTimeout, commandType);
                return true;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ExecuteBool：" + sql + "，数据库操作错误：" + ex.Message);
                return false;
            }
        }

        public bool TableExist(string sTableName)
        {
            return From<object>().TableExist(sTableName);
        }

        public DataTable QueryDataTable(string sql, object param = null, int? commandTimeout = null, CommandType? commandType = null)
        {
            var table = new DataTable();
            using (var reader = Connection.ExecuteReader(sql, param, _transaction, commandTimeout, commandType))
            {
                table.Load(reader);
            }
            return table;
        }

        public void Dispose()
        {
            _transaction?.Dispose();
            _transaction = null;
            Connection?.Dispose();
        }

        private TResult InTransaction<TResult>(bool isTransaction, Func<TResult> run)
        {
            if (!isTransaction || _transaction != null)
            {
                return run();
            }
            BeginTransaction();
            try
            {
                var result = run();
                CommitTransaction();
                return result;
            }
            catch
            {
                RollbackTransaction();
                throw;
            }
        }

        private int ExecuteList(string sql, List<SQLiteParameter[]> paramList, int? commandTimeout, CommandType? commandType)
        {
            var wasClosed = Connection.State != ConnectionState.Open;
            Open();
            try
            {
                var count = 0;
                using (var command = Connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.Transaction = _transaction;
                    command.CommandType = commandType ?? CommandType.Text;
                    if (commandTimeout.HasValue)
                    {
                        command.CommandTimeout = commandTimeout.Value;
                    }
                    foreach (var parameters in paramList ?? new List<SQLiteParameter[]> { new SQLiteParameter[0] })
                    {
                        command.Parameters.Clear();
                        command.Parameters.AddRange(parameters);
                        count += command.ExecuteNonQuery();
                    }
                }
                return count;
            }
            finally
            {
                if (wasClosed && _transaction == null)
                {
                    Connection.Close();
                }
            }
        }
    }
}
