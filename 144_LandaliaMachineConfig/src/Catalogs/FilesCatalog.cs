/*
 * Reads a file catalog from a zip archive whose entries sit at id/name below an optional root
 * folder, alongside a CatalogMetadata.xml entry that describes the catalog. The archive, the
 * id-to-entry index and the catalog description are each built lazily on first use, so
 * constructing the object does no I/O. An archive it opened itself from a stream factory is
 * disposed with it. A ZipArchive handed in by the caller is left open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading;
using Google.Protobuf;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs
{
    public class FilesCatalog : IFilesCatalog, IDisposable
    {
        private readonly string archiveRootPath;
        private readonly bool leaveOpen;
        private bool disposed;
        private readonly Lazy<ZipArchive> archive;
        private readonly Lazy<ICatalogInformation> catalogInformation;
        /// <summary>
        /// Index keyed by id without case, mapping each id to its display name and its full entry
        /// name in the archive.
        /// </summary>
        private readonly Lazy<Dictionary<string, CatalogFile>> files;


        /// <summary>
        /// The file opens read-only and shares reading, so other readers can open it while the
        /// archive is open.
        /// </summary>
        public FilesCatalog(string filePath) : this(() => File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
        }

        public FilesCatalog(Func<Stream> openRead)
        {
            // The archive takes ownership of the opened stream (leaveOpen false), so disposing the
            // archive closes it. No root is used, so id folders sit at the top of the archive.
            this.archive = new Lazy<ZipArchive>(() => new ZipArchive(openRead(), ZipArchiveMode.Read, false));
            this.files = new Lazy<Dictionary<string, CatalogFile>>(InitFiles);
            this.catalogInformation = new Lazy<ICatalogInformation>(GetCatalogInformation);
            this.archiveRootPath = null;
            this.leaveOpen = false;
        }

        /// <summary>
        /// A supplied archive can hold other content, so the catalog is read from the _FILESCATALOG
        /// folder, the same root FilesCatalogBuilder.Save(ZipArchive) passes.
        /// </summary>
        public FilesCatalog(ZipArchive archive) : this (archive, "_FILESCATALOG")
        { }

        public FilesCatalog(ZipArchive archive, string archiveRootPath)
        {
            this.files = new Lazy<Dictionary<string, CatalogFile>>(InitFiles);
            this.catalogInformation = new Lazy<ICatalogInformation>(GetCatalogInformation);

            // No thread-safety mode is needed because the factory only returns the existing
            // archive.
            this.archive = new Lazy<ZipArchive>(() => archive, LazyThreadSafetyMode.None);
            this.archiveRootPath = archiveRootPath;
            this.leaveOpen = true;
        }

        ~FilesCatalog()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public ICatalogInformation CatalogInformation => this.catalogInformation.Value;

        public IEnumerable<FileReference> GetAllFiles()
        {
            // Reading Value builds the index on the first enumeration; a new FileReference is
            // yielded for each indexed file.
            foreach (var file in this.files.Value.Values)
            {
                yield return new FileReference()
                {
                    Id = file.Id,
                    Name = file.Name
                };
            }
        }

        public bool Exists(string fileId)
        {
            return this.files.Value.ContainsKey(fileId);
        }

        public Stream Open(string fileId)
        {
            // Two checks apply: the id must be indexed, and its entry must still exist in the
            // archive. Either failure throws FileNotFoundException. The caller owns the returned
            // entry stream and must dispose it.
            if (!this.files.Value.TryGetValue(fileId, out var catalogFile))
                throw new FileNotFoundException("No file found for id " + fileId + ".");

            var entry = this.archive.Value.GetEntry(catalogFile.EntryName);
            if (entry == null)
                throw new FileNotFoundException("No file found for id " + fileId + ".");

            return entry.Open();
        }
        public FileData GetFile(string fileId)
        {
            // Unlike Open, a missing id or entry returns null here, and the whole entry is read
            // into memory.
            if (this.files.Value.TryGetValue(fileId, out var catalogFile))
            {
                var file = new FileData()
                {
                    Id = fileId,
                    Name = catalogFile.Name
                };

                var entry = this.archive.Value.GetEntry(catalogFile.EntryName);
                if (entry == null)
                    return null;

                using (var stream = entry.Open())
                {
                    file.Content = ByteString.FromStream(stream);
                }

                return file;
            }
            return null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
                return;

            // Disposes only an archive this instance opened and actually created; an uncreated
            // Lazy is left alone, so disposal never opens the file.
            if (!this.leaveOpen && this.archive.IsValueCreated)
                this.archive.Value.Dispose();

            this.disposed = true;
        }

        private ICatalogInformation GetCatalogInformation()
        {
            // Only entries below the root are searched; the first whose name matches the metadata
            // file name, ignoring case, is loaded.
            foreach (var entry in this.archive.Value.GetEntriesFromRoot(this.archiveRootPath))
            {
                if (CatalogExtensions.CatalogMetadataFileName.Equals(entry.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    using (var stream = entry.Open())
                    {
                        return Catalogs.CatalogInformation.Load(stream);
                    }
                }
            }

            // Fallback if entry metadata is not found
            return new CatalogInformation(CatalogType.Files, null);
        }

        private Dictionary<string, CatalogFile> InitFiles()
        {
            var files = new Dictionary<string, CatalogFile>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var entry in this.archive.Value.GetEntriesFromRoot(this.archiveRootPath))
            {
                var pathComponents = entry.GetFullNameWithoutRoot(archiveRootPath).Split(new char[]{'/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
                // Keeps only entries whose path below the root has exactly two parts. For example,
                // ab12/part.stl gives id ab12 and name part.stl, while CatalogMetadata.xml at the
                // top has one part and is skipped.
                if (pathComponents.Length != 2)
                    continue;
                var file = new CatalogFile(pathComponents[0], pathComponents[1], entry.FullName);
                // A second entry with the same id, compared without case, makes Add throw
                // ArgumentException while the index is built.
                files.Add(file.Id, file);
            }

            return files;
        }

        private class CatalogFile
        {
            public CatalogFile(string id, string name, string entryName)
            {
                this.Id = id;
                this.Name = name;
                this.EntryName = entryName;
            }

            public string Id { get; }

            public string Name { get; }

            public string EntryName { get; }
        }
    }
}
