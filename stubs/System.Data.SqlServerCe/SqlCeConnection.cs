// Stand-in for SQL Server Compact (its engine cannot be had here): only the members this code calls; opening a database is refused.
namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : IDisposable
    {
        public SqlCeConnection(string connectionString)
        {
        }

        public void Open()
        {
            throw SqlCeUnavailable.Error();
        }

        public void Dispose()
        {
        }
    }
}
