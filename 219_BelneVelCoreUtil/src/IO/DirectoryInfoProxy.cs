/*
 * Exposes a DirectoryInfo through IDirectoryInfo, wrapping every directory it returns in a new
 * DirectoryInfoProxy and every file in a FileInfoProxy built from the full path. State such as
 * Exists comes from DirectoryInfo, which reads the file system once and keeps that result until
 * Refresh is called.
 */
namespace BelneVel.CoreUtil.IO
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// A directory of the local file system.
    /// </summary>
    public class DirectoryInfoProxy : IDirectoryInfo
    {
        private readonly DirectoryInfo directoryInfo;

        /// <summary>
        /// A relative path is resolved against the current directory when the DirectoryInfo is
        /// created.
        /// </summary>
        public DirectoryInfoProxy(string path)
            : this(new DirectoryInfo(path))
        {
        }

        public DirectoryInfoProxy(DirectoryInfo directoryInfo)
        {
            this.directoryInfo = directoryInfo ?? throw new System.ArgumentNullException(nameof(directoryInfo));
        }

        public bool Exists => this.directoryInfo.Exists;

        public string FullName => this.directoryInfo.FullName;

        public string Name => this.directoryInfo.Name;

        /// <summary>
        /// A root directory has no parent, which gives null.
        /// </summary>
        public IDirectoryInfo Parent => this.directoryInfo.Parent == null ? null : new DirectoryInfoProxy(this.directoryInfo.Parent);

        public void Create() => this.directoryInfo.Create();

        public void Delete(bool recursive) => this.directoryInfo.Delete(recursive);

        /// <summary>
        /// After the move, the wrapped DirectoryInfo points at the new location.
        /// </summary>
        public void MoveTo(string destinationDirectoryName) => this.directoryInfo.MoveTo(destinationDirectoryName);

        /// <summary>
        /// Reads the directory's state from the file system again (e.g. <see cref="Exists"/> after it was created elsewhere).
        /// </summary>
        public void Refresh() => this.directoryInfo.Refresh();

        /// <summary>
        /// The Get methods read the whole listing at once; the Enumerate methods below are lazy, so
        /// their errors surface while iterating.
        /// </summary>
        public IDirectoryInfo[] GetDirectories() =>
            this.directoryInfo.GetDirectories().Select(d => (IDirectoryInfo)new DirectoryInfoProxy(d)).ToArray();

        public IDirectoryInfo[] GetDirectories(string searchPattern) =>
            this.directoryInfo.GetDirectories(searchPattern).Select(d => (IDirectoryInfo)new DirectoryInfoProxy(d)).ToArray();

        /// <summary>
        /// Each file gets a fresh FileInfo from its full path, and FileInfoProxy.Exists checks the
        /// disk on every call.
        /// </summary>
        public IFileInfo[] GetFiles() =>
            this.directoryInfo.GetFiles().Select(f => (IFileInfo)new FileInfoProxy(f.FullName)).ToArray();

        public IFileInfo[] GetFiles(string searchPattern) =>
            this.directoryInfo.GetFiles(searchPattern).Select(f => (IFileInfo)new FileInfoProxy(f.FullName)).ToArray();

        public IEnumerable<IFileInfo> EnumerateFiles(string searchPattern, SearchOption searchOption) =>
            this.directoryInfo.EnumerateFiles(searchPattern, searchOption).Select(f => (IFileInfo)new FileInfoProxy(f.FullName));

        public IEnumerable<IFileInfo> EnumerateFiles() =>
            this.directoryInfo.EnumerateFiles().Select(f => (IFileInfo)new FileInfoProxy(f.FullName));
    }
}
