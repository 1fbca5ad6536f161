/*
 * Adapts System.IO.DirectoryInfo to IDirectoryInfo. Every child or parent it hands out is a new
 * proxy built from a full path, and Exists asks the file system on each call instead of using
 * DirectoryInfo's cached state, so a directory created after the proxy was made is seen.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Landalia.MachineConfig.Io
{
    /// <summary>
    /// A directory of the local file system; names may be relative paths below it.
    /// </summary>
    public class DirectoryInfoProxy : IDirectoryInfo
    {
        private readonly DirectoryInfo directoryInfo;

        public DirectoryInfoProxy(string path)
        {
            this.directoryInfo = new DirectoryInfo(path);
        }

        public string FullName => this.directoryInfo.FullName;

        public string Name => this.directoryInfo.Name;

        public bool Exists => Directory.Exists(this.directoryInfo.FullName);

        public IDirectoryInfo Parent => this.directoryInfo.Parent == null ? null : new DirectoryInfoProxy(this.directoryInfo.Parent.FullName);

        public IEnumerable<IDirectoryInfo> GetDirectories()
        {
            // A missing directory yields an empty sequence instead of the exception GetDirectories
            // would throw.
            return this.Exists ? this.directoryInfo.GetDirectories().Select(d => (IDirectoryInfo)new DirectoryInfoProxy(d.FullName)) : Enumerable.Empty<IDirectoryInfo>();
        }

        /// <summary>
        /// Builds a proxy without checking that it exists; name may span several levels, e.g.
        /// "a/b", since Path.Combine joins it below FullName.
        /// </summary>
        public IDirectoryInfo GetDirectory(string name) => new DirectoryInfoProxy(Path.Combine(this.FullName, name));

        public IEnumerable<IFileInfo> GetFiles()
        {
            return this.Exists ? this.directoryInfo.GetFiles().Select(f => (IFileInfo)new FileInfoProxy(f.FullName)) : Enumerable.Empty<IFileInfo>();
        }

        public IFileInfo GetFile(string name) => new FileInfoProxy(Path.Combine(this.FullName, name));
    }
}
