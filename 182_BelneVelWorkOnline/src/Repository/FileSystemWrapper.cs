using System.Collections.Generic;
using System.IO;
using BelneVel.WorkOnline.FileOperationsUtil;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnline.Repository
{
    /// <summary>Wrapper to wrap .NET filesystem calls to provide unit tests.</summary>
    public class FileSystemWrapper : IFileSystemOperations
    {
        /// <summary>Deletes directory.</summary>
        /// <param name="path">Path to directory.</param>
        /// <param name="recursive">If <c>true</c> deletes path recursively, otherwise <c>false</c>.</param>
        public void DirectoryDelete(string path, bool recursive)
        {
            // Without recursive, Directory.Delete throws IOException if the directory is not
            // empty.
            Directory.Delete(path, recursive);
        }

        /// <summary>Check whether directory exists.</summary>
        /// <param name="path">Directory path to check exists.</param>
        /// <returns>True if exists otherwise false.</returns>
        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>Moves a file or a directory and its contents to a new location.</summary>
        /// <param name="source">The path of the file or directory to move.</param>
        /// <param name="destination">The path to the new location for sourceFileName.</param>
        public void DirectoryMove(string source, string destination)
        {
            // Directory.Move also moves files, and throws IOException if the destination exists or
            // is on another volume.
            Directory.Move(source, destination);
        }

        /// <summary>Creates directory.</summary>
        /// <param name="path">Path to directory.</param>
        public void CreateDirectory(string path)
        {
            // Creates every missing parent directory and does nothing if the directory already
            // exists.
            Directory.CreateDirectory(path);
        }

        /// <summary>Creates file in stream.</summary>
        /// <param name="path">Path ot file.</param>
        /// <returns>Returns stream on new file.</returns>
        public Stream FileCreate(string path)
        {
            // The caller owns and must dispose the returned stream; an existing file is truncated.
            return File.Create(path);
        }

        /// <summary>Deletes file.</summary>
        /// <param name="path">Path ot file.</param>
        public void FileDelete(string path)
        {
            // File.Delete does not throw when the file does not exist, but it does throw when the
            // directory is missing.
            File.Delete(path);
        }

        /// <summary>Check whether a file exists.</summary>
        /// <param name="path">Path ot file.</param>
        /// <returns>True if file exists otherwise false.</returns>
        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>Moves a specified file to a new location, providing the option to specify a new file name.</summary>
        /// <param name="source">The name of the file to move. Can include a relative or absolute path.</param>
        /// <param name="destination">The new path and file name for the file.</param>
        public void FileMove(string source, string destination)
        {
            File.Move(source, destination);
        }

        /// <summary>Open file to readable stream.</summary>
        /// <param name="path">Path ot file</param>
        /// <returns>Filestream</returns>
        public Stream FileOpenRead(string path)
        {
            // Needed for compile-files on zip-files: http://stackoverflow.com/questions/1710897/control-sharing-mode-when-using-file-open
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }

        /// <summary>Opens a System.IO.FileStream on the specified path, having write access.</summary>
        /// <param name="path">Path ot file.</param>
        /// <returns>The opened FileStream</returns>
        public Stream FileOpenWrite(string path)
        {
            // An existing file is truncated, so writing shorter content leaves no old bytes at the
            // end of the file.
            return new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);
        }

        /// <summary>Gets directories under given path.</summary>
        /// <param name="path">Path to check for subdirectories.</param>
        /// <param name="recursive">If <c>true</c> checks path recursively for subdirectories otherwise <false></false>.</param>
        /// <returns>Returns enumerable subdirectories.</returns>
        public IEnumerable<string> GetDirectories(string path, bool recursive = false)
        {
            // Unlike GetAccessibleDirectories, this throws UnauthorizedAccessException on a
            // subtree the user cannot read.
            return Directory.GetDirectories(path, "*.*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
        }

        /// <summary>Gets all accessible directories under given path.</summary>
        /// <param name="path">Path to check for subdirectories.</param>
        /// <param name="recursive">If <c>true</c> checks path recursively for subdirectories otherwise <false></false>.</param>
        /// <returns>Returns enumerable subdirectories which are accessible by the current user.</returns>
        public IEnumerable<string> GetAccessibleDirectories(string path, bool recursive = false)
        {
            // Unreadable subtrees are skipped here instead of failing the whole listing.
            return FastDirectory.GetDirectoryPaths(path, recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
        }

        /// <summary>Gets files under path.</summary>
        /// <param name="path">Path to check for files.</param>
        /// <param name="recursive">If <c>true</c> checks path recursively for files otherwise <false></false>.</param>
        /// <returns>Returns enumerable files.</returns>
        public IEnumerable<string> GetFiles(string path, bool recursive = false)
        {
            return Directory.GetFiles(path, "*.*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
        }

        /// <summary>Gets all accessible files under path.</summary>
        /// <param name="path">Path to check for files.</param>
        /// <param name="recursive">If <c>true</c> checks path recursively for files otherwise <false></false>.</param>
        /// <returns>Returns enumerable files which are accessible by the current user.</returns>
        public IEnumerable<string> GetAccessibleFiles(string path, bool recursive = false)
        {
            return FastDirectory.GetFilePaths(path, recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
        }

        /// <summary>Returns if a file or directory is accessible by the current user.</summary>
        /// <param name="fullPath">Full path of file or directory to check.</param>
        /// <returns>True if current user has access otherwise false.</returns>
        public bool IsAccessible(string fullPath)
        {
            return FastDirectory.IsAccessible(fullPath);
        }

        /// <summary>Returns if directory is empty or not.</summary>
        /// <param name="fullPath">Directory path.</param>
        /// <returns><c>true</c> it is empty, otherwise <c>false</c></returns>
        public bool IsDirectoryEmpty(string fullPath)
        {
            return DirectoryNatives.IsEmpty(fullPath);
        }
    }
}
