// Stand-in for SQL Server Compact (its engine cannot be had here): only the members this code calls, handing the work on to SQLite (Microsoft.Data.Sqlite).
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    /// <summary>The error of a database operation, as SQL Server Compact reports it.</summary>
    public sealed class SqlCeException : DbException
    {
        public SqlCeException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
