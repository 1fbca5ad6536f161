// Stand-in for SQL Server Compact (its engine cannot be had here): only the members this code calls, handing the work on to SQLite (Microsoft.Data.Sqlite).
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// One SQL statement with its parameters, run by SQLite on the connection's database. SQLite takes the SQL Server
    /// Compact statements these programs use as written (bracketed names, nvarchar/image column types, @ parameters).
    /// </summary>
    public sealed class SqlCeCommand : IDisposable
    {
        /// <summary>Text column types of a CREATE TABLE statement.</summary>
        private static readonly Regex TextColumn = new Regex(@"\b(n?varchar|n?char|ntext)\s*(\(\s*\d+\s*\))?", RegexOptions.IgnoreCase);

        private readonly string commandText;

        private readonly SqlCeConnection connection;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            this.commandText = commandText;
            this.connection = connection;
        }

        public SqlCeParameterCollection Parameters { get; } = new SqlCeParameterCollection();

        public SqlCeDataReader ExecuteReader()
        {
            var command = this.CreateCommand();
            try
            {
                return new SqlCeDataReader(command, command.ExecuteReader());
            }
            catch (SqliteException e)
            {
                command.Dispose();
                throw new SqlCeException(e.Message, e);
            }
        }

        public int ExecuteNonQuery()
        {
            using (var command = this.CreateCommand())
            {
                try
                {
                    return command.ExecuteNonQuery();
                }
                catch (SqliteException e)
                {
                    throw new SqlCeException(e.Message, e);
                }
            }
        }

        public void Dispose()
        {
        }

        private SqliteCommand CreateCommand()
        {
            if (this.connection?.Connection == null)
            {
                throw new InvalidOperationException("The connection is not open.");
            }

            var command = this.connection.Connection.CreateCommand();
            command.CommandText = this.commandText;
            // SQL Server Compact compares text case-insensitively by default: text columns get SQLite's NOCASE.
            if (this.commandText.TrimStart().StartsWith("CREATE TABLE", StringComparison.OrdinalIgnoreCase))
            {
                command.CommandText = TextColumn.Replace(this.commandText, "$0 COLLATE NOCASE");
            }

            foreach (var parameter in this.Parameters)
            {
                var value = parameter.Value ?? DBNull.Value;
                // Enumerations (e.g. file attributes) are stored as their number, as SQL Server Compact does.
                if (value is Enum)
                {
                    value = Convert.ToInt64(value);
                }

                var sqliteParameter = command.Parameters.AddWithValue(parameter.ParameterName, value);
                if (parameter.DbType == SqlDbType.Image)
                {
                    sqliteParameter.SqliteType = SqliteType.Blob;
                }
            }

            return command;
        }
    }
}
