/*
 * Adapts an archive folder to the IDirectory interface. Every wrapper carries the shared root and
 * its parent, and child folders and files are wrapped as they are created or listed. The root
 * resolves icons for the whole tree.
 */
namespace BelneVel.Diff.ContextMerge.Files.IO
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Syritia.Archive;

    public class ArchiveFolderWrapper : IDirectory
    {
        private readonly Lazy<object> lazyIcon;

        public ArchiveFolderWrapper(ExternalFilesWrapper root, ArchiveFolderWrapper parent, IArchiveFolder archiveFolder)
        {
            Root = root;
            Parent = parent;
            this.ArchiveFolder = archiveFolder;
            // Deferred, so Root is read on first Icon access. ExternalFilesWrapper passes a null
            // root to this constructor and supplies itself through its Root override.
            this.lazyIcon = new Lazy<object>(() => Root.GetIcon(this));
        }

        public string FullName => this.ArchiveFolder.FullName;

        public object Icon => this.lazyIcon.Value;

        public string Name => this.ArchiveFolder.Name;

        public IDirectory CreateDirectory(string name)
        {
            return new ArchiveFolderWrapper(Root, this, this.ArchiveFolder.CreateFolder(name));
        }

        public IFile CreateFile(string name)
        {
            return new ArchiveFileWrapper(Root, this, this.ArchiveFolder.CreateFile(name));
        }

        public void Remove()
        {
            this.ArchiveFolder.Remove();
        }

        public IEnumerable<IDirectory> GetDirectories()
        {
            // Each enumeration yields new wrappers, each with its own lazy icon.
            return this.ArchiveFolder.Folders
                .Select(subDir => new ArchiveFolderWrapper(Root, this, subDir));
        }

        public IEnumerable<IFile> GetFiles()
        {
            return this.ArchiveFolder.Files
                .Select(file => new ArchiveFileWrapper(Root, this, file));
        }

        public IArchiveFolder ArchiveFolder { get; }

        public ArchiveFolderWrapper Parent { get; }

        public virtual ExternalFilesWrapper Root { get; }
    }
}
