/*
 * Declares events around a full restore and file system content changes, plus a method that takes
 * one or more base paths to report such a change.
 */
using System;

namespace BelneVel.KRCModel.SystemEvents
{
    public interface ISystemEvents
    {
        event EventHandler<RestoreAllCompletedEventArgs> RestoreAllCompleted;
        event EventHandler RestoreAllStarting;
        event EventHandler<FileSystemContentsChangedEventArgs> FileSystemContentsChanged;        

        void SafeFireFileSystemContentsChanged(params string[] basePathes);        
    }
}
