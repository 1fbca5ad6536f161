namespace BelneVel.CoreUtil.IO.Compression.Zip
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// A zip archive to read, change and save. Entries are kept in memory until <see cref="Save()"/>.
    /// </summary>
    public class ZipFile : IDisposable
    {
        private readonly List<ZipEntry> entries = new List<ZipEntry>();

        public ZipFile()
        {
        }

        /// <summary>
        /// A zip file of that name; an existing file is read, a new one is written by <see cref="Save()"/>.
        /// </summary>
        public ZipFile(string fileName)
        {
            this.Name = fileName;
            if (File.Exists(fileName))
            {
                using (var stream = File.OpenRead(fileName))
                {
                    this.Load(stream);
                }
            }
        }

        public event EventHandler<SaveProgressEventArgs> SaveProgress;

        public event EventHandler<ExtractProgressEventArgs> ExtractProgress;

        public string Name { get; private set; }

        /// <summary>
        /// Kept for callers that tune compression; entries are always deflated one after the other.
        /// </summary>
        public int ParallelDeflateThreshold { get; set; }

        /// <summary>The archive comment (end of central directory record), written by Save and read with the entries.</summary>
        public string Comment { get; set; }

        /// <summary>Folder of the temporary file that Save() writes before it replaces the zip file; null writes the zip file directly.</summary>
        public string TempFileFolder { get; set; }

        public ICollection<ZipEntry> Entries => this.entries.AsReadOnly();

        public ICollection<string> EntryFileNames => this.entries.Select(e => e.FileName).ToList();

        public int Count => this.entries.Count;

        public ZipEntry this[string fileName] => this.entries.FirstOrDefault(e => string.Equals(e.FileName, Normalize(fileName), StringComparison.OrdinalIgnoreCase));

        public static ZipFile Read(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("Zip file not found.", fileName);
            }

            return new ZipFile(fileName);
        }

        /// <summary>
        /// Reads the zip file, telling <see cref="ReadOptions.ReadProgress"/> of each entry; a cancel there stops with the entries read so far.
        /// </summary>
        public static ZipFile Read(string fileName, ReadOptions options)
        {
            var zipFile = Read(fileName);
            for (int i = 0; i < zipFile.entries.Count && options?.ReadProgress != null; i++)
            {
                var progress = new ReadProgressEventArgs(zipFile.entries[i], zipFile.entries.Count);
                options.ReadProgress(zipFile, progress);
                if (progress.Cancel)
                {
                    zipFile.entries.RemoveRange(i, zipFile.entries.Count - i);
                }
            }

            return zipFile;
        }

        public static ZipFile Read(Stream stream)
        {
            var zipFile = new ZipFile();
            zipFile.Load(stream);
            return zipFile;
        }

        /// <summary>When to write Zip64 records; the archive writer adds them where sizes or counts need them.</summary>
        public Zip64Option UseZip64WhenSaving { get; set; }

        public static bool IsZipFile(string fileName)
        {
            return IsZipFile(fileName, false);
        }

        /// <summary>
        /// Whether the file is a zip archive; with <paramref name="testExtract"/> every entry is also read through.
        /// </summary>
        public static bool IsZipFile(string fileName, bool testExtract)
        {
            try
            {
                using (var stream = File.OpenRead(fileName))
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Read))
                {
                    if (testExtract)
                    {
                        foreach (var entry in archive.Entries)
                        {
                            using (var entryStream = entry.Open())
                            {
                                entryStream.CopyTo(Stream.Null);
                            }
                        }
                    }

                    return true;
                }
            }
            catch (InvalidDataException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
        }

        public ZipEntry AddEntry(string entryName, byte[] content)
        {
            this.RemoveEntry(entryName);
            var entry = new ZipEntry(Normalize(entryName), content, DateTime.Now);
            this.entries.Add(entry);
            return entry;
        }

        public ZipEntry AddEntry(string entryName, string content)
        {
            return this.AddEntry(entryName, Encoding.UTF8.GetBytes(content));
        }

        public ZipEntry AddEntry(string entryName, Stream content)
        {
            using (var memory = new MemoryStream())
            {
                content.CopyTo(memory);
                return this.AddEntry(entryName, memory.ToArray());
            }
        }

        /// <summary>
        /// Adds a file under its name in the given archive directory (the root when empty).
        /// </summary>
        public ZipEntry AddFile(string fileName, string directoryPathInArchive = "")
        {
            var entry = this.AddEntry(Combine(directoryPathInArchive, Path.GetFileName(fileName)), File.ReadAllBytes(fileName));
            entry.ModifiedTime = File.GetLastWriteTime(fileName);
            return entry;
        }

        /// <summary>
        /// Adds a file under its name in the given archive directory (the root when empty), replacing an entry of
        /// that name.
        /// </summary>
        public ZipEntry UpdateFile(string fileName, string directoryPathInArchive = "")
        {
            this.RemoveEntry(Combine(directoryPathInArchive, Path.GetFileName(fileName)));
            return this.AddFile(fileName, directoryPathInArchive);
        }

        /// <summary>
        /// Adds the files of a directory tree under the given archive directory (the root when empty).
        /// </summary>
        public void AddDirectory(string directoryName, string directoryPathInArchive = "")
        {
            foreach (var file in Directory.GetFiles(directoryName))
            {
                this.AddFile(file, directoryPathInArchive);
            }

            foreach (var directory in Directory.GetDirectories(directoryName))
            {
                this.AddDirectory(directory, Combine(directoryPathInArchive, Path.GetFileName(directory)));
            }
        }

        /// <summary>
        /// Adds a file, or a directory tree, under the given archive directory (the root when empty).
        /// </summary>
        public void AddItem(string fileOrDirectoryName, string directoryPathInArchive)
        {
            if (Directory.Exists(fileOrDirectoryName))
            {
                this.AddDirectory(fileOrDirectoryName, directoryPathInArchive);
            }
            else
            {
                this.AddFile(fileOrDirectoryName, directoryPathInArchive);
            }
        }

        /// <summary>
        /// The entries whose path (or, for a selection without a folder, whose file name) matches the
        /// selection: a name or a * / ? pattern, optionally in single quotes.
        /// </summary>
        public ICollection<ZipEntry> SelectEntries(string selectionCriteria)
        {
            var selection = Normalize(selectionCriteria.Trim().Trim('\''));
            var pattern = new System.Text.RegularExpressions.Regex("^" + System.Text.RegularExpressions.Regex.Escape(selection).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return this.entries.Where(e => pattern.IsMatch(selection.Contains("/") ? e.FileName : System.IO.Path.GetFileName(e.FileName))).ToList();
        }

        public ZipEntry AddDirectoryByName(string directoryNameInArchive)
        {
            return this.AddEntry(Normalize(directoryNameInArchive).TrimEnd('/') + "/", new byte[0]);
        }

        public void RemoveEntry(string fileName)
        {
            this.entries.RemoveAll(e => string.Equals(e.FileName, Normalize(fileName), StringComparison.OrdinalIgnoreCase));
        }

        public void ExtractAll(string path)
        {
            this.ExtractAll(path, ExtractExistingFileAction.Throw);
        }

        public void ExtractAll(string path, ExtractExistingFileAction existingFileAction)
        {
            for (int i = 0; i < this.entries.Count; i++)
            {
                var progress = new ExtractProgressEventArgs(this.entries[i], i, this.entries.Count);
                this.ExtractProgress?.Invoke(this, progress);
                if (progress.Cancel)
                {
                    break;
                }

                this.entries[i].Extract(path, existingFileAction);
            }
        }

        /// <summary>
        /// Extracts the entries whose file name matches the selection (a name or a * / ? pattern);
        /// an empty directoryPathInArchive selects from every folder. Entries keep their folders.
        /// </summary>
        public void ExtractSelectedEntries(string selectionCriteria, string directoryPathInArchive, string extractDirectory, ExtractExistingFileAction existingFileAction)
        {
            var pattern = new System.Text.RegularExpressions.Regex("^" + System.Text.RegularExpressions.Regex.Escape(selectionCriteria).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            foreach (var entry in this.entries.ToList())
            {
                var directory = System.IO.Path.GetDirectoryName(entry.FileName) ?? string.Empty;
                if (pattern.IsMatch(System.IO.Path.GetFileName(entry.FileName))
                    && (string.IsNullOrEmpty(directoryPathInArchive) || string.Equals(Normalize(directory), Normalize(directoryPathInArchive), StringComparison.OrdinalIgnoreCase)))
                {
                    entry.Extract(extractDirectory, existingFileAction);
                }
            }
        }

        public IEnumerator<ZipEntry> GetEnumerator()
        {
            return this.entries.GetEnumerator();
        }

        public void Save()
        {
            if (string.IsNullOrEmpty(this.Name))
            {
                throw new InvalidOperationException("The zip file has no name; use Save(fileName).");
            }

            if (this.TempFileFolder == null)
            {
                using (var stream = File.Create(this.Name))
                {
                    this.Save(stream);
                }

                return;
            }

            string tempFile = Path.Combine(this.TempFileFolder, Path.GetRandomFileName());
            using (var stream = File.Create(tempFile))
            {
                this.Save(stream);
            }

            File.Copy(tempFile, this.Name, true);
            File.Delete(tempFile);
        }

        public void Save(string fileName)
        {
            this.Name = fileName;
            this.Save();
        }

        public void Save(Stream stream)
        {
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach (var entry in this.entries)
                {
                    var archiveEntry = archive.CreateEntry(entry.FileName);
                    archiveEntry.LastWriteTime = entry.ModifiedTime;
                    using (var target = archiveEntry.Open())
                    using (var source = entry.OpenReader())
                    {
                        source.CopyTo(target);
                    }

                    var progress = new SaveProgressEventArgs(ZipProgressEventType.Saving_AfterWriteEntry, entry);
                    this.SaveProgress?.Invoke(this, progress);
                    if (progress.Cancel)
                    {
                        break;
                    }
                }
            }

            this.WriteComment(stream);
        }

        private const int EndOfCentralDirectorySignature = 0x06054b50;

        private const int EndOfCentralDirectoryLength = 22;

        /// <summary>Sets the comment length of the end record the archive writer left at the stream's end (comment 0) and appends the comment.</summary>
        private void WriteComment(Stream stream)
        {
            if (string.IsNullOrEmpty(this.Comment) || !stream.CanSeek || stream.Length < EndOfCentralDirectoryLength)
            {
                return;
            }

            byte[] comment = Encoding.UTF8.GetBytes(this.Comment);
            if (comment.Length > ushort.MaxValue)
            {
                throw new InvalidOperationException("The zip comment is too long.");
            }

            long end = stream.Length;
            var record = new byte[EndOfCentralDirectoryLength];
            stream.Position = end - EndOfCentralDirectoryLength;
            stream.Read(record, 0, record.Length);
            if (BitConverter.ToInt32(record, 0) != EndOfCentralDirectorySignature)
            {
                throw new InvalidDataException("The zip archive has no end of central directory record.");
            }

            stream.Position = end - 2;
            stream.Write(BitConverter.GetBytes((ushort)comment.Length), 0, 2);
            stream.Write(comment, 0, comment.Length);
        }

        /// <summary>The comment of the end of central directory record at the stream's end (searched back over the longest comment), or null.</summary>
        private static string ReadComment(Stream stream)
        {
            if (!stream.CanSeek || stream.Length < EndOfCentralDirectoryLength)
            {
                return null;
            }

            int tailLength = (int)Math.Min(stream.Length, EndOfCentralDirectoryLength + ushort.MaxValue);
            var tail = new byte[tailLength];
            stream.Position = stream.Length - tailLength;
            int read = 0;
            while (read < tailLength)
            {
                int n = stream.Read(tail, read, tailLength - read);
                if (n <= 0)
                {
                    return null;
                }

                read += n;
            }

            for (int i = tailLength - EndOfCentralDirectoryLength; i >= 0; i--)
            {
                if (BitConverter.ToInt32(tail, i) == EndOfCentralDirectorySignature)
                {
                    int length = BitConverter.ToUInt16(tail, i + 20);
                    if (i + EndOfCentralDirectoryLength + length == tailLength)
                    {
                        return length == 0 ? string.Empty : Encoding.UTF8.GetString(tail, i + EndOfCentralDirectoryLength, length);
                    }
                }
            }

            return null;
        }

        public void Dispose()
        {
        }

        private static string Normalize(string name)
        {
            return (name ?? string.Empty).Replace('\\', '/').TrimStart('/');
        }

        private static string Combine(string directory, string name)
        {
            return string.IsNullOrEmpty(directory) ? name : Normalize(directory).TrimEnd('/') + "/" + name;
        }

        private void Load(Stream stream)
        {
            long start = stream.CanSeek ? stream.Position : 0;
            this.Comment = ReadComment(stream);
            if (stream.CanSeek)
            {
                stream.Position = start;
            }

            using (var archive = new ZipArchive(stream, ZipArchiveMode.Read, true))
            {
                foreach (var archiveEntry in archive.Entries)
                {
                    using (var source = archiveEntry.Open())
                    using (var memory = new MemoryStream())
                    {
                        source.CopyTo(memory);
                        this.entries.Add(new ZipEntry(archiveEntry.FullName, memory.ToArray(), archiveEntry.LastWriteTime.LocalDateTime));
                    }
                }
            }
        }
    }
}
