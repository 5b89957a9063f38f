/*
 * Opens one table of an Access (.mdb) file through linq2db and keeps the connection open until it
 * is disposed. The provider is Access over OleDb (ACE), except for a file that starts with the
 * SQLite header, which is opened with linq2db's SQLite provider (Microsoft.Data.Sqlite).
 */
using System;
using System.Data.Common;
using System.IO;
using System.Text;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.DataProvider.Access;
using LinqToDB.DataProvider.SQLite;

namespace DBHandlers.AccessDbHandler
{
    public class AccessDbHandler<T> : IDisposable where T : class
    {
        private const string SqliteHeader = "SQLite format 3\0";

        private readonly DataConnection m_dataConnection;

        public AccessDbHandler(string dbFilePath, string friendlySourceName)
        {
            FriendlySourceName = friendlySourceName;
            m_dataConnection = new DataConnection(CreateDataOptions(dbFilePath));
            TableContent = m_dataConnection.GetTable<T>();
        }

        public string FriendlySourceName { get; }

        public ITable<T> TableContent { get; }

        public void Dispose()
        {
            m_dataConnection.Dispose();
        }

        private static DataOptions CreateDataOptions(string dbFilePath)
        {
            var connectionString = new DbConnectionStringBuilder { ["Data Source"] = dbFilePath };
            if (IsSqliteFile(dbFilePath))
            {
                return new DataOptions().UseSQLite(connectionString.ConnectionString, SQLiteProvider.Microsoft);
            }

            connectionString["Provider"] = "Microsoft.ACE.OLEDB.12.0";
            return new DataOptions().UseAccess(connectionString.ConnectionString, AccessProvider.OleDb);
        }

        private static bool IsSqliteFile(string dbFilePath)
        {
            if (!File.Exists(dbFilePath))
            {
                return false;
            }

            var header = new byte[SqliteHeader.Length];
            using (var stream = new FileStream(dbFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return stream.Read(header, 0, header.Length) == header.Length
                       && Encoding.ASCII.GetString(header) == SqliteHeader;
            }
        }
    }
}
