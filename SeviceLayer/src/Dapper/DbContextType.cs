/*
 * The kind of database a DbContext talks to; DbQuery<T> and DbHelper pick their SQL dialect
 * (paging, bulk insert, column types) by it. The callers spell SQLite and SQL Server in several
 * ways, so those spellings are the same values. SingleConnection and Static name contexts that
 * keep one SQLite connection of their own (the callers hand them a SQLiteConnection), so they take
 * the SQLite dialect too.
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
        SingleConnection = Sqlite,
        Static = Sqlite,
        MYSQL,
    }
}
