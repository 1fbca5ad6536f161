using System;
using BelneVel.Krl2.Io.Base;

namespace BelneVel.Krl2.Io
{
    /// <summary>
    /// Represents a file system which allows File IO operations and is completely loaded in memory.
    /// </summary>
    public class MemoryKrlFileSystem : KrlFileSystemBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryKrlFileSystem"/> class.
        /// </summary>
        public MemoryKrlFileSystem()
            : this(Guid.NewGuid().ToString())
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryKrlFileSystem"/> class.
        /// </summary>
        /// <param name="id">The identifier for the file system.</param>
        public MemoryKrlFileSystem(string id)
            : base(id)
        {
            // The root is named "KRC:" and has a null parent. It is the only directory without
            // one.
            Root = new MemoryKrlDirectory(this, null, @"KRC:");
        }

        /// <summary>
        /// Gets the root directory.
        /// </summary>
        public override IKrlDirectory Root { get; }

        /// <summary>
        /// Performs disposal of the file system.
        /// </summary>
        protected override void DisposeInternal(bool disposing)
        {
            // Nothing to do...
        }

        /// <summary>
        /// When overridden in a derived class, deletes the directory.
        /// </summary>
        /// <param name="directory">The directory.</param>
        protected override void DeleteDirectoryInternal(KrlDirectoryBase directory)
        {
            // The casts accept only objects from this memory file system; anything else throws
            // InvalidCastException.
            DeleteDirectory((MemoryKrlDirectory)directory);
        }

        /// <summary>
        /// When overridden in a derived class, creates a subdirectory.
        /// </summary>
        /// <param name="parent">The parent directory.</param>
        /// <param name="name">Name of the subdirectory.</param>
        protected override KrlDirectoryBase CreateSubdirectoryInternal(KrlDirectoryBase parent, string name)
        {
            return CreateSubdirectory((MemoryKrlDirectory)parent, name);
        }

        /// <summary>
        /// When overridden in a derived class, creates a file.
        /// </summary>
        /// <param name="parent">The parent directory.</param>
        /// <param name="name">The name of the file.</param>
        protected override KrlFileBase CreateFileInternal(KrlDirectoryBase parent, string name)
        {
            return CreateFile((MemoryKrlDirectory)parent, name);
        }

        /// <summary>
        /// When overridden in a derived class, deletes the file.
        /// </summary>
        /// <param name="file">The file.</param>
        protected override void DeleteFileInternal(KrlFileBase file)
        {
            DeleteFile((MemoryKrlFile)file);
        }

        /// <summary>
        /// When overridden in a derived class, moves the file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="destinationDir">The destination directory.</param>
        /// <param name="newName">The new name.</param>
        protected override void MoveFileInternal(KrlFileBase file, KrlDirectoryBase destinationDir, string newName)
        {
            MoveFile((MemoryKrlFile)file, (MemoryKrlDirectory)destinationDir, newName);
        }

        private void DeleteDirectory(MemoryKrlDirectory directory)
        {
            // The root is never removed; deleting it returns silently, and no event is raised.
            if (directory.Parent == null)
                return;

            // Only the entry in the parent is removed. The subtree is detached with it, and no
            // events are raised for its children.
            directory.Parent.DirectoriesDictionary.Remove(directory.Name);
            RaiseDirectoryDeleted(directory);
        }

        private MemoryKrlDirectory CreateSubdirectory(MemoryKrlDirectory parent, string name)
        {
            var directory = new MemoryKrlDirectory(this, parent, name);
            // Dictionary.Add throws on a duplicate name before the event is raised, so no created
            // event is ever reported for a rejected name.
            parent.DirectoriesDictionary.Add(name, directory);
            RaiseDirectoryCreated(directory);
            return directory;
        }

        private MemoryKrlFile CreateFile(MemoryKrlDirectory parent, string name)
        {
            var file = new MemoryKrlFile(this, parent, name);
            // A duplicate file name throws here, before RaiseFileCreated, as with directories.
            parent.FilesDictionary.Add(name, file);
            RaiseFileCreated(file);
            return file;
        }

        private void DeleteFile(MemoryKrlFile file)
        {
            file.Parent.FilesDictionary.Remove(file.Name);
            RaiseFileDeleted(file);
        }

        private void MoveFile(MemoryKrlFile file, MemoryKrlDirectory destinationDir, string newName)
        {
            // The old path is captured before Update, because FullPath reflects the new location
            // afterwards.
            var oldPath = file.FullPath;

            // Removal must use the old name, before Update changes it, and the add afterwards uses
            // the new name.
            file.Parent.FilesDictionary.Remove(file.Name);
            file.Update(destinationDir, newName);
            destinationDir.FilesDictionary.Add(file.Name, file);

            // The event is raised once the file is in its new place, and oldPath lets listeners
            // map the old location to the new one.
            RaiseFileMoved(file, oldPath);
        }
    }
}
