/*
 * Thrown when a database adapter cannot connect to its host.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    using System;

    public class DatabaseConnectionException : Exception
    {
        public DatabaseConnectionException() : base("No connection to the database.")
        {
        }
    }
}
