using System;
using System.IO;
using System.IO.Compression;

namespace Landalia.MachineConfig.Io
{
    /// <summary>
    /// IFileInfo implementation for an entry in a zip archive.
    /// </summary>
    internal class ZipEntryFile : IFileInfo
    {
        public ZipEntryFile(ZipDirectory parentZip, ZipEntryDirectory parent, ZipArchiveEntry entry)
        {
            ParentZip = parentZip ?? throw new ArgumentNullException(nameof(parentZip));
            Parent = parent;
            Entry = entry ?? throw new ArgumentNullException(nameof(entry));
            // A root-level entry "b.txt" in "C:\x.zip" gives "C:\x.zip\b.txt".
            FullName = parent == null 
                ? parentZip.FullName + "\\" + entry.Name 
                : parent.FullName + "\\" + entry.Name;
            Name = entry.Name;
        }

        #region Implementation of IFileInfo

        /// <inheritdoc cref="IFileInfo.FullName"/>
        public string FullName { get; }

        /// <inheritdoc cref="IFileInfo.Name"/>
        public string Name { get; }

        /// <inheritdoc cref="IFileInfo.Exists"/>
        public bool Exists => Entry != null;

        /// <inheritdoc cref="IFileInfo.OpenRead"/>
        public Stream OpenRead()
        {
            if (!Exists)
            {
                throw new FileNotFoundException("Zip entry " + FullName + " not found.");
            }
            // The archive is read in place, so the owning ZipDirectory must not be disposed yet.
            return Entry.Open();
        }

        #endregion

        /// <summary>
        /// The parent zip archive.
        /// </summary>
        public ZipDirectory ParentZip { get; }

        /// <summary>
        /// The parent directory or null if it is in the root directory.
        /// </summary>
        public ZipEntryDirectory Parent { get; }

        /// <summary>
        /// The underlying zip archive entry.
        /// </summary>
        public ZipArchiveEntry Entry { get; }

        /// <inheritdoc cref="IDirectoryInfo.ToString()"/>
        public override string ToString()
        {
            return FullName;
        }
    }
}
