/*
 * Adapts System.IO.FileInfo to IFileInfo; Exists asks the file system on every call instead of
 * FileInfo's cached flag.
 */
using System.IO;

namespace Landalia.MachineConfig.Io
{
    /// <summary>
    /// A file of the local file system.
    /// </summary>
    public class FileInfoProxy : IFileInfo
    {
        private readonly FileInfo fileInfo;

        public FileInfoProxy(string path)
        {
            this.fileInfo = new FileInfo(path);
        }

        public string FullName => this.fileInfo.FullName;

        public string Name => this.fileInfo.Name;

        public bool Exists => File.Exists(this.fileInfo.FullName);

        /// <summary>
        /// Each call opens a new stream, which the caller owns and must dispose.
        /// </summary>
        public Stream OpenRead() => this.fileInfo.OpenRead();
    }
}
