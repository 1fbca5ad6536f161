/*
 * Change notifications for files and directories in a repository. SuspendEvents and ResumeEvents
 * take SuspendFlags to pause event raising, handler calls, or both.
 */
using System;
using BelneVel.WorkOnline.Repository;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IRepositoryEvents
    {
        event EventHandler<DirectoryChangedEventArgs> DirectoryAdded;
        event EventHandler<DirectoryChangedEventArgs> DirectoryDeleted;
        event EventHandler<DirectoryRenamedEventArgs> DirectoryRenamed;
        event EventHandler<FileChangedEventArgs> FileAdded;
        event EventHandler<FileChangedEventArgs> FileChanged;
        event EventHandler<FileChangedEventArgs> FileDeleted;
        event EventHandler<FileRenamedEventArgs> FileRenamed;
        void ResumeEvents(SuspendFlags flags);
        void SuspendEvents(SuspendFlags flags);
    }
}
