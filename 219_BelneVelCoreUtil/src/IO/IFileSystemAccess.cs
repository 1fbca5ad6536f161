namespace BelneVel.CoreUtil.IO
{
    using System;
    using System.IO;

    /// <summary>
    /// File system operations behind an interface, so callers can be tested without disk access.
    /// </summary>
    public interface IFileSystemAccess
    {
        bool FileExists(string path);

        bool DirectoryExists(string path);

        void CreateDirectory(string path);

        void Copy(string sourceFileName, string destFileName);

        void Move(string sourceFileName, string destFileName);

        void DeleteFile(string path);

        void DeleteFile(string path, bool removeReadOnlyAttribute);

        void DeleteDirectory(string path, bool recursive);

        bool DeleteDirectoryFailSafe(string path, bool recursive);

        bool TryCopyDirectory(string sourceDirectory, string targetDirectory);

        string[] GetFiles(string path, string searchPattern, SearchOption searchOption);

        string[] GetFilesByExtension(string path, string extension, SearchOption searchOption);

        string[] GetFileNamesFromDirectory(string path, bool withExtension);

        string[] GetDirectories(string path, string searchPattern, SearchOption searchOption);

        string GetDirectoryName(string path);

        DateTime GetLastWriteTime(string path);

        void SetFileCreationTime(string path, DateTime creationTime);

        void SetDirectoryCreationTime(string path, DateTime creationTime);

        string GetMd5Hash(string path);

        string GetTemporaryFolder();

        Stream OpenFile(string path, FileMode mode);

        string ReadAllText(string path);

        void WriteAllText(string path, string contents);
    }
}
