/*
 * Serves path lookups from a ZIP archive opened in read mode; the stream factory runs on the first
 * FileExists or GetFile call, and the resulting archive is reused by every later call.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace Landalia.ControllerFiles
{
    public class ArchiveControllerFileReader
        : IControllerFileReader
    {
        private readonly Func<Stream> openRead;

        private ZipArchive cachedArchive;

        public ArchiveControllerFileReader(Func<Stream> openRead)
        {
            this.openRead = openRead ?? throw new ArgumentNullException(nameof(openRead));
        }

        public ArchiveControllerFileReader(string path)
            : this(
                () => File.OpenRead(path))
        {
        }

        public bool FileExists(string path) => ReadArchive().GetEntry(path) != null;

        /// <summary>
        /// Returns null for a missing entry; otherwise each call opens a fresh stream over that
        /// entry.
        /// </summary>
        public Stream GetFile(string path) => ReadArchive().GetEntry(path)?.Open();

        private ZipArchive ReadArchive()
        {
            if (cachedArchive == null)
            {
                cachedArchive = new ZipArchive(openRead(), ZipArchiveMode.Read);
            }

            return cachedArchive;
        }
    }
}
