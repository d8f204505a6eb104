/*
 * The kind of database a DbContext talks to; DbQuery<T> and DbHelper pick their SQL dialect
 * (paging, bulk insert, column types) by it. The callers spell SQLite and SQL Server in several
 * ways, so those spellings are the same values.
 */
namespace Dapper
{
    public enum DbContextType
    {
        SqlServer,
        MSSQL = SqlServer,
        MSSql = SqlServer,
        Sqlite,
        SQLite = Sqlite,
        MYSQL,
    }
}
