/*
 * Implements the file system interfaces with the static File, Directory and Path methods, mostly
 * as one-line pass-throughs; moves, guarded deletes, directory copies and hashes go to
 * FileExtended and DirectoryExtended. The few methods with logic of their own create missing
 * target folders, turn copy failures into a false result, or rewrite an extension into a search
 * pattern.
 */
namespace BelneVel.CoreUtil.IO
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.CoreUtil.IO.FileSystemAccessFeatures;

    /// <summary>
    /// <see cref="IFileSystemAccess"/> on the real file system.
    /// </summary>
    public class FileSystemAccess : IEnumerableFileSystemAccess
    {
        public bool FileExists(string path) => File.Exists(path);

        public bool DirectoryExists(string path) => Directory.Exists(path);

        public void CreateDirectory(string path) => Directory.CreateDirectory(path);

        /// <summary>Copies the file, overwriting the target; the target's folder is created when missing.</summary>
        public void Copy(string sourceFileName, string destFileName)
        {
            var directory = Path.GetDirectoryName(destFileName);
            // A bare file name has an empty directory part and is copied into the current
            // directory, so there is no folder to create.
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }

            File.Copy(sourceFileName, destFileName, true);
        }

        public void Move(string sourceFileName, string destFileName) => FileExtended.Move(sourceFileName, destFileName);

        public void DeleteFile(string path) => File.Delete(path);

        public void DeleteFile(string path, bool removeReadOnlyAttribute) => FileExtended.DeleteIfExisting(path, removeReadOnlyAttribute);

        public void DeleteDirectory(string path, bool recursive) => Directory.Delete(path, recursive);

        public bool DeleteDirectoryFailSafe(string path, bool recursive) => DirectoryExtended.DeleteFailSafe(path, recursive);

        /// <summary>
        /// IO and access errors give false; any other exception still propagates.
        /// </summary>
        public bool TryCopyDirectory(string sourceDirectory, string targetDirectory)
        {
            try
            {
                DirectoryExtended.Copy(sourceDirectory, targetDirectory);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption) => Directory.GetFiles(path, searchPattern, searchOption);

        public string[] GetFilesByExtension(string path, string extension, SearchOption searchOption)
        {
            // A bare extension ("wvs", "*.wvs") matches every file with it; a file name mask (the
            // generator's BSI masks) is searched as it is.
            var bare = extension.TrimStart('*', '.');
            // Trace: "wvs", ".wvs" and "*.wvs" all trim to "wvs" and search "*.wvs"; "a*.wvs" and
            // "*.tar.gz" keep a dot after trimming and are searched unchanged.
            return Directory.GetFiles(path, bare.Contains('.') ? extension : "*." + bare, searchOption);
        }

        public string[] GetFileNamesFromDirectory(string path, bool withExtension)
        {
            // Only the top folder is listed, and the names come without their path.
            return Directory.GetFiles(path).Select(f => withExtension ? Path.GetFileName(f) : Path.GetFileNameWithoutExtension(f)).ToArray();
        }

        public string[] GetDirectories(string path, string searchPattern, SearchOption searchOption) => Directory.GetDirectories(path, searchPattern, searchOption);

        public string GetDirectoryName(string path) => Path.GetDirectoryName(path);

        /// <summary>
        /// A path naming a file gives the file's time; anything else, including a missing path, is
        /// answered by Directory.GetLastWriteTime.
        /// </summary>
        public DateTime GetLastWriteTime(string path) => File.Exists(path) ? File.GetLastWriteTime(path) : Directory.GetLastWriteTime(path);

        public void SetFileCreationTime(string path, DateTime creationTime) => File.SetCreationTime(path, creationTime);

        public void SetDirectoryCreationTime(string path, DateTime creationTime) => Directory.SetCreationTime(path, creationTime);

        public string GetMd5Hash(string path) => FileExtended.GetMd5Hash(path);

        public string GetTemporaryFolder()
        {
            // The returned path ends with a directory separator.
            return Path.GetTempPath();
        }

        public Stream OpenFile(string path, FileMode mode) => File.Open(path, mode);

        /// <summary>
        /// FileMode.Open makes this fail when the file does not exist.
        /// </summary>
        public Stream OpenFile(string path, FileAccess access) => File.Open(path, FileMode.Open, access);

        public Stream CreateFile(string path) => File.Create(path);

        /// <summary>
        /// Lazy: the folder is read while the result is iterated, not when this is called.
        /// </summary>
        public IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption) => Directory.EnumerateFiles(path, searchPattern, searchOption);

        public IEnumerable<string> EnumerateDirectories(string path, string searchPattern, SearchOption searchOption) => Directory.EnumerateDirectories(path, searchPattern, searchOption);

        public string ReadAllText(string path) => File.ReadAllText(path);

        /// <summary>
        /// Overwrites an existing file.
        /// </summary>
        public void WriteAllText(string path, string contents) => File.WriteAllText(path, contents);
    }
}
