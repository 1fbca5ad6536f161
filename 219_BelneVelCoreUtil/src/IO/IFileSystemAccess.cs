/*
 * Declares the copy, move, delete, search, time-stamp, hash and text operations on paths, on top
 * of the creation members of IFileCreationFileSystemAccess.
 */
namespace BelneVel.CoreUtil.IO
{
    using System;
    using System.IO;

    using BelneVel.CoreUtil.IO.FileSystemAccessFeatures;

    /// <summary>
    /// File system operations behind an interface, so callers can be tested without disk access.
    /// </summary>
    public interface IFileSystemAccess : IFileCreationFileSystemAccess
    {
        /// <summary>
        /// FileSystemAccess overwrites an existing target and creates its folder first.
        /// </summary>
        void Copy(string sourceFileName, string destFileName);

        void Move(string sourceFileName, string destFileName);

        void DeleteFile(string path);

        void DeleteFile(string path, bool removeReadOnlyAttribute);

        void DeleteDirectory(string path, bool recursive);

        bool DeleteDirectoryFailSafe(string path, bool recursive);

        string[] GetFiles(string path, string searchPattern, SearchOption searchOption);

        /// <summary>
        /// FileSystemAccess widens a bare extension to "*.ext" and searches a pattern that keeps a
        /// further dot as given.
        /// </summary>
        string[] GetFilesByExtension(string path, string extension, SearchOption searchOption);

        string[] GetDirectories(string path, string searchPattern, SearchOption searchOption);

        string GetDirectoryName(string path);

        /// <summary>
        /// FileSystemAccess answers for a file when one exists at the path, otherwise for a
        /// directory.
        /// </summary>
        DateTime GetLastWriteTime(string path);

        void SetFileCreationTime(string path, DateTime creationTime);

        void SetDirectoryCreationTime(string path, DateTime creationTime);

        string GetMd5Hash(string path);

        string GetTemporaryFolder();

        string ReadAllText(string path);

        void WriteAllText(string path, string contents);
    }
}
