/*
 * A local file offered for download. Its name is the last path segment, and both the existence
 * check and the read go to the file system on every call.
 */
using System.IO;

namespace BelneVel.FileServer
{
    public class PhysicalFile : IDownloadFile
    {
        public PhysicalFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public string Name => System.IO.Path.GetFileName(Path);

        public bool Exists => File.Exists(Path);

        public Stream OpenRead() => File.OpenRead(Path);
    }
}
