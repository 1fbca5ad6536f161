namespace BelneVel.CoreUtil.IO.FileSystemAccessFeatures
{
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// File system access that lists directory contents lazily.
    /// </summary>
    public interface IEnumerableFileSystemAccess : IFileSystemAccess
    {
        IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption);

        IEnumerable<string> EnumerateDirectories(string path, string searchPattern, SearchOption searchOption);
    }
}
