// Stand-in for SQL Server Compact (its engine cannot be had here): only the members this code calls; opening a database is refused.
namespace System.Data.SqlServerCe
{
    internal static class SqlCeUnavailable
    {
        public static NotSupportedException Error()
        {
            return new NotSupportedException("SQL Server Compact is not available.");
        }
    }
}
