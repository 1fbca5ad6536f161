/*
 * A file system abstraction that mirrors common System.IO operations: creating, deleting, listing,
 * moving and reading files and directories, plus checksums. Its change notifications use
 * FileSystemWatcher's event handler signature.
 */
using System.IO;

namespace LanviTix.ProgrammingCore.Online
{
    public interface IFileAccess
    {
        event FileSystemEventHandler Changed;
        event FileSystemEventHandler Created;
        event FileSystemEventHandler Deleted;

        void CreateDirectory(string path);
        /// <summary>
        /// These overloads take an optional buffer size and FileOptions, matching FileStream
        /// constructor parameters.
        /// </summary>
        Stream CreateFile(string path, int bufferSize, FileOptions options);
        Stream CreateFile(string path);
        Stream CreateFile(string path, int bufferSize);
        void DeleteDirectory(string path);
        void DeleteDirectory(string path, bool recursive);
        void DeleteFile(string path);
        bool DirectoryExists(string path);
        bool FileExists(string path);
        string[] GetDirectories(string path);
        string[] GetDirectories(string path, string searchPattern);
        string[] GetDirectories(string path, string searchPattern, SearchOption searchOption);
        /// <summary>
        /// The checksum is returned as a string, and this member does not fix which algorithm
        /// produces it.
        /// </summary>
        string GetFileChecksum(string path);
        string[] GetFiles(string path);
        string[] GetFiles(string path, string searchPattern);
        string[] GetFiles(string path, string searchPattern, SearchOption searchOption);
        void Move(string source, string destination);
        Stream OpenRead(string path);
    }
}
