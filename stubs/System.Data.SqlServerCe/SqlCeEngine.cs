// Stand-in for SQL Server Compact (its engine cannot be had here): only the members this code calls; opening a database is refused.
namespace System.Data.SqlServerCe
{
    public sealed class SqlCeEngine : IDisposable
    {
        public SqlCeEngine(string connectionString)
        {
        }

        public void CreateDatabase()
        {
            throw SqlCeUnavailable.Error();
        }

        public void Repair(string connectionString, RepairOption options)
        {
            throw SqlCeUnavailable.Error();
        }

        public void Shrink()
        {
            throw SqlCeUnavailable.Error();
        }

        public void Dispose()
        {
        }
    }
}
