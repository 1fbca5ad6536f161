using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.OnlineServices
{
    /// <summary>
    /// Polls a connection target at a fixed interval and reports what changed on it since the
    /// last poll: files added, deleted or changed (checksum), directories added or deleted. The
    /// first poll only takes the snapshot and raises <see cref="Initialized"/>. A poll that
    /// fails (target not reachable) is skipped; the next one compares with the last snapshot.
    /// </summary>
    internal class ConnectionTargetWatcher : IDisposable
    {
        private readonly IConnectionTarget target;
        private readonly IList<IRepositoryFilter> filters;
        private readonly TimeSpan pollInterval;
        private readonly object pollLock = new object();
        private Timer timer;

        /// <param name="target">The watched target.</param>
        /// <param name="filters">The filters selecting the watched directories and files.</param>
        /// <param name="pollIntervalSeconds">The time between two polls, in seconds.</param>
        public ConnectionTargetWatcher(IConnectionTarget target, IList<IRepositoryFilter> filters, int pollIntervalSeconds)
        {
            this.target = target;
            this.filters = filters ?? new List<IRepositoryFilter>();
            this.pollInterval = TimeSpan.FromSeconds(pollIntervalSeconds);
        }

        /// <summary>
        /// Raised after the first snapshot was taken.
        /// </summary>
        public event EventHandler Initialized;

        /// <summary>
        /// Raised for each file added, deleted or changed on the target.
        /// </summary>
        public event EventHandler<TargetFileSystemEventArgs> FileChanged;

        /// <summary>
        /// Raised for each directory added or deleted on the target.
        /// </summary>
        public event EventHandler<TargetFileSystemEventArgs> DirectoryChanged;

        /// <summary>
        /// The last snapshot of the target; null before the first poll.
        /// </summary>
        public TargetFileSystem RemoteFileSystem { get; private set; }

        /// <summary>
        /// Starts polling; the first poll runs at once.
        /// </summary>
        public void Start()
        {
            if (this.timer == null)
            {
                this.timer = new Timer(o => this.Poll(), null, TimeSpan.Zero, this.pollInterval);
            }
        }

        /// <summary>
        /// Stops polling.
        /// </summary>
        public void Stop()
        {
            this.timer?.Dispose();
            this.timer = null;
        }

        public void Dispose()
        {
            this.Stop();
        }

        /// <summary>
        /// Takes a snapshot and reports the differences to the last one.
        /// </summary>
        internal void Poll()
        {
            if (!Monitor.TryEnter(this.pollLock))
            {
                return;
            }

            try
            {
                TargetFileSystem current;
                try
                {
                    current = new TargetFileSystem(this.target, this.filters).Initialize();
                }
                catch (Exception)
                {
                    return;
                }

                TargetFileSystem previous = this.RemoteFileSystem;
                this.RemoteFileSystem = current;
                if (previous == null)
                {
                    this.Initialized?.Invoke(this, EventArgs.Empty);
                    return;
                }

                foreach (TargetDirectoryInfo directory in current.GetDirectories().Where(d => !previous.DirectoryExists(d)).ToList())
                {
                    this.DirectoryChanged?.Invoke(this, new TargetFileSystemEventArgs(directory, TargetChangeType.Added));
                }

                foreach (TargetDirectoryInfo directory in previous.GetDirectories().Where(d => !current.DirectoryExists(d)).ToList())
                {
                    this.DirectoryChanged?.Invoke(this, new TargetFileSystemEventArgs(directory, TargetChangeType.Deleted));
                }

                foreach (TargetFileInfo file in current.GetFiles().ToList())
                {
                    TargetFileInfo before = previous.GetFile(file.Path);
                    if (before == null)
                    {
                        this.FileChanged?.Invoke(this, new TargetFileSystemEventArgs(file, TargetChangeType.Added));
                    }
                    else if (!string.Equals(before.Checksum, file.Checksum, StringComparison.Ordinal))
                    {
                        this.FileChanged?.Invoke(this, new TargetFileSystemEventArgs(file, TargetChangeType.Changed));
                    }
                }

                foreach (TargetFileInfo file in previous.GetFiles().Where(f => !current.FileExists(f)).ToList())
                {
                    this.FileChanged?.Invoke(this, new TargetFileSystemEventArgs(file, TargetChangeType.Deleted));
                }
            }
            finally
            {
                Monitor.Exit(this.pollLock);
            }
        }
    }
}
