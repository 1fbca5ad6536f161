// Stand-in for SQL Server Compact (its engine cannot be had here): only the members this code calls, handing the work on to SQLite (Microsoft.Data.Sqlite).
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>The rows a query reads, column by column in the order of its SELECT list.</summary>
    public sealed class SqlCeDataReader
    {
        private readonly SqliteCommand command;

        private readonly SqliteDataReader reader;

        internal SqlCeDataReader(SqliteCommand command, SqliteDataReader reader)
        {
            this.command = command;
            this.reader = reader;
        }

        public bool Read()
        {
            try
            {
                return this.reader.Read();
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        public string GetString(int ordinal) => this.reader.GetString(ordinal);

        public int GetInt32(int ordinal) => this.reader.GetInt32(ordinal);

        public object GetValue(int ordinal) => this.reader.GetValue(ordinal);

        public void Close()
        {
            this.reader.Dispose();
            this.command.Dispose();
        }
    }
}
