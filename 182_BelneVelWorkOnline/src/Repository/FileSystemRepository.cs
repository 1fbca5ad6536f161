using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.FileOperationsUtil;
using BelneVel.WorkOnline.Properties;

namespace BelneVel.WorkOnline.Repository
{
    /// <summary>
    /// Definition of a KSS file repository using the Windows file system.
    /// </summary>
    public class FileSystemRepository : ServiceContainer, IFileRepository, IRepositoryEvents
    {
        /// <summary>
        /// This is a separate readonly lock object, because Initialize replaces the directories
        /// dictionary itself.
        /// </summary>
        private readonly object directoriesLock = new object();

        /// <summary>
        /// These are per-path listener registrations, kept apart from the public events, which fire
        /// for every path.
        /// </summary>
        private readonly EventHandlerRegistry eventHandlers = new EventHandlerRegistry();

        /// <summary>
        /// Keys are lowercased absolute paths, so lookups ignore case. Each path maps to one shared
        /// object.
        /// </summary>
        private readonly Dictionary<string, FileImplementation> files = new Dictionary<string, FileImplementation>();

        private readonly object filesLock = new object();

        /// <summary>
        /// This is not readonly because Initialize rebuilds it with a preset capacity.
        /// </summary>
        private Dictionary<string, DirectoryImplementation> directories = new Dictionary<string, DirectoryImplementation>();

        /// <summary>
        /// This is independent of handlerSuspended. It gates the public events and the per-path
        /// handlers, not the modification handler.
        /// </summary>
        private bool eventsSuspended;

        private IFileSystemOperations fileSystem;

        private ICustomizedFileSystemWatcher fileSystemWatcher;

        private bool handlerSuspended;

        private IOutputWindow logger;

        /// <summary>
        /// Instantiates a new instance of <see cref="FileSystemRepository"/>.
        /// </summary>
        /// <param name="rootPath">Root path from which the repository will be built.</param>
        public FileSystemRepository(string rootPath)
            : this(rootPath, true)
        {
        }

        /// <summary>
        /// Instantiates a new instance of <see cref="FileSystemRepository"/>.
        /// </summary>
        /// <param name="rootPath">Root path from which the repository will be built.</param>
        /// <param name="delayFileSystemEvents">If <c>true</c> file system event processing is delayed until all starting files have been added. If false events are processesed immediatly. Use <c>false</c> for testing.</param>
        public FileSystemRepository(string rootPath, bool delayFileSystemEvents)
            : this(rootPath, delayFileSystemEvents, null)
        {
        }

        /// <summary>
        /// Instantiates a new instance of <see cref="FileSystemRepository"/>.
        /// </summary>
        /// <param name="rootPath">Root path from which the repository will be built.</param>
        /// <param name="delayFileSystemEvents">If <c>true</c> file system event processing is delayed until all starting files have been added. If false events are processesed immediatly. Use <c>false</c> for testing.</param>
        /// <param name="fileSystem">The file system API to use; if <c>null</c> a default one is created.</param>
        public FileSystemRepository(string rootPath, bool delayFileSystemEvents, IFileSystemOperations fileSystem)
        {
            if (rootPath == null)
            {
                throw new ArgumentNullException("rootPath");
            }

            // A null value is kept here. The FileSystem property creates the default on first use.
            this.fileSystem = fileSystem;

            // RootPath must be set before Name is read and before Initialize runs, since both
            // derive from it.
            RootPath = rootPath;
            DelayFileSystemEvents = delayFileSystemEvents;
            OperationLogger = new FileSystemRepositoryOperationLogger(Name, RootPath);

            using (TraceLogger.CreateBracket(string.Format("Initialize repository '{0}'", rootPath)))
            {
                // Initialize turns file-system failures into FileSystemRepositoryException, so the
                // constructor fails with that type.
                Initialize(rootPath);
            }

            OperationLogger = new FileSystemRepositoryOperationLogger(Name, RootPath);
        }

        /// <summary>
        /// Gets or sets the modification handler.
        /// </summary>
        /// <value>
        /// The modification handler.
        /// </value>
        public IModificationHandler ModificationHandler { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="FileSystemRepository"/> should monitor the directories and raise events.
        /// </summary>
        public bool EnableRaisingEvents
        {
            get
            {
                // This reads false until events have been enabled at least once.
                if (fileSystemWatcher == null)
                {
                    return false;
                }

                return fileSystemWatcher.EnableRaisingEvents;
            }

            set
            {
                // Turning events off before any watcher exists does nothing. No watcher is created
                // just to be disabled.
                if (!value && fileSystemWatcher == null)
                {
                    return;
                }

                // The watcher is created on the first enable and subscribed exactly once. Later
                // toggles reuse the same instance.
                if (value && fileSystemWatcher == null)
                {
                    fileSystemWatcher = CreateFileSystemWatcher();
                    fileSystemWatcher.FileSystemEvent += ProcessFileSystemWatcherEvent;
                }

                fileSystemWatcher.EnableRaisingEvents = value;
            }
        }

        /// <summary>
        /// Gets the name of this repository.
        /// </summary>
        public string Name
        {
            get
            {
                // "C:\Projects\Cell1" gives "Cell1". A root path ending in a separator gives an
                // empty name.
                return Path.GetFileName(RootPath);
            }
        }

        /// <summary>
        /// Creates a new directory with the specified name.
        /// </summary>
        /// <param name="path">The path of the directory.</param>
        /// <returns>New instance of <see cref="IDirectory"/>.</returns>
        public IDirectory CreateDirectory(string path)
        {
            string expandedPath = ExpandToAbsolutePath(path);

            // The folder is created on disk first, then registered. If it is already cached, the
            // existing object is returned.
            FileSystem.CreateDirectory(expandedPath);

            return GetOrCreateDirectory(expandedPath);
        }

        /// <summary>
        /// Deletes the specified directory.
        /// </summary>
        /// <param name="path">The path to the directory.</param>
        public void DeleteDirectory(string path)
        {
            string expandedPath = ExpandToAbsolutePath(path);
            // Contents are deleted recursively. No cache entry is removed and no event is raised
            // here.
            FileSystem.DirectoryDelete(expandedPath, true);
        }

        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        /// <param name="path">The path to the file.</param>
        public void DeleteFile(string path)
        {
            string expandedPath = ExpandToAbsolutePath(path);

            // A missing file is silently ignored.
            if (FileSystem.FileExists(expandedPath))
            {
                FileSystem.FileDelete(expandedPath);
            }
        }

        /// <summary>
        /// Determines whether the specified <paramref name="path"/> represents a registered directory.
        /// </summary>
        /// <param name="path">The directory to check.</param>
        /// <returns>
        ///   <c>true</c> if the directory exists; otherwise, <c>false</c>.
        /// </returns>
        public bool DirectoryExists(string path)
        {
            string expandedPath = ExpandToAbsolutePath(path);

            return FileSystem.DirectoryExists(expandedPath);
        }

        /// <summary>
        /// Determines whether the specified <paramref name="relativePath"/> represents a registered file.
        /// </summary>
        /// <param name="relativePath">The path of the file to check.</param>
        /// <returns>
        ///   <c>true</c> if the file exists; otherwise, <c>false</c>.
        /// </returns>
        public bool FileExists(string relativePath)
        {
            string expandedPath = ExpandToAbsolutePath(relativePath);

            return FileSystem.FileExists(expandedPath);
        }

        /// <summary>
        /// Gets all directories with the specified path.
        /// </summary>
        /// <param name="path">The path to get the directories.</param>
        /// <returns>A list of <see cref="IDirectory"/> implementations.</returns>
        public IList<IDirectory> GetDirectories(string path)
        {
            return GetDirectories(path, false);
        }

        /// <summary>
        /// Gets the directories with the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="recursive">should the method search subdirectories recursively?</param>
        /// <returns>A list of <see cref="IDirectory"/> implementations.</returns>
        public IList<IDirectory> GetDirectories(string path, bool recursive)
        {
            string expandedPath = ExpandToAbsolutePath(Normalize.Path(path));

            List<IDirectory> ret = new List<IDirectory>();

            // Only entries the file system reports as accessible are listed.
            foreach (string directory in FileSystem.GetAccessibleDirectories(expandedPath, recursive))
            {
                try
                {
                    DirectoryImplementation di = GetOrCreateDirectory(directory);

                    ret.Add(di);
                }

                // May be thrown if the directory does not exist (anymore).
                catch (ArgumentException)
                {
                    TraceLogger.Warning("[FileSystemRepository] Could not create DirectoryImplementation for {0}.", directory);
                }
                catch (Exception ex)
                {
                    TraceLogger.Error("[FileSystemRepository] GetDirectories for '{0}' failed:\r\n{1}", path, ex);
                    throw;
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets a directory with the given path.
        /// </summary>
        /// <param name="path">The path to the directory.</param>
        /// <returns>An <see cref="IDirectory"/> implementation.</returns>
        public IDirectory GetDirectory(string path)
        {
            // GetOrCreateDirectory normalizes and expands the path itself.
            return GetOrCreateDirectory(path);
        }

        /// <summary>
        /// Gets the directories.
        /// </summary>
        /// <returns>A list of <see cref="IDirectory"/> implementations.</returns>
        public IList<IDirectory> GetDirectories()
        {
            return GetDirectories(RootPath);
        }

        /// <summary>
        /// Gets a file with the given path.
        /// </summary>
        /// <param name="path">The path to the file.</param>
        /// <returns>An <see cref="IFile"/> implementation.</returns>
        public IFile GetFile(string path)
        {
            string absolutePath = ExpandToAbsolutePath(path);

            return GetOrCreateFile(absolutePath);
        }

        /// <summary>
        /// Gets the files.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="recursive">If <c>true</c>, the method will also search the subdirectories.</param>
        /// <returns>
        /// A list of <see cref="IFile"/> implementations.
        /// </returns>
        public IList<IFile> GetFiles(string path, bool recursive)
        {
            string expandedPath = ExpandToAbsolutePath(Normalize.Path(path));

            List<IFile> ret = new List<IFile>();

            foreach (string filePath in FileSystem.GetAccessibleFiles(expandedPath, recursive))
            {
                FileImplementation fi = GetOrCreateFile(filePath);
                ret.Add(fi);
            }

            return ret;
        }

        /// <summary>
        /// Gets the files of all known mirrors including subdirectories.
        /// </summary>
        /// <returns>A list of <see cref="IFile"/> implementations.</returns>
        public IList<IFile> GetFiles()
        {
            List<IFile> ret = new List<IFile>();

            // Only the known mirrors are scanned, recursively. Mirror folders missing on disk are
            // skipped, and files outside a mirror are never returned.
            foreach (string mirror in KnownMirrors.All)
            {
                string expandedPath = ExpandToAbsolutePath(Normalize.Path(mirror));

                if (!FileSystem.DirectoryExists(expandedPath))
                {
                    continue;
                }

                foreach (string filePath in FileSystem.GetAccessibleFiles(expandedPath, true))
                {
                    FileImplementation fi = GetOrCreateFile(filePath);
                    ret.Add(fi);
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns a <see cref="Stream"/> for reading from the specified <paramref name="filePath"/>.
        /// </summary>
        /// <param name="filePath">The path to the source file.</param>
        /// <returns>
        /// A <see cref="Stream"/> for reading from the specified <paramref name="filePath"/>.
        /// </returns>
        public Stream OpenRead(string filePath)
        {
            string normalizedPath = ExpandToAbsolutePath(Normalize.Path(filePath));

            // ensure creation of the file implementation object
            GetOrCreateFile(filePath);

            return FileSystem.FileOpenRead(normalizedPath);
        }

        /// <summary>
        /// Returns a <see cref="Stream"/> for writing to the specified <paramref name="filePath"/>.
        /// If the file does not exist it will be created.
        /// </summary>
        /// <param name="filePath">The path to the source file.</param>
        /// <returns>
        /// A <see cref="Stream"/> for writing to the the specified <paramref name="filePath"/>
        /// </returns>
        public Stream OpenWrite(string filePath)
        {
            string expandedPath = ExpandToAbsolutePath(filePath);

            if (!FileSystem.FileExists(expandedPath))
            {
                // This is null for a root path, in which case no folder is created.
                string parentFolder = Path.GetDirectoryName(expandedPath);

                // A missing parent folder is created so that a new file can be written anywhere
                // below the root.
                if (parentFolder != null && !FileSystem.DirectoryExists(parentFolder))
                {
                    FileSystem.CreateDirectory(parentFolder);
                }

                return FileSystem.FileCreate(expandedPath);
            }

            return FileSystem.FileOpenWrite(expandedPath);
        }

        /// <summary>
        /// Gets the root path of the repository.
        /// </summary>
        public string RootPath { get; private set; }

        /// <summary>
        /// Moves the source <paramref name="path"/> to the destination <paramref name="newPath"/>.
        /// </summary>
        /// <param name="path">The source path.</param>
        /// <param name="newPath">The destination path.</param>
        public void MoveFile(string path, string newPath)
        {
            string expandedPath = ExpandToAbsolutePath(path);
            string normalizedPath = ExpandToAbsolutePath(newPath);

            // Both paths are expanded against RootPath. The cache is not changed here.
            FileSystem.FileMove(expandedPath, normalizedPath);
        }

        /// <summary>
        /// Determines whether the specified <paramref name="directory"/> is empty.
        /// </summary>
        /// <param name="directory">The directory to check.</param>
        /// <returns>
        ///   <c>true</c> if the specified <paramref name="directory"/> is empty; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsDirectoryEmpty(IDirectory directory)
        {
            return FileSystem.IsDirectoryEmpty(directory.FullPath);
        }

        /// <summary>
        /// Moves the source <paramref name="path"/> to the destination <paramref name="newPath"/>.
        /// </summary>
        /// <param name="path">The source path.</param>
        /// <param name="newPath">The destination path.</param>
        public void MoveDirectory(string path, string newPath)
        {
            string expandedPath = ExpandToAbsolutePath(path);
            string normalizedPath = ExpandToAbsolutePath(newPath);

            // Both paths are expanded against RootPath. The cache is not changed here.
            FileSystem.DirectoryMove(expandedPath, normalizedPath);
        }

        /// <summary>
        /// Determines whether the specified directory is accessible.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>
        ///   <c>true</c> if the specified directory is accessible; otherwise, <c>false</c>.
        /// </returns>
        public bool IsDirectoryAccessible(string path)
        {
            string expandedPath = ExpandToAbsolutePath(path);

            return fileSystem.IsAccessible(expandedPath);
        }

        /// <summary>
        /// Determines whether the repository is busy processing e.g. file change events.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the repository is busy; otherwise, <c>false</c>.
        /// </returns>
        public bool IsBusy()
        {
            // This is false when no watcher has ever been created.
            return fileSystemWatcher != null && fileSystemWatcher.IsBusy();
        }

        /// <summary>
        /// Waits while the repository is busy processing
        /// </summary>
        public void WaitWhileBusy()
        {
            // Returns at once when no watcher exists.
            fileSystemWatcher?.WaitWhileBusy();
        }

        /// <summary>
        /// Saves this repository to the underlying storage.
        /// </summary>
        public void Save()
        {
            // save the modification tree
            IModificationTree rf = (IModificationTree)GetService(typeof(IModificationTree));

            // Both services come from this container. If either is missing, the modification tree
            // is not saved.
            IModificationPersistence persistence = (IModificationPersistence)GetService(typeof(IModificationPersistence));

            if (rf != null && persistence != null)
            {
                // Only a missing directory is caught here; any other failure propagates and the
                // operation log is not saved.
                try
                {
                    persistence.Save(rf.RootModification);
                }
                catch (DirectoryNotFoundException ex)
                {
                    TraceLogger.Error(string.Format("Error while saving the modifications for repository '{0}'", Name));
                    TraceLogger.Error(ex.ToString());
                }
            }

            // store the operation logs
            try
            {
                if (OperationLogger != null)
                {
                    OperationLogger.Save();
                }
            }
            catch (System.Security.SecurityException secEx)
            {
                TraceLogger.Error("Error while saving the file system operations log.");
                TraceLogger.Error(secEx.ToString());
            }
            catch (IOException ioEx)
            {
                TraceLogger.Error("Error while saving the file system operations log.");
                TraceLogger.Error(ioEx.ToString());
            }
            catch (UnauthorizedAccessException uae)
            {
                TraceLogger.Error("Error while saving the file system operations log.");
                TraceLogger.Error(uae.ToString());
            }
            catch (NotSupportedException nse)
            {
                TraceLogger.Error("Error while saving the file system operations log.");
                TraceLogger.Error(nse.ToString());
            }
            catch (InvalidOperationException ioe)
            {
                TraceLogger.Error("Error while saving the file system operations log.");
                TraceLogger.Error(ioe.ToString());
            }
        }

        /// <summary>
        /// This event is raised when a new directory is added.
        /// </summary>
        public event EventHandler<DirectoryChangedEventArgs> DirectoryAdded;

        /// <summary>
        /// Resumes the events or handler previously suspended.
        /// </summary>
        /// <param name="flags">The flags.</param>
        public void ResumeEvents(SuspendFlags flags)
        {
            eventsSuspended = eventsSuspended && !flags.HasFlag(SuspendFlags.Events);
            handlerSuspended = handlerSuspended && !flags.HasFlag(SuspendFlags.Handler);
        }

        /// <summary>
        /// This event is raised when a directory is deleted.
        /// </summary>
        public event EventHandler<DirectoryChangedEventArgs> DirectoryDeleted;

        /// <summary>
        /// Suspends the events or handlers for the specified flags.
        /// </summary>
        /// <param name="flags">The flags that identify what to suspend.</param>
        public void SuspendEvents(SuspendFlags flags)
        {
            // A flag left out of the call leaves that switch as it is.
            eventsSuspended = eventsSuspended || flags.HasFlag(SuspendFlags.Events);
            handlerSuspended = handlerSuspended || flags.HasFlag(SuspendFlags.Handler);
        }

        /// <summary>
        /// This event is raised when a directory is renamed.
        /// </summary>
        public event EventHandler<DirectoryRenamedEventArgs> DirectoryRenamed;

        internal FileSystemRepositoryOperationLogger OperationLogger { get; private set; }

        /// <summary>
        /// This event is raised when a file is added.
        /// </summary>
        public event EventHandler<FileChangedEventArgs> FileAdded;

        /// <summary>
        /// Gets a value indicating whether file system event processing is delayed.
        /// </summary>
        protected bool DelayFileSystemEvents { get; private set; }

        /// <summary>
        /// This event is raised when a file is changed.
        /// </summary>
        public event EventHandler<FileChangedEventArgs> FileChanged;

        /// <summary>
        /// Gets the file system API used by the repository.
        /// </summary>
        protected IFileSystemOperations FileSystem
        {
            get
            {
                if (fileSystem == null)
                {
                    // The file system is created lazily through the virtual CreateFileSystem, so a
                    // subclass can supply its own.
                    fileSystem = CreateFileSystem();
                }

                return fileSystem;
            }

            set
            {
                fileSystem = value;
            }
        }

        /// <summary>
        /// This event is raised when a file is deleted.
        /// </summary>
        public event EventHandler<FileChangedEventArgs> FileDeleted;

        /// <summary>
        /// Gets the log the repository writes to.
        /// </summary>
        protected IOutputWindow TraceLogger
        {
            get
            {
                // The logger instance is fetched once and then reused.
                return logger ?? (logger = OutputWindow.GetInstance("BelneVel.WorkOnline"));
            }
        }

        /// <summary>
        /// This event is raised when a file is renamed.
        /// </summary>
        public event EventHandler<FileRenamedEventArgs> FileRenamed;

        private bool EnableModificationHandler
        {
            get
            {
                return !handlerSuspended;
            }
        }

        private bool NotSuspended
        {
            get
            {
                return !eventsSuspended;
            }
        }

        /// <summary>
        /// Expands the specified file path to an absolute path.
        /// </summary>
        /// <param name="filePath">The file path to expand.</param>
        /// <returns>The absolute path of the specified file.</returns>
        public string ExpandToAbsolutePath(string filePath)
        {
            // Every public path goes through here, so relative and absolute input resolve against
            // the same root.
            return KnownMirrors.ExpandToAbsolutePath(RootPath, filePath);
        }

        /// <summary>
        /// Writes the contents of a <b>stream</b> to the specified <b>file</b>.
        /// </summary>
        /// <param name="filePath">The full path to the file.</param>
        /// <param name="stream">The source stream.</param>
        public void WriteFile(string filePath, Stream stream)
        {
            // The written stream is disposed even if the copy fails. The source stream belongs to
            // the caller and stays open.
            using (var sourceStream = OpenWrite(filePath))
            {
                StreamCopy.CopyStream(stream, sourceStream);
            }
        }

        /// <summary>
        /// FileSystemEventArgs takes a directory and a name and combines them itself, so the full
        /// path is split first. For example, "C:\R\KRC\a.src" gives "C:\R\KRC" and "a.src". If
        /// there is no parent, the whole path is used as the directory.
        /// </summary>
        internal static FileSystemEventArgs CreateEventArg(WatcherChangeTypes type, string fullPath)
        {
            var dir = Normalize.Path(fullPath);
            var d = Path.GetDirectoryName(dir) ?? fullPath;

            var normalizedPath = Normalize.Path(fullPath);
            return new FileSystemEventArgs(type, d, Path.GetFileName(normalizedPath));
        }

        /// <summary>
        /// Registrations are keyed by full path and are consulted by the Raise helpers below.
        /// </summary>
        internal void RegisterDirectoryAddedHandler(string fullPath, EventHandler<DirectoryChangedEventArgs> eventHandler)
        {
            eventHandlers.RegisterDirectoryAddedHandler(fullPath, eventHandler);
        }

        internal void RegisterDirectoryDeletedHandler(string fullPath, EventHandler<DirectoryChangedEventArgs> eventHandler)
        {
            eventHandlers.RegisterDirectoryDeletedHandler(fullPath, eventHandler);
        }

        internal void RegisterDirectoryRenamedHandler(string fullPath, EventHandler<DirectoryRenamedEventArgs> eventHandler)
        {
            eventHandlers.RegisterDirectoryRenamedHandler(fullPath, eventHandler);
        }

        internal void RegisterFileAddedHandler(string fullPath, EventHandler<FileChangedEventArgs> eventHandler)
        {
            eventHandlers.RegisterFileAddedHandler(fullPath, eventHandler);
        }

        internal void RegisterFileChangedHandler(string fullPath, EventHandler<FileChangedEventArgs> eventHandler)
        {
            eventHandlers.RegisterFileChangedHandler(fullPath, eventHandler);
        }

        internal void RegisterFileDeletedHandler(string fullPath, EventHandler<FileChangedEventArgs> eventHandler)
        {
            eventHandlers.RegisterFileDeletedHandler(fullPath, eventHandler);
        }

        internal void RegisterFileRenamedHandler(string fullPath, EventHandler<FileRenamedEventArgs> eventHandler)
        {
            eventHandlers.RegisterFileRenamedHandler(fullPath, eventHandler);
        }

        internal void UnregisterDirectoryAddedHandler(string fullPath, EventHandler<DirectoryChangedEventArgs> eventHandler)
        {
            eventHandlers.UnregisterDirectoryAddedHandler(fullPath, eventHandler);
        }

        internal void UnregisterDirectoryDeletedHandler(string fullPath, EventHandler<DirectoryChangedEventArgs> eventHandler)
        {
            eventHandlers.UnregisterDirectoryDeletedHandler(fullPath, eventHandler);
        }

        internal void UnregisterDirectoryRenamedHandler(string fullPath, EventHandler<DirectoryRenamedEventArgs> eventHandler)
        {
            eventHandlers.UnregisterDirectoryRenamedHandler(fullPath, eventHandler);
        }

        internal void UnregisterFileAddedHandler(string fullPath, EventHandler<FileChangedEventArgs> eventHandler)
        {
            eventHandlers.UnregisterFileAddedHandler(fullPath, eventHandler);
        }

        internal void UnregisterFileChangedHandler(string fullPath, EventHandler<FileChangedEventArgs> eventHandler)
        {
            eventHandlers.UnregisterFileChangedHandler(fullPath, eventHandler);
        }

        internal void UnregisterFileDeletedEvent(string fullPath, EventHandler<FileChangedEventArgs> eventHandler)
        {
            eventHandlers.UnregisterFileDeletedHandler(fullPath, eventHandler);
        }

        internal void UnregisterRenamedHandler(string fullPath, EventHandler<FileRenamedEventArgs> eventHandler)
        {
            eventHandlers.UnregisterRenamedHandler(fullPath, eventHandler);
        }

        /// <summary>
        /// Creates the file system.
        /// </summary>
        /// <returns>A new instance implementing <see cref="IFileSystemOperations"/>.</returns>
        protected virtual IFileSystemOperations CreateFileSystem()
        {
            return new FileSystemWrapper();
        }

        /// <summary>
        /// Creates the file system watcher.
        /// </summary>
        /// <returns>A new instance implementing <see cref="ICustomizedFileSystemWatcher"/>.</returns>
        protected virtual ICustomizedFileSystemWatcher CreateFileSystemWatcher()
        {
            // A watcher registered as a service in this container takes precedence. Otherwise a
            // default one is built on RootPath with the same file system.
            return GetService(typeof(ICustomizedFileSystemWatcher)) as ICustomizedFileSystemWatcher
                   ?? new CustomFileSystemWatcher(RootPath, FileSystem);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The watcher is unsubscribed before it is disposed, so no event reaches the
            // repository while it is being torn down.
            base.Dispose(disposing);

            if (fileSystemWatcher != null)
            {
                fileSystemWatcher.FileSystemEvent -= ProcessFileSystemWatcherEvent;
                var disposableWatcher = fileSystemWatcher as IDisposable;
                if (disposableWatcher != null)
                {
                    disposableWatcher.Dispose();
                }

                // Cached objects are disposed only when a watcher existed.
                lock (directoriesLock)
                {
                    foreach (var repositoryDirectory in directories.Values)
                    {
                        repositoryDirectory.Dispose();
                    }
                }

                directories.Clear();

                lock (filesLock)
                {
                    foreach (var file in files.Values)
                    {
                        file.Dispose();
                    }
                }

                fileSystemWatcher = null;
            }

            // The handler is cleared whether or not a watcher was ever created.
            ModificationHandler = null;
        }

        /// <summary>
        /// Initializes the repository from the specified file system path.
        /// </summary>
        /// <param name="rootPath">The root path.</param>
        protected void Initialize(string rootPath)
        {
            List<string> allDirectories;
            try
            {
                // A missing root is created, so a new repository can start on an empty path.
                if (!FileSystem.DirectoryExists(RootPath))
                {
                    FileSystem.CreateDirectory(RootPath);
                }

                allDirectories = FileSystem.GetAccessibleDirectories(RootPath, true).ToList();
            }
            catch (NotSupportedException nsEx)
            {
                throw new FileSystemRepositoryException(string.Format(Resources.FileSystemRepositoryInitializeFailed_RepositoryDirNotCreatedOrAccessed, rootPath), nsEx);
            }
            catch (System.Security.SecurityException secEx)
            {
                throw new FileSystemRepositoryException(
                    string.Format(Resources.FileSystemRepositoryInitializeFailed_MissingAccessRights, rootPath),
                    secEx);
            }
            catch (PathTooLongException pathEx)
            {
                throw new FileSystemRepositoryException(string.Format(Resources.FileSystemRepositoryInitializeFailed_PathTooLong, rootPath), pathEx);
            }
            catch (IOException ioEx)
            {
                throw new FileSystemRepositoryException(string.Format(Resources.FileSystemRepositoryInitializeFailed_RepositoryDirNotCreatedOrAccessed, rootPath), ioEx);
            }

            directories = new Dictionary<string, DirectoryImplementation>(allDirectories.Count);
            foreach (var directory in allDirectories)
            {
                // Directories outside every known mirror are not cached, and later events for them
                // are ignored.
                if (!KnownMirrors.IsKnownMirrorPath(RootPath, directory))
                {
                    TraceLogger.Debug("[FileSystemRepository] Ignore '{0}' due to unknown mirror", directory);
                    continue;
                }

                directories[Normalize.ToLower(directory)] = GetOrCreateDirectory(directory);
            }
        }

        /// <summary>
        /// Raises the specified <paramref name="handlerToRaise"/> event.
        /// </summary>
        /// <typeparam name="T">The type of the event data generated by the event.</typeparam>
        /// <param name="handlerToRaise">The event.</param>
        /// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void Raise<T>(EventHandler<T> handlerToRaise, T args) where T : EventArgs
        {
            // The delegate is copied into a local, and nothing is called when there are no
            // subscribers.
            var eventHandler = handlerToRaise;
            if (eventHandler != null)
            {
                eventHandler(this, args);
            }
        }

        /// <summary>
        /// Keys are lowercased, but FullPath keeps its case. So keys are matched with the lowered
        /// strings and FullPath with the originals. For example, renaming "C:\R\KRC\R1" to
        /// "C:\R\KRC\R2" turns the file "C:\R\KRC\R1\a.src" into "C:\R\KRC\R2\a.src" under the key
        /// "c:\r\krc\r2\a.src".
        /// </summary>
        private void AdjustChildren(string oldDirectory, string newDirectory)
        {
            var loweredOld = Normalize.ToLower(oldDirectory);
            var loweredNew = Normalize.ToLower(newDirectory);

            // ToList takes a snapshot of the keys, because the loop removes and adds entries in
            // the dictionary it is filtering.
            foreach (var path in files.Keys.Where(path => FileOperation.EqualsOrStartsWith(path, loweredOld)).ToList())
            {
                var fileImplementation = files[path];
                files.Remove(path);
                fileImplementation.FullPath = fileImplementation.FullPath.Replace(oldDirectory, newDirectory);
                fileImplementation.RepositoryPath = CollapseToRelativePath(fileImplementation.FullPath);

                var adjusedPath = path.Replace(loweredOld, loweredNew);
                files[adjusedPath] = fileImplementation;
            }

            // The renamed directory itself is left out, because the caller has already moved it to
            // the new key.
            foreach (var path in directories.Keys.Where(path => FileOperation.EqualsOrStartsWith(path, loweredOld) && !path.Equals(loweredNew)).ToList())
            {
                var directoryImplementation = directories[path];
                directories.Remove(path);
                directoryImplementation.FullPath = directoryImplementation.FullPath.Replace(oldDirectory, newDirectory);
                directoryImplementation.RepositoryPath = CollapseToRelativePath(directoryImplementation.FullPath);

                var adjusedPath = path.Replace(loweredOld, loweredNew);
                directories[adjusedPath] = directoryImplementation;
            }

            // Handler registrations under the old directory path are carried over to the new one.
            eventHandlers.OnDirectoryRename(loweredOld, loweredNew);
        }

        private FileImplementation AdjustFile(string oldFullPath, string newFullPath)
        {
            // Monitor locks are reentrant, so the nested lock inside GetOrCreateFile does not
            // block.
            lock (filesLock)
            {
                var fileImplementation = GetOrCreateFile(oldFullPath);
                fileImplementation.FullPath = newFullPath;
                fileImplementation.RepositoryPath = CollapseToRelativePath(newFullPath);

                // The old key is removed and the new one added, so the object is found only under
                // its new path.
                files.Remove(Normalize.ToLower(oldFullPath));
                files[Normalize.ToLower(newFullPath)] = fileImplementation;

                return fileImplementation;
            }
        }

        private string CollapseToRelativePath(string absolutePath)
        {
            return KnownMirrors.CollapseToRelativePath(RootPath, absolutePath);
        }

        private DirectoryImplementation GetOrCreateDirectory(string path)
        {
            // A null path throws before anything is cached.
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            var normalizedPath = Normalize.Path(path);
            var expandedPath = ExpandToAbsolutePath(normalizedPath);
            // The key is the lowercased absolute path. This is the same form used by Initialize,
            // the rename code and IsRepositoryDirectory.
            var key = Normalize.ToLower(expandedPath);

            lock (directoriesLock)
            {
                if (directories.ContainsKey(key))
                {
                    return directories[key];
                }

                var repositoryPath = CollapseToRelativePath(expandedPath);
                var directory = new DirectoryImplementation(this, expandedPath, repositoryPath);

                directories[key] = directory;
                return directory;
            }
        }

        private FileImplementation GetOrCreateFile(string path)
        {
            // Files are keyed like directories, by lowercased absolute path, so each file has one
            // shared object.
            var expandedPath = ExpandToAbsolutePath(path);
            var lowerPath = Normalize.ToLower(expandedPath);
            lock (filesLock)
            {
                if (files.ContainsKey(lowerPath))
                {
                    return files[lowerPath];
                }

                var repositoryPath = CollapseToRelativePath(expandedPath);
                var file = new FileImplementation(this, repositoryPath, expandedPath);

                files[lowerPath] = file;
                return file;
            }
        }

        /// <summary>
        /// Only cached directories count, so a directory present on disk but not cached reads
        /// false.
        /// </summary>
        private bool IsRepositoryDirectory(string fullPath)
        {
            return directories.ContainsKey(Normalize.ToLower(fullPath));
        }

        private void LogEventHandlerInvocationError(string action, string parentFullPath, Exception ex)
        {
            TraceLogger.Error("[FileSystemRepository] Error while processing handlers for {2} directory {0}: {1}", parentFullPath, ex, action);
        }

        private void ProcessFileSystemChanged(FileSystemEventArgs e)
        {
            if (!KnownMirrors.IsKnownMirrorPath(RootPath, e.FullPath))
            {
                return;
            }

            // Change events for directories that are already cached are dropped. Only files go on
            // to the handler and the listeners.
            if (IsRepositoryDirectory(e.FullPath))
            {
                if (!fileSystem.DirectoryExists(e.FullPath))
                {
                    TraceLogger.Warning(string.Format("[FileSystemRepository] Received changed event for the directory '{0}' that doesn't exist on the file system", e.FullPath));
                }

                return;
            }

            OperationLogger.Changed(e.FullPath);
            var file = GetOrCreateFile(e.FullPath);
            TraceLogger.Debug("[FileSystemRepository] CHANGED FILE '{0}'", e.FullPath);

            // The modification handler is told before the public events are raised. Its switch is
            // separate from the event switch, so either can run while the other is suspended.
            if (ModificationHandler != null && EnableModificationHandler)
            {
                ModificationHandler.OnFileChanged(file);
            }

            if (NotSuspended)
            {
                Raise(FileChanged, new FileChangedEventArgs(file));
                RaiseFileChanged(e.FullPath);
            }
        }

        private void ProcessFileSystemCreated(FileSystemEventArgs e)
        {
            if (e == null || !KnownMirrors.IsKnownMirrorPath(RootPath, e.FullPath))
            {
                return;
            }

            // A directory may have been created and then replaced by a file (or deleted) before the CREATE event is
            // processed. Only treat the event as a directory creation if the directory still exists on the file system.
            if (FileSystem.DirectoryExists(e.FullPath))
            {
                TraceLogger.Debug("[FileSystemRepository] CREATED DIRECTORY '{0}'", e.FullPath);
                var repositoryDirectory = GetOrCreateDirectory(e.FullPath);

                if (ModificationHandler != null && EnableModificationHandler)
                {
                    ModificationHandler.OnDirectoryAdded(repositoryDirectory);
                }

                var args = new DirectoryChangedEventArgs(repositoryDirectory);
                var parent = Path.GetDirectoryName(args.Directory.FullPath);
                // Path.GetDirectoryName returns null for a drive root.
                if (parent == null)
                {
                    return;
                }

                // A mirror is a direct child of RootPath, compared case-insensitively. For root
                // "C:\Proj", creating "C:\Proj\KRC" is a mirror, but creating "C:\Proj\KRC\R1" is
                // not.
                args.IsMirror = parent.Equals(RootPath, StringComparison.InvariantCultureIgnoreCase);

                if (NotSuspended)
                {
                    Raise(DirectoryAdded, args);
                }

                // Mirror directories are currently not monitored by the repository, that's why
                // handler will not exist.
                if (!args.IsMirror && NotSuspended)
                {
                    RaiseDirectoryAdded(args, parent);
                }
            }
            else
            {
                TraceLogger.Debug("[FileSystemRepository] CREATED FILE '{0}'", e.FullPath);

                // Any created path that is not a directory on disk is treated as a file.
                var fileImplementation = GetOrCreateFile(e.FullPath);

                if (ModificationHandler != null && EnableModificationHandler)
                {
                    ModificationHandler.OnFileAdded(fileImplementation);
                }

                var args = new FileChangedEventArgs(fileImplementation);

                if (NotSuspended)
                {
                    Raise(FileAdded, args);
                    RaiseFileAdded(args);
                }
            }
        }

        private void ProcessFileSystemDeleted(FileSystemEventArgs e)
        {
            if (e == null || !KnownMirrors.IsKnownMirrorPath(RootPath, e.FullPath))
            {
                return;
            }

            // A deleted path no longer exists on disk, so only the cache can tell whether it was a
            // directory. A directory that was never cached is reported as a deleted file.
            var lowerPath = Normalize.ToLower(e.FullPath);
            if (IsRepositoryDirectory(lowerPath))
            {
                TraceLogger.Debug("[FileSystemRepository] DELETED DIRECTORY '{0}'", e.FullPath);

                var repositoryDirectory = GetOrCreateDirectory(e.FullPath);

                if (ModificationHandler != null && EnableModificationHandler)
                {
                    ModificationHandler.OnDirectoryDeleted(repositoryDirectory);
                }

                var args = new DirectoryChangedEventArgs(repositoryDirectory);
                if (NotSuspended)
                {
                    Raise(DirectoryDeleted, args);
                    RaiseDirectoryDeleted(args);
                }
            }
            else
            {
                TraceLogger.Debug("[FileSystemRepository] DELETED FILE '{0}'", e.FullPath);

                var fileImplementation = GetOrCreateFile(e.FullPath);

                if (ModificationHandler != null && EnableModificationHandler)
                {
                    ModificationHandler.OnFileDeleted(fileImplementation);
                }

                var args = new FileChangedEventArgs(fileImplementation);
                if (NotSuspended)
                {
                    Raise(FileDeleted, args);
                    RaiseFileDeleted(e.FullPath);
                }
            }
        }

        private void ProcessFileSystemRenamed(RenamedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // A rename that moves a directory out of every known mirror is reported as a
            // DirectoryDeleted of the old path. A rename between two unknown locations is ignored.
            if (!KnownMirrors.IsKnownMirrorPath(RootPath, e.FullPath))
            {
                if (KnownMirrors.IsKnownMirrorPath(RootPath, e.OldFullPath))
                {
                    var args = new DirectoryChangedEventArgs(GetOrCreateDirectory(e.OldFullPath));
                    args.IsMirror = Normalize.ArePathsEqual(Path.GetDirectoryName(e.OldFullPath), RootPath);
                    if (NotSuspended)
                    {
                        Raise(DirectoryDeleted, args);
                    }
                }

                return;
            }

            var lowerPath = Normalize.ToLower(e.OldFullPath);
            if (directories.ContainsKey(lowerPath))
            {
                TraceLogger.Debug("[FileSystemRepository] RENAMED DIRECTORY '{0}' to '{1}'", e.OldFullPath, e.FullPath);

                // The old key is known to exist, so this returns the cached object. The lowercased
                // path is never used to build a new one.
                var repositoryDirectory = GetOrCreateDirectory(lowerPath);
                repositoryDirectory.FullPath = e.FullPath;
                repositoryDirectory.RepositoryPath = CollapseToRelativePath(e.FullPath);

                var oldRepositoryPath = CollapseToRelativePath(e.OldFullPath);

                lock (directoriesLock)
                lock (filesLock)
                {
                    // The directory is moved to its new key before AdjustChildren runs. AdjustChildren
                    // skips the entry under the new key, so this object is not rewritten twice.
                    directories.Remove(lowerPath);
                    directories[Normalize.ToLower(e.FullPath)] = repositoryDirectory;

                    // This rewrites the cached paths of every file and subdirectory below the renamed
                    // directory. It also moves their handler registrations, so listeners on children
                    // keep working after the rename.
                    AdjustChildren(e.OldFullPath, repositoryDirectory.FullPath);
                }

                if (ModificationHandler != null && EnableModificationHandler)
                {
                    ModificationHandler.OnDirectoryRenamed(oldRepositoryPath, repositoryDirectory);
                }

                if (NotSuspended)
                {
                    var args = new DirectoryRenamedEventArgs(repositoryDirectory, e.OldFullPath, oldRepositoryPath);

                    Raise(DirectoryRenamed, args);
                    RaiseDirectoryRenamed(args);
                }
            }
            else if (FileSystem.DirectoryExists(e.FullPath))
            {
                // if a directory is being replaced then the directory will be deleted
                // before the file system events are sent
                TraceLogger.Debug("[FileSystemRepository] RENAMED DIRECTORY (DISK) '{0}' to '{1}'", e.OldFullPath, e.FullPath);

                DirectoryImplementation rd = GetOrCreateDirectory(e.FullPath);

                var args = new DirectoryChangedEventArgs(rd);
                args.IsMirror = Normalize.ArePathsEqual(Path.GetDirectoryName(rd.FullPath), RootPath);
                if (ModificationHandler != null && EnableModificationHandler)
                {
                    ModificationHandler.OnDirectoryAdded(rd);
                }

                if (NotSuspended)
                {
                    Raise(DirectoryAdded, args);
                }
            }
            else
            {
                TraceLogger.Debug("[FileSystemRepository] RENAMED FILE '{0}' to '{1}'", e.OldFullPath, e.FullPath);

                // AdjustFile also creates the file object if the old path was never cached, so a
                // rename event always yields an object.
                var fileImplementation = AdjustFile(e.OldFullPath, e.FullPath);

                var oldRepositoryPath = CollapseToRelativePath(e.OldFullPath);

                if (ModificationHandler != null && EnableModificationHandler)
                {
                    ModificationHandler.OnFileRenamed(fileImplementation);
                }

                if (NotSuspended)
                {
                    var args = new FileRenamedEventArgs(fileImplementation, e.OldFullPath, oldRepositoryPath);
                    Raise(FileRenamed, args);
                    RaiseFileRenamed(args);
                }
            }
        }

        /// <summary>
        /// Each event is processed before it is recorded in the operation log. A Renamed event
        /// whose arguments are not RenamedEventArgs is skipped, and change types not listed here
        /// are ignored.
        /// </summary>
        private void ProcessFileSystemWatcherEvent(object sender, FileSystemEventArgs eventArg)
        {
            switch (eventArg.ChangeType)
            {
                case WatcherChangeTypes.Created:
                    ProcessFileSystemCreated(eventArg);
                    OperationLogger.Created(eventArg.FullPath);
                    break;

                case WatcherChangeTypes.Deleted:
                    ProcessFileSystemDeleted(eventArg);
                    OperationLogger.Deleted(eventArg.FullPath);
                    break;

                case WatcherChangeTypes.Changed:
                    ProcessFileSystemChanged(eventArg);
                    OperationLogger.Changed(eventArg.FullPath);
                    break;

                case WatcherChangeTypes.Renamed:
                    var renamedArg = eventArg as RenamedEventArgs;
                    if (renamedArg != null)
                    {
                        ProcessFileSystemRenamed(renamedArg);
                        OperationLogger.Renamed(renamedArg.FullPath, renamedArg.OldFullPath);
                    }
                    break;
            }
        }

        /// <summary>
        /// Directory-added handlers are registered on the parent path, and the sender is the parent
        /// directory object.
        /// </summary>
        private void RaiseDirectoryAdded(DirectoryChangedEventArgs args, string parentFullPath)
        {
            var directory = GetOrCreateDirectory(parentFullPath);
            // ToArray takes a snapshot, so a handler may unregister itself while the loop runs.
            // Each handler's exception is logged and swallowed, so the remaining handlers still
            // run.
            foreach (var handler in eventHandlers.GetDirectoryAddedHandlers(parentFullPath).ToArray())
            {
                try
                {
                    handler(directory, args);
                }
                catch (Exception ex)
                {
                    LogEventHandlerInvocationError("added directory", parentFullPath, ex);
                }
            }
        }

        /// <summary>
        /// Directory-deleted handlers are keyed by the deleted directory's own path, and the sender
        /// is that directory.
        /// </summary>
        private void RaiseDirectoryDeleted(DirectoryChangedEventArgs args)
        {
            foreach (var handler in eventHandlers.GetDirectoryDeletedHandlers(args.Directory.FullPath).ToArray())
            {
                try
                {
                    handler(args.Directory, args);
                }
                catch (Exception ex)
                {
                    LogEventHandlerInvocationError("deleted directory", args.Directory.FullPath, ex);
                }
            }
        }

        private void RaiseDirectoryRenamed(DirectoryRenamedEventArgs args)
        {
            foreach (var handler in eventHandlers.GetDirectoryRenamedHandlers(args.Directory.FullPath).ToArray())
            {
                try
                {
                    handler(args.Directory, args);
                }
                catch (Exception ex)
                {
                    LogEventHandlerInvocationError("renamed directory", args.Directory.FullPath, ex);
                }
            }
        }

        /// <summary>
        /// File-added handlers are registered on the containing directory, and the sender is that
        /// directory object.
        /// </summary>
        private void RaiseFileAdded(FileChangedEventArgs args)
        {
            var path = Path.GetDirectoryName(args.File.FullPath);
            var directory = GetOrCreateDirectory(path);
            foreach (var handler in eventHandlers.GetFileAddedHandlers(path).ToArray())
            {
                try
                {
                    handler(directory, args);
                }
                catch (Exception ex)
                {
                    LogEventHandlerInvocationError("added file", args.File.FullPath, ex);
                }
            }
        }

        /// <summary>
        /// File-changed handlers are keyed by the file's absolute path, and the sender is the file
        /// object.
        /// </summary>
        private void RaiseFileChanged(string absolutePath)
        {
            var file = GetOrCreateFile(absolutePath);
            var args = new FileChangedEventArgs(file);
            foreach (var handler in eventHandlers.GetFileChangedHandlers(absolutePath).ToArray())
            {
                try
                {
                    handler(file, args);
                }
                catch (Exception ex)
                {
                    LogEventHandlerInvocationError("changed file", args.File.FullPath, ex);
                }
            }
        }

        /// <summary>
        /// File-deleted handlers are keyed by the file's absolute path, and the sender is the file
        /// object.
        /// </summary>
        private void RaiseFileDeleted(string absolutePath)
        {
            var file = GetOrCreateFile(absolutePath);
            var args = new FileChangedEventArgs(file);
            foreach (var handler in eventHandlers.GetFileDeletedHandlers(absolutePath).ToArray())
            {
                try
                {
                    handler(file, args);
                }
                catch (Exception ex)
                {
                    LogEventHandlerInvocationError("deleted file", args.File.FullPath, ex);
                }
            }
        }

        private void RaiseFileRenamed(FileRenamedEventArgs args)
        {
            // Registrations are moved from the old path to the new one first. Handlers registered
            // under the old name are then found by the lookup below.
            eventHandlers.OnFileRename(args.OldFullPath, args.File.FullPath);
            foreach (var handler in eventHandlers.GetFileRenamedHandlers(args.File.FullPath).ToArray())
            {
                try
                {
                    handler(args.File, args);
                }
                catch (Exception ex)
                {
                    LogEventHandlerInvocationError("renamed file", args.File.FullPath, ex);
                }
            }
        }
    }
}
