using System.IO;

namespace BelneVel.FileServer
{
    /// <summary>
    /// A file that can be served or uploaded: a local file, a zip entry or an HTTP resource.
    /// </summary>
    public interface IDownloadFile
    {
        string Name { get; }

        bool Exists { get; }

        Stream OpenRead();
    }
}
