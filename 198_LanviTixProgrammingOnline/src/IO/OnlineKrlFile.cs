/*
 * Presents one file on the remote controller as a read-only, cached view: whether it exists, its
 * content and its checksum are fetched through the IOnlineKrlFileSystem on first use and kept
 * until refreshed or cleared. RefreshAsync compares the cached checksum with the current one, then
 * re-reads the file and raises FileChanged when they differ, or raises FileDeleted when the file
 * is gone. The owning file system calls ChangeInternal and DeleteInternal when its polling reports
 * a remote change. Delete and Move forward to the file system.
 */
namespace LanviTix.Programming.Online.IO
{
    #region Usings
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;

    using BelneVel.Krl2.Io;
    using ProgrammingCore.Online;

    #endregion

    [DebuggerDisplay("{FullPath}")]
    internal sealed class OnlineKrlFile : IOnlineKrlFile
    {
        #region Fields

        /// <summary>
        /// All remote lookups, reads, deletes and moves go through this; the constructor rejects
        /// null.
        /// </summary>
        private readonly IOnlineKrlFileSystem fileSystem;

        /// <summary>
        /// Checksum fetched in ReadFile just before the content was downloaded; RefreshAsync
        /// compares against it to decide whether to re-read.
        /// </summary>
        private string cachedChecksum;

        private byte[] cachedContent;

        /// <summary>
        /// Null means not looked up yet; Exists fills it, RefreshAsync sets it to false when the
        /// file disappears, and ChangeInternal resets it to null.
        /// </summary>
        private bool? cachedExists;

        #endregion

        #region Constructors and Destructors

        public OnlineKrlFile(string name, IOnlineKrlFileSystem fileSystem)
           : this(name, null, fileSystem)
        {
        }

        /// <summary>
        /// Parent may be null, in which case FullPath is just Name.
        /// </summary>
        public OnlineKrlFile(string name, IOnlineKrlDirectory directory, IOnlineKrlFileSystem fileSystem)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(name));
            }

            this.Name = name;
            this.Parent = directory;
            this.fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        }

        #endregion

        #region Public Events

        public event EventHandler<KrlFileEventArgs> FileChanged;

        public event EventHandler<KrlFileEventArgs> FileDeleted;

        #endregion

        #region Public Properties

        public IKrlFileSystem FileSystem => this.fileSystem;

        public IKrlDirectory Parent { get; }

        /// <summary>
        /// Recomputed on every access from the parent's path, so a parent at KRC:\dir and name
        /// a.src give KRC:\dir\a.src on Windows.
        /// </summary>
        public string FullPath
        {
            get
            {
                if (this.Parent is not null)
                {
                    return Path.Combine(this.Parent.FullPath, this.Name);
                }

                return this.Name;
            }
        }

        public string Name { get; }

        #endregion

        #region Properties

        /// <summary>
        /// Asks the file system once and caches the answer; later remote changes show up here only
        /// after RefreshAsync or ChangeInternal updates or clears the cache.
        /// </summary>
        public bool Exists
        {
            get
            {
                if (!this.cachedExists.HasValue)
                {
                    this.cachedExists = this.fileSystem.FileExists(this.FullPath);
                }

                return this.cachedExists.Value;
            }
        }

        public string Checksum => string.Empty;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Downloads only on the first call after construction or ChangeInternal; each call then
        /// wraps the cached bytes in a new MemoryStream, so every caller starts at position 0 and
        /// no further remote read happens.
        /// </summary>
        public Stream OpenRead()
        {
            if (this.cachedContent is null)
            {
                if (!this.Exists)
                {
                    throw new FileNotFoundException("File not found", this.FullPath);
                }

                this.ReadFile();
            }

            return new MemoryStream(this.cachedContent ?? throw new InvalidOperationException());
        }

        public Stream OpenWrite()
        {
            throw new NotSupportedException("Writing files is not supported.");
        }

        /// <summary>
        /// FileDeleted is raised as soon as the remote delete returns, without waiting for polling
        /// to report it.
        /// </summary>
        public void Delete()
        {
            this.fileSystem.DeleteFile(this.FullPath);
            this.OnFileDeleted();
        }

        /// <summary>
        /// Name and Parent are get-only, so this instance keeps reporting its old FullPath after
        /// the move; the file system raises FileMoved with that old path.
        /// </summary>
        public void Move(string newFullPath)
        {
            this.fileSystem.Move(this, newFullPath);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Declared async but awaits nothing, so it runs synchronously on the caller and any
        /// exception from the remote calls is stored in the returned Task instead of being thrown.
        /// </summary>
        public async Task RefreshAsync(CancellationToken cancellationToken)
        {
            if (this.cachedExists.GetValueOrDefault(false)) // excludes the scenario that cachedExists is null and this is false
            {
                var currentExists = this.fileSystem.FileExists(this.FullPath);
                if (this.cachedExists.GetValueOrDefault(false) && !currentExists)
                {
                    // Once false, later refreshes skip every check until ChangeInternal resets the
                    // cache to null.
                    this.cachedExists = false;
                    this.OnFileDeleted();
                    return;
                }

                // The checksum is compared only while the file still exists. When the lookup
                // fails, GetFileChecksum returns an empty string, which differs from the cached
                // value and leads to a re-read.
                var checksum = this.fileSystem.GetFileChecksum(this.FullPath);
                if (this.cachedChecksum != checksum)
                {
                    this.ReadFile();
                    this.OnFileChanged();
                }
            }
        }

        /// <summary>
        /// Called by the file system when polling reports a change: it drops all caches so the next
        /// Exists or OpenRead queries the remote side again, then raises FileChanged before any new
        /// content has been read.
        /// </summary>
        internal void ChangeInternal()
        {
            this.cachedChecksum = null;
            this.cachedExists = null;
            this.cachedContent = null;
            this.OnFileChanged();
        }

        internal void DeleteInternal()
        {
            this.OnFileDeleted();
        }

        private void OnFileChanged()
        {
            this.FileChanged?.Invoke(this, new KrlFileEventArgs(this));
        }

        private void OnFileDeleted()
        {
            this.FileDeleted?.Invoke(this, new KrlFileEventArgs(this));
        }

        /// <summary>
        /// The checksum is fetched before the content so that, if the file changes between the two
        /// calls, the stored checksum is the older one and the next RefreshAsync sees a mismatch
        /// and re-reads; the reverse order could pair a new checksum with old content.
        /// </summary>
        private void ReadFile()
        {
            this.cachedChecksum = this.fileSystem.GetFileChecksum(this.FullPath);

            using (var stream = this.fileSystem.OpenRead(this.FullPath))
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                this.cachedContent = buffer.ToArray();
            }
        }

        #endregion
    }
}
