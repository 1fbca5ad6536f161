/*
 * Exposes a FileInfo through IFileInfo.
 */
namespace BelneVel.CoreUtil.IO
{
    using System.IO;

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

        /// <summary>
        /// Asks the disk each time instead of using the FileInfo's cached Exists, so a file deleted
        /// or created since construction is seen.
        /// </summary>
        public bool Exists => File.Exists(this.fileInfo.FullName);

        public string FullName => this.fileInfo.FullName;

        public string Name => this.fileInfo.Name;

        public bool IsReadOnly
        {
            get => this.fileInfo.IsReadOnly;
            // Sets or clears the read-only attribute on disk; the file must exist.
            set => this.fileInfo.IsReadOnly = value;
        }

        public System.DateTime CreationTime => this.fileInfo.CreationTime;

        public Stream OpenRead() => this.fileInfo.OpenRead();

        public void Delete() => this.fileInfo.Delete();
    }
}
