// Stand-in for SQL Server Compact (its engine cannot be had here): only the members this code calls, handing the work on to SQLite (Microsoft.Data.Sqlite).
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>Creates, repairs and shrinks the database file of a connection string.</summary>
    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string dataSource;

        public SqlCeEngine(string connectionString)
        {
            this.dataSource = SqlCeConnection.GetDataSource(connectionString);
        }

        /// <summary>Creates an empty database file; an existing file is refused.</summary>
        public void CreateDatabase()
        {
            if (File.Exists(this.dataSource))
            {
                throw new SqlCeException("File already exists. Try using a different database name. [ File name = " + this.dataSource + " ]");
            }

            using (var connection = SqlCeConnection.CreateConnection(this.dataSource, SqliteOpenMode.ReadWriteCreate))
            {
                connection.Open();
                Execute(connection, "PRAGMA user_version = 1");
            }
        }

        /// <summary>
        /// Rebuilds the database in place from every row its tables still give: each table is created anew from its
        /// definition (with fresh indexes) and filled with the rows read before a damaged part stops the read. SQLite
        /// cannot tell rows apart inside a damaged page, so every option keeps all rows that can be read.
        /// </summary>
        public void Repair(string connectionString, RepairOption options)
        {
            var source = connectionString == null ? this.dataSource : SqlCeConnection.GetDataSource(connectionString);
            var temp = source + ".repair";
            if (File.Exists(temp))
            {
                File.Delete(temp);
            }

            try
            {
                using (var from = SqlCeConnection.CreateConnection(source, SqliteOpenMode.ReadOnly))
                using (var to = SqlCeConnection.CreateConnection(temp, SqliteOpenMode.ReadWriteCreate))
                {
                    from.Open();
                    to.Open();
                    Execute(to, "PRAGMA user_version = 1");
                    var tables = new List<KeyValuePair<string, string>>();
                    using (var command = from.CreateCommand())
                    {
                        command.CommandText = "SELECT name, sql FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%'";
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                tables.Add(new KeyValuePair<string, string>(reader.GetString(0), reader.GetString(1)));
                            }
                        }
                    }

                    foreach (var table in tables)
                    {
                        Execute(to, table.Value);
                        CopyRows(from, to, table.Key);
                    }
                }
            }
            catch (SqliteException e)
            {
                File.Delete(temp);
                throw new SqlCeException("The database file cannot be repaired. [ Database name = " + source + " ] (" + e.Message + ")", e);
            }

            File.Delete(source);
            File.Move(temp, source);
        }

        /// <summary>Gives the free pages of the database file back to the file system.</summary>
        public void Shrink()
        {
            using (var connection = SqlCeConnection.CreateConnection(this.dataSource, SqliteOpenMode.ReadWrite))
            {
                connection.Open();
                Execute(connection, "VACUUM");
            }
        }

        public void Dispose()
        {
        }

        private static void CopyRows(SqliteConnection from, SqliteConnection to, string table)
        {
            var quotedTable = Quote(table);
            using (var select = from.CreateCommand())
            using (var transaction = to.BeginTransaction())
            {
                select.CommandText = "SELECT * FROM " + quotedTable;
                try
                {
                    using (var reader = select.ExecuteReader())
                    using (var insert = to.CreateCommand())
                    {
                        var names = new string[reader.FieldCount];
                        var values = new string[reader.FieldCount];
                        for (var i = 0; i < names.Length; i++)
                        {
                            names[i] = Quote(reader.GetName(i));
                            values[i] = "@p" + i;
                        }

                        insert.Transaction = transaction;
                        insert.CommandText = "INSERT OR IGNORE INTO " + quotedTable + " (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", values) + ")";
                        while (reader.Read())
                        {
                            insert.Parameters.Clear();
                            for (var i = 0; i < values.Length; i++)
                            {
                                insert.Parameters.AddWithValue(values[i], reader.GetValue(i));
                            }

                            insert.ExecuteNonQuery();
                        }
                    }
                }
                catch (SqliteException e) when (e.SqliteErrorCode == 11)
                {
                    // SQLITE_CORRUPT: the rows read before the damaged page are kept.
                }

                transaction.Commit();
            }
        }

        private static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        private static void Execute(SqliteConnection connection, string sql)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }
    }
}
