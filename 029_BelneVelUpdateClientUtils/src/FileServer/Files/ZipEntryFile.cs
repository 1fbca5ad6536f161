/*
 * Serves one entry of a zip archive as a download file. The constructor rewrites the entry path to
 * forward slashes with no leading slash, and the lookup compares entry names rewritten the same
 * way, ignoring case. Exists and OpenRead each open the archive anew and close it before
 * returning, so no archive handle is kept between calls.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace BelneVel.FileServer.Files
{
    /// <summary>
    /// An entry of a zip archive, looked up by its path with '\' or '/' separators.
    /// </summary>
    public class ZipEntryFile : IDownloadFile
    {
        public ZipEntryFile(string zipFilePath, string entryPath, string name)
        {
            ZipFilePath = zipFilePath;
            // For example "\data\a.txt" becomes "data/a.txt", which matches an entry stored as
            // "DATA\A.TXT".
            EntryPath = entryPath.Replace('\\', '/').TrimStart('/');
            Name = name;
        }

        public string ZipFilePath { get; }

        public string EntryPath { get; }

        public string Name { get; }

        public bool Exists
        {
            get
            {
                // A missing archive reports false rather than letting ZipFile.OpenRead throw.
                if (!File.Exists(ZipFilePath)) return false;
                using (var zip = ZipFile.OpenRead(ZipFilePath))
                {
                    return FindEntry(zip) != null;
                }
            }
        }

        /// <summary>
        /// The entry is copied into memory so the archive can be closed at once.
        /// </summary>
        public Stream OpenRead()
        {
            using (var zip = ZipFile.OpenRead(ZipFilePath))
            {
                var entry = FindEntry(zip) ?? throw new FileNotFoundException($"'{EntryPath}' is not in '{ZipFilePath}'.");
                var memory = new MemoryStream();
                using (var stream = entry.Open()) stream.CopyTo(memory);
                // Rewound so the caller reads from the start; the caller owns the returned stream.
                memory.Position = 0;
                return memory;
            }
        }

        private ZipArchiveEntry FindEntry(ZipArchive zip)
        {
            // The first entry whose name matches wins.
            foreach (var entry in zip.Entries)
                if (string.Equals(entry.FullName.Replace('\\', '/'), EntryPath, StringComparison.OrdinalIgnoreCase)) return entry;
            return null;
        }
    }
}
