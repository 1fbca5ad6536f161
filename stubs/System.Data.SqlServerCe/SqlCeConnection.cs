// Stand-in for SQL Server Compact (its engine cannot be had here): only the members this code calls, handing the work on to SQLite (Microsoft.Data.Sqlite).
using System.IO;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A connection to one database file, named by the "Data Source" of a SQL Server Compact connection string; the
    /// "ssce:" settings (mode, buffer and temp file sizes) have no counterpart in SQLite and are not used.
    /// </summary>
    public sealed class SqlCeConnection : IDisposable
    {
        public SqlCeConnection(string connectionString)
        {
            this.DataSource = GetDataSource(connectionString);
        }

        internal string DataSource { get; }

        internal SqliteConnection Connection { get; private set; }

        /// <summary>
        /// Opens the database file; like SQL Server Compact it refuses a missing file, a file that is no database and a
        /// damaged one (the integrity check of SQLite), so that a repair can be tried.
        /// </summary>
        public void Open()
        {
            if (!File.Exists(this.DataSource))
            {
                throw new SqlCeException("The database file cannot be found. Check the path to the database. [ Data Source = " + this.DataSource + " ]");
            }

            var connection = CreateConnection(this.DataSource, SqliteOpenMode.ReadWrite);
            try
            {
                connection.Open();
                using (var check = connection.CreateCommand())
                {
                    check.CommandText = "PRAGMA quick_check";
                    var result = check.ExecuteScalar() as string;
                    if (result != "ok")
                    {
                        throw new SqlCeException("The database file may be corrupted. Run the repair utility to check the database file. [ Database name = " + this.DataSource + " ]");
                    }
                }
            }
            catch (SqliteException e)
            {
                connection.Dispose();
                throw new SqlCeException("The file is not a valid database file or it is corrupted. [ Database name = " + this.DataSource + " ] (" + e.Message + ")", e);
            }
            catch
            {
                connection.Dispose();
                throw;
            }

            this.Connection = connection;
        }

        public void Dispose()
        {
            this.Connection?.Dispose();
            this.Connection = null;
        }

        internal static SqliteConnection CreateConnection(string dataSource, SqliteOpenMode mode)
        {
            // No pooling: a closed connection lets go of its file at once, as the callers delete and replace files.
            return new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = dataSource, Mode = mode, Pooling = false }.ToString());
        }

        /// <summary>Reads the (possibly quoted) "Data Source" value of a SQL Server Compact connection string.</summary>
        internal static string GetDataSource(string connectionString)
        {
            foreach (var part in (connectionString ?? string.Empty).Split(';'))
            {
                var index = part.IndexOf('=');
                if (index > 0 && string.Equals(part.Substring(0, index).Trim(), "Data Source", StringComparison.OrdinalIgnoreCase))
                {
                    return part.Substring(index + 1).Trim().Trim('"');
                }
            }

            throw new ArgumentException("The connection string names no Data Source.", nameof(connectionString));
        }
    }
}
