/*
 * Tracks a library on disk given by its file path. A path ending in ".fwl" marks a firmware
 * library, whose whole directory is the library. Any other path is a user library: a subfolder
 * named after the library plus a Name.mwt file beside it. Refresh resets a wait handle, detaches
 * the current watchers and queues LoadComparableData on the thread pool. That load takes a
 * directory snapshot, sets exists, installs file watchers and signals the handle. Exists and
 * ComparableDirectory block until that signal. Watcher events restart a 200 ms timer that triggers
 * the next Refresh, and Pack, Backup and ReplaceWithPacked move the library into or out of zip
 * archives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BelneVel.CoreUtil.IO.Comparison;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Libraries
{
    public class MpLibrary
        : IDisposable
    {
        /// <summary>
        /// Changes to these file names do not schedule a refresh, and they are passed to the
        /// user-library snapshot.
        /// </summary>
        private static readonly HashSet<string> IgnoreFiles = new HashSet<string> {"_LIB.LOG"};

        private readonly string fullPath;
        private readonly object syncObj;
        /// <summary>
        /// Unsignaled while a load is pending, so readers wait for fresh data.
        /// </summary>
        private readonly ManualResetEvent loadingWaitHandler;
        private readonly List<FileSystemWatcher> registeredFileWatchers;
        /// <summary>
        /// Created disarmed (infinite due time) and only armed by watcher events.
        /// </summary>
        private readonly Timer delayedRefreshTimer;

        private bool exists;
        private IComparableDirectory comparableDirectory;
        private bool isDisposed;

        public MpLibrary(string fullPath)
        {
            // An empty path is rejected too, with the same exception type.
            if (string.IsNullOrEmpty(fullPath)) throw new ArgumentNullException("fullPath");

            this.fullPath = fullPath;
            // For example, "D:\Lib\Motion.fwl" gives Name "Motion", DirectoryPath "D:\Lib" and a
            // firmware library.
            Name = Path.GetFileNameWithoutExtension(fullPath);
            DirectoryPath = Path.GetDirectoryName(fullPath);
            IsFirmwareLibrary = this.fullPath.EndsWith(".fwl", StringComparison.InvariantCultureIgnoreCase);
            IsUserLibrary = !IsFirmwareLibrary;

            syncObj = new object();
            registeredFileWatchers = new List<FileSystemWatcher>(2);
            loadingWaitHandler = new ManualResetEvent(false);

            delayedRefreshTimer = new Timer(DelayedRefresh, null, Timeout.Infinite, Timeout.Infinite);

            // Starts the first load asynchronously, so the constructor returns before the data is
            // ready.
            Refresh();
        }

        ~MpLibrary()
        {
            Dispose(false);
        }

        public string FullPath
        {
            get { return fullPath; }
        }

        public string Name { get; private set; }

        public string DirectoryPath { get; private set; }

        public bool IsFirmwareLibrary { get; private set; }

        public bool IsUserLibrary { get; private set; }

        public IComparableDirectory ComparableDirectory
        {
            get
            {
                // Blocks until the current load has finished.
                loadingWaitHandler.WaitOne();
                return comparableDirectory;
            }
        }

        public bool Exists
        {
            get
            {
                loadingWaitHandler.WaitOne();
                return exists;
            }
        }

        public void Refresh()
        {
            // Reset comes first, so readers arriving during the reload wait for the new data
            // instead of seeing the old values.
            loadingWaitHandler.Reset();

            // Detaches the old watchers so they stop scheduling refreshes. The load adds new ones.
            foreach (var fsw in registeredFileWatchers) UnregisterWatcherEvents(fsw);

            registeredFileWatchers.Clear();
            // Runs the load on a pool thread. The lock inside LoadComparableData keeps overlapping
            // refreshes from running together.
            ThreadPool.QueueUserWorkItem(
                x =>
                {
                    LoadComparableData();
                });
        }

        public override string ToString()
        {
            return
                string.Format(
                    "Name: {0}, DirectoryPath: {1}, IsFirmwareLibrary: {2}, IsUserLibrary: {3}",
                    Name, DirectoryPath, IsFirmwareLibrary, IsUserLibrary);
        }

        public void Pack(string path)
        {
            // Any existing archive is removed so the new one holds only this library.
            if (File.Exists(path)) File.Delete(path);

            using (var zipFile = new ZipFile(path))
            {
                if (IsFirmwareLibrary)
                {
                    zipFile.AddDirectory(DirectoryPath);
                }
                else
                {
                    zipFile.AddDirectory(DirectoryPath + "\\" + Name);
                    // User libraries also need the .mwt file that sits beside the folder. It is
                    // added with an empty archive directory path.
                    zipFile.UpdateFile(DirectoryPath + "\\" + Name + ".mwt", string.Empty);
                }

                zipFile.Save();
            }
        }

        public void Backup()
        {
            // Exists waits for loading, so a backup never uses a half-loaded state.
            if (!Exists) return;

            var path = DirectoryPath;
            // A firmware library is its own directory, so its backup goes one level up. For
            // example, "D:\Lib\Motion\Motion.fwl" is backed up into "D:\Lib".
            if (IsFirmwareLibrary) path = Path.GetDirectoryName(path);

            // GetDirectoryName returns null for a root directory, and in that case no backup is
            // made.
            if (path == null) return;

            var fileNameWithoutExtension = Path.Combine(path, Name);
            var fileDate = DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss");
            var fileName = fileNameWithoutExtension + " - " + fileDate + ".zip";
            var fileCount = 2;

            // On a name clash, " - 2", " - 3" and so on are appended before ".zip" until a free
            // name is found.
            while (File.Exists(fileName))
            {
                fileName = fileNameWithoutExtension + " - " + fileDate + " - " + fileCount + ".zip";
                ++fileCount;
            }

            Pack(fileName);
        }

        public void ReplaceWithPacked(string packedLibrary)
        {
            try
            {
                // Watchers are detached before deleting and extracting, so the bulk file changes
                // do not trigger refreshes.
                loadingWaitHandler.Reset();

                foreach (var fsw in registeredFileWatchers) UnregisterWatcherEvents(fsw);

                registeredFileWatchers.Clear();

                using (var zipFile = new ZipFile(packedLibrary))
                {
                    if (IsFirmwareLibrary)
                    {
                        // The old content is deleted first, so files missing from the archive do
                        // not linger.
                        if (Directory.Exists(DirectoryPath)) Directory.Delete(DirectoryPath, true);

                        zipFile.ExtractAll(DirectoryPath, ExtractExistingFileAction.OverwriteSilently);
                    }
                    else
                    {
                        if (Directory.Exists(DirectoryPath + "\\" + Name)) Directory.Delete(DirectoryPath + "\\" + Name, true);

                        zipFile.ExtractAll(DirectoryPath + "\\" + Name, ExtractExistingFileAction.OverwriteSilently);

                        // Pack stores the .mwt at the archive root, which extraction places inside
                        // the subfolder. It is moved back beside the folder to restore the
                        // user-library layout.
                        var mwtPath = DirectoryPath + "\\" + Name + "\\" + Name + ".mwt";
                        var newMwtPath = DirectoryPath + "\\" + Name + ".mwt";
                        if (File.Exists(mwtPath))
                        {
                            if (File.Exists(newMwtPath)) File.Delete(newMwtPath);
                            File.Move(mwtPath, newMwtPath);
                        }
                    }
                }
            }
            finally
            {
                // Runs even if extraction throws, so watchers and the loaded state are always
                // rebuilt.
                Refresh();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Also reached from the finalizer. Only the watcher events are detached, and later calls
        /// return early.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed) return;

            foreach (var fsw in registeredFileWatchers) UnregisterWatcherEvents(fsw);

            registeredFileWatchers.Clear();
            isDisposed = true;
        }

        private void LibraryChangedOnFileSystem(object sender,
            FileSystemEventArgs e)
        {
            var name = Path.GetFileName(e.FullPath);
            if (string.IsNullOrEmpty(name) || IgnoreFiles.Contains(name)) return;

            // Stopping and re-arming pushes the refresh back on each event, so a burst of changes
            // produces one refresh 200 ms after the last event.
            delayedRefreshTimer.Change(Timeout.Infinite, Timeout.Infinite);
            delayedRefreshTimer.Change(200, Timeout.Infinite);
        }

        private void FileSystemWatchError(object sender, ErrorEventArgs e)
        {
            // A watcher error schedules the same delayed refresh, since events may have been lost.
            delayedRefreshTimer.Change(Timeout.Infinite, Timeout.Infinite);
            delayedRefreshTimer.Change(200, Timeout.Infinite);
        }

        private void DelayedRefresh(object state)
        {
            // Disarms the timer before reloading, so it does not fire again on its own.
            delayedRefreshTimer.Change(Timeout.Infinite, Timeout.Infinite);
            Refresh();
        }

        private void LoadComparableData()
        {
            lock (syncObj)
            {
                try
                {
                    if (IsFirmwareLibrary)
                    {
                        // A firmware library exists only if both its directory and its .fwl file
                        // are present.
                        if (!Directory.Exists(DirectoryPath) || !File.Exists(fullPath))
                        {
                            comparableDirectory = null;
                            exists = false;
                        }
                        else
                        {
                            comparableDirectory = DirectoryComparer.GetComparableDirectory(DirectoryPath, Name);
                            exists = true;

                            // Watches every file in the directory tree, so any change schedules a
                            // refresh.
                            var watcher = new FileSystemWatcher(DirectoryPath, "*.*")
                                       {IncludeSubdirectories = true, EnableRaisingEvents = true};
                            RegisterWatcherEvents(watcher);
                            registeredFileWatchers.Add(watcher);
                        }
                    }
                    else
                    {
                        // A user library needs both the DirectoryPath\Name folder and the file at
                        // fullPath.
                        if (!Directory.Exists(DirectoryPath + "\\" + Name) ||
                            !File.Exists(fullPath))
                        {
                            comparableDirectory = null;
                            exists = false;
                        }
                        else
                        {
                            // Passes the subfolder name, the .mwt file name and IgnoreFiles to the
                            // snapshot.
                            comparableDirectory =
                                DirectoryComparer.GetComparableDirectory(DirectoryPath, Name,
                                    new[] {Name, Name + ".mwt"}, IgnoreFiles);
                            exists = true;

                            var watcher = new FileSystemWatcher(DirectoryPath + "\\" + Name, "*.*")
                                       {IncludeSubdirectories = true, EnableRaisingEvents = true};
                            RegisterWatcherEvents(watcher);
                            registeredFileWatchers.Add(watcher);

                            // A second, non-recursive watcher covers the .mwt file beside the
                            // folder, which the first watcher does not reach.
                            watcher = new FileSystemWatcher(DirectoryPath, Name + ".mwt")
                                      {
                                          IncludeSubdirectories = false,
                                          EnableRaisingEvents = true
                                      };
                            RegisterWatcherEvents(watcher);
                            registeredFileWatchers.Add(watcher);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed, so fields keep whatever was last assigned.
                    DebugLogger.WriteError(ex);
                }
                finally
                {
                    // Set in finally so blocked readers are always released, even after an
                    // exception.
                    loadingWaitHandler.Set();
                }
            }
        }

        private void RegisterWatcherEvents(FileSystemWatcher fsw)
        {
            // All four change kinds go to the same debounce handler.
            fsw.Created += LibraryChangedOnFileSystem;
            fsw.Renamed += LibraryChangedOnFileSystem;
            fsw.Changed += LibraryChangedOnFileSystem;
            fsw.Deleted += LibraryChangedOnFileSystem;
            fsw.Error += FileSystemWatchError;
        }

        private void UnregisterWatcherEvents(FileSystemWatcher fsw)
        {
            fsw.Created -= LibraryChangedOnFileSystem;
            fsw.Renamed -= LibraryChangedOnFileSystem;
            fsw.Changed -= LibraryChangedOnFileSystem;
            fsw.Deleted -= LibraryChangedOnFileSystem;
            fsw.Error -= FileSystemWatchError;
        }
    }
}
