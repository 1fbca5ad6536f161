/*
 * Implements IFileAccess on top of an IFileHandlingFacade and simulates file-system notifications
 * by polling. Most members check their arguments and forward to the facade, and creating files is
 * not supported. A one-shot timer runs the private GetFiles three seconds after the previous poll
 * ends. Under a lock, GetFiles disarms the timer, fetches info for every file below KRC:\
 * recursively and compares it with the previous snapshot by MD5 checksum. It then updates the
 * snapshot, raises Created, Changed or Deleted for each file, and arms the timer again. The first
 * successful poll only records a baseline.
 */
namespace LanviTix.Programming.Online.IO
{
    #region Usings
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;

    using Landalia.Logging;
    using BelneVel.OnlineServicesFacade;
    using ProgrammingCore.Online;

    #endregion

    public sealed class ServiceHostFileAccess : IFileAccess
    {
        #region Constants

        /// <summary>
        /// Root passed to the facade on each poll; only files below it are watched.
        /// </summary>
        private const string MonitoringPath = "KRC:\\";

        #endregion

        #region Static Fields

        private static readonly ILogger Logger = LoggerFactory.GetLogger<ServiceHostFileAccess>();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// The timer is created disarmed, with an infinite due time and period, and StartPolling
        /// arms it inside the lock so no callback can run before setup ends. With no period each
        /// arming fires once and GetFiles arms it again, so polls never overlap.
        /// </summary>
        public ServiceHostFileAccess(IFileHandlingFacade fileHandlingFacade)
        {
            this.fileHandlingFacade = fileHandlingFacade ?? throw new ArgumentNullException(nameof(fileHandlingFacade));

            lock (this.updateTimerLock)
            {
                this.updateTimer = new Timer(
                    state =>
                    {
                        this.GetFiles();
                    },
                    null,
                    System.Threading.Timeout.InfiniteTimeSpan,
                    System.Threading.Timeout.InfiniteTimeSpan);
                this.StartPolling();
            }
        }

        ~ServiceHostFileAccess()
        {
            this.Dispose(false);
        }

        #endregion

        #region Public Events

        public event FileSystemEventHandler Changed;

        public event FileSystemEventHandler Created;

        public event FileSystemEventHandler Deleted;

        #endregion

        #region Fields

        /// <summary>
        /// Delay between the end of one poll and the start of the next.
        /// </summary>
        private readonly TimeSpan pollingInterval = TimeSpan.FromSeconds(3.0);
        private readonly IFileHandlingFacade fileHandlingFacade;
        /// <summary>
        /// Serializes polling, arming and Dispose, so Dispose waits for a running poll and a poll
        /// that starts after Dispose returns at once.
        /// </summary>
        private readonly object updateTimerLock = new object();
        private readonly Timer updateTimer;
        private bool disposed;

        /// <summary>
        /// Last snapshot keyed by full file name; null until the first successful poll.
        /// </summary>
        private Dictionary<string, RemoteFileInfo> knownFiles;

        #endregion

        #region Public Methods and Operators

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IFileAccess Members

        /// <inheritdoc />
        public void CreateDirectory(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            this.fileHandlingFacade.CreateDirectory(path);
        }

        /// <summary>
        /// Every CreateFile overload throws NotSupportedException.
        /// </summary>
        public Stream CreateFile(string path, int bufferSize, FileOptions options)
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public Stream CreateFile(string path)
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public Stream CreateFile(string path, int bufferSize)
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public void DeleteDirectory(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            this.fileHandlingFacade.DeleteDirectory(path);
        }

        /// <inheritdoc />
        public void DeleteDirectory(string path, bool recursive)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            this.fileHandlingFacade.DeleteDirectory(path);
        }

        /// <inheritdoc />
        public void DeleteFile(string path)
        {
            this.DeleteDirectory(path, false);
        }

        /// <inheritdoc />
        public bool DirectoryExists(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            return this.fileHandlingFacade.DirectoryExists(path);
        }

        /// <inheritdoc />
        public bool FileExists(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            return this.fileHandlingFacade.FileExists(path);
        }

        /// <inheritdoc />
        public string[] GetDirectories(string path)
        {
            return this.GetDirectories(path, "*", SearchOption.TopDirectoryOnly);
        }

        /// <inheritdoc />
        public string[] GetDirectories(string path, string searchPattern)
        {
            return this.GetDirectories(path, searchPattern, SearchOption.TopDirectoryOnly);
        }

        /// <inheritdoc />
        public string[] GetDirectories(string path, string searchPattern, SearchOption searchOption)
        {
            // AllDirectories maps to the facade's recursive flag and TopDirectoryOnly to a flat
            // listing; the shorter overloads default to pattern * at the top level only.
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            if (string.IsNullOrWhiteSpace(searchPattern))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(searchPattern));
            }

            return this.fileHandlingFacade.GetDirectories(path, searchPattern, searchOption == SearchOption.AllDirectories).ToArray();
        }

        /// <inheritdoc />
        public string[] GetFiles(string path)
        {
            return this.GetFiles(path, "*", SearchOption.TopDirectoryOnly);
        }

        /// <inheritdoc />
        public string[] GetFiles(string path, string searchPattern)
        {
            return this.GetFiles(path, searchPattern, SearchOption.TopDirectoryOnly);
        }

        /// <inheritdoc />
        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption)
        {
            // Same option mapping and defaults as GetDirectories; a blank path or pattern throws.
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            if (string.IsNullOrWhiteSpace(searchPattern))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(searchPattern));
            }

            return this.fileHandlingFacade.GetFiles(path, searchPattern, searchOption == SearchOption.AllDirectories).ToArray();
        }

        /// <inheritdoc />
        public Stream OpenRead(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            return this.fileHandlingFacade.DownloadStream(path);
        }

        public void Move(string source, string destination)
        {
            if (string.IsNullOrWhiteSpace(source))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(source));
            }

            if (string.IsNullOrWhiteSpace(destination))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(destination));
            }

            this.fileHandlingFacade.MoveFile(source, destination);
        }

        public string GetFileChecksum(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            // When this backs an OnlineKrlFileSystem, this MD5 value is the checksum that
            // OnlineKrlFile compares to detect changed content.
            return this.fileHandlingFacade.GetMd5Checksum(path);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Compares two snapshots. A remote file missing from knownFiles is Created, one present
        /// with a different MD5 (ordinal comparison) is Changed, and a known file missing remotely
        /// is Deleted; unchanged files produce no entry. For known {A:1, B:2, D:4} and remote {A:1,
        /// B:3, C:5}, the result is B Changed, C Created and D Deleted.
        /// </summary>
        private static Dictionary<string, OnlineFile> ComputeChanges(
           Dictionary<string, RemoteFileInfo> knownFiles, Dictionary<string, RemoteFileInfo> remoteFiles)
        {
            var changedFiles = new Dictionary<string, OnlineFile>(remoteFiles.Count);
            foreach (var pair in remoteFiles)
            {
                if (knownFiles.TryGetValue(pair.Key, out var knownFile))
                {
                    if (!string.Equals(pair.Value.Md5Checksum, knownFile.Md5Checksum))
                    {
                        changedFiles.Add(pair.Value.FullName, OnlineFile.Changed(pair.Value));
                    }
                }
                else
                {
                    changedFiles.Add(pair.Value.FullName, OnlineFile.Created(pair.Value));
                }
            }

            // Deleted entries carry the last known info, since the remote side no longer reports
            // one.
            foreach (var knownFile in knownFiles.Where(knownFile => !remoteFiles.ContainsKey(knownFile.Key)))
            {
                changedFiles.Add(knownFile.Key, OnlineFile.Deleted(knownFile.Value));
            }

            return changedFiles;
        }

        /// <summary>
        /// Splits the full name into directory and file name, which FileSystemEventArgs joins back
        /// into FullPath; a name with no directory part gets an empty directory in place of null.
        /// </summary>
        private static FileSystemEventArgs GetEventArgs(string fullName, WatcherChangeTypes changeType)
        {
            var directoryName = Path.GetDirectoryName(fullName) ?? string.Empty;
            var name = Path.GetFileName(fullName);

            return new FileSystemEventArgs(changeType, directoryName, name);
        }

        /// <summary>
        /// The timer is stopped and disposed under the lock, so a running poll finishes first and
        /// later callbacks see disposed and return; the finalizer path leaves the timer alone.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    lock (this.updateTimerLock)
                    {
                        this.StopPolling();
                        this.updateTimer.Dispose();
                        this.disposed = true;
                    }
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Runs on a thread-pool thread and calls event handlers while holding the lock, so a
        /// Dispose call from another thread waits until they return.
        /// </summary>
        private void GetFiles()
        {
            Logger.Trace("Start updating files from controller.");
            lock (this.updateTimerLock)
            {
                if (this.disposed)
                {
                    return;
                }

                try
                {
                    // Disarms the timer while the poll runs; the finally block arms it again even
                    // if the fetch or the update fails, so polling continues.
                    this.StopPolling();

                    // ToDictionary throws on duplicate full names; like any failure in the fetch,
                    // this leaves the snapshot as it was, and the next poll tries again.
                    var remoteFiles = this.fileHandlingFacade.GetFileInfos(MonitoringPath, true)
                        .ToDictionary(file => file.FullName);

                    this.Update(remoteFiles);
                }
                catch { }
                finally
                {
                    this.StartPolling();
                }
            }
        }

        private void RaiseChanged(string fullName)
        {
            this.Changed?.Invoke(this, GetEventArgs(fullName, WatcherChangeTypes.Changed));
        }

        private void RaiseCreated(string fullName)
        {
            this.Created?.Invoke(this, GetEventArgs(fullName, WatcherChangeTypes.Created));
        }

        private void RaiseDeleted(string fullName)
        {
            this.Deleted?.Invoke(this, GetEventArgs(fullName, WatcherChangeTypes.Deleted));
        }

        /// <summary>
        /// Arms a single tick after pollingInterval with no repeat.
        /// </summary>
        private void StartPolling()
        {
            this.updateTimer?.Change(this.pollingInterval, System.Threading.Timeout.InfiniteTimeSpan);
        }

        private void StopPolling()
        {
            this.updateTimer?.Change(
                 System.Threading.Timeout.InfiniteTimeSpan,
                 System.Threading.Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// On the first poll the snapshot is set to the fetched dictionary itself, so
        /// ComputeChanges compares it with itself and raises no events; later polls update
        /// knownFiles in place. Editing knownFiles inside the loop is allowed because the loop
        /// enumerates the separate dictionary returned by ComputeChanges.
        /// </summary>
        private void Update(Dictionary<string, RemoteFileInfo> remoteFiles)
        {
            if (this.knownFiles is null)
            {
                this.knownFiles = remoteFiles;
            }

            foreach (var changedFile in ComputeChanges(this.knownFiles, remoteFiles))
            {
                if (changedFile.Value.ChangeType == WatcherChangeTypes.Created)
                {
                    this.knownFiles.Add(changedFile.Key, changedFile.Value.FileInfo);
                    this.RaiseCreated(changedFile.Key);
                }
                else if (changedFile.Value.ChangeType == WatcherChangeTypes.Changed)
                {
                    this.knownFiles[changedFile.Key] = changedFile.Value.FileInfo;
                    this.RaiseChanged(changedFile.Key);
                }
                else if (changedFile.Value.ChangeType == WatcherChangeTypes.Deleted)
                {
                    this.knownFiles.Remove(changedFile.Key);
                    this.RaiseDeleted(changedFile.Key);
                }
            }
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Pairs a change type with the file info that goes with it; instances are built only
        /// through the three factory methods.
        /// </summary>
        private sealed class OnlineFile
        {
            #region Public Properties

            public WatcherChangeTypes ChangeType { get; private set; }

            public RemoteFileInfo FileInfo { get; private set; }

            #endregion

            #region Public Methods and Operators

            public static OnlineFile Changed(RemoteFileInfo fileInfo)
            {
                return new OnlineFile { ChangeType = WatcherChangeTypes.Changed, FileInfo = fileInfo };
            }

            public static OnlineFile Created(RemoteFileInfo fileInfo)
            {
                return new OnlineFile { ChangeType = WatcherChangeTypes.Created, FileInfo = fileInfo };
            }

            public static OnlineFile Deleted(RemoteFileInfo fileInfo)
            {
                return new OnlineFile { ChangeType = WatcherChangeTypes.Deleted, FileInfo = fileInfo };
            }

            #endregion
        }

        #endregion
    }
}
