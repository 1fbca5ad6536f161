/*
 * Holds one directory node of a tree: lists of child directories and files, filled through the Add
 * methods and exposed as read-only views, plus names set from inside the assembly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Landalia.ControllerFiles
{
    [DebuggerDisplay("{FullName}")]
    internal class ControllerDirectory
        : IControllerDirectory
    {
        private readonly List<IControllerDirectory> directories
            = new List<IControllerDirectory>();

        private readonly List<IControllerFile> files
            = new List<IControllerFile>();

        /// <summary>
        /// AsReadOnly wraps the live list, so items added after this property is read still show
        /// through it.
        /// </summary>
        public IReadOnlyCollection<IControllerDirectory> Directories => directories.AsReadOnly();

        public IReadOnlyCollection<IControllerFile> Files => files.AsReadOnly();

        public string FullName { get; internal set; }

        public string Name { get; internal set; }

        /// <summary>
        /// Null throws; duplicates are not checked and are kept in insertion order.
        /// </summary>
        public void AddFile(IControllerFile file)
        {
            if (file == null)
            {
                throw new ArgumentNullException(nameof(file));
            }

            files.Add(file);
        }

        /// <summary>
        /// A null element throws partway through, leaving the earlier elements added.
        /// </summary>
        public void AddFiles(IEnumerable<IControllerFile> files)
        {
            foreach (IControllerFile file in files)
            {
                AddFile(file);
            }
        }

        public void AddDirectory(IControllerDirectory directory)
        {
            if (directory == null)
            {
                throw new ArgumentNullException(nameof(directory));
            }

            directories.Add(directory);
        }

        public void AddDirectories(IEnumerable<IControllerDirectory> directories)
        {
            foreach (IControllerDirectory directory in directories)
            {
                AddDirectory(directory);
            }
        }
    }
}
