/*
 * A disposable file system with an Id and one root directory, which raises events for files
 * created, deleted, moved or changed and for directories created or deleted.
 */
using System;

namespace BelneVel.Krl2.Io
{
    /// <summary>
    /// A file system holding KRL files and directories.
    /// </summary>
    public interface IKrlFileSystem : IDisposable
    {
        event EventHandler<KrlFileEventArgs> FileCreated;

        event EventHandler<KrlFileEventArgs> FileDeleted;

        event EventHandler<KrlFileMovedEventArgs> FileMoved;

        event EventHandler<KrlFileEventArgs> FileChanged;

        event EventHandler<KrlDirectoryEventArgs> DirectoryCreated;

        event EventHandler<KrlDirectoryEventArgs> DirectoryDeleted;

        string Id { get; }

        IKrlDirectory Root { get; }
    }
}
