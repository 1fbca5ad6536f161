// Stand-in for SQL Server Compact (its engine cannot be had here): only the members this code calls, handing the work on to SQLite (Microsoft.Data.Sqlite).
using System.Collections;
using System.Collections.Generic;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeParameterCollection : IEnumerable<SqlCeParameter>
    {
        private readonly List<SqlCeParameter> parameters = new List<SqlCeParameter>();

        public SqlCeParameter Add(SqlCeParameter value)
        {
            this.parameters.Add(value);
            return value;
        }

        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            return this.Add(new SqlCeParameter(parameterName, SqlDbType.NVarChar) { Value = value });
        }

        public IEnumerator<SqlCeParameter> GetEnumerator() => this.parameters.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }
}
