/*
 * What a DbContext is built from: the connection it runs on and the kind of database behind it.
 */
using System.Data.SQLite;

namespace Dapper
{
    public class DbContextBuilder
    {
        public SQLiteConnection Connection { get; set; }
        public DbContextType DbContextType { get; set; }
    }
}
