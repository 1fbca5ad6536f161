/*
 * Keeps a list of option catalogue entries, each identified by "name_version", and loads each
 * entry's catalogue either lazily on first access or eagerly as background tasks. Entries are
 * looked up, added and removed under globalSyncObject, and every background load is registered
 * with one shared BatchedTasks so Stop and StopAsync can cancel them together. Eager loading runs
 * at once through ForceLoadAllCachedCatalogAsync, or is deferred into a CatalogLoadingSession that
 * must be started once and reports progress through its CatalogLoaded event. Each loaded solution
 * is closed right after its catalogue is taken, and a process-wide counter supplies the open and
 * total load figures.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess.WorkVisual
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Threading;
	using System.Threading.Tasks;

	using Syritia.ObjectStore;
	using Syritia.ObjectStore.Model;

	using JetBrains.Annotations;

	using BelneVel.CoreUtil.ExtensionMethods;
	using BelneVel.CoreUtil.IO;
	using BelneVel.CoreUtil.MultiThreading;

	public class WorkVisualOptionCatalogStoreCache : IWorkVisualCatalogStoreCache, IDisposable
	{
		/// <summary>
		/// Shared by every entry; each background load is added here, and its
		/// WaitForCompletionAsync gives the task the loader chains on.
		/// </summary>
		private readonly BatchedTasks catalogLoadingTasks = new BatchedTasks();
		/// <summary>
		/// Guards loadedCatalogs for lookup, add, remove, session start and Dispose; the nested
		/// loader and session classes lock on it as well.
		/// </summary>
		private readonly object globalSyncObject = new object();

		private readonly IFileSystemAccess fileSystemAccess;

		/// <summary>
		/// Adding an entry does not load it; Id matching is case-insensitive.
		/// </summary>
		private readonly List<WorkVisualCachedOptionCatalog> loadedCatalogs = new List<WorkVisualCachedOptionCatalog>(8);
		
		/// <summary>
		/// Path of the log file of the catalog store cache
		/// </summary>
		private const string CatalogStoreCacheLogFileName = @"C:\KRC\ROBOTER\LOG\OptionCatalogStoreCache.log";

		private readonly WorkVisualOptionCatalogCacheLoader catalogCacheLoader;
		private readonly IWorkVisualOptionCatalogLoader catalogLoader;
		private bool disposedValue = false;

		/// <summary>
		/// Logging is skipped when the log file's directory is missing, so no directory is ever
		/// created.
		/// </summary>
		private static bool LogFolderExists
		{
			get
			{
				return Directory.Exists(Path.GetDirectoryName(CatalogStoreCacheLogFileName));
			}
		}

		/// <summary>
		/// Because of the Conditional attribute, calls to Log are kept only in builds that define
		/// DEBUG; write failures are swallowed so logging never interrupts loading.
		/// </summary>
		[Conditional("DEBUG")]
		private static void Log(string message, params object[] arguments)
		{
			if (!LogFolderExists)
			{
				return;
			}

			// Arguments are formatted first, then prefixed with an invariant-culture timestamp and
			// a tab, e.g. "Loaded {0}" with "A" becomes "<timestamp>\tLoaded A" plus a newline.
			message = string.Format(message, arguments);
			message = string.Format(CultureInfo.InvariantCulture, "{0:dd MMM yyyy HH:mm:ss}\t{1}{2}", DateTime.Now, message, Environment.NewLine);
			try
			{
				File.AppendAllText(CatalogStoreCacheLogFileName, message, Encoding.UTF8);
			}
			catch
			{
			}
		}

		public WorkVisualOptionCatalogStoreCache([NotNull] IObjectStoreManager objectStoreManager, [NotNull] IFileSystemAccess fileSystemAccess, IAczCatalogConverter catalogConverter, [NotNull] IOptionPackageAccess optionPackageAccess)
		{
			if (objectStoreManager == null)
			{
				throw new ArgumentNullException(nameof(objectStoreManager));
			}

			if (optionPackageAccess == null)
			{
				throw new ArgumentNullException(nameof(optionPackageAccess));
			}

			// Only fileSystemAccess is stored; objectStoreManager and optionPackageAccess go only
			// to the loader, and catalogConverter is passed on without a null check.
			this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));

			// The loader holds a reference back to this cache to reach globalSyncObject,
			// loadedCatalogs and catalogLoadingTasks.
			this.catalogCacheLoader = new WorkVisualOptionCatalogCacheLoader(this);

			// Delete the log file of the previous run
			FileExtended.DeleteIfExisting(WorkVisualOptionCatalogStoreCache.CatalogStoreCacheLogFileName);

			// A single loader is shared by all entries through catalogStoreCache.catalogLoader and
			// is disposed together with this cache.
			catalogLoader = new WorkVisualOptionCatalogLoader(objectStoreManager, catalogConverter, fileSystemAccess, optionPackageAccess);
		}

		/// <summary>
		/// Nothing loads until Start, which takes the entries not yet loaded at that moment and
		/// passes them to the loading action; each entry then reports back through OnCatalogLoaded,
		/// which counts finished loads and raises CatalogLoaded.
		/// </summary>
		public sealed class CatalogLoadingSession
		{
			private readonly Action<IEnumerable<IWorkVisualCachedOptionCatalog>, CatalogLoadingSession> loadingAction;
			private readonly WorkVisualOptionCatalogStoreCache workVisualOptionCatalogStore;
			private readonly object canceledLockObject = new object();
			private readonly object startLockObject = new object();

			private int loaderCount;
			private bool isStarted;
			private bool isCanceled;

			internal CatalogLoadingSession([NotNull] WorkVisualOptionCatalogStoreCache workVisualOptionCatalogStore, [NotNull] Action<IEnumerable<IWorkVisualCachedOptionCatalog>, CatalogLoadingSession> loadingAction)
			{
				this.workVisualOptionCatalogStore = workVisualOptionCatalogStore ?? throw new ArgumentNullException(nameof(workVisualOptionCatalogStore));
				this.loadingAction = loadingAction ?? throw new ArgumentNullException(nameof(loadingAction));
			}

			public event EventHandler<CatalogLoadedEventArgs> CatalogLoaded;

			/// <summary>
			/// Set by the loading action during Start, so it is null before Start.
			/// </summary>
			public Task CatalogLoadingTask
			{
				get;
				internal set;
			}

			public int NumberOfCatalogsToBeLoaded
			{
				get;
				private set;
			}

			/// <summary>
			/// The conversion yields null for a null session and for one that has not been started.
			/// </summary>
			public static implicit operator Task(CatalogLoadingSession catalogLoadingSession)
			{
				return catalogLoadingSession?.CatalogLoadingTask;
			}

			/// <summary>
			/// isStarted is set only after the loading action returns, so an exception from the
			/// action leaves the session startable again.
			/// </summary>
			public void Start()
			{
				if (this.isStarted)
				{
					throw new InvalidOperationException("The loading session can be started only once.");
				}

				lock (this.startLockObject)
				{
					if (this.isStarted)
					{
						throw new InvalidOperationException("The loading session can be started only once.");
					}

					// NumberOfCatalogsToBeLoaded is set before any load is dispatched, so every
					// OnCatalogLoaded call already sees the final total.
					lock (this.workVisualOptionCatalogStore.globalSyncObject)
					{
						var catalogsToBeLoaded = this.workVisualOptionCatalogStore.loadedCatalogs.Where(x => !x.IsCatalogLoaded()).ToList();
						this.NumberOfCatalogsToBeLoaded = catalogsToBeLoaded.Count;
						loadingAction(catalogsToBeLoaded, this);
					}
					this.isStarted = true;
				}
			}

			/// <summary>
			/// Called from each entry's continuation, possibly on several threads at once.
			/// </summary>
			internal void OnCatalogLoaded([NotNull] IWorkVisualCachedOptionCatalog optionCatalog, CatalogLoadingResult loadingResult)
			{
				void RaiseEvent()
				{
					// Arguments are loads counted so far, the entry, and the remainder; with 3 to
					// load, after the second load they are 2, the entry and 1.
					this.CatalogLoaded?.Invoke(this, new CatalogLoadedEventArgs(this.loaderCount, optionCatalog, this.NumberOfCatalogsToBeLoaded - this.loaderCount));
				}

				if (optionCatalog == null)
				{
					throw new ArgumentNullException(nameof(optionCatalog));
				}

				// The first Canceled result jumps the counter to the total and raises the event
				// once with 0 remaining; later Canceled results return silently.
				if (loadingResult == CatalogLoadingResult.Canceled)
				{
					// Make sure this is called only once in case of cancellation:
					if (this.isCanceled)
					{
						return;
					}

					lock (this.canceledLockObject)
					{
						if (this.isCanceled)
						{
							return;
						}

						this.isCanceled = true;
						Interlocked.Exchange(ref this.loaderCount, this.NumberOfCatalogsToBeLoaded);
						RaiseEvent();
					}
					return;
				}

				// For normal loads the event fires for every AlreadyLoaded result or when the
				// count reaches the total, so 3 fresh loads raise it only once, after the third.
				Interlocked.Increment(ref this.loaderCount);

				if ((loadingResult == CatalogLoadingResult.AlreadyLoaded || this.loaderCount == this.NumberOfCatalogsToBeLoaded))
				{
					RaiseEvent();
				}
			}
		}

		/// <summary>
		/// Loads all Option-Packages in the cache 
		/// </summary>
		private sealed class WorkVisualOptionCatalogCacheLoader
		{
			private readonly WorkVisualOptionCatalogStoreCache catalogStoreCache;
			/// <summary>
			/// Each batch is combined with this task, so the returned task completes only after
			/// every earlier batch as well.
			/// </summary>
			private Task lastWaitTask = Task.CompletedTask;

			public WorkVisualOptionCatalogCacheLoader([NotNull] WorkVisualOptionCatalogStoreCache catalogStoreCache)
			{
				this.catalogStoreCache = catalogStoreCache ?? throw new ArgumentNullException(nameof(catalogStoreCache));
			}

			/// <summary>
			/// Loads all Option-Packages in the cache eagerly
			/// </summary>		
			public Task ForceLoadAllCachedCatalogAsync()
			{
				lock (catalogStoreCache.globalSyncObject)
				{
					// The query is deferred and enumerated inside LoadCatalogs while the lock is
					// still held.
					var catalogsToBeLoaded = catalogStoreCache.loadedCatalogs.Where(x => !x.IsCatalogLoaded());
					LoadCatalogs(catalogsToBeLoaded, null);

					return this.lastWaitTask;
				}
			}

			/// <summary>
			/// Creates a session that loads all Option-Packages in the cache when started
			/// </summary>		
			public CatalogLoadingSession ForceLoadAllCachedCatalogAsyncWithDeferredLoading()
			{
				// Only captures LoadCatalogs as the session's action; no entry is selected or
				// loaded here.
				lock (catalogStoreCache.globalSyncObject)
				{
					return new CatalogLoadingSession(catalogStoreCache, this.LoadCatalogs);
				}
			}

			private void LoadCatalogs(IEnumerable<IWorkVisualCachedOptionCatalog> catalogsToBeLoaded, CatalogLoadingSession catalogLoadingSession)
			{
				if (catalogLoadingSession == null)
				{
					// The load tasks are not awaited; completion is tracked through the shared
					// batch instead, and in the session branch each load reports to the session
					// via its continuation.
					catalogsToBeLoaded.ForEach(x => x.ForceLoadAsync().ConfigureAwait(false));
				}
				else
				{
					catalogsToBeLoaded.ForEach(x => x.ForceLoadAsyncWithSession(catalogLoadingSession).ConfigureAwait(false));
				}

				lastWaitTask = Task.WhenAll(lastWaitTask, catalogStoreCache.catalogLoadingTasks.WaitForCompletionAsync());

				if (catalogLoadingSession != null)
				{
					catalogLoadingSession.CatalogLoadingTask = this.lastWaitTask;
				}
			}
		}

		/// <summary>
		/// One cache entry whose catalogue is loaded at most once, synchronously on first Catalog,
		/// OptionDescription or CopyCatalog access, or in the background via ForceLoadAsync; until
		/// loaded it listens for cancellation of the shared batch.
		/// </summary>
		private class WorkVisualCachedOptionCatalog : IWorkVisualCachedOptionCatalog
		{
			private readonly BatchedTasks batchedTasks;
			private readonly WorkVisualOptionCatalogStoreCache catalogStoreCache;
			private readonly IFileSystemAccess fileSystemAccess;
			private bool cancelRequested;
			private ICatalog catalog;
			/// <summary>
			/// Static, so loads are serialized across all entries, not just this one, even when
			/// started as parallel tasks.
			/// </summary>
			private static readonly object LockObject = new object();

			public WorkVisualCachedOptionCatalog(
				[NotNull] WorkVisualOptionCatalogStoreCache catalogStoreCache, 
				[NotNull] string optionPackagePath, 
				[NotNull] string id, 
				[NotNull] BatchedTasks batchedTasks,
				[NotNull] IFileSystemAccess fileSystemAccess, 
				[NotNull] string optionPackageName)
			{
				this.Id = id ?? throw new ArgumentNullException(nameof(id));
				this.catalogStoreCache = catalogStoreCache ?? throw new ArgumentNullException(nameof(catalogStoreCache));
				this.batchedTasks = batchedTasks ?? throw new ArgumentNullException(nameof(batchedTasks));
				this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));

				if (string.IsNullOrEmpty(optionPackageName))
				{
					throw new ArgumentException("Value cannot be null or empty.", nameof(optionPackageName));
				}

				// The path must not be whitespace, whereas the name is only checked for null or
				// empty.
				this.OptionPackagePath = !string.IsNullOrWhiteSpace(optionPackagePath) ? optionPackagePath : throw new ArgumentException("The specified catalog path is invalid.");

				// Removed at the end of LoadCatalogPrivate, so only entries that have not finished
				// loading react to cancellation.
				batchedTasks.CancellationRequested += this.BatchedTasks_CancellationRequested;
			}

			public string OptionPackagePath
			{
				get;
			}

			public ICatalog Catalog
			{
				get
				{
					// Option Catalog is loaded on demand:
					this.ForceLoad();
					return catalog;
				}
			}

			/// <summary>
			/// Set from the loader's solution path during loading; null before.
			/// </summary>
			public string CatalogPath
			{
				get;
				private set;
			}

			/// <summary>
			/// Reading this loads the catalogue; it prefers the element keyed "Option", otherwise
			/// the first of that type, or null.
			/// </summary>
			public Atoms.Device.IOptionDescription OptionDescription
			{
				get
				{
					var optionDescription = Catalog["Option"] as Atoms.Device.IOptionDescription;
					return optionDescription ?? Catalog.OfType<Atoms.Device.IOptionDescription>().FirstOrDefault();
				}
			}

			public void CopyCatalog(string targetDirectory)
			{
				this.ForceLoad();

				// Nothing is copied when the file is absent; the copy keeps the original file
				// name.
				if (this.fileSystemAccess.FileExists(this.CatalogPath))
				{
					var destinationFileName = Path.Combine(targetDirectory, Path.GetFileName(this.CatalogPath));
					this.fileSystemAccess.Copy(this.CatalogPath, destinationFileName);
				}
			}

			public CatalogLoadingResult ForceLoad()
			{
				return this.LoadAndDisposeCatalog();
			}

			/// <summary>
			/// Cancellation is checked before scheduling and again when the task runs; consuming a
			/// request clears the flag, so a later call loads normally.
			/// </summary>
			public Task<CatalogLoadingResult> ForceLoadAsync()
			{
				if (!this.IsCatalogLoaded())
				{
					if (this.cancelRequested || this.batchedTasks.StopFurtherTasks)
					{
						this.cancelRequested = false;
						return Task.FromResult(CatalogLoadingResult.Canceled);
					}

					var task = Task.Factory.StartNew(
						() =>
						{
							if (this.cancelRequested || this.batchedTasks.StopFurtherTasks)
							{
								this.cancelRequested = false;
								return CatalogLoadingResult.Canceled;
							}

							return ForceLoad();
						}, 
						TaskCreationOptions.AttachedToParent);

					this.batchedTasks.AddTask(task);
					return task;
				}
				return Task.FromResult(CatalogLoadingResult.AlreadyLoaded);
			}

			public Task ForceLoadAsyncWithSession([NotNull] CatalogLoadingSession loadingSession)
			{
				if (loadingSession == null)
				{
					throw new ArgumentNullException(nameof(loadingSession));
				}

				var loadTask = this.ForceLoadAsync();
				// If the load throws, task.Result rethrows inside the continuation and
				// OnCatalogLoaded is not called for this entry.
				return loadTask.ContinueWith(task => loadingSession.OnCatalogLoaded(this, task.Result));
			}

			public string Id { get; }

			private void BatchedTasks_CancellationRequested(object sender, EventArgs e)
			{
				this.cancelRequested = true;
			}

			private CatalogLoadingResult LoadAndDisposeCatalog()
			{
				if (!this.IsCatalogLoaded())
				{
					lock (LockObject)
					{
						// Checked again inside the lock because another thread may have finished
						// loading while this one waited.
						if (!this.IsCatalogLoaded())
						{
							this.LoadCatalogPrivate(close: true);
							return CatalogLoadingResult.Loaded;
						}
					}
				}

				return CatalogLoadingResult.AlreadyLoaded;
			}

			private void LoadCatalogPrivate(bool close)
			{
				var objectStore = this.catalogStoreCache.catalogLoader.LoadCatalogFromPackage(this.OptionPackagePath, out var solutionPath);

				var optionDescription = objectStore.Solution.WorkingCatalog["Option"] as Atoms.Device.IOptionDescription;
				if (optionDescription != null)
				{
					// Load the complete transitive hull of dependiences
					var allDependencies = optionDescription.AllDependencies;
				}
				// IsCatalogLoaded turns true here; the catalogue reference is kept after the
				// solution is closed below.
				this.catalog = objectStore.Solution.WorkingCatalog;
				this.CatalogPath = solutionPath;

				if (close)
				{
					objectStore.Solution.Close();
					// Each close decrements the shared counter read by CurrentlyOpenedCatalogs.
					LoadedCatalogCounter.Singleton.Decrement();
				}

				batchedTasks.CancellationRequested -= this.BatchedTasks_CancellationRequested;
			}

			public override string ToString()
			{
				// Calling this loads the catalogue if needed.
				return this.OptionDescription.Identifier + " | " + this.OptionPackagePath;
			}

			internal bool IsCatalogLoaded()
			{
				return this.catalog != null;
			}
		}

		/// <summary>
		/// Returns the existing entry for name and version or adds an unloaded one; a null or empty
		/// name is rejected only when a new entry is built.
		/// </summary>
		public IWorkVisualCachedOptionCatalog LoadCatalogFromCache([NotNull] string optionPackagePath, string optionPackageName, [NotNull] System.Version version)
		{
			if (optionPackagePath == null)
			{
				throw new ArgumentNullException(nameof(optionPackagePath));
			}
			if (version == null)
			{
				throw new ArgumentNullException(nameof(version));
			}

			if (optionPackagePath == string.Empty)
			{
				throw new ArgumentException(nameof(optionPackagePath));
			}

			return this.LoadedOptionCatalogFromCachePrivate(optionPackagePath, optionPackageName, version);
		}

		/// <summary>
		/// Searches by Id first, then by package path, both case-insensitively; at most one entry
		/// is removed and it is only dropped from the list.
		/// </summary>
		public bool TryRemoveFromCache([NotNull] string optionPackagePath, string optionPackageName, [NotNull] System.Version version)
		{
			if (optionPackagePath == null)
			{
				throw new ArgumentNullException(nameof(optionPackagePath));
			}
			if (version == null)
			{
				throw new ArgumentNullException(nameof(version));
			}
			lock (this.globalSyncObject)
			{
				// Builds the same Id as the lookup, e.g. name "Gripper" with version 1.2 gives
				// "Gripper_1.2".
				var packagePath = string.Format("{0}_{1}", optionPackageName, version);
				var i = this.loadedCatalogs.FindIndex(loadedCatalog => loadedCatalog.Id.Equals(packagePath, StringComparison.InvariantCultureIgnoreCase));
				var result = i >= 0;

				if (result)
				{
					this.loadedCatalogs.RemoveAt(i);
				}
				else
				{
					i = this.loadedCatalogs.FindIndex(loadedCatalog => loadedCatalog.OptionPackagePath.Equals(optionPackagePath, StringComparison.InvariantCultureIgnoreCase));
					result = i >= 0;
					if (result)
					{
						this.loadedCatalogs.RemoveAt(i);
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Called only from LoadedOptionCatalogFromCachePrivate while globalSyncObject is held.
		/// </summary>
		private IWorkVisualCachedOptionCatalog AddNewCacheItem(string optionPackagePath, string packagePath, string packageName)
		{
			var result = new WorkVisualCachedOptionCatalog(this, optionPackagePath, packagePath, this.catalogLoadingTasks, this.fileSystemAccess, packageName);
			this.loadedCatalogs.Add(result);
			return result;
		}

		private IWorkVisualCachedOptionCatalog LoadedOptionCatalogFromCachePrivate(string optionPackagePath, string optionPackageName,  System.Version version)
		{
			lock (this.globalSyncObject)
			{
				var packageId = string.Format("{0}_{1}", optionPackageName,version);
				var cachedCatalog = this.loadedCatalogs.FirstOrDefault(loadedCatalog => loadedCatalog.Id.Equals(packageId, StringComparison.InvariantCultureIgnoreCase));

				// An existing entry is returned even when a different path is passed, so the first
				// path registered for a name and version stays in use.
				if (cachedCatalog == null)
				{
					return this.AddNewCacheItem(optionPackagePath, packageId, optionPackageName);
				}

				return cachedCatalog;
			}
		}
		
		public Task ForceLoadAllCachedCatalogAsync()
		{
			return this.catalogCacheLoader.ForceLoadAllCachedCatalogAsync();
		}

		public CatalogLoadingSession ForceLoadAllCachedCatalogAsyncWithDeferredLoading()
		{
			return this.catalogCacheLoader.ForceLoadAllCachedCatalogAsyncWithDeferredLoading();
		}

		public void Stop()
		{
			// Cancels the shared batch; entries subscribed to its CancellationRequested event skip
			// loads that have not yet started.
			this.catalogLoadingTasks.CancelTasks(true);
		}

		public Task StopAsync()
		{
			return this.catalogLoadingTasks.CancelTasksAsync(true);
		}

		public int CurrentlyOpenedCatalogs
		{
			get
			{
				// Read from a process-wide singleton, so the figure spans all cache instances, not
				// just this one.
				return LoadedCatalogCounter.Singleton.CurrentlyLoadedCatalogs;
			}
		}

		public int TotalLoadedCatalogs
		{
			get
			{
				return LoadedCatalogCounter.Singleton.TotalCatalogLoadCount;
			}
		}
	

		#region IDisposable Support
		protected virtual void Dispose(bool disposing)
		{
			// Tasks are cancelled before the loader is disposed and the list cleared, all under
			// the global lock; the flag is set even when disposing is false.
			if (!disposedValue)
			{
				lock (globalSyncObject)
				{
					if (disposing)
					{
						// Cancel any running tasks
						Stop();
						// Dispose of the object that loads catalogs
						catalogLoader.Dispose();

						// Release all catalog cache items		
						loadedCatalogs.Clear();
					}
				}
				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
