/*
 * Mirrors one directory of a remote KRL file system as a cache of child directory and file
 * objects, keyed by name and filled lazily. Each child is created with this directory as its
 * parent and is subscribed so that its events are re-raised by this directory's own events. Create
 * and delete calls first update the cache and raise an event, then pass the full path to the
 * shared file system. RefreshAsync compares the remote listing with the cache, applies additions
 * and removals, refreshes files and then recurses into the subdirectories.
 */
namespace LanviTix.Programming.Online.IO
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using global::LanviTix.ProgrammingCore.Online;
	using BelneVel.Krl2.Io;

	[DebuggerDisplay("{FullPath}")]
	internal sealed class OnlineKrlDirectory : IOnlineKrlDirectory
	{
		/// <summary>
		/// Shared with every child this directory creates, so the whole tree talks to one file
		/// system.
		/// </summary>
		private readonly IOnlineKrlFileSystem fileSystem;

		/// <summary>
		/// Taken by AddCache and the Remove*Cache helpers; files and directories use separate
		/// locks.
		/// </summary>
		private readonly object cachedDirectoriesLock = new object();
		private readonly object cachedFilesLock = new object();

		/// <summary>
		/// Null until the first read of Directories, the first AddCache or a refresh. Keys are the
		/// last path segment and use the dictionary's default case-sensitive comparer.
		/// </summary>
		private Dictionary<string, IOnlineKrlDirectory> cachedDirectories;
		private Dictionary<string, IOnlineKrlFile> cachedFiles;
		private bool disposed;
		/// <summary>
		/// Makes a RefreshAsync call that starts while another refresh is running return at once.
		/// </summary>
		private bool isRefreshing;

		/// <summary>
		/// Root constructor: with no parent, FullPath is just the name.
		/// </summary>
		public OnlineKrlDirectory(string name, IOnlineKrlFileSystem fileSystem)
			: this(name, null, fileSystem)
		{
		}

		public OnlineKrlDirectory(string name, IOnlineKrlDirectory parent, IOnlineKrlFileSystem fileSystem)
		{
			if (string.IsNullOrWhiteSpace(name))
			{
				throw new ArgumentException($"Value cannot be null or whitespace.", nameof(name));
			}

			this.Name = name;
			this.Parent = parent;
			this.fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
		}

		/// <summary>
		/// Only marks the instance disposed, because Dispose(false) skips the cache cleanup.
		/// </summary>
		~OnlineKrlDirectory()
		{
			this.Dispose(false);
		}

		public event EventHandler<KrlDirectoryEventArgs> DirectoryCreated;
		public event EventHandler<KrlDirectoryEventArgs> DirectoryDeleted;
		public event EventHandler<KrlFileEventArgs> FileChanged;
		public event EventHandler<KrlFileEventArgs> FileCreated;
		public event EventHandler<KrlFileEventArgs> FileDeleted;

		/// <summary>
		/// A child goes through its parent so that the parent's cache and DirectoryDeleted event
		/// are updated. The root has no parent and calls the file system directly.
		/// </summary>
		public void Delete()
		{
			if (this.Parent != null)
			{
				this.Parent.DeleteDirectory(this.Name);
			}
			else
			{
				this.fileSystem.DeleteDirectory(this.FullPath);
			}
		}

		public IKrlFileSystem FileSystem
		{
			get
			{
				return this.fileSystem;
			}
		}

		/// <summary>
		/// The cache entry and the FileCreated event come before the file system call, so if that
		/// call throws, the file stays cached.
		/// </summary>
		public IKrlFile CreateFile(string name)
		{
			var krlFile = this.CreateFileInternal(name);
			this.fileSystem.CreateFile(krlFile.FullPath);

			return krlFile;
		}

		public IKrlFile GetFile(string name)
		{
			if (string.IsNullOrWhiteSpace(name))
			{
				throw new ArgumentException($"Value cannot be null or whitespace.", nameof(name));
			}

			// The name may be a relative path such as "R1/a.src"; it is resolved one directory
			// level at a time.
			this.SplitFilePath(name, out var directoryParts, out var fileName);
			return this.GetFile(directoryParts, fileName);
		}

		public void DeleteFile(string name)
		{
			// Returns the cached instance, or a fresh object when the name is not cached, so the
			// file system is always given a path.
			var krlFile = this.DeleteFileInternal(name);
			this.fileSystem.DeleteFile(krlFile.FullPath);
		}

		public void MoveFile(string name, string newFullPath)
		{
			throw new NotSupportedException($"Moving files is not supported.");
		}

		public IKrlDirectory CreateDirectory(string name)
		{
			var directory = this.CreateDirectoryInternal(name);
			this.fileSystem.CreateDirectory(directory.FullPath);

			return directory;
		}

		public IKrlDirectory GetDirectory(string name)
		{
			if (string.IsNullOrWhiteSpace(name))
			{
				throw new ArgumentException($"Value cannot be null or whitespace.", nameof(name));
			}

			this.SplitDirectory(name, out var directoryParts);
			return this.GetDirectory(directoryParts);
		}

		public void DeleteDirectory(string name)
		{
			if (string.IsNullOrWhiteSpace(name))
			{
				throw new ArgumentException($"Value cannot be null or whitespace.", nameof(name));
			}

			// Removing the entry also unsubscribes its event forwarding. An uncached name still
			// gets a stand-alone object, so DirectoryDeleted always carries an argument.
			var directory = this.RemoveDirectoryCache(name) ?? new OnlineKrlDirectory(name, this, this.fileSystem);
			this.RaiseDirectoryDeleted(directory);

			this.fileSystem.DeleteDirectory(Path.Combine(this.FullPath, name));
		}

		public IKrlDirectory Parent { get; }

		/// <summary>
		/// Recomputed on each call by walking the parent chain with Path.Combine; for example, a
		/// root "A" with a child "B" gives "A\B" on Windows.
		/// </summary>
		public string FullPath
		{
			get
			{
				return this.Parent == null
					? this.Name
					: Path.Combine(this.Parent.FullPath, this.Name);
			}
		}

		public string Name { get; }

		/// <summary>
		/// Loaded from the file system on the first read only. After that, the list changes only
		/// through create, delete or refresh.
		/// </summary>
		public IReadOnlyCollection<IKrlFile> Files
		{
			get
			{
				if (this.cachedFiles == null)
				{
					var onlineFiles = this.fileSystem.GetFiles(this.FullPath).ToList();
					this.cachedFiles = new Dictionary<string, IOnlineKrlFile>(onlineFiles.Count);

					foreach (var onlineFile in onlineFiles)
					{
						// The file system returns paths, and only the final segment is used as the
						// cache key.
						var onlineFileName = Path.GetFileName(onlineFile);
						var file = new OnlineKrlFile(onlineFileName, this, this.fileSystem);
						this.AddCache(onlineFileName, file);
					}
				}

				// Returns a copy, so later cache changes do not alter a list a caller already
				// holds.
				return this.cachedFiles.Values.ToList().AsReadOnly();
			}
		}

		public IReadOnlyCollection<IKrlDirectory> Directories
		{
			get
			{
				if (this.cachedDirectories == null)
				{
					var onlineDirectories = this.fileSystem.GetDirectories(this.FullPath).ToList();
					this.cachedDirectories = new Dictionary<string, IOnlineKrlDirectory>(onlineDirectories.Count);

					foreach (var onlineDirectory in onlineDirectories)
					{
						var onlineDirectoryName = Path.GetFileName(onlineDirectory);
						var directory = new OnlineKrlDirectory(onlineDirectoryName, this, this.fileSystem);
						this.AddCache(onlineDirectoryName, directory);
					}
				}

				return this.cachedDirectories.Values.ToList().AsReadOnly();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Updates only the cache and raises FileCreated, without contacting the file system. If
		/// the name is already cached, AddCache keeps the old entry, but this new object is still
		/// returned and announced.
		/// </summary>
		internal IKrlFile CreateFileInternal(string name)
		{
			if (string.IsNullOrWhiteSpace(name))
			{
				throw new ArgumentException($"Value cannot be null or whitespace.", nameof(name));
			}

			var krlFile = new OnlineKrlFile(name, this, this.fileSystem);
			this.AddCache(name, krlFile);
			this.RaiseFileCreated(krlFile);

			return krlFile;
		}

		/// <summary>
		/// Same pattern as CreateFileInternal: cache removal and FileDeleted only, with no file
		/// system call.
		/// </summary>
		internal IOnlineKrlFile DeleteFileInternal(string name)
		{
			if (string.IsNullOrWhiteSpace(name))
			{
				throw new ArgumentException($"Value cannot be null or whitespace.", nameof(name));
			}

			var krlFile = this.RemoveFileCache(name) ?? new OnlineKrlFile(name, this, this.fileSystem);
			this.RaiseFileDeleted(krlFile);

			return krlFile;
		}

		internal OnlineKrlDirectory CreateDirectoryInternal(string name)
		{
			if (string.IsNullOrWhiteSpace(name))
			{
				throw new ArgumentException($"Value cannot be null or whitespace.", nameof(name));
			}

			var directory = new OnlineKrlDirectory(name, this, this.fileSystem);
			this.AddCache(name, directory);
			this.RaiseDirectoryCreated(directory);

			return directory;
		}

		/// <summary>
		/// The first entry for a name wins, and later duplicates are ignored. The subscriptions
		/// re-raise the child's events on this directory with the original sender.
		/// </summary>
		private void AddCache(string name, IOnlineKrlFile file)
		{
			lock (this.cachedFilesLock)
			{
				if (this.cachedFiles == null)
				{
					this.cachedFiles = new Dictionary<string, IOnlineKrlFile>();
				}

				if (this.cachedFiles.ContainsKey(name))
				{
					return;
				}

				this.cachedFiles.Add(name, file);

				file.FileChanged += this.OnFileChanged;
				file.FileDeleted += this.OnFileDeleted;
			}
		}

		/// <summary>
		/// Directories forward all five events, so an event from any depth reaches the root's
		/// subscribers.
		/// </summary>
		private void AddCache(string name, IOnlineKrlDirectory directory)
		{
			lock (this.cachedDirectoriesLock)
			{
				if (this.cachedDirectories == null)
				{
					this.cachedDirectories = new Dictionary<string, IOnlineKrlDirectory>();
				}

				if (this.cachedDirectories.ContainsKey(name))
				{
					return;
				}

				this.cachedDirectories.Add(name, directory);

				directory.DirectoryCreated += this.OnDirectoryCreated;
				directory.DirectoryDeleted += this.OnDirectoryDeleted;
				directory.FileCreated += this.OnFileCreated;
				directory.FileDeleted += this.OnFileDeleted;
				directory.FileChanged += this.OnFileChanged;
			}
		}

		/// <summary>
		/// Example: cache {A, B} and online [root\B, root\C] gives C Added and A Removed. Added
		/// compares bare names, while Removed compares each cached FullPath with the online path
		/// strings.
		/// </summary>
		private static Dictionary<string, ChangeType> GetChangeTypes(
			Dictionary<string, IOnlineKrlDirectory> cachedDirectories,
			List<string> onlineDirectories)
		{
			var changes = new Dictionary<string, ChangeType>(cachedDirectories.Count);

			foreach (var onlineDirectory in onlineDirectories)
			{
				var krlDirectoryName = Path.GetFileName(onlineDirectory);
				if (!cachedDirectories.ContainsKey(krlDirectoryName))
				{
					changes.Add(krlDirectoryName, ChangeType.Added);
				}
			}

			foreach (var krlDirectory in GetDeletedDirectories(cachedDirectories, onlineDirectories))
			{
				changes.Add(krlDirectory.Key, ChangeType.Removed);
			}

			return changes;
		}

		/// <summary>
		/// An added directory is cached and announced with this directory as sender, then its whole
		/// subtree is refreshed before the next change. A removed one is taken out of the cache and
		/// announced.
		/// </summary>
		private void ProcessChanges(Dictionary<string, ChangeType> changes, CancellationToken cancellationToken)
		{
			foreach (var change in changes)
			{
				if (change.Value == ChangeType.Added)
				{
					var newDirectory = new OnlineKrlDirectory(change.Key, this, this.fileSystem);
					this.AddCache(newDirectory.Name, newDirectory);
					this.OnDirectoryCreated(this, new KrlDirectoryEventArgs(newDirectory));

					// Blocks the worker thread until the subtree refresh finishes. Cancellation
					// makes Wait throw OperationCanceledException.
					newDirectory.RefreshAsync(cancellationToken).Wait(cancellationToken);
				}
				else if (change.Value == ChangeType.Removed)
				{
					var directory = this.RemoveDirectoryCache(change.Key);
					this.OnDirectoryDeleted(this, new KrlDirectoryEventArgs(directory));
				}
			}
		}

		/// <summary>
		/// A cached directory counts as deleted unless the online list holds exactly its FullPath
		/// string.
		/// </summary>
		private static Dictionary<string, IOnlineKrlDirectory> GetDeletedDirectories(
			Dictionary<string, IOnlineKrlDirectory> cachedDirectories,
			List<string> onlineDirectories)
		{
			var deletedDirectories = new Dictionary<string, IOnlineKrlDirectory>(onlineDirectories.Count);
			foreach (var deletedDirectory in cachedDirectories.Where(krlDirectory => !onlineDirectories.Contains(krlDirectory.Value.FullPath)))
			{
				deletedDirectories.Add(deletedDirectory.Key, deletedDirectory.Value);
			}

			return deletedDirectories;
		}

		private static Dictionary<string, IOnlineKrlFile> GetDeletedFiles(
			Dictionary<string, IOnlineKrlFile> cachedFiles, List<string> onlineFiles)
		{
			var deletedFiles = new Dictionary<string, IOnlineKrlFile>(onlineFiles.Count);
			foreach (var deletedFile in cachedFiles.Where(file => !onlineFiles.Contains(file.Value.FullPath)))
			{
				deletedFiles.Add(deletedFile.Key, deletedFile.Value);
			}

			return deletedFiles;
		}

		/// <summary>
		/// Creates the cache if needed, then walks the online listing. Known files get their own
		/// refresh, unknown ones are cached and reported through fileSystem.OnCreated instead of
		/// this directory's FileCreated event, and cached files missing online are removed and
		/// announced.
		/// </summary>
		private void RefreshFiles(CancellationToken cancellationToken)
		{
			if (this.cachedFiles == null)
			{
				this.cachedFiles = new Dictionary<string, IOnlineKrlFile>();
			}

			var onlineFiles = this.fileSystem.GetFiles(this.FullPath).ToList();
			foreach (var onlineFile in onlineFiles)
			{
				var onlineFileName = Path.GetFileName(onlineFile);

				if (this.cachedFiles.TryGetValue(onlineFileName, out var file))
				{
					// The task is not awaited, so the loop moves on without waiting for this
					// file's refresh.
					file.RefreshAsync(cancellationToken);
					continue;
				}

				var newFile = new OnlineKrlFile(onlineFileName, this, this.fileSystem);
				this.AddCache(onlineFileName, newFile);
				this.fileSystem.OnCreated(newFile);
			}

			// GetDeletedFiles returns a separate dictionary, so removing entries from cachedFiles
			// inside this loop does not disturb the enumeration.
			foreach (var deletedFile in GetDeletedFiles(this.cachedFiles, onlineFiles))
			{
				this.RemoveFileCache(deletedFile.Key);
				this.OnFileDeleted(this, new KrlFileEventArgs(deletedFile.Value));
			}
		}

		/// <summary>
		/// Runs three chained stages: list the remote subdirectories, compute the changes, apply
		/// them. File refresh follows, then each subdirectory is refreshed in turn.
		/// </summary>
		public async Task RefreshAsync(CancellationToken cancellationToken)
		{
			if (this.isRefreshing)
			{
				return;
			}

			try
			{
				await Task.Factory
					.StartNew(() =>
					{
						this.isRefreshing = true;
						return this.fileSystem.GetDirectories(this.FullPath).ToList();
					}, cancellationToken)
					.ContinueWith(
						onlineDirectories =>
						{
							// A directory whose Directories were never read has a null cache;
							// using an empty dictionary marks every online directory as Added.
							// Result rethrows if the listing stage failed.
							return GetChangeTypes(this.cachedDirectories ?? new Dictionary<string, IOnlineKrlDirectory>(), onlineDirectories.Result);
						}, cancellationToken)
					.ContinueWith(
						changes =>
						{
							this.ProcessChanges(changes.Result, cancellationToken);
						}, cancellationToken)
					.ConfigureAwait(false);
			}
			catch
			{
				// Clears the flag so that a failed or cancelled directory stage does not block
				// later refreshes.
				this.isRefreshing = false;
				throw;
			}

			// The continuation uses CancellationToken.None, so the flag is cleared whatever the
			// file refresh's outcome. Awaiting that continuation does not rethrow an exception
			// from RefreshFiles.
			await Task.Factory
				.StartNew(() => this.RefreshFiles(cancellationToken), cancellationToken).ContinueWith(_ => this.isRefreshing = false, CancellationToken.None)
				.ConfigureAwait(false);

			// Goes through the Directories getter, which loads the list first if it is still null.
			foreach (var directory in Directories.OfType<IOnlineKrlDirectory>())
			{
				await directory.RefreshAsync(cancellationToken).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Unhooks every cached file, then disposes each child directory, which recurses down the
		/// tree, before unhooking it. The flag is set even when called from the finalizer.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!this.disposed && disposing)
			{
				if (this.cachedFiles != null)
				{
					// Walks backward by index, re-enumerating with ElementAt, because entries are
					// removed inside the loop.
					for (var i = this.cachedFiles.Count - 1; i >= 0; i--)
					{
						var krlFile = this.cachedFiles.ElementAt(i);
						this.RemoveFileCache(krlFile.Key);
					}
				}

				if (this.cachedDirectories != null)
				{
					for (int i = this.cachedDirectories.Count - 1; i >= 0; i--)
					{
						var krlDirectory = this.cachedDirectories.ElementAt(i);
						krlDirectory.Value.Dispose();
						this.RemoveDirectoryCache(krlDirectory.Key);
					}
				}
			}

			this.disposed = true;
		}

		/// <summary>
		/// An empty part list returns this directory, and a missing level returns null.
		/// SingleOrDefault throws if two children differ only in case, because the cache itself is
		/// case-sensitive.
		/// </summary>
		private IKrlDirectory GetDirectory(IEnumerable<string> directoryParts)
		{
			IKrlDirectory directory = this;
			foreach (var part in directoryParts)
			{
				var nextDir = directory.Directories.SingleOrDefault(d => string.Equals(d.Name, part, StringComparison.OrdinalIgnoreCase));
				if (nextDir == null)
				{
					return null;
				}

				directory = nextDir;
			}

			return directory;
		}

		/// <summary>
		/// Null if any directory level is missing; the file name is matched without regard to case.
		/// </summary>
		private IKrlFile GetFile(IEnumerable<string> directoryParts, string fileName)
		{
			var directory = this.GetDirectory(directoryParts);
			if (directory == null)
			{
				return null;
			}

			return directory.Files.SingleOrDefault(d => string.Equals(d.Name, fileName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// The forwarders keep the original sender, so subscribers can tell which descendant raised
		/// the event.
		/// </summary>
		private void OnDirectoryCreated(object sender, KrlDirectoryEventArgs args)
		{
			this.DirectoryCreated?.Invoke(sender, args);
		}

		private void OnDirectoryDeleted(object sender, KrlDirectoryEventArgs args)
		{
			this.DirectoryDeleted?.Invoke(sender, args);
		}

		private void OnFileChanged(object sender, KrlFileEventArgs args)
		{
			this.FileChanged?.Invoke(sender, args);
		}

		private void OnFileCreated(object sender, KrlFileEventArgs args)
		{
			this.FileCreated?.Invoke(sender, args);
		}

		private void OnFileDeleted(object sender, KrlFileEventArgs args)
		{
			this.FileDeleted?.Invoke(sender, args);
		}

		/// <summary>
		/// The Raise helpers use this directory as sender and build the event arguments themselves.
		/// </summary>
		private void RaiseDirectoryCreated(IOnlineKrlDirectory directory)
		{
			this.DirectoryCreated?.Invoke(this, new KrlDirectoryEventArgs(directory));
		}

		private void RaiseDirectoryDeleted(IOnlineKrlDirectory directory)
		{
			this.DirectoryDeleted?.Invoke(this, new KrlDirectoryEventArgs(directory));
		}

		private void RaiseFileCreated(IOnlineKrlFile file)
		{
			this.FileCreated?.Invoke(this, new KrlFileEventArgs(file));
		}

		private void RaiseFileDeleted(IOnlineKrlFile file)
		{
			this.FileDeleted?.Invoke(this, new KrlFileEventArgs(file));
		}

		/// <summary>
		/// Unsubscribes before removing, so the returned directory no longer forwards events here;
		/// returns null for an unknown name.
		/// </summary>
		private IOnlineKrlDirectory RemoveDirectoryCache(string name)
		{
			lock (this.cachedDirectoriesLock)
			{
				if (this.cachedDirectories == null || !this.cachedDirectories.TryGetValue(name, out var directory))
				{
					return null;
				}

				directory.DirectoryCreated -= this.OnDirectoryCreated;
				directory.DirectoryDeleted -= this.OnDirectoryDeleted;
				directory.FileCreated -= this.OnFileCreated;
				directory.FileDeleted -= this.OnFileDeleted;
				directory.FileChanged -= this.OnFileChanged;

				this.cachedDirectories.Remove(name);

				return directory;
			}
		}

		private IOnlineKrlFile RemoveFileCache(string name)
		{
			lock (this.cachedFilesLock)
			{
				if (this.cachedFiles == null || !this.cachedFiles.TryGetValue(name, out var file))
				{
					return null;
				}

				file.FileChanged -= this.OnFileChanged;
				file.FileDeleted -= this.OnFileDeleted;

				this.cachedFiles.Remove(name);

				return file;
			}
		}

		/// <summary>
		/// Splits on both slash kinds and drops empty segments: at the root, "KRC:/R1//Program"
		/// gives ["R1", "Program"]. Below the root, "KRC" is kept as an ordinary name.
		/// </summary>
		private void SplitDirectory(string path, out IList<string> directoryParts)
		{
			var splitted = path.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);

			if (this.Parent == null && splitted.Length > 0)
			{
				if (splitted[0].Equals("KRC:", StringComparison.InvariantCultureIgnoreCase) ||
					"KRC".Equals(splitted[0], StringComparison.InvariantCultureIgnoreCase))
				{
					directoryParts = splitted.Skip(1).ToList();
					return;
				}
			}

			directoryParts = splitted.ToList();
		}

		/// <summary>
		/// The last segment is the file name. At the root, "KRC:\R1\a.src" gives parts ["R1"] and
		/// name "a.src", and a lone "KRC:" gives no parts and the name "KRC:".
		/// </summary>
		private void SplitFilePath(string path, out IList<string> directoryParts, out string fileName)
		{
			var splitted = path.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);

			if (this.Parent == null && splitted.Length > 0)
			{
				if (splitted[0].Equals("KRC:", StringComparison.InvariantCultureIgnoreCase) ||
					"KRC".Equals(splitted[0], StringComparison.InvariantCultureIgnoreCase))
				{
					directoryParts = splitted.Take(splitted.Length - 1).Skip(1).ToList();
				}
				else
				{
					directoryParts = splitted.Take(splitted.Length - 1).ToList();
				}
			}
			else
			{
				directoryParts = splitted.Take(splitted.Length - 1).ToList();
			}

			// A path made only of separators, such as "/", leaves splitted empty, so this index
			// throws IndexOutOfRangeException.
			fileName = splitted[splitted.Length - 1];
		}
	}
}
