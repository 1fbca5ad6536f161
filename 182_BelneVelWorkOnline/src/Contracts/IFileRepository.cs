/*
 * A named store of files and directories under a root path, addressed by path strings. It combines
 * file operations with the change events of IRepositoryEvents and the service lookup of
 * IServiceContainer. EnableRaisingEvents toggles event raising, and ModificationHandler holds the
 * handler for modifications. IsBusy and WaitWhileBusy let callers check for a busy state and wait
 * it out. Save persists the repository, and Dispose releases it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IFileRepository : IRepositoryEvents, IServiceContainer, IDisposable
    {
        bool EnableRaisingEvents { get; set; }
        IModificationHandler ModificationHandler { get; set; }
        string Name { get; }
        string RootPath { get; }
        IDirectory CreateDirectory(string path);
        void DeleteDirectory(string path);
        void DeleteFile(string path);
        bool DirectoryExists(string path);
        bool FileExists(string path);
        IList<IDirectory> GetDirectories(string path);
        IList<IDirectory> GetDirectories(string path, bool recursive);
        IList<IDirectory> GetDirectories();
        IDirectory GetDirectory(string path);
        IFile GetFile(string path);
        IList<IFile> GetFiles(string path, bool recursive);
        IList<IFile> GetFiles();
        bool IsBusy();
        bool IsDirectoryAccessible(string path);
        bool IsDirectoryEmpty(IDirectory directory);
        void MoveDirectory(string path, string newPath);
        void MoveFile(string path, string newPath);
        Stream OpenRead(string filePath);
        Stream OpenWrite(string filePath);
        void WaitWhileBusy();
        void Save();
    }
}
