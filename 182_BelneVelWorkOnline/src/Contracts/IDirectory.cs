/*
 * A directory inside a file repository. It lists its child files and directories, moves to a new
 * path, reports emptiness and accessibility, and raises events on deletion, renaming and new
 * children.
 */
using System.Collections.Generic;
using BelneVel.WorkOnline.Repository;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IDirectory : IRepositoryItem
    {
        event System.EventHandler<DirectoryChangedEventArgs> Deleted;
        event System.EventHandler<DirectoryRenamedEventArgs> Renamed;
        event System.EventHandler<FileChangedEventArgs> FileAdded;
        event System.EventHandler<DirectoryChangedEventArgs> DirectoryAdded;
        IEnumerable<IFile> GetFiles();
        IEnumerable<IDirectory> GetDirectories();
        void Move(string path);
        bool IsEmpty();
        bool IsAccessible { get; }
    }
}
