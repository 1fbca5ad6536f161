/*
 * Converts a SQL Server Compact project database into a zip archive. Each FileObjects row becomes
 * an entry at Folder combined with Name, rows flagged Compressed are gunzipped on the way in, and
 * folder rows are set aside. After all rows are read, each folder that no entry name starts with
 * is added as an explicit directory entry, and the archive is saved. A source that already starts
 * with the zip signature, or is shorter than four bytes, is left alone and no destination is
 * written. The system temp path serves as the temp folder for both the database engine and the zip
 * library.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Globalization;
using System.IO;
using System.Linq;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.CoreUtil.Logging;
using BelneVel.ProjectTransformer.Contracts;

namespace BelneVel.ProjectTransformer.Transformers
{
    internal class SqlCe2ZipTransformer: ProjectTransformerBase
    {
        public SqlCe2ZipTransformer(ILogger logger): base(logger)
        {
        }

        /// <summary>
        /// A null or empty path, or a missing file, throws before anything is opened; Program's
        /// per-file catch logs it.
        /// </summary>
        internal override void ProcessProject(string sourceFile, string destinationFile)
        {
            if (string.IsNullOrEmpty(sourceFile))
            {
                throw new ArgumentNullException("sourceFile");
            }
            if (!File.Exists(sourceFile))
            {
                throw new FileNotFoundException(sourceFile);
            }
            // Returning here produces no output and no error for that file.
            if (IsZipFile(sourceFile))
            {
                return;
            }

            var tempFolder = Path.GetTempPath();
            var pseudoDirs = new List<string>(20);

            // Shared Read opens the database for reading; tempFolder fills the temp file directory
            // placeholder.
            var connectionString = string.Format(CultureInfo.InvariantCulture, SqlCeConstants.ConnectionString, sourceFile, "Shared Read", tempFolder);
            using (var sqlCeConnection = new SqlCeConnection(connectionString))
            {
                sqlCeConnection.Open();

                using (var command = new SqlCeCommand(SqlCeConstants.SqlCeSelectAll, sqlCeConnection))
                {
                    // The reader is not in a using block, so the finally below closes it, after
                    // the zip file has already been disposed.
                    var reader = command.ExecuteReader();

                    try
                    {
                        using (var zipFile = new ZipFile(destinationFile))
                        {
                            zipFile.TempFileFolder = tempFolder;
                            while (reader.Read())
                            {
                                // Columns are read by ordinal in the order of SqlCeSelectAll: 0
                                // Name, 1 Folder, 2 Attributes, 3 Data. Example: Folder Config and
                                // Name a.xml give Config\a.xml, and an empty Folder gives just
                                // a.xml.
                                var pathInProject = Path.Combine(reader.GetString(1), reader.GetString(0));
                                var fileAttributes = (FileAttributes) reader.GetInt32(2);
                                // Folder rows add no entry here; they are only kept for the
                                // directory pass after the loop.
                                if ((fileAttributes & FileAttributes.Directory) == FileAttributes.Directory)
                                {
                                    pseudoDirs.Add(pathInProject);
                                    continue;
                                }

                                ZipEntry entry;
                                // A NULL Data value becomes an empty entry instead of throwing.
                                var data = reader.GetValue(3) as byte[] ?? new byte[0];
                                if ((fileAttributes & FileAttributes.Compressed) == FileAttributes.Compressed)
                                {
                                    // The content is fed through a decompressing GZipStream, so
                                    // the archive stores the plain bytes. Neither stream is
                                    // disposed here, so both stay open for the zip library.
                                    entry = zipFile.AddEntry(pathInProject, new System.IO.Compression.GZipStream(new MemoryStream(data), System.IO.Compression.CompressionMode.Decompress));
                                }
                                else
                                {
                                    entry = zipFile.AddEntry(pathInProject, data);
                                }

                                // The row's attributes are merged onto the entry without the
                                // Compressed flag, because the stored content is no longer gzip
                                // data.
                                entry.Attributes |= fileAttributes & ~FileAttributes.Compressed;
                            }

                            var entries = zipFile.Entries;
                            foreach (var pseudoDir in pseudoDirs)
                            {
                                var normalizedDir = pseudoDir.Replace('\\', '/');
                                // The folder is matched in forward-slash form as a
                                // case-insensitive prefix of entry names. For Config\Sub, an entry
                                // Config/Sub/x.xml counts as a match, so only folders with no
                                // matching entry are added explicitly.
                                var found = entries.Any(zipEntry => zipEntry.FileName.StartsWith(normalizedDir, StringComparison.OrdinalIgnoreCase));
                                if (!found)
                                {
                                    zipFile.AddDirectoryByName(pseudoDir).Attributes |= FileAttributes.Directory;
                                }
                            }
                            
                            zipFile.Save();
                        }
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Opens the file with FileShare.ReadWrite so a file held open elsewhere can still be
        /// checked. Otherwise, BitConverter reads the four bytes in native byte order and the
        /// result is compared with ZipConstants.LocalFileHeaderSignature.
        /// </summary>
        private static bool IsZipFile(string sourceFile)
        {
            using (var stream = File.Open(sourceFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var headerMarker = new byte[4] {0, 0, 0, 0};
                if (stream.Read(headerMarker, 0, 4) != 4) //File size < 4 bytes
                {
                    return true; //return this file as zip and don't process it 
                }

                if (BitConverter.ToInt32(headerMarker, 0) == ZipConstants.LocalFileHeaderSignature)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
