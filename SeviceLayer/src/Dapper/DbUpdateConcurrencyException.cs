/*
 * Thrown by DbQuery<T>.Update when a row with a concurrency-check column was changed by someone
 * else since it was read (the update affected no row).
 */
using System;

namespace Dapper
{
    public class DbUpdateConcurrencyException : Exception
    {
        public DbUpdateConcurrencyException(string message) : base(message)
        {
        }
    }
}
