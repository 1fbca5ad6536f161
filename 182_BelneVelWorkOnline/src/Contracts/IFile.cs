/*
 * A file inside a file repository. It can be opened for reading or writing, moved, and observed
 * for changes, deletion and renaming.
 */
using System.IO;
using BelneVel.WorkOnline.Repository;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IFile : IRepositoryItem
    {
        event System.EventHandler<FileChangedEventArgs> Changed;
        event System.EventHandler<FileChangedEventArgs> Deleted;
        event System.EventHandler<FileRenamedEventArgs> Renamed;
        void Move(string path);
        Stream OpenRead();
        Stream OpenWrite();
    }
}
