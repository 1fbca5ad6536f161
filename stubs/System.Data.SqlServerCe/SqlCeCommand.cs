// Stand-in for SQL Server Compact (its engine cannot be had here): only the members this code calls; opening a database is refused.
namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : IDisposable
    {
        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
        }

        public SqlCeParameterCollection Parameters { get; } = new SqlCeParameterCollection();

        public SqlCeDataReader ExecuteReader()
        {
            throw SqlCeUnavailable.Error();
        }

        public int ExecuteNonQuery()
        {
            throw SqlCeUnavailable.Error();
        }

        public void Dispose()
        {
        }
    }
}
