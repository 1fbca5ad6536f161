/*
 * Repairs a SQL Server Compact project database whose FileObjects table lists the same folder\name
 * path more than once, comparing paths case-insensitively. It first checks that the engine can
 * open the source, and if not, tries three SqlCeEngine repair options in turn. It then deletes any
 * existing destination. If no repeated path exists it stops with no destination file; otherwise it
 * creates a fresh database at the destination, copies rows keeping the longest content per file
 * path and the first row per folder, and shrinks the result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Globalization;
using System.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.ProjectTransformer.Contracts;

namespace BelneVel.ProjectTransformer.Transformers
{
    internal class SqlCeRepairer: ProjectTransformerBase
    {
        public SqlCeRepairer(ILogger logger): base(logger)
        {
        }

        /// <summary>
        /// Every connection here, including the destination's, uses Shared Read and the system temp
        /// path; only Repair builds its own Read Write string.
        /// </summary>
        internal static string GetConnectionString(string sourceFile)
        {
            const string ssceModeReadSharedMode = "Shared Read";
            return string.Format(CultureInfo.InvariantCulture, SqlCeConstants.ConnectionString, sourceFile, ssceModeReadSharedMode, Path.GetTempPath());
        }
        
        /// <summary>
        /// Returns true at the first lowercased folder\name seen twice, counting folder rows too.
        /// Example: folder Cfg with name A.xml, and folder cfg with name a.xml, both give
        /// cfg\a.xml. The early return still closes the reader through finally.
        /// </summary>
        internal bool ContainsDoubleFiles(SqlCeConnection connection)
        {
            var filesProcessed = new List<string>(500);

            using (var command = new SqlCeCommand(SqlCeConstants.SqlCeSelectAll, connection))
            {
                var reader = command.ExecuteReader();

                try
                {
                    while (reader.Read())
                    {
                        var fileName = reader.GetString(0);
                        var folder = reader.GetString(1);
                        var pathInProject = string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", folder, fileName).ToLowerInvariant();
                        
                        if (filesProcessed.Contains(pathInProject))
                        {
                            //found double file
                            return true;
                        }

                        filesProcessed.Add(pathInProject);
                    }
                }
                finally
                {
                    reader.Close();
                }
            }

            return false;
        }

        /// <summary>
        /// Order matters: the engine check, with any in-place repair, runs before the source is
        /// opened for reading, and the destination is deleted before CreateEmptyDatabase creates
        /// it.
        /// </summary>
        internal override void ProcessProject(string sourceFile, string destinationFile)
        {
            LogInfo("Input file: " + sourceFile);
            LogInfo("Output file: " + destinationFile);

            // A failed check only logs a warning; processing continues with the same source.
            var isDamaged = !CheckEngineOk(sourceFile);
            if (isDamaged)
            {
                LogWarning("File " + sourceFile + " seems to be corrupted and cannot be repaired");
            }

            //remove destination file if existing
            if (File.Exists(destinationFile))
            {
                // File.Delete throws on a read-only file, so the attributes are reset first. The
                // file is removed even when no repair turns out to be needed.
                File.SetAttributes(destinationFile, FileAttributes.Normal);
                File.Delete(destinationFile);
            }

            using (var sqlCeConnection = new SqlCeConnection(GetConnectionString(sourceFile)))
            {
                sqlCeConnection.Open();

                var hasDoubleFiles = ContainsDoubleFiles(sqlCeConnection);
                if (hasDoubleFiles == false)
                {
                    LogInfo("Nothing to do. Input does not contain multiple entries for same file.");
                    return;
                }

                LogInfo("Input is corrupted!!!");

                // The returned open connection is owned here, and the using closes it before
                // Compact shrinks the file.
                using (var sqlCeConnectionDest = CreateEmptyDatabase(destinationFile))
                {
                    CopyDatabaseFiles(sqlCeConnection, sqlCeConnectionDest);
                }

                Compact(destinationFile);

                LogInfo(" repaired...");
            }
        }

        /// <summary>
        /// Returns false only when opening the source fails and all three repair options then fail.
        /// The options are tried as RecoverAllPossibleRows, then RecoverCorruptedRows, then
        /// DeleteCorruptedRows, and the first success stops the chain. The probe connection is
        /// disposed before any repair runs.
        /// </summary>
        private bool CheckEngineOk(string sourceFile)
        {
            var engineOk = true;
            using (var sqlCeConnection = new SqlCeConnection(GetConnectionString(sourceFile)))
            {
                try
                {
                    sqlCeConnection.Open();
                }
                catch (Exception)
                {
                    engineOk = false;
                }
            }

            if (!engineOk)
            {
                if (!Repair(sourceFile, RepairOption.RecoverAllPossibleRows))
                {
                    if (!Repair(sourceFile, RepairOption.RecoverCorruptedRows))
                    {
                        if (!Repair(sourceFile, RepairOption.DeleteCorruptedRows))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Shrinks the destination database; it runs only after the copy connection has been
        /// closed.
        /// </summary>
        private void Compact(string dataSource)
        {
            using (var sqlCeEngine = new SqlCeEngine(GetConnectionString(dataSource)))
            {
                sqlCeEngine.Shrink();
            }
        }

        /// <summary>
        /// Copies rows keyed by lowercased folder\name. A folder row is inserted once, and later
        /// rows for that path are skipped. A file row is inserted the first time its path is seen.
        /// A repeat is skipped if its content is shorter than the stored length; otherwise it
        /// updates the existing row, so on equal lengths the later row wins. Example: lengths 100,
        /// 80 and 120 for one path give an insert, a skip, then an update to 120.
        /// </summary>
        private void CopyDatabaseFiles(SqlCeConnection sourceConnection, SqlCeConnection destinationConnection)
        {
            // key = path, value = length of content
            var filesProcessed = new Dictionary<string, long>(500);

            using (var command = new SqlCeCommand(SqlCeConstants.SqlCeSelectAll, sourceConnection))
            {
                var reader = command.ExecuteReader();

                try
                {
                    while (reader.Read())
                    {
                        var fileName = reader.GetString(0);
                        var folder = reader.GetString(1);
                        var pathInProject = string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", folder, fileName).ToLowerInvariant();

                        var attributes = (FileAttributes) reader.GetInt32(2);
                        if ((attributes & FileAttributes.Directory) == FileAttributes.Directory)
                        {
                            if (filesProcessed.ContainsKey(pathInProject))
                            {
                                LogInfo("Double entry for file found: " + pathInProject);
                                continue; //found double file
                            }

                            using (var commandAdd = new SqlCeCommand(SqlCeConstants.SqlCeAddFolder, destinationConnection))
                            {
                                commandAdd.Parameters.AddWithValue("@paramName", fileName);
                                commandAdd.Parameters.AddWithValue("@paramFolder", folder);
                                commandAdd.Parameters.AddWithValue("@paramAttributes", attributes);
                                commandAdd.ExecuteNonQuery();
                            }

                            // -1 marks a folder. A later file row with the same path has a length
                            // of at least 0, so it always takes the update branch against that
                            // row.
                            filesProcessed.Add(pathInProject, -1);
                            continue;
                        }

                        var data = reader.GetValue(3) as byte[] ?? new byte[0];
                        var sqlCeStament = SqlCeConstants.SqlCeAddFile;

                        if (filesProcessed.ContainsKey(pathInProject))
                        {
                            //found double file, pick the larger version
                            LogInfo("Double entry for file found: " + pathInProject);

                            var size = filesProcessed[pathInProject];
                            if (data.Length < size)
                            {
                                LogInfo("Smaller version ignored");
                                continue; //ignore smaller version
                            }

                            sqlCeStament = SqlCeConstants.SqlCeUpdateFile;
                            LogInfo("Content will be updated with more data.");
                        }

                        using (var commandAdd = new SqlCeCommand(sqlCeStament, destinationConnection))
                        {
                            commandAdd.Parameters.AddWithValue("@paramName", fileName);
                            commandAdd.Parameters.AddWithValue("@paramFolder", folder);
                            commandAdd.Parameters.AddWithValue("@paramAttributes", attributes);
                            // Data is typed explicitly as Image to match the table's Data column.
                            commandAdd.Parameters.Add(new SqlCeParameter("@paramData", SqlDbType.Image)).Value = data;
                            commandAdd.ExecuteNonQuery();
                        }

                        // The length is stored after every insert or update, so the next repeat is
                        // compared with the content now in the destination.
                        filesProcessed[pathInProject] = data.Length;
                    }
                }
                finally
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Creates the database file, opens a connection and adds FileObjects and Backup with the
        /// same schema. Backup is left empty by this code. The caller owns the returned open
        /// connection and must dispose it.
        /// </summary>
        private SqlCeConnection CreateEmptyDatabase(string dataSource)
        {
            var connectionString = GetConnectionString(dataSource);

            using (var engine = new SqlCeEngine(connectionString))
            {
                engine.CreateDatabase();
            }

            var connection = new SqlCeConnection(connectionString);
            connection.Open();

            var tableName = "FileObjects";
            using (var command = new SqlCeCommand(string.Format(CultureInfo.InvariantCulture, SqlCeConstants.SqlCeCreateTable, tableName), connection))
            {
                command.ExecuteNonQuery();
            }

            tableName = "Backup";
            using (var command = new SqlCeCommand(string.Format(CultureInfo.InvariantCulture, SqlCeConstants.SqlCeCreateTable, tableName), connection))
            {
                command.ExecuteNonQuery();
            }

            return connection;
        }

        private bool Repair(string sourceFile, RepairOption repairOption)
        {
            // Read Write mode is used here, unlike in GetConnectionString, because repair changes
            // the source file.
            string connectionString = string.Format(CultureInfo.InvariantCulture, SqlCeConstants.ConnectionString, sourceFile, "Read Write", Path.GetTempPath());
            using (var engine = new SqlCeEngine(connectionString))
            {
                try
                {
                    // Any exception is logged and turned into false so that CheckEngineOk moves on
                    // to the next option.
                    engine.Repair(null, repairOption);
                }
                catch (Exception e)
                {
                    LogError(e.ToString());
                    return false;
                }
            }

            return true;
        }
    }
}
