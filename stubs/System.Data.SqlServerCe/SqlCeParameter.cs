// Stand-in for SQL Server Compact (its engine cannot be had here): only the members this code calls; opening a database is refused.
namespace System.Data.SqlServerCe
{
    public sealed class SqlCeParameter
    {
        public SqlCeParameter(string parameterName, SqlDbType dbType)
        {
            this.ParameterName = parameterName;
        }

        public string ParameterName { get; }

        public object Value { get; set; }
    }
}
