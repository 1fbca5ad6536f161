/*
 * Implements IFileSource against the real file system, so the reporting code can list, delete,
 * create, zip and remove files and read the clock and temp path through one interface that can be
 * replaced. Each member hands off directly to a System.IO or helper call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;
using IO = System.IO;

namespace BelneVel.AFApplicationCore.Reporting
{
    /// <summary>
    /// See <see cref="IFileSource"/>.
    /// </summary>
    class DiskFileSource : IFileSource
    {
        /// <summary>
        /// Liefert die Dateien im angegebenen Verzeichnis.
        /// </summary>
        /// <param name="path">Das Verzeichnis.</param>
        /// <returns>Die Informationen zu den Dateien.</returns>
        public IEnumerable<FileData> GetFiles(string path)
        {
            // Lists only top-level files, not subdirectories, and ToList reads every FileInfo
            // right away, so creation time and length are fixed at call time.
            IEnumerable<FileData> files =
                Directory.GetFiles(path)
                .Select(file => new FileInfo(file))
                .Select(info => new FileData(info.CreationTime, info.Length, info.FullName))
                .ToList();
            return files;
        }

        public void DeleteFiles(IEnumerable<FileData> files)
        {
            files.ToList().ForEach(file => FileExtended.DeleteIfExisting(file.Path));
        }

        public void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }

        public DateTime CurrentTime
        {
            // Local time, not UTC; it supplies the timestamp used in report names.
            get { return System.DateTime.Now; }
        }

        public void DeleteDirectory(string path)
        {
            // The true argument requests deletion of the whole directory tree.
            DirectoryExtended.DeleteFailSafe(path, true);
        }

        public void ZipDirectory(string directoryPath, string zipFilePath)
        {
            using (ZipFile zip = new ZipFile(zipFilePath))
            {
                zip.AddDirectory(directoryPath);
                zip.Save();
            }
        }

        public string GetTempPath()
        {
            return IO.Path.GetTempPath();
        }
    }
}
