/*
 * Groups path-based file and directory operations: existence checks, creation, deletion, moves,
 * stream opening and enumeration. Every enumeration method defaults recursive to false, and the
 * Accessible variants and IsAccessible deal with whether entries can be accessed.
 */
using System.Collections.Generic;
using System.IO;

namespace BelneVel.WorkOnline.Repository
{
    public interface IFileSystemOperations
    {
        void CreateDirectory(string path);
        void DirectoryDelete(string path, bool recursive);
        bool DirectoryExists(string path);
        void DirectoryMove(string source, string destination);
        Stream FileCreate(string path);
        void FileDelete(string path);
        bool FileExists(string path);
        void FileMove(string source, string destination);
        Stream FileOpenRead(string path);
        Stream FileOpenWrite(string path);
        IEnumerable<string> GetAccessibleDirectories(string path, bool recursive = false);
        IEnumerable<string> GetAccessibleFiles(string path, bool recursive = false);
        IEnumerable<string> GetDirectories(string path, bool recursive = false);
        IEnumerable<string> GetFiles(string path, bool recursive = false);
        bool IsAccessible(string fullPath);
        bool IsDirectoryEmpty(string fullPath);
    }
}
