/*
 * Represents one folder inside a zip archive read by ZipDirectory: either a real node built from
 * the archive's entries or a placeholder for a missing path. Lookups do not search its own maps.
 * Instead they rebuild the full segment path from the archive root and hand it to the owning
 * ZipDirectory, so real and placeholder nodes resolve against the same tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Landalia.MachineConfig.Io
{
    /// <summary>
    /// IDirectoryInfo for an entry directory in a zip archive.
    /// </summary>
    internal class ZipEntryDirectory : IDirectoryInfo
    {
        public ZipEntryDirectory(ZipDirectory parentZip, ZipEntryDirectory parent, string name, bool exists)
        {
            ParentZip = parentZip;
            Parent = parent;
            Name = name;
            Exists = exists;
            // Chains names with backslashes from the archive's FullName, e.g.
            // "C:\x.zip\Config\User" for User under Config.
            FullName = parent == null
                ? parentZip.FullName + "\\" + Name
                : parent.FullName + "\\" + Name;
            // Both maps stay empty for placeholders; for real nodes, ZipDirectory fills them while
            // building the tree.
            Directories = new Dictionary<string, ZipEntryDirectory>(StringComparer.InvariantCultureIgnoreCase);
            Files = new Dictionary<string, ZipEntryFile>(StringComparer.InvariantCultureIgnoreCase);
        }

        #region Implementation of IDirectoryInfo

        /// <inheritdoc cref="IDirectoryInfo.FullName"/>
        public string FullName { get; }

        /// <inheritdoc cref="IDirectoryInfo.Name"/>
        public string Name { get; }

        /// <inheritdoc cref="IDirectoryInfo.Exists"/>
        public bool Exists { get; }

        /// <inheritdoc cref="ZipDirectory.GetDirectory(string)"/>
        public IDirectoryInfo GetDirectory(string name)
        {
            return ParentZip.GetDirectory(GetZipPartNames(name));
        }

        /// <inheritdoc cref="ZipDirectory.GetFile(string)"/>
        public IFileInfo GetFile(string name)
        {
            // For an empty name the last segment is this folder's own name, so the lookup searches
            // for a file of that name in the parent folder.
            var path = GetZipPartNames(name);
            return ParentZip.GetFile(path.Take(path.Count - 1), path.Last());
        }

        /// <inheritdoc cref="ZipDirectory.GetDirectories()"/>
        public IEnumerable<IDirectoryInfo> GetDirectories()
        {
            // Placeholder nodes made for missing paths throw here instead of returning empty
            // lists.
            if (!Exists)
            {
                throw new DirectoryNotFoundException("Directory \"" + FullName + "\" not found.");
            }
            return Directories.Values;
        }

        /// <inheritdoc cref="ZipDirectory.GetFiles()"/>
        public IEnumerable<IFileInfo> GetFiles()
        {
            if (!Exists)
            {
                throw new DirectoryNotFoundException("Directory \"" + FullName + "\" not found.");
            }
            return Files.Values;
        }

        #endregion

        /// <summary>
        /// The parent zip archive.
        /// </summary>
        public ZipDirectory ParentZip { get; }

        /// <summary>
        /// Get the parent.
        /// </summary>
        public ZipEntryDirectory Parent { get; }

        /// <summary>
        /// Null for a top-level folder; ZipDirectory.Parent itself throws NotSupportedException.
        /// </summary>
        IDirectoryInfo IDirectoryInfo.Parent => Parent;

        /// <summary>
        /// Subdirectories. Key is the name of the subdirectory.
        /// </summary>
        public Dictionary<string, ZipEntryDirectory> Directories { get; }

        /// <summary>
        /// Entries. Key is the name of the file.
        /// </summary>
        public Dictionary<string, ZipEntryFile> Files { get; }

        /// <inheritdoc cref="IDirectoryInfo.ToString()"/>
        public override string ToString()
        {
            return FullName;
        }

        /// <summary>
        /// Prepends each ancestor's name to the split relative path. On Config\User, "a/b.txt"
        /// gives ["Config","User","a","b.txt"], which ParentZip resolves from its root.
        /// </summary>
        private IList<string> GetZipPartNames(string path)
        {
            var names = new List<string>(ZipDirectory.SplitPath(path));
            ZipEntryDirectory dir = this;
            while (dir != null)
            {
                names.Insert(0, dir.Name);
                dir = dir.Parent;
            }
            return names;
        }
    }
}
