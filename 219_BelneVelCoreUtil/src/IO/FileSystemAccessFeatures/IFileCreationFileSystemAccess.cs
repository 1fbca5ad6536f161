namespace BelneVel.CoreUtil.IO.FileSystemAccessFeatures
{
    using System.IO;

    /// <summary>
    /// The part of the file system access that checks for and creates files and directories.
    /// </summary>
    public interface IFileCreationFileSystemAccess
    {
        bool FileExists(string path);

        bool DirectoryExists(string path);

        void CreateDirectory(string path);

        Stream CreateFile(string path);

        bool TryCopyDirectory(string sourceDirectory, string targetDirectory);

        string[] GetFileNamesFromDirectory(string path, bool withExtension);

        Stream OpenFile(string path, FileMode mode);

        /// <summary>
        /// Opens an existing file.
        /// </summary>
        Stream OpenFile(string path, FileAccess access);
    }
}
