// Stand-in for SQL Server Compact (its engine cannot be had here): only the members this code calls; opening a database is refused.
namespace System.Data.SqlServerCe
{
    public sealed class SqlCeDataReader
    {
        private SqlCeDataReader()
        {
        }

        public bool Read() => throw SqlCeUnavailable.Error();

        public string GetString(int ordinal) => throw SqlCeUnavailable.Error();

        public int GetInt32(int ordinal) => throw SqlCeUnavailable.Error();

        public object GetValue(int ordinal) => throw SqlCeUnavailable.Error();

        public void Close()
        {
        }
    }
}
