/*
 * Presents a remote controller file system, reached through an IFileAccess, as a tree whose root
 * is an OnlineKrlDirectory for KRC:\. Path-based operations check their arguments and pass
 * straight to the IFileAccess. Notifications flow both ways: Created, Changed and Deleted events
 * from the IFileAccess are mapped onto the tree, which creates missing directories, clears file
 * caches or raises deletions. The directory and file events raised by the root are raised again
 * from this object. Dispose detaches the subscriptions and disposes the root.
 */
namespace LanviTix.Programming.Online.IO
{
    #region Usings
    using System;
    using System.IO;

    using BelneVel.Krl2.Io;
    using Landalia.Logging;
    using BelneVel.OnlineServicesFacade;
    using ProgrammingCore;
    using ProgrammingCore.Online;

    #endregion

    public sealed class OnlineKrlFileSystem : IOnlineKrlFileSystem
    {
        #region Constructors and Destructors

        /// <summary>
        /// Both connector constructors use the connector's FileAccess; when no id is given a new
        /// GUID string is used, so each such instance gets a distinct Id.
        /// </summary>
        public OnlineKrlFileSystem(IControllerConnector controllerConnector)
           : this(controllerConnector.FileAccess)
        {
        }

        public OnlineKrlFileSystem(string id, IControllerConnector controllerConnector)
           : this(id, controllerConnector.FileAccess)
        {
        }

        public OnlineKrlFileSystem(IFileAccess files)
           : this(Guid.NewGuid().ToString(), files)
        {
        }

        private readonly ILogger logger = LoggerFactory.GetLogger<OnlineKrlFileSystem>();

        /// <summary>
        /// The handlers attached here give the IFileAccess and the root references to this
        /// instance; Dispose detaches them.
        /// </summary>
        public OnlineKrlFileSystem(string id, IFileAccess files)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", "id");
            }

            this.Id = id;
            this.fileAccess = files ?? throw new ArgumentNullException("files");

            this.fileAccess.Created += this.OnOnlineFileAccessCreated;
            this.fileAccess.Changed += this.OnOnlineFileAccessChanged;
            this.fileAccess.Deleted += this.OnOnlineFileAccessDeleted;

            // Deeper directories and files are added to this root later, including through
            // EnsureDirectory and CreateFileInternal when the IFileAccess reports new files.
            this.root = new OnlineKrlDirectory("KRC:\\", this);

            this.root.DirectoryCreated += this.OnDirectoryCreated;
            this.root.DirectoryDeleted += this.OnDirectoryDirectoryDeleted;
            this.root.FileCreated += this.OnFileCreated;
            this.root.FileChanged += this.OnFileChanged;
            this.root.FileDeleted += this.OnFileDeleted;
        }

        /// <summary>
        /// The finalizer path detaches nothing and does not dispose the root; it only marks the
        /// instance disposed.
        /// </summary>
        ~OnlineKrlFileSystem()
        {
            this.Dispose(false);
        }

        #endregion

        #region Public Events

        public event EventHandler<KrlDirectoryEventArgs> DirectoryCreated;
        public event EventHandler<KrlDirectoryEventArgs> DirectoryDeleted;
        public event EventHandler<KrlFileEventArgs> FileChanged;
        public event EventHandler<KrlFileEventArgs> FileCreated;
        public event EventHandler<KrlFileEventArgs> FileDeleted;
        public event EventHandler<KrlFileMovedEventArgs> FileMoved;

        #endregion

        #region Fields

        private readonly IFileAccess fileAccess;
        private readonly IOnlineKrlDirectory root;
        private bool disposed;

        #endregion

        #region Public Methods and Operators

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IKrlFileSystem Members

        public string Id { get; }

        public IKrlDirectory Root => this.root;

        /// <summary>
        /// Blocks the caller until the refresh of the whole tree completes; Task.Wait wraps any
        /// failure in an AggregateException.
        /// </summary>
        public void Refresh()
        {
            this.root.RefreshAsync(System.Threading.CancellationToken.None).Wait();
        }

        /// <summary>
        /// Tries the path as a file first and then as a directory; a path that the root resolves to
        /// neither is ignored without error.
        /// </summary>
        public void Refresh(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            var onlineKrlFile = this.root.GetFile(path) as IOnlineKrlFile;
            if (onlineKrlFile is not null)
            {
                this.Refresh(onlineKrlFile);
                return;
            }

            var onlineKrlDirectory = this.root.GetDirectory(path) as IOnlineKrlDirectory;
            if (onlineKrlDirectory is not null)
            {
                this.Refresh(onlineKrlDirectory);
            }
        }

        /// <summary>
        /// The returned task is not waited on; for an OnlineKrlFile the refresh has already run
        /// synchronously when this returns.
        /// </summary>
        public void Refresh(IOnlineKrlFile file)
        {
            if (file is null)
            {
                throw new ArgumentNullException("file");
            }

            file.RefreshAsync(System.Threading.CancellationToken.None);
        }

        public void Refresh(IOnlineKrlDirectory directory)
        {
            if (directory is null)
            {
                throw new ArgumentNullException("directory");
            }

            // Blocks until the refresh of the directory completes.
            directory.RefreshAsync(System.Threading.CancellationToken.None).Wait();
        }

        #endregion

        /// <summary>
        /// The disposed flag is set on both paths, so repeated calls do nothing; managed cleanup
        /// happens only when called from Dispose.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.root.DirectoryDeleted -= this.OnDirectoryDirectoryDeleted;
                    this.root.DirectoryCreated -= this.OnDirectoryCreated;
                    this.root.FileDeleted -= this.OnFileDeleted;
                    this.root.FileChanged -= this.OnFileChanged;
                    this.root.Dispose();
                    this.fileAccess.Created -= this.OnOnlineFileAccessCreated;
                    this.fileAccess.Changed -= this.OnOnlineFileAccessChanged;
                    this.fileAccess.Deleted -= this.OnOnlineFileAccessDeleted;
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// These five handlers raise the root's events again from this object, passing on only
        /// items that are online implementations and silently dropping any others.
        /// </summary>
        private void OnDirectoryCreated(object sender, KrlDirectoryEventArgs args)
        {
            var directory = args.Directory as IOnlineKrlDirectory;
            if (directory is not null)
            {
                this.OnCreated(directory);
            }
        }

        private void OnDirectoryDirectoryDeleted(object sender, KrlDirectoryEventArgs args)
        {
            var directory = args.Directory as IOnlineKrlDirectory;
            if (directory is not null)
            {
                this.OnDeleted(directory);
            }
        }

        private void OnFileCreated(object sender, KrlFileEventArgs args)
        {
            var file = args.File as IOnlineKrlFile;
            if (file is not null)
            {
                this.OnCreated(file);
            }
        }

        private void OnFileChanged(object sender, KrlFileEventArgs args)
        {
            var file = args.File as IOnlineKrlFile;
            if (file is not null)
            {
                this.OnChanged(file);
            }
        }

        private void OnFileDeleted(object sender, KrlFileEventArgs args)
        {
            var file = args.File as IOnlineKrlFile;
            if (file is not null)
            {
                this.OnDeleted(file);
            }
        }

        /// <summary>
        /// FullPath here is the directory and name that ServiceHostFileAccess split apart, joined
        /// again; only files already in the tree as OnlineKrlFile have their caches cleared, and
        /// unknown paths are ignored.
        /// </summary>
        private void OnOnlineFileAccessChanged(object sender, FileSystemEventArgs args)
        {
            (this.root.GetFile(args.FullPath) as OnlineKrlFile)?.ChangeInternal();
        }

        /// <summary>
        /// The directory chain above the new file is created first, so the parent lookup on the
        /// next line can find a directory to add the file to.
        /// </summary>
        private void OnOnlineFileAccessCreated(object sender, FileSystemEventArgs args)
        {
            var parentDirectory = Path.GetDirectoryName(args.FullPath);
            this.EnsureDirectory(parentDirectory);

            (this.root.GetDirectory(parentDirectory) as OnlineKrlDirectory)?.CreateFileInternal(Path.GetFileName(args.FullPath));
        }

        /// <summary>
        /// Walks up until GetDirectory returns an existing OnlineKrlDirectory, then creates each
        /// missing level on the way back down. If the root resolves KRC:\ to itself and only the
        /// root exists, KRC:\a\b recurses to KRC:\a and then KRC:\, and creates a and then b. It
        /// returns null if any level is neither found nor created as an OnlineKrlDirectory.
        /// </summary>
        private IKrlDirectory EnsureDirectory(string path)
        {
            var name = Path.GetFileName(path);
            var directory = this.root.GetDirectory(path) as OnlineKrlDirectory;
            if (directory is null)
            {
                var parent = Path.GetDirectoryName(path);

                return (this.EnsureDirectory(parent) as OnlineKrlDirectory)?.CreateDirectoryInternal(name);
            }

            return directory;
        }

        /// <summary>
        /// Only files already in the tree raise FileDeleted; DeleteInternal raises the event and
        /// does not remove the file from its directory.
        /// </summary>
        private void OnOnlineFileAccessDeleted(object sender, FileSystemEventArgs args)
        {
            (this.root.GetFile(args.FullPath) as OnlineKrlFile)?.DeleteInternal();
        }

        #region IKfcFileSystem Members

        public void CreateFile(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            this.fileAccess.CreateFile(path);
        }

        public void CreateDirectory(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            this.fileAccess.CreateDirectory(path);
        }

        public void DeleteFile(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            this.fileAccess.DeleteFile(path);
        }

        public void DeleteDirectory(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            // Always passes true for recursive to the IFileAccess.
            this.fileAccess.DeleteDirectory(path, true);
        }

        /// <summary>
        /// The old path is captured before the move, and FileMoved is raised only after the
        /// IFileAccess move returns without throwing.
        /// </summary>
        public void Move(IOnlineKrlFile file, string destination)
        {
            if (file is null)
            {
                throw new ArgumentNullException("file");
            }

            if (string.IsNullOrWhiteSpace(destination))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(destination));
            }

            var source = file.FullPath;
            this.fileAccess.Move(source, destination);

            this.OnMoved(file, source);
        }

        public string[] GetFiles(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            return this.fileAccess.GetFiles(path);
        }

        /// <summary>
        /// Only OnlineServiceFaultException is turned into a logged warning and an empty result;
        /// any other exception reaches the caller.
        /// </summary>
        public string GetFileChecksum(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            try
            {
                return this.fileAccess.GetFileChecksum(path);
            }
            catch (OnlineServiceFaultException onlineError)
            {
                // The controller catches all exceptions in his own implementation.
                // This will leads to faulty exceptions here in the proxy
                // If the client has no rights i.e. because the required user is not running the server instance.
                this.logger.Warn("Error while getting file from " + path, onlineError);
            }

            return string.Empty;
        }

        public string[] GetDirectories(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            return this.fileAccess.GetDirectories(path);
        }
        #endregion

        #region IKfcFileSystem Members

        public Stream OpenRead(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            return this.fileAccess.OpenRead(path);
        }

        public bool FileExists(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            return this.fileAccess.FileExists(path);
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Each public On method checks its argument and raises the matching event with this
        /// instance as sender; the root-event handlers above call them.
        /// </summary>
        public void OnChanged(IOnlineKrlFile file)
        {
            if (file is null)
            {
                throw new ArgumentNullException("file");
            }

            this.FileChanged?.Invoke(this, new KrlFileEventArgs(file));
        }

        public void OnCreated(IOnlineKrlFile file)
        {
            if (file is null)
            {
                throw new ArgumentNullException("file");
            }

            this.FileCreated?.Invoke(this, new KrlFileEventArgs(file));
        }

        public void OnCreated(IOnlineKrlDirectory directory)
        {
            if (directory is null)
            {
                throw new ArgumentNullException("directory");
            }

            this.DirectoryCreated?.Invoke(this, new KrlDirectoryEventArgs(directory));
        }

        public void OnDeleted(IOnlineKrlFile file)
        {
            if (file is null)
            {
                throw new ArgumentNullException("file");
            }

            this.FileDeleted?.Invoke(this, new KrlFileEventArgs(file));
        }

        private void OnDeleted(IOnlineKrlDirectory directory)
        {
            if (directory is null)
            {
                throw new ArgumentNullException("directory");
            }

            this.DirectoryDeleted?.Invoke(this, new KrlDirectoryEventArgs(directory));
        }

        /// <summary>
        /// oldPath must not be blank; it travels with the file in the event arguments so that
        /// subscribers learn where the file was.
        /// </summary>
        public void OnMoved(IOnlineKrlFile file, string oldPath)
        {
            if (file is null)
            {
                throw new ArgumentNullException("file");
            }

            if (string.IsNullOrWhiteSpace(oldPath))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(oldPath));
            }

            this.FileMoved?.Invoke(this, new KrlFileMovedEventArgs(file, oldPath));
        }
        #endregion
    }
}
