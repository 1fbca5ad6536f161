/*
 * Builds a file catalog on disk. Each added file is copied into a per-instance temp folder at
 * id/name, where the id is what GetSha1 returns over the content, and an index maps ids to those
 * paths. Index reads and writes go through a recursive reader/writer lock, so lookups can run
 * while another thread adds a file. Save writes the metadata file into the same folder and zips
 * the folder, which gives the id/name layout that FilesCatalog reads. Dispose or the finalizer
 * removes the temp folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using Google.Protobuf;
using Landalia.Logging;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs
{
    public class FilesCatalogBuilder : IFilesCatalogBuilder, IDisposable
    {
        private static readonly ILogger Logger = Landalia.Logging.LoggerFactory.GetLogger<FilesCatalogBuilder>();

        private readonly string tempDirectory;
        private readonly ReaderWriterLockSlim readerWriterLock;
        private readonly Dictionary<string, CatalogFile> addedFileReferences;

        private bool disposed;

        /// <summary>
        /// Uses the default case-sensitive comparer, but CatalogInformation copies it into a
        /// case-insensitive table. Keys that differ only by case therefore make that copy, and so
        /// Save, throw ArgumentException.
        /// </summary>
        public Dictionary<string, string> MetaData { get; } = new Dictionary<string, string>();

        public FilesCatalogBuilder()
        {
            // A fresh GUID per instance keeps concurrent builders from sharing a folder.
            this.tempDirectory = Path.Combine(Path.GetTempPath(), "MadaFiles-" + Guid.NewGuid());
            this.addedFileReferences = new Dictionary<string, CatalogFile>(StringComparer.InvariantCultureIgnoreCase);
            // Recursion is allowed because Save(Stream) holds the read lock while calling
            // Save(string), which takes the read lock again.
            this.readerWriterLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
            Directory.CreateDirectory(this.tempDirectory);
        }

        ~FilesCatalogBuilder()
        {
            Dispose(false);
        }

        /// <summary>
        /// Built anew on each access from the current version and metadata.
        /// </summary>
        public ICatalogInformation CatalogInformation => new CatalogInformation(CatalogType.Files, CatalogVersion, MetaData);

        public string CatalogVersion { get; set; }

        public IEnumerable<FileReference> GetAllFiles()
        {
            try
            {
                this.readerWriterLock.EnterReadLock();
                // ToArray materializes the references while the read lock is held, so callers
                // enumerate a snapshot rather than the live dictionary.
                return this.addedFileReferences.Values.Select(c => new FileReference()
                {
                    Id = c.Id,
                    Name = c.Name
                }).ToArray();
            }
            finally
            {
                this.readerWriterLock.ExitReadLock();
            }
        }

        public bool Exists(string fileId)
        {
            try
            {
                this.readerWriterLock.EnterReadLock();
                return this.addedFileReferences.ContainsKey(fileId);
            }
            finally
            {
                this.readerWriterLock.ExitReadLock();
            }
        }

        public Stream Open(string fileId)
        {
            // The lock is held only for the lookup. The stream is opened afterwards, shares
            // reading, and must be disposed by the caller.
            if (!TryGetFilePath(fileId, out var filePath))
                throw new FileNotFoundException("No file found for id " + fileId + ".");

            return new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        public FileData GetFile(string fileId)
        {
            try
            {
                this.readerWriterLock.EnterReadLock();
                if (this.addedFileReferences.TryGetValue(fileId, out var catalogFile))
                {
                    var file = new FileData()
                    {
                        Id = fileId,
                        Name = catalogFile.Name
                    };
                    using (var fileStream = new FileStream(catalogFile.FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        file.Content = ByteString.FromStream(fileStream);
                    }

                    return file;
                }

                return null;
            }
            finally
            {
                this.readerWriterLock.ExitReadLock();
            }
        }

        /// <summary>
        /// The callback is invoked twice, once to hash the content and once to copy it, so it must
        /// return a fresh stream positioned at the start each time. The id depends only on content:
        /// adding the same bytes under another name returns a reference with the new name, but the
        /// index and the file on disk keep the first name.
        /// </summary>
        public FileReference Add(string name,Func<Stream> openFunc)
        {
            string id;
            using (var stream = openFunc())
            {
                id = stream.GetSha1();
            }

            // Quick check under a read lock. The upgradeable lock below checks again because
            // another thread may add the same id between the two checks.
            if (Exists(id))
            {
                return new FileReference()
                {
                    Id = id,
                    Name = name
                };
            }

            try
            {
                // Only one thread at a time can hold the upgradeable lock, so concurrent Adds of
                // new content run one after another while readers continue.
                this.readerWriterLock.EnterUpgradeableReadLock();

                if (this.addedFileReferences.ContainsKey(id))
                {
                    return new FileReference()
                    {
                        Id = id,
                        Name = name
                    };
                }

                try
                {
                    this.readerWriterLock.EnterWriteLock();

                    // Create folder for file
                    var fileDirectory = Path.GetFullPath(Path.Combine(this.tempDirectory, id));
                    // The name is resolved and validated before any folder is touched, so a
                    // rejected name leaves the temp folder unchanged.
                    var filePath = GetPathInDirectory(fileDirectory, name);

                    // Always create a new folder, previous ones might contain duplicate files with different names
                    if (Directory.Exists(fileDirectory))
                    {
                        // A recursive delete also removes files the folder still holds.
                        Directory.Delete(fileDirectory, true);
                    }
                    Directory.CreateDirectory(fileDirectory);

                    // Add file to hard drive
                    using (var sourceStream = openFunc())
                    using (var targetStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Read))
                    {
                        sourceStream.CopyTo(targetStream);
                    }

                    // Add file to catalog
                    var fileReference = new FileReference()
                    {
                        Id = id,
                        Name = name,
                    };

                    // If hashing or copying throws, nothing reaches the index, and the finally
                    // blocks release both locks.
                    this.addedFileReferences.Add(id, new CatalogFile(id, name, filePath));
                    return fileReference;
                }
                finally
                {
                    this.readerWriterLock.ExitWriteLock();
                }
            }
            finally
            {
                this.readerWriterLock.ExitUpgradeableReadLock();
            }
        }

        public FileReference Add(string name, byte[] bytes)
        {
            // The array is wrapped in a new MemoryStream on each call, so it supports the two
            // opens that Add performs.
            return Add(name, () => new MemoryStream(bytes));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Save(Stream stream)
        {
            // The zip goes to a temp file first because the path-based Save builds it with
            // ZipFile. The temp file is deleted in finally even when saving fails.
            var tempFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            try
            {
                this.readerWriterLock.EnterReadLock();
                Save(tempFilePath);
                using (var fileStream = File.Open(tempFilePath, FileMode.Open))
                {
                    fileStream.CopyTo(stream);
                }
            }
            finally
            {
                this.readerWriterLock.ExitReadLock();
                File.Delete(tempFilePath);
            }
        }

        public void Save(string filePath)
        {
            try
            {
                this.readerWriterLock.EnterReadLock();

                var catalogInformation = new CatalogInformation(CatalogType.Files, CatalogVersion, MetaData);
                // The metadata file is written into the temp folder itself, so it lands at the top
                // of the zip next to the id folders. It stays there and is overwritten by later
                // saves.
                catalogInformation.Save(Path.Combine(this.tempDirectory, CatalogExtensions.CatalogMetadataFileName));
                // includeBaseDirectory false puts the id folders at the root of the zip. An
                // existing file at filePath makes CreateFromDirectory throw IOException.
                ZipFile.CreateFromDirectory(this.tempDirectory, filePath, CompressionLevel.Optimal, false);
            }
            finally
            {
                this.readerWriterLock.ExitReadLock();
            }
        }

        public void Save(ZipArchive zipArchive)
        {
            try
            {
                this.readerWriterLock.EnterReadLock();

                // Type, version and MetaData are written here.
                var catalogInformation = new CatalogInformation(CatalogType.Files, CatalogVersion, MetaData);
                catalogInformation.Save(Path.Combine(this.tempDirectory, CatalogExtensions.CatalogMetadataFileName));
                // The folder's content is given the _FILESCATALOG root, the same default root that
                // FilesCatalog(ZipArchive) reads from.
                zipArchive.AddFromDirectory(this.tempDirectory, "_FILESCATALOG");
            }
            finally
            {
                this.readerWriterLock.ExitReadLock();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
                return;

            // The disposing flag is not checked, so the finalizer deletes the folder as well.
            DeleteTempDirectory();

            this.disposed = true;
        }

        private void DeleteTempDirectory()
        {
            try
            {
                // Failures are logged as warnings instead of thrown, so neither Dispose nor the
                // finalizer raises.
                Directory.Delete(this.tempDirectory, true);
            }
            catch (Exception ex)
            {
                Logger.Warn("Error deleting temp directory " + this.tempDirectory + ".", ex);
            }
        }

        private static string GetPathInDirectory(string directory, string name)
        {
            var fullDirectory = Path.GetFullPath(directory);
            // The trailing separator stops a sibling folder that shares the prefix from passing
            // the check. For example, a name of ../x resolves beside the id folder and throws
            // ArgumentException.
            var prefix = fullDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()) ? fullDirectory : fullDirectory + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(Path.Combine(fullDirectory, name));
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name " + name + ".", nameof(name));
            return fullPath;
        }

        private bool TryGetFilePath(string fileId, out string filePath)
        {
            try
            {
                this.readerWriterLock.EnterReadLock();
                if (this.addedFileReferences.TryGetValue(fileId, out var catalogFile))
                {
                    filePath = catalogFile.FilePath;
                    return true;
                }

                filePath = null;
                return false;
            }
            finally
            {
                this.readerWriterLock.ExitReadLock();
            }
        }

        private class CatalogFile
        {
            public CatalogFile(string id, string name, string filePath)
            {
                this.Id = id;
                this.Name = name;
                this.FilePath = filePath;
            }

            public string Id { get; }
            public string Name { get; }
            public string FilePath { get; }
        }
    }
}
