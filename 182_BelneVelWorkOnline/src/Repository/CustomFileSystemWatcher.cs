using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BelneVel.CoreUtil.Collections.Generic;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkOnline.FileOperationsUtil;

namespace BelneVel.WorkOnline.Repository
{
    /// <summary>
    /// This classes supresses 'On change' events that are triggered by file system operations.
    /// </summary>	
    public class CustomFileSystemWatcher : ICustomizedFileSystemWatcher
    {
        /// <summary>
        /// Background worker to handle file system events asynchronous
        /// </summary>
        private readonly BackgroundWorkerQueue workerQueue;
        /// <summary>
        /// Only one watcher exists at a time; it is created lazily when events are enabled and
        /// disposed and set to null when they are disabled.
        /// </summary>
        private FileSystemWatcher fileSystemWatcher;    // .NET's FileSystemWatcher discovers changes by file/folder name
        private IOutputWindow logger;                   // Logger
        /// <summary>
        /// Holds the last ten processed events with their errors, so an error log can show what
        /// happened just before it.
        /// </summary>
        private readonly RingBuffer<KeyValuePair<FileSystemEventArgs, Exception>> actionBuffer = new RingBuffer<KeyValuePair<FileSystemEventArgs, Exception>>(10);  // Buffer last 10 invoked file system operations


        /// <summary>
        ///  Initializes a new instance of a CustomFileSystemWatcher
        /// </summary>
        /// <param name="pathToWatch"></param>
        /// <param name="fileSystem"></param>
        public CustomFileSystemWatcher(string pathToWatch, IFileSystemOperations fileSystem)
        {
            // No watcher is created here; nothing is observed until EnableRaisingEvents is set to
            // true.
            ObservedPath = pathToWatch;
            FileSystem = fileSystem;
            PathCache = new PathList();
            this.workerQueue = new BackgroundWorkerQueue();
        }

        #region Events

        /// <summary>Event handler for custom event for file system events.</summary>
        public event EventHandler<FileSystemEventArgs> FileSystemEvent;

        #endregion


        #region Properties

        /// <summary>Determines if raising events are enabled.</summary>
        public bool EnableRaisingEvents
        {
            get { return fileSystemWatcher != null && fileSystemWatcher.EnableRaisingEvents; }
            set
            {
                // Disabling a watcher that was never created does nothing, so a disabled instance
                // never touches the file system.
                if (!value && fileSystemWatcher == null) { return; }
                // InitFileSystemWatcher already enables events and loads the caches, so a first
                // enable scans the tree twice.
                if (fileSystemWatcher == null) { InitFileSystemWatcher(); }
                if (fileSystemWatcher != null)
                {
                    fileSystemWatcher.EnableRaisingEvents = value;
                    // The cache is reloaded on each enable, so changes made while disabled do not
                    // leave stale or missing paths behind.
                    if (value) { LoadCaches(); }
                    else
                    {
                        // Disabling disposes the watcher without detaching handlers; the next
                        // enable builds a new watcher with new handlers.
                        fileSystemWatcher.Dispose();
                        fileSystemWatcher = null;
                    }
                }
            }
        }

        /// <summary>Path which location is watched for file system events.</summary>
        public string ObservedPath { get; private set; }

        /// <summary>File system operations used by the watcher.</summary>
        public IFileSystemOperations FileSystem { get; set; }

        #endregion

        #region public method

        /// <summary>
        /// Returns true if components wish to continue working in the background.
        /// </summary>
        /// <returns>If <c>true</c> the container has to wait.</returns>
        public bool IsBusy()
        {
            return this.workerQueue.IsBusy();
        }

        /// <summary>
        /// Blocks until work queue is completed.
        /// </summary>
        /// <returns>has been completed, otherwise <c>false</c></returns>
        public bool WaitWhileBusy()
        {
            return this.workerQueue.WaitWhileBusy();
        }

        #endregion

        #region IDisposable Members

        /// <inheritdoc cref="IDisposable.Dispose()" />
        public void Dispose()
        {
            // Only managed resources are released, so the finalizer is suppressed.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Protected Methods 

        /// <summary>Detach FileSystemWatcher Events</summary>
        protected virtual void DetachFileSystemWatcherEvents()
        {
            if (fileSystemWatcher != null)
            {
                fileSystemWatcher.Changed -= OnFileSystemChanged;
                fileSystemWatcher.Deleted -= OnFileSystemDelete;
                fileSystemWatcher.Created -= OnFileSystemCreate;
                fileSystemWatcher.Renamed -= OnFileSystemRenamed;
            }
        }

        /// <summary>The dispose.</summary>
        /// <param name="disposing">The disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing) { return; }

            // Sequential order is important
            if (fileSystemWatcher == null) { return; }
            // Handlers are detached before the watcher is disposed so no event reaches this
            // instance during or after disposal.
            this.DetachFileSystemWatcherEvents();
            this.fileSystemWatcher.Dispose();
            this.fileSystemWatcher = null;
        }

        /// <summary>The init file system watcher.</summary>
        /// <exception cref="DirectoryNotFoundException"></exception>
        /// <exception cref="DirectoryNotFoundException"></exception>
        protected virtual void InitFileSystemWatcher()
        {

            // Initialize FileSystemWatcher
            try { fileSystemWatcher = new FileSystemWatcher(ObservedPath); }
            catch (ArgumentException innerException)
            {
                // The FileSystemWatcher constructor throws ArgumentException for a missing or
                // invalid path; it is reported as DirectoryNotFoundException instead.
                fileSystemWatcher = null;
                throw new DirectoryNotFoundException(String.Format("FileSystemWatcher could not be created because directory {0} does not exist.", ObservedPath), innerException);
            }

            // Set FileSystemWatcher options
            fileSystemWatcher.InternalBufferSize = 65536;
            // Subdirectories are included so nested items inside the observed tree also raise
            // events.
            fileSystemWatcher.IncludeSubdirectories = true;

            // The cache must be filled before events start, because RaiseNeeded compares every
            // incoming event against it.
            LoadCaches();
            this.AttachFileSystemWatcherEvents();

            // Enable FileSystemWatcher raising events
            try { fileSystemWatcher.EnableRaisingEvents = true; }
            catch (FileNotFoundException innerException)
            {
                // If enabling fails, the half-built watcher is torn down so fileSystemWatcher
                // stays null and a later enable can retry.
                DetachFileSystemWatcherEvents();
                fileSystemWatcher.Dispose();
                fileSystemWatcher = null;
                throw new DirectoryNotFoundException(String.Format("Raising events could not be enabled because directory {0} does not exist.", ObservedPath), innerException);
            }
        }

        /// <summary>The raise file system event.</summary>
        /// <param name="e"></param>
        protected void RaiseFileSystemEvent(FileSystemEventArgs e)
        {
            // The cache is updated before subscribers are notified, so handlers already see the
            // new state when they query it.
            switch (e.ChangeType)
            {
                case WatcherChangeTypes.Created:
                    PathCache.Add(e.FullPath);
                    break;
                case WatcherChangeTypes.Deleted:
                    PathCache.Remove(e.FullPath);
                    break;
                case WatcherChangeTypes.Renamed:
                    // The cast is valid because only the Renamed handler passes events with
                    // ChangeType Renamed, and those are RenamedEventArgs.
                    var rename = (RenamedEventArgs)e;
                    PathCache.Rename(rename.OldFullPath, rename.FullPath);
                    break;
            }
            // The handler is copied to a local so an unsubscribe on another thread cannot null it
            // between the check and the call.
            EventHandler<FileSystemEventArgs> handler = FileSystemEvent;
            if (handler != null) { handler(this, e); }
        }


        /// <summary>Returns a list of all files, directories an subdirectories of the given directory.</summary>
        /// <param name="fullPath"> The Directory name or file name. </param>
        /// <returns> The List of all files and directories.</returns>
        private static IEnumerable<string> GetAllFileSystemEntries(string fullPath)
        {
            // The entry itself comes first, followed by every nested entry.
            var allEntriesPath = new List<string> { fullPath };
            // Get all sub entries for directories
            allEntriesPath.AddRange(FastDirectory.GetFileSystemInfo(fullPath, SearchOption.AllDirectories).Select(f => f.FullPath));
            // Sorting by path level puts parents before their children, so a created folder is
            // announced before its contents.
            return allEntriesPath.OrderBy(FileOperation.GetPathLevel);
        }

        /// <summary>
        /// Only the Error handler is attached here and never detached in
        /// DetachFileSystemWatcherEvents.
        /// </summary>
        private void AttachFileSystemWatcherEvents()
        {
            if (fileSystemWatcher == null) { return; }
            fileSystemWatcher.Changed += OnFileSystemChanged;
            fileSystemWatcher.Deleted += OnFileSystemDelete;
            fileSystemWatcher.Created += OnFileSystemCreate;
            fileSystemWatcher.Renamed += OnFileSystemRenamed;
            fileSystemWatcher.Error += this.OnFileSystemWatcherError;
        }

        /// <summary>
        /// Gets called when a Task of the Queue is finished. 
        /// </summary>
        /// <typeparam name="K">Type of the return type</typeparam>
        /// <param name="result">The return results of the Task</param>
        /// <param name="error">The occurred error otherwise null</param>
        private void FileSystemEventProcessed<K>(K result, Exception error)
        {
            // The result is the input event args: RaiseQueuedEvents returns them, and on failure
            // the queue returns the argument instead.
            var currentFileSystemEvent = result as FileSystemEventArgs;
            if (error != null)
            {
                // Log error and the last actionBuffer.Count operation on the file system
                var builder = new StringBuilder();
                if (currentFileSystemEvent != null)
                {
                    builder.AppendFormat("Error during processing file system event '{0}' of file '{1}'", currentFileSystemEvent.ChangeType, currentFileSystemEvent.FullPath);
                }
                else
                {
                    builder.AppendFormat("Error during processing of unspecified file system event.{0}", error);
                }
                builder.AppendLine();
                builder.Append(error.ToString());
                builder.AppendLine();

                builder.Append("The following actions were performed before the error (last event first):");
                List<KeyValuePair<FileSystemEventArgs, Exception>> actions = this.actionBuffer.GetAll();
                // GetAll returns the oldest entry first, so the list is reversed to print the
                // newest first.
                actions.Reverse();          // Logs most recent event first

                // Traverse ring buffer of file system events; most recent events first
                uint actionNumber = this.actionBuffer.CurrentActionIndex;
                foreach (KeyValuePair<FileSystemEventArgs, Exception> action in actions)
                {
                    builder.AppendLine();
                    string actionError = action.Value != null ? action.Value.Message : "None";
                    string fileSystemEvent = action.Key.ChangeType.ToString();
                    var renamedEvent = action.Key as RenamedEventArgs;
                    if (renamedEvent != null)
                    {
                        fileSystemEvent = string.Format("{0} {1} -> {2}", renamedEvent.ChangeType, renamedEvent.OldName, renamedEvent.Name);
                    }
                    builder.AppendFormat("{3}. FSEvent: [{0}]: {1} (Error: {2})", fileSystemEvent, action.Key.FullPath, actionError, actionNumber);
                    actionNumber--;
                }
                DebugLogger.WriteError(DebugLogger.DefaultCategory, builder.ToString());
            }

            // Store file system event in buffer whether it had an error or not
            this.actionBuffer.Add(new KeyValuePair<FileSystemEventArgs, Exception>(currentFileSystemEvent, error));
        }

        /// <summary>
        /// If attributes, size or security of a file or folder has changed an event is raised. Also raised even if the same directory was entered.
        /// </summary>
        /// <param name="sender">Specified by .Net Framework. Implicit parameter through event subscription.</param>
        /// <param name="e">Specified by .Net Framework. Implicit parameter through event subscription.</param>
        private void OnFileSystemChanged(object sender, FileSystemEventArgs e)
        {
            // All four handlers go through one queue, so events are processed one at a time in the
            // order they arrived.
            this.workerQueue.RunAsync<FileSystemEventArgs, object>(RaiseQueuedEvents, e, this.FileSystemEventProcessed);
        }

        /// <summary>
        /// If a new file or directory is created a recursive event for the created directory structure and files won't be raised. 
        /// This method gets directories and file of the directory structure and raises events.
        /// </summary>
        /// <param name="sender">Specified by .Net Framework. Implicit parameter through event subscription.</param>
        /// <param name="e">Specified by .Net Framework. Implicit parameter through event subscription.</param>
        private void OnFileSystemCreate(object sender, FileSystemEventArgs e)
        {
            this.workerQueue.RunAsync<FileSystemEventArgs, object>(RaiseQueuedEvents, e, this.FileSystemEventProcessed);
        }

        /// <summary>
        /// If a file or folder is deleted, no event for the containing files and directories is raised.
        /// This method raises events for all containing files and directories.
        /// </summary>
        /// <param name="sender">Specified by .Net Framework. Implicit parameter through event subscription.</param>
        /// <param name="e">Specified by .Net Framework. Implicit parameter through event subscription.</param>
        private void OnFileSystemDelete(object sender, FileSystemEventArgs e)
        {
            this.workerQueue.RunAsync<FileSystemEventArgs, object>(RaiseQueuedEvents, e, this.FileSystemEventProcessed);
        }

        /// <summary>
        /// Renamed events have to be fired.
        /// </summary>
        /// <param name="sender">Specified by .Net Framework. Implicit parameter through event subscription.</param>
        /// <param name="e">Specified by .Net Framework. Implicit parameter through event subscription.</param>
		private void OnFileSystemRenamed(object sender, RenamedEventArgs e)
        {
            this.workerQueue.RunAsync<RenamedEventArgs, object>(RaiseQueuedEvents, e, this.FileSystemEventProcessed);
        }

        /// <summary>
        /// Called if Buffer errors occur in .NET's FileSystemWatcher.
        /// https://msdn.microsoft.com/en-us/library/a77s7a61.aspx
        /// </summary>
        /// <param name="sender">Specified by .Net Framework. Implicit parameter through event subscription.</param>
        /// <param name="e">Specified by .Net Framework. Implicit parameter through event subscription.</param>
        private void OnFileSystemWatcherError(object sender, ErrorEventArgs e)
        {
            // An Error event usually means the internal buffer overflowed and some events were
            // lost; it is only logged, and the cache is not rebuilt.
            Exception ex = e.GetException();
            TraceLogger.Error("Error in FileSystemWatcher: {0}", ex);
            DebugLogger.WriteError(ex);
        }
        #endregion

        #region Internal Methods / Properties

        /// <summary>
        /// File/Directory Paths Cache.
        /// </summary>
        internal PathList PathCache { get; private set; }

        private IOutputWindow TraceLogger
        {
            // The logger is created on first use and then reused.
            get { return this.logger ?? (this.logger = OutputWindow.GetInstance("BelneVel.WorkOnline")); }
        }

        /// <summary>
        /// Loads the path cache with current file system entries of `ObservedPath` directory.
        /// Thread blocking, since all file system info is needed afterwards.
        /// </summary>
        internal void LoadCaches()
        {
            // Scans the whole tree synchronously; on a large tree this blocks the calling thread
            // until it finishes.
            IEnumerable<string> entries = FastDirectory.GetFileSystemInfo(ObservedPath, SearchOption.AllDirectories).Select(f => f.FullPath);
            // A new PathList replaces the old one rather than being cleared, so code enumerating
            // the old set is not disturbed.
            this.PathCache = new PathList(entries);
        }

        /// <summary>
        /// Checks, if file system entry can be rolled back.
        /// </summary>
        /// <param name="arg">FileSystemEventArgs</param>
        /// <returns><c>true</c> if event should be raised, otherwise <c>false</c></returns>
        internal bool RaiseNeeded(FileSystemEventArgs arg)
        {
            if (arg == null) { throw new ArgumentNullException("arg"); }

            // Raise the event:
            // 1. If new filesystemObject does not exist in dictionary
            if (arg.ChangeType == WatcherChangeTypes.Created && !PathCache.Contains(arg.FullPath)) { return true; }

            // 2. If deleted filesystemObject does exist in dictionary
            if (arg.ChangeType == WatcherChangeTypes.Deleted && PathCache.Contains(arg.FullPath)) { return true; }

            // Otherwise, do not raise the event additionally.
            return false;
        }

        /// <summary>
        /// Performs file system events in background task in correct order.
        /// </summary>
        /// <param name="eventArgs">FileSystemEventArgs that needs to be handled correctly.</param> 
        /// <returns>FileSystemEventArgs</returns>
        internal object RaiseQueuedEvents(FileSystemEventArgs eventArgs)
        {
            if (eventArgs == null) { throw new ArgumentNullException("eventArgs"); }

            switch (eventArgs.ChangeType)
            {
                // Windows raises a single Created event for a folder moved into the tree, so its
                // contents are enumerated here and announced one by one.
                case WatcherChangeTypes.Created:
                    var newEntries = GetAllFileSystemEntries(eventArgs.FullPath);

                    foreach (var newFileSystemEntry in newEntries)
                    {
                        var newEvent = new FileSystemEventArgs(
                            eventArgs.ChangeType,
                            Path.GetDirectoryName(newFileSystemEntry),
                            Path.GetFileName(newFileSystemEntry));

                        if (RaiseNeeded(newEvent)) { RaiseFileSystemEvent(newEvent); }
                    }
                    break;
                // A deleted folder produces one event, so its children are taken from the cache,
                // because they no longer exist on disk.
                case WatcherChangeTypes.Deleted:
                    // Depth descending order important to avoid fileSystemWatch event fires
                    IEnumerable<string> equalsOrChildrenOfMovedDirAndAllRelevantFiles = PathCache.
                        Where(p => FileOperation.EqualsOrStartsWith(p, eventArgs.FullPath)).
                        OrderByDescending(FileOperation.GetPathLevel);

                    foreach (var oldFileSystemEntry in equalsOrChildrenOfMovedDirAndAllRelevantFiles)
                    {
                        var newEvent = new FileSystemEventArgs(
                            eventArgs.ChangeType,
                            Path.GetDirectoryName(oldFileSystemEntry),
                            Path.GetFileName(oldFileSystemEntry));

                        if (RaiseNeeded(newEvent)) { RaiseFileSystemEvent(newEvent); }
                    }
                    break;
                default:
                    // Changed and Renamed events pass through unchanged; Renamed updates every
                    // cached path under the old name.
                    RaiseFileSystemEvent(eventArgs);
                    break;
            }
            // The input is returned so the completion callback can log which event was processed.
            return eventArgs;
        }
        #endregion
    }
}
