using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.FileOperationsUtil;
using BelneVel.WorkOnline.Properties;

namespace BelneVel.WorkOnline.Repository
{
	/// <summary>
	/// This manager class is responsible for creating and destroying the file repositories.
	/// </summary>
	/// <remarks>
	/// The file repository is the class in which all the project files are to be found.
	/// </remarks>
	public class RepositoryManager : IRepositoryManager
	{
		/// <summary>
		/// Handed out by CreateRepository and LoadRepository; the caller must end with either
		/// Initialized or Failed before disposing it, otherwise Dispose throws.
		/// </summary>
		private class RepositoryInitializer : IRepositoryInitializer
		{
			private readonly RepositoryManager manager;
			private bool wasCalled;

			public RepositoryInitializer([NotNull] RepositoryManager manager, [NotNull] IFileRepository repository)
			{
				if(manager == null) {
					throw new ArgumentNullException("manager");
				}

				if(repository == null) {
					throw new ArgumentNullException("repository");
				}

				this.manager = manager;
				this.Repository = repository;
			}

			public void Dispose()
			{
				// Disposing without a call to Initialized or Failed means the new repository was
				// neither registered nor cleaned up, so this is treated as a usage error.
				if(wasCalled == false) {
					throw new InvalidOperationException("Initialized must be called on the RepositoryInitializer object");
				}
			}

			public IFileRepository Repository { get; }

			/// <summary>
			/// The modification tree is initialized and events are enabled before the repository is
			/// registered, so RepositoryAdded handlers see a repository that is already live.
			/// </summary>
			public IFileRepository Initialized()
			{
				this.wasCalled = true;
				var modelTree = Repository.GetService(typeof(IModificationTree)) as IModificationTree;
				modelTree?.Initialize();
				this.Repository.EnableRaisingEvents = true;
				// Throws if a repository with the same name was added in the meantime, because
				// Dictionary.Add rejects duplicate keys.
				this.manager.AddRepository(this.Repository.Name, this.Repository);
				return this.Repository;
			}

			/// <summary>
			/// Removes the half-created directory; if that fails, the name is persisted so a later
			/// refresh or create deletes it.
			/// </summary>
			public void Failed()
			{
				this.wasCalled = true;
				try {
					if (this.Repository != null && Directory.Exists(this.Repository.RootPath)) {
						Directory.Delete(this.Repository.RootPath, true);
					}
				} catch(Exception) {
					if(this.Repository != null) {
						this.manager.MarkRepositoryToDelete(this.Repository.Name);
					}
				}
			}
		}

		/// <summary>
		/// The logger.
		/// </summary>
		private readonly IOutputWindow logger;

		/// <summary>
		/// The list of callbacks to be called when the refreshing is finished.
		/// </summary>
		private readonly List<Action> refreshCompletedCallbacks;

		/// <summary>
		/// The object used to control the access to the refresh task and the refresh callbacks.
		/// </summary>
		private readonly object refreshingSync;

		/// <summary>
		/// The repositories to operate on.
		/// </summary>
		private readonly IDictionary<string, IFileRepository> repositories;

		private bool disposed;

		private Task refreshTask;

		/// <summary>
		/// A factory to create the other necessary WorkOnline instances
		/// </summary>
		private readonly IWorkOnlineFactory workOnlineFactory;

		/// <summary>
		/// Creates an initializes a new instance of the <see cref="RepositoryManager"/> class.
		/// </summary>
		/// <param name="rootPath">
		/// The root path.
		/// </param>
		/// <param name="workOnlineFactory">
		/// A Factory for WorkOnline related instances
		/// </param>
		public RepositoryManager(string rootPath, IWorkOnlineFactory workOnlineFactory)
		{
			// RootDirectory stays null until the refresh started below has run
			// EnsureRootDirectory, so members that use RootDirectory can fail right after
			// construction.
			RootPath = rootPath;
			this.workOnlineFactory = workOnlineFactory;
			this.refreshingSync = new object();
			this.repositories = new Dictionary<string, IFileRepository>();
			this.logger = OutputWindow.GetInstance("BelneVel.WorkOnline");
			this.refreshCompletedCallbacks = new List<Action>(2);
			// The first refresh runs in the background; use Refresh or
			// RegisterRefreshCompletedCallback to wait until repositories are loaded.
			RefreshAsync();
		}

		#region Events

		public event EventHandler RefreshCompleted;
		public event EventHandler RefreshStarted;
		#endregion

		#region Implementation of IDisposable

		public event EventHandler<RepositoryManagerChangedEventArgs> RepositoryAdded;
		public event EventHandler<RepositoryManagerChangedEventArgs> RepositoryDeleted;

		public void Dispose()
		{
			this.Dispose(true);
		}

		/// <summary>
		/// Gets a value indicating whether the repository manager is currently refreshing.
		/// </summary>
		public bool IsRefreshing
		{
			get
			{
				// The refresh task is reset to null in InternalRefresh once it finishes, so a
				// non-null task means a refresh is running.
				return this.refreshTask != null;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the repository root directory is available and accessible.
		/// </summary>
		public bool RootDirectoryAvailable
		{
			get
			{
				return RootDirectory != null && RootDirectory.Exists;
			}
		}

		/// <summary>
		/// Starts the update process and waits until it is finished.
		/// </summary>
		public void Refresh()
		{
			// Blocks the caller; deadlocks if called from a RefreshStarted handler, because that
			// handler runs inside the refresh being waited on.
			this.RefreshAsync().Wait();
		}

		/// <summary>
		/// Updates the database to reflect changes in the file system.
		/// </summary>
		public Task RefreshAsync()
		{
			lock (this.refreshingSync) {
				// Concurrent callers share the running task instead of starting a second pass over
				// the disk.
				if(this.IsRefreshing) {
					// a refresh is already in progress, so no other one is started
					return this.refreshTask;
				}
				this.refreshTask = Task.Run(() => this.InternalRefresh());
				return this.refreshTask;
			}
		}

		/// <summary>
		/// Registers a callback which is called when the refresh is finished.
		/// </summary>
		/// <param name="callback">The callback to be called.</param>
		/// <remarks>
		/// If there is currently no refresh operation running, <paramref name="callback"/> is called
		/// synchronously.
		/// </remarks>
		public void RegisterRefreshCompletedCallback([NotNull] Action callback)
		{
			if(callback == null) {
				throw new ArgumentNullException("callback");
			}

			// The check runs under the same lock that clears the callback list, so a callback is
			// never lost between the end of a refresh and its registration.
			lock(this.refreshingSync)
			{
				if(this.IsRefreshing == false)
				{
					// Runs while the lock is held, so the callback must not wait for a refresh
					// started on another thread.
					callback();
				}
				else
				{
					this.refreshCompletedCallbacks.Add(callback);
				}
			}
		}

		/// <summary>
		/// Checks if a repository already exists.
		/// </summary>
		public bool RepositoryExists(string name)
		{
			// Case-insensitive here, but the dictionary lookup in GetRepository is case-sensitive.
			// "Repo" can pass this check and still be missing from the dictionary.
			return this.repositories.Keys.Any(r => string.Equals(r, name, StringComparison.InvariantCultureIgnoreCase));
		}

		public void SaveRepositories()
		{
			foreach(var repository in GetAllRepositories()) {
				repository.Save();
			}
		}

		/// <summary>
		/// Creates a new repository.
		/// </summary>
		public IRepositoryInitializer CreateRepository([NotNull] string name)
		{
			if(this.workOnlineFactory == null) {
				throw new InvalidOperationException("WorkOnlineFactory is not set to an value.");
			}

			if(RepositoryExists(name)) {
				throw new RepositoryExistException(string.Format(Resources.RepositoryAllreadyExists, name));
			}

			string path = GetFullPath(name);

			// A leftover directory with the same name that is marked for deletion is removed
			// first, so the new repository does not take over its old files.
			CleanObsoleteRepository(name);
			if(Directory.Exists(path) == false)
			{
				Directory.CreateDirectory(path);
			}

			DirectoryInfo repositoryPath = new DirectoryInfo(path);

			// Waits up to about 21 tries of 10 ms for the new directory to become visible before
			// the repository is built on it.
			WaitUntil(() => repositoryPath.Exists, repositoryPath.Refresh, "Directory " + repositoryPath.FullName + " must exist");


			var repository = new FileSystemRepository(path);

			workOnlineFactory.CreateConnectionManager(repository);
			workOnlineFactory.CreateModificationTree(repository);
			workOnlineFactory.CreateDebugInfos(repository);
			

			repository.AddService(typeof(IList<IRepositoryFilter>), workOnlineFactory.CreateRepositoryFilters());
			return new RepositoryInitializer(this, repository);
		}

		/// <summary>
		/// Removes empty directories which contains repositories marked as deleted.
		/// </summary>
		public void CleanRepositories()
		{
			if(this.RootDirectoryAvailable == false) {
				return;
			}

			var persistence = workOnlineFactory.CreateRepositoryPersistence();

			// The persisted list holds the names of repositories whose deletion failed earlier.
			var otherRepositories = persistence.Load().ToList();
			var deleteables = new List<String>();

			foreach(var repositoryName in otherRepositories)
			{
				var path = Path.Combine(RootDirectory.FullName, repositoryName);
				var directoryInfo = new DirectoryInfo(path);

				if(directoryInfo.Exists) {
					// A failure here ends the loop and skips the Save below, so every name stays
					// marked and is tried again on the next refresh.
					directoryInfo.Delete(true);
				}
				deleteables.Add(repositoryName);
			}

			foreach(var deleteable in deleteables) {
				otherRepositories.Remove(deleteable);
			}

			persistence.Save(otherRepositories);
		}

		/// <summary>
		/// Gets a repository based on either it's name or its root path.
		/// </summary>
		public IFileRepository GetRepository([NotNull] string nameOrPath)
		{
			if(nameOrPath == null) {
				throw new ArgumentNullException("nameOrPath");
			}

			IFileRepository repository;
			// The exact name is tried first; otherwise the first repository whose root contains
			// the given path is returned, or null.
			if(this.repositories.TryGetValue(nameOrPath, out repository))
			{
				return repository;
			}

			return this.repositories.Values.FirstOrDefault(fileRepository => IsRepositoryPath(fileRepository.RootPath, nameOrPath));
		}

		/// <summary>
		/// Deletes a repository from the file system and the database.
		/// </summary>
		public void DeleteRepository([NotNull] string name)
		{
			if(name == null) {
				throw new ArgumentNullException("name");
			}

			if(RepositoryExists(name) == false) {
				throw new ArgumentException("Repository with name " + name + " does not exist");
			}

			name = this.repositories.Keys.First(r => string.Equals(r, name, StringComparison.InvariantCultureIgnoreCase));

			var repo = this.repositories[name];

			try {
				// Events are turned off first so the repository does not report its own files as
				// deleted while the directory is removed.
				repo.EnableRaisingEvents = false;
				DeleteRepositoryInternal(repo);
			} catch(Exception) {
				// The failed deletion is persisted so CleanRepositories can retry it on a later
				// refresh.
				MarkRepositoryToDelete(name);
			} finally {
				// The repository is unregistered, announced and disposed even when deletion
				// failed.
				this.repositories.Remove(name);
				this.Raise(this.RepositoryDeleted, new RepositoryManagerChangedEventArgs(repo));
				repo.Dispose();
			}
		}
		#endregion

		/// <summary>
		/// Gets the repositories.
		/// </summary>
		/// <remarks>
		/// The returned collection is an enumerable because it is used in an foreach loop only
		/// </remarks>
		public IEnumerable<IFileRepository> GetAllRepositories()
		{
			// This is the live dictionary view, so the dictionary must not change while the result
			// is enumerated.
			return this.repositories.Values;
		}

		/// <summary>
		/// Gets the root path of all repositories as string.
		/// </summary>
		public string RootPath { get; private set; }

		/// <summary>
		/// Gets the root directory with which all repositories are saved in
		/// </summary>
		public DirectoryInfo RootDirectory { get; private set; }

		/// <summary>
		/// Adjust RootPath of all repositories.
		/// </summary>
		public void ChangeRootPath(string newRootPath)
		{
			foreach(var repository in this.repositories.Values)
			{
				// Removed repositories are announced and then disposed here.
				this.Raise(this.RepositoryDeleted, new RepositoryManagerChangedEventArgs(repository));
				repository.Dispose();
			}
			this.repositories.Clear();

			// The new root takes effect only when the refresh started below runs
			// EnsureRootDirectory.
			this.RootPath = newRootPath;

			this.RefreshAsync();
		}

		/// <summary>
		/// Checks whether a candidate path is located in a given repository root path or is the same path.
		/// </summary>
		/// <remarks>
		/// Both paths are converted to lower case and their separators are normalized. The candidate
		/// must then either start with the repository root path followed by a directory separator or
		/// be exactly the root path.
		/// </remarks>
		internal static bool IsRepositoryPath(
			[NotNull] string repository, [NotNull] string candidate)
		{
			if(repository == null) {
				throw new ArgumentNullException("repository");
			}

			if(candidate == null) {
				throw new ArgumentNullException("candidate");
			}

			var normalizedCandidate = Normalize.Separators(Normalize.ToLower(candidate));
			var normalizedRepository = Normalize.Separators(Normalize.ToLower(repository));

			// The appended separator keeps a sibling like "C:\proj2" from matching the root
			// "C:\proj".
			return normalizedCandidate.StartsWith(normalizedRepository + Path.DirectorySeparatorChar) ||
			       normalizedRepository.Equals(normalizedCandidate);
		}

		#region Implementation

		/// <summary>
		/// Raises the specified event.
		/// </summary>
		/// <typeparam name="T">The type of event arguments</typeparam>
		/// <param name="handlerToRaise">The handler to raise.</param>
		/// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected virtual void Raise<T>(EventHandler<T> handlerToRaise, T args)
			where T : EventArgs
		{
			EventHandler<T> temp = handlerToRaise;
			// The copy in temp makes sure the handler cannot turn null between this check and the
			// call.
			if(handlerToRaise == null) {
				return;
			}

			temp(this, args);
		}

		/// <summary>
		/// Raises the <see cref="RefreshCompleted"/> event.
		/// </summary>
		protected virtual void RaiseRefreshCompleted()
		{
			EventHandler handler = this.RefreshCompleted;
			if(handler != null) {
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises the <see cref="RefreshStarted"/> event.
		/// </summary>
		protected virtual void RaiseRefreshStarted()
		{
			EventHandler handler = this.RefreshStarted;
			if(handler != null) {
				handler(this, EventArgs.Empty);
			}
		}

		private void AddRepository(string name, IFileRepository repository)
		{
			this.repositories.Add(name, repository);
			this.Raise(this.RepositoryAdded, new RepositoryManagerChangedEventArgs(repository));
		}

		private void CleanObsoleteRepository(string name)
		{
			var persistence = workOnlineFactory.CreateRepositoryPersistence();
			var otherRepositories = persistence.Load().ToList();
			// The name match here is case-sensitive (ordinal).
			if(otherRepositories.Any(r => r.Equals(name)))
			{
				try {
					var path = Path.Combine(RootDirectory.FullName, name);
					if(Directory.Exists(path)) {
						// Uses the attribute-clearing recursive delete, because the directory may
						// hold read-only files.
						DeleteDirectory(path);
					}

					otherRepositories.Remove(name);
					persistence.Save(otherRepositories);
				} catch(DirectoryNotFoundException) {
					// there's no repository left, so everything is fine
				} catch(UnauthorizedAccessException exc) {
					throw new RepositoryManagerException(string.Format(Resources.AccessDeniedReadOnly, name), exc);
				} catch(System.Security.SecurityException exc) {
					throw new RepositoryManagerException(string.Format(Resources.AccessDenied, name), exc);
				}
			}
		}

		/// <summary>
		/// This method allows deleting directories that contains read only files / folders.
		/// </summary>
		private void DeleteDirectory(string directoryPath)
		{
			// Directory.Delete fails on read-only files, so attributes are reset to Normal before
			// each file is deleted.
			string[] files = Directory.GetFiles(directoryPath);
			string[] directories = Directory.GetDirectories(directoryPath);

			foreach(string file in files) {
				File.SetAttributes(file, FileAttributes.Normal); //throws UnauthorizedAccessException if access to file is denied
				File.Delete(file);
			}

			foreach(string directory in directories) {
				DeleteDirectory(directory);
			}

			//Delete folders from the deepest folder first!
			Directory.Delete(directoryPath, false);
		}

		private void DeleteRepositoryInternal(IFileRepository repoToDelete)
		{
			// Read-only attributes are cleared first, because a recursive Directory.Delete fails
			// on read-only entries.
			var repoDirToDelete = new DirectoryInfo(repoToDelete.RootPath);
			if(repoDirToDelete.Exists) {
				RemoveReadonlyAttributes(repoDirToDelete);
				Directory.Delete(repoToDelete.RootPath, true);
			}

			// The directory can still show up for a short time after deletion, so this waits until
			// it is gone and throws if it stays.
			WaitUntil(() => !repoDirToDelete.Exists, repoDirToDelete.Refresh, "Directory " + repoDirToDelete.FullName + " must not exist");
		}

		/// <summary>
		/// Implements the Disposing functionality.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if(disposing) {
				// Only the first call does anything, so repeated Dispose calls are harmless.
				if(this.disposed) {
					return;
				}

				foreach(var repository in this.repositories.Values) {
					repository?.Dispose();
				}

				this.repositories.Clear();

				this.disposed = true;
			}
		}

		private void EnsureRootDirectory()
		{
			DirectoryInfo directoryInfo = null;
			try {
				directoryInfo = new DirectoryInfo(this.RootPath);
				directoryInfo.Refresh();
				if(directoryInfo.Exists == false) {
					directoryInfo.Create();
					directoryInfo.Refresh();
				}
			} catch(IOException exc) {
				this.logger.Error("The repository manager could not be initialized: The repository root directory could not be created.");
				this.logger.Error(exc.ToString());
			} catch(ArgumentException exc) {
				this.logger.Error("The repository manager could not be initialized: Repository root directory could not be created: path has an invalid format or contains invalid signs.");
				this.logger.Error(exc.ToString());
			} catch(UnauthorizedAccessException exc) {
				this.logger.Error("The repository manager could not be initialized: Missing access rights for creating repository root directory.");
				this.logger.Error(exc.ToString());
			} catch(NotSupportedException exc) {
				this.logger.Error("The repository manager could not be initialized: The repository root directory could not be created.");
				this.logger.Error(exc.ToString());
			} catch(System.Security.SecurityException exc) {
				this.logger.Error("The repository manager could not be initialized: Missing access rights for creating repository root directory.");
				this.logger.Error(exc.ToString());
			} finally {
				// Assigned even after a failure, so RootDirectory may point at a missing directory
				// or stay null. RootDirectoryAvailable checks for both.
				RootDirectory = directoryInfo;
			}
		}

		private string GetFullPath(string name)
		{
			return Path.Combine(RootDirectory.FullName, name);
		}

		private void InternalRefresh()
		{     
			Action[] refreshCallbacks;

			// RefreshStarted handlers run on the background refresh thread.

			try
			{
				RaiseRefreshStarted();
				EnsureRootDirectory();

				try {
					// A failed cleanup is only logged, so loading the existing repositories can
					// still go ahead.
					CleanRepositories();
				} catch(Exception exc) {
					logger.Error(exc.ToString());
				}

				RefreshRepositories();
			}
			finally
			{
			 
				lock (this.refreshingSync)
				{
					// The task is reset before the callbacks are collected, so a callback
					// registered after this point runs at once instead of being lost.
					this.refreshTask = null;

					// use temporary array
					refreshCallbacks = this.refreshCompletedCallbacks.ToArray();
					this.refreshCompletedCallbacks.Clear();
				}

				// The completed event and the callbacks also run when the refresh threw. The
				// exception is then only visible through the task.
				RaiseRefreshCompleted();

				foreach (var callback in refreshCallbacks)
				{
					callback();
				}
			}	     
		}

		private IRepositoryInitializer LoadRepository([NotNull] string name)
		{
			if(this.workOnlineFactory == null) {
				throw new InvalidOperationException("WorkOnlineFactory is not set to an value.");
			}

			if(RepositoryExists(name)) {
				throw new ArgumentException("Repository with name " + name + " already exists.");
			}

			string path = this.GetFullPath(name);

			if(Directory.Exists(path) == false)
			{
				Directory.CreateDirectory(path);
			}

			var repositoryPath = new DirectoryInfo(path);

			WaitUntil(() => repositoryPath.Exists, repositoryPath.Refresh, "Directory " + repositoryPath.FullName + " must exist");

			var repository = new FileSystemRepository(path);
			workOnlineFactory.CreateConnectionManager(repository);
			workOnlineFactory.CreateModificationTree(repository);
			workOnlineFactory.CreateDebugInfos(repository);
			// Unlike CreateRepository, loading an existing directory also attaches a sync manager.
			workOnlineFactory.CreateSyncManager(repository);

			repository.AddService(typeof(IList<IRepositoryFilter>), workOnlineFactory.CreateRepositoryFilters());
			return new RepositoryInitializer(this, repository);
		}

		private void MarkRepositoryToDelete(string name)
		{
			var persistence = workOnlineFactory.CreateRepositoryPersistence();
			var otherRepositories = persistence.Load().ToList();
			// Case-sensitive duplicate check, so the same name is never stored twice.
			if(otherRepositories.Any(r => r.Equals(name)) == false) {
				otherRepositories.Add(name);
				persistence.Save(otherRepositories);
			}
		}

		private void RefreshRepositories()
		{
			if(RootDirectoryAvailable == false) {
				throw new RepositoryManagerException("Working directory '" + (RootDirectory != null ? RootDirectory.FullName : RootPath) + "' does not exist.");
			}

			using (var tb = logger.CreateBracket("Updating repositories"))
			{
				// Starts with every known repository. Names still present on disk are taken off
				// this list, and whatever remains has vanished from disk and gets deleted.
				var repositoriesTobeDeleted = this.GetAllRepositories().Select(repo => repo.Name).ToList();

				try
				{
					var repositoryPersistence = workOnlineFactory.CreateRepositoryPersistence();

					foreach (var directory in RootDirectory.GetDirectories())
					{
						// Directories marked for deletion are not loaded, so a folder whose
						// deletion failed does not come back.
						if (RepositoryExists(directory.Name) == false &&
							repositoryPersistence.Load().ToList().Any(r => r.Equals(directory.Name)) == false)
						{
							using (tb.Logger.CreateBracket("Loading repository: " + directory.Name))
							{
								// no repository with this name is currently initialized
								this.LoadRepository(directory.Name)
									.Initialized();
							}
						}

						repositoriesTobeDeleted.Remove(directory.Name);
					}

					repositoriesTobeDeleted.ForEach(DeleteRepository);
				}
				catch (UnauthorizedAccessException exc)
				{
					throw new RepositoryManagerException("Error while refreshing repositories", exc);
				}
				catch (IOException exc)
				{
					throw new RepositoryManagerException("Error while refreshing repositories", exc);
				}
			}
		}

		private void RemoveReadonlyAttributes(DirectoryInfo directoryInfo)
		{
			directoryInfo.Attributes = FileAttributes.Normal;

			var directories = directoryInfo.GetDirectories("*", SearchOption.AllDirectories);

			foreach(var directory in directories) {
				directory.Attributes = FileAttributes.Normal;
			}

			var files = directoryInfo.GetFiles("*", SearchOption.AllDirectories);

			foreach(var file in files) {
				file.Attributes = FileAttributes.Normal;
			}
		}

		/// <summary>
		/// The condition is checked before every wait, so one that already holds costs nothing.
		/// Once tries drops below zero it throws: with 20, that is 21 waits of 10 ms.
		/// </summary>
		private void WaitUntil(
            [NotNull]Func<bool> condition, 
            [NotNull]Action action, 
            [NotNull]String failMessage, 
            int tries = 20)
		{
			while(condition.Invoke() == false) {
				if(tries < 0) {
					throw new InvalidOperationException(failMessage);
				}

			    Thread.Sleep(10);
				action.Invoke();
				tries--;
			}
		}
		#endregion
	}
}
