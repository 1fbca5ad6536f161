/*
 * Serves image bytes from a zip archive opened read-only. The constructor indexes every entry by
 * file name without extension, ignoring case. GetImage strips dashes from the article number and
 * looks it up in that index. Dispose closes the archive and, through it, the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace BelneVel.MadaConfiguration.MachinesCatalog.Convert.KinematicMachineToMachine
{
    public class PimImageProvider : IImageProvider, IDisposable
    {
        private readonly ZipArchive archive;
        private readonly Dictionary<string, ZipArchiveEntry> entries;
        private bool disposed;

        public PimImageProvider(string imageFilePath)
        {
            var fileStream = new FileStream(imageFilePath, FileMode.Open, FileAccess.Read);
            // With leaveOpen false, disposing the archive also closes the file stream opened
            // above.
            this.archive = new ZipArchive(fileStream, ZipArchiveMode.Read, false);

            this.entries = new Dictionary<string, ZipArchiveEntry>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var entry in this.archive.Entries)
            {
                // Directory entries have an empty name and are skipped. Two entries that share a
                // base name, such as "123.png" and "123.jpg", make Add throw.
                string fileName = Path.GetFileNameWithoutExtension(entry.Name);
                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    this.entries.Add(fileName, entry);
                }
            }
        }

        ~PimImageProvider()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public byte[] GetImage(string articleNumber, out string name)
        {
            // there is an error in last generated data were the CatalogData parts
            // don't have a dash in the article number, even tough it is required
            string key = articleNumber.Replace("-", string.Empty);
            if (this.entries.TryGetValue(key, out ZipArchiveEntry entry))
            {
                name = entry.Name;
                return ReadAllBytes(entry);
            }

            // An unknown article gives a null name and an empty array, never null bytes.
            name = null;
            return Array.Empty<byte>();
        }

        /// <summary>
        /// The archive is disposed on the first call whichever way it arrives, and later calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.archive?.Dispose();
            }

            this.disposed = true;
        }

        /// <summary>
        /// Copies the whole decompressed entry into memory so the returned array stays valid after
        /// the entry stream is closed.
        /// </summary>
        private static byte[] ReadAllBytes(ZipArchiveEntry entry)
        {
            using (var stream = entry.Open())
            {
                using (var mem = new MemoryStream())
                {
                    stream.CopyTo(mem);
                    return mem.ToArray();
                }
            }
        }
    }
}
