/*
 * Subscribes to a VirtualFileSystem's Changed, Created, Deleted and Renamed events and re-raises
 * them as one FileSystemEvent, but only for paths under the observed path. Subscription follows
 * EnableRaisingEvents, and TransactionFinished is not forwarded.
 */
namespace BelneVel.WorkOnline.VirtualRepository
{
    using System;
    using System.IO;

    using BelneVel.WorkOnline.Repository;

    public class VirtualFileSystemWatcher : ICustomizedFileSystemWatcher
    {
        private readonly VirtualFileSystem fileSystem;

        private bool enableRaisingEvents;

        /// <summary>
        /// Prevents a second subscription when EnableRaisingEvents is set true repeatedly;
        /// otherwise every event would be forwarded once per subscription.
        /// </summary>
        private bool eventsInitialized;

        public VirtualFileSystemWatcher(string pathToWatch, VirtualFileSystem fileSystem)
        {
            if (pathToWatch == null)
            {
                throw new ArgumentNullException(nameof(pathToWatch));
            }

            if (fileSystem == null)
            {
                throw new ArgumentNullException(nameof(fileSystem));
            }

            this.ObservedPath = pathToWatch;
            this.fileSystem = fileSystem;
        }

        public event EventHandler<FileSystemEventArgs> FileSystemEvent;

        public bool EnableRaisingEvents
        {
            get
            {
                return this.enableRaisingEvents;
            }

            set
            {
                this.enableRaisingEvents = value;

                if (this.enableRaisingEvents)
                {
                    this.AttachFileSystemWatcherEvents();
                }
                else
                {
                    this.DetachFileSystemWatcherEvents();
                }
            }
        }

        public string ObservedPath { get; private set; }

        public bool IsBusy()
        {
            return false;
        }

        /// <summary>
        /// The file system invokes handlers synchronously inside each operation, so there is no
        /// queued work to wait for.
        /// </summary>
        public bool WaitWhileBusy()
        {
            return false;
        }

        protected void RaiseFileSystemEvent(object sender, FileSystemEventArgs e)
        {
            //raise the event only if the event refers the watched path
            if (!VirtualFileSystem.Normalize(e.FullPath).StartsWith(VirtualFileSystem.Normalize(this.ObservedPath)))
            {
                return;
            }

            this.FileSystemEvent?.Invoke(this, e);
        }

        private void AttachFileSystemWatcherEvents()
        {
            if (this.eventsInitialized)
            {
                return;
            }

            this.fileSystem.Changed += this.RaiseFileSystemEvent;
            this.fileSystem.Created += this.RaiseFileSystemEvent;
            this.fileSystem.Deleted += this.RaiseFileSystemEvent;
            // Renamed can use the same handler because RenamedEventArgs derives from
            // FileSystemEventArgs; subscribers can cast to read the old name.
            this.fileSystem.Renamed += this.RaiseFileSystemEvent;

            this.eventsInitialized = true;
        }

        private void DetachFileSystemWatcherEvents()
        {
            // Removing a handler that is not attached does nothing, so setting false without an
            // earlier true is harmless.
            this.fileSystem.Changed -= this.RaiseFileSystemEvent;
            this.fileSystem.Deleted -= this.RaiseFileSystemEvent;
            this.fileSystem.Created -= this.RaiseFileSystemEvent;
            this.fileSystem.Renamed -= this.RaiseFileSystemEvent;

            this.eventsInitialized = false;
        }
    }
}
