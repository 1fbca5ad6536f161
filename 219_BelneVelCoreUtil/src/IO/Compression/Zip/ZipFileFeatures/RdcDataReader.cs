/*
 * Loads every file entry of a zip archive as text into a case-insensitive map and answers lookups
 * by entry path. Initialize must run before GetFileContent returns anything; each call resets the
 * map and IsInitialized, sets IsInitialized only after all entries were read, and logs rather than
 * throws when reading fails.
 */
namespace BelneVel.CoreUtil.IO.Compression.Zip.ZipFileFeatures
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Logging;

    /// <summary>
    /// Reads an .rdc file (zip archive) into memory and hands out the text of its files.
    /// </summary>
    public class RdcDataReader : IRdcDataReader
    {
        private readonly ILogger logger;
        /// <summary>
        /// Keys are entry paths with '/' separators; names that differ only in case share one key,
        /// and the later entry wins.
        /// </summary>
        private readonly Dictionary<string, string> files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public RdcDataReader(ILogger logger)
        {
            this.logger = logger;
        }

        /// <inheritdoc />
        public bool IsInitialized { get; private set; }

        /// <inheritdoc />
        public IEnumerable<string> FileNames => this.files.Keys;

        /// <inheritdoc />
        public void Initialize(string rdcFilePath)
        {
            this.files.Clear();
            this.IsInitialized = false;
            try
            {
                using (var zipFile = ZipFile.Read(rdcFilePath))
                {
                    foreach (var entry in zipFile.Entries)
                    {
                        if (entry.IsDirectory)
                        {
                            continue;
                        }

                        // StreamReader detects a byte order mark and otherwise decodes as UTF-8.
                        using (var reader = new StreamReader(entry.OpenReader()))
                        {
                            this.files[entry.FileName] = reader.ReadToEnd();
                        }
                    }
                }

                this.IsInitialized = true;
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is UnauthorizedAccessException)
            {
                // Other exception types propagate; a null logger makes this failure silent.
                this.logger?.WriteError("The RDC file '" + rdcFilePath + "' could not be read: " + ex.Message);
            }
        }

        /// <inheritdoc />
        public string GetFileContent(string fileName)
        {
            string content;
            // An unknown name gives null rather than throwing.
            return this.files.TryGetValue(fileName, out content) ? content : null;
        }
    }
}
