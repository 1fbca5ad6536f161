/*
 * Watches one path and forwards file system events, and lets callers check for a busy state and
 * wait it out.
 */
using System.IO;
using BelneVel.WorkOnline.Repository;

namespace BelneVel.WorkOnline.Repository
{
    public interface ICustomizedFileSystemWatcher
    {
        event System.EventHandler<System.IO.FileSystemEventArgs> FileSystemEvent;
        bool EnableRaisingEvents { get; set; }
        string ObservedPath { get; }
        bool IsBusy();
        bool WaitWhileBusy();
    }
}
