using System.IO;

namespace BelneVel.Templates
{
    /// <summary>
    /// File access used by FileSystemTarget.
    /// </summary>
    public interface IFile
    {
        Stream OpenRead(string path);

        bool Exists(string path);

        bool DirectoryExists(string filePath);
    }
}
