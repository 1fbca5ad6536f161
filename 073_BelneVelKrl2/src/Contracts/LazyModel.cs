/*
 * Keeps a KrlModel in step with KRL source files. Some files are parsed on the caller's thread
 * during loading, and the rest are parsed on a background worker. BeginLoad parses the requested
 * files and their module partners directly, then hands the remaining paths to ParseWorker.
 * ParseWorker loads system modules and then drains a job queue, compared ignoring case, on the
 * thread pool. Every parse goes through UpdateFileFromActiveSource, which reads text from the
 * active source and then parses, ignores or removes the file. When the initial queue drains,
 * LoadCompleted marks the model loaded and runs the registered callbacks on tasks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Logging;

namespace BelneVel.Krl2.Contracts
{
	public class LazyModel : ILazyLoadingModel, IDisposable
	{
		/// <summary>
		/// Background parser. delegateQueuedOrRunning is true while a ProcessItems work item is
		/// queued or running, so Enqueue and ResumeUpdates don't start another one.
		/// </summary>
		internal class ParseWorker
		{
			private readonly LazyModel lazyModel;
			private readonly HashQueueStack<string> jobQueue = new HashQueueStack<string>(StringComparer.OrdinalIgnoreCase);
			private bool enabled = true;
			/// <summary>
			/// Path the worker is parsing right now, or null between files; EnsureProcessed and
			/// Remove poll it.
			/// </summary>
			private string activePath;
			private bool delegateQueuedOrRunning;
			private WorkerState state;

			public ParseWorker([NotNull] LazyModel lazyModel)
			{
				this.lazyModel = lazyModel ?? throw new ArgumentNullException(nameof(lazyModel));
			}

			private enum WorkerState
			{
				None = 0,
				Initializing = 1,
				Initialized = 2
			}

			public CultureInfo ThreadCulture { get; set; }

			internal ILogger Logger => lazyModel.Logger;

			/// <summary>
			/// Duplicate paths, compared ignoring case, are dropped. A worker is queued only when
			/// updates are enabled and none is pending. ProcessItems does not read the filePath
			/// state argument.
			/// </summary>
			public void Enqueue(string filePath)
			{
				lock (jobQueue)
				{
					if (jobQueue.Contains(filePath))
						return;
					jobQueue.Enqueue(filePath);
					if (enabled && !delegateQueuedOrRunning)
					{
						delegateQueuedOrRunning = true;
						lazyModel.IsUpdating = true;
						ThreadPool.QueueUserWorkItem(ProcessItems, filePath);
					}
				}
			}

			/// <summary>
			/// Ensures filePath is no longer waiting on the worker before returning. With no worker
			/// pending it returns at once. If the worker is parsing this path, it polls every 10 ms
			/// outside the lock, so the worker can clear activePath. If the path is still queued,
			/// it is taken out and parsed on the caller's thread, and the source is notified only
			/// after the initial load.
			/// </summary>
			public void EnsureProcessed([NotNull] string filePath)
			{
				if (filePath == null) throw new ArgumentNullException(nameof(filePath));

				var synchronousWaitRequired = false;
				lock (jobQueue)
				{
					if (!delegateQueuedOrRunning)
						return;
					if (string.Equals(activePath, filePath, StringComparison.InvariantCultureIgnoreCase))
					{
						synchronousWaitRequired = true;
					}
					else
					{
						if (jobQueue.Remove(filePath))
							lazyModel.UpdateFileFromActiveSource(filePath, state == WorkerState.Initialized);
					}
				}

				if (synchronousWaitRequired)
				{
					while (string.Equals(activePath, filePath, StringComparison.InvariantCultureIgnoreCase))
						Thread.Sleep(10);
				}
			}

			/// <summary>
			/// Runs only once, from the None state. delegateQueuedOrRunning is set before any work
			/// item exists, so Enqueue won't start a second worker while system modules load. The
			/// worker is queued after LoadSystemModules ends, whether or not it throws.
			/// </summary>
			public void Initialize(IEnumerable<string> initialFilePaths)
			{
				lock (jobQueue)
				{
					if (state != WorkerState.None)
						return;
					state = WorkerState.Initializing;
					delegateQueuedOrRunning = true;

					foreach (var filePath in initialFilePaths)
						jobQueue.Enqueue(filePath);
				}

				Task.Run(() => lazyModel.Model.LoadSystemModules()).ContinueWith(t => queueWorkerTask());
			}

			/// <summary>
			/// A path that is still queued is simply dropped; otherwise the call polls every 10 ms
			/// until the worker is no longer parsing it.
			/// </summary>
			public void Remove(string filePath)
			{
				lock (jobQueue)
				{
					if (jobQueue.Remove(filePath))
						return;
				}
				while (string.Equals(activePath, filePath, StringComparison.OrdinalIgnoreCase))
					Thread.Sleep(10);
			}

			/// <summary>
			/// Re-enables the worker and starts one if none is pending; with an empty queue that
			/// worker exits at once and clears IsUpdating.
			/// </summary>
			public void ResumeUpdates()
			{
				lock (jobQueue)
				{
					enabled = true;
					if (!delegateQueuedOrRunning)
					{
						delegateQueuedOrRunning = true;
						lazyModel.IsUpdating = true;
						ThreadPool.QueueUserWorkItem(ProcessItems);
					}
				}
			}

			/// <summary>
			/// A running worker stops before its next file and leaves the rest queued until
			/// ResumeUpdates.
			/// </summary>
			public void SuppressUpdates()
			{
				lock (jobQueue)
				{
					enabled = false;
				}
			}

			/// <summary>
			/// Parses on the caller's thread and drops any queued copy, so the worker doesn't parse
			/// the file again.
			/// </summary>
			public void Update(string filePath)
			{
				bool initialized;
				lock (jobQueue)
				{
					jobQueue.Remove(filePath);
					initialized = state == WorkerState.Initialized;
				}
				lazyModel.UpdateFileFromActiveSource(filePath, initialized);
			}

			private void ProcessItems(object ignored)
			{
				// Both culture and UI culture come from ThreadCulture, which BeginLoad sets from
				// the caller's UI culture.
				Thread.CurrentThread.CurrentUICulture = ThreadCulture;
				Thread.CurrentThread.CurrentCulture = ThreadCulture;
				while (true)
				{
					bool initialized;
					lock (jobQueue)
					{
						// Exit when the queue is drained or updates are suppressed. Clearing the
						// flag under the lock lets the next Enqueue or ResumeUpdates start a fresh
						// worker.
						if (jobQueue.Count == 0 || !enabled)
						{
							delegateQueuedOrRunning = false;
							activePath = null;
							Logger.Trace("Resetting active path.");
							lazyModel.IsUpdating = false;
							break;
						}

						activePath = jobQueue.Take();
						// Snapshot taken under the lock: sources are notified of updates only once
						// the initial load has finished.
						initialized = state == WorkerState.Initialized;
					}
					// Parsing runs outside the lock, so callers can enqueue, remove or claim files
					// meanwhile.
					try
					{
						Logger.Trace("Updating {0}", activePath);
						lazyModel.UpdateFileFromActiveSource(activePath, initialized);
					}
					catch
					{
						// UpdateFileFromActiveSource rethrows failures when UpdateFailed has no
						// handler. The failed path was already taken from the queue, so the new
						// work item goes on with the remaining files. delegateQueuedOrRunning
						// stays true, so no other worker starts.
						Logger.Trace("Update failed. Starting a retry");
						ThreadPool.QueueUserWorkItem(ProcessItems);
						return;
					}
					finally
					{
						lock (jobQueue)
						{
							activePath = null;
							Logger.Trace("Resetting active path after update.");
						}
					}
				}

				// Reached when the loop exits during the initial load, whether the queue drained
				// or updates were suppressed. This is the only place LoadCompleted is called.
				if (state == WorkerState.Initializing)
				{
					state = WorkerState.Initialized;
					lazyModel.LoadCompleted();
				}
			}

			private bool queueWorkerTask()
			{
				return ThreadPool.QueueUserWorkItem(ProcessItems);
			}
		}

		/// <summary>
		/// Gives the current source for a path; a null result makes UpdateFileFromActiveSource drop
		/// the file from the model.
		/// </summary>
		[NotNull]
		private readonly Func<string, IKrlSource> getActiveSource;

		private bool disposed;

		/// <summary>
		/// Null means the value comes from the model manager; see SupportIgnoreKrlModelParameter.
		/// </summary>
		private bool? supportIgnoreKrlModelParameter;

		private bool isUpdating;

		private ILogger logger;

		/// <summary>
		/// Loaded callbacks with their user state, guarded by registrationLock and drained in
		/// registration order by NotifyCallbacks.
		/// </summary>
		private readonly Queue<KeyValuePair<Action<ILazyLoadingModel, object>, object>> callbacks = new Queue<KeyValuePair<Action<ILazyLoadingModel, object>, object>>();

		private readonly object registrationLock = new object();

		public LazyModel(KrlModel model, [NotNull] IKrlModelManager krlModelManager) : this(model, krlModelManager.GetActiveSource)
		{
			ModelManager = krlModelManager;
		}

		public event EventHandler Disposed;

		internal event EventHandler IsUpdatingChanged;

		internal event EventHandler<SourceNotFoundEventArgs> SourceNotFound;

		internal event EventHandler<UpdateFailedEventArgs> UpdateFailed;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public string Name { get; set; }
		public string Path { get; set; }
		public bool IsLoaded { get; private set; }

		public KrlModel Model { get; }

		/// <summary>
		/// A callback registered after loading runs straight away; one registered before loading
		/// runs from LoadCompleted. Either way it is dequeued and run once.
		/// </summary>
		public void RegisterLoadedCallback(Action<ILazyLoadingModel, object> loadedCallback, object userState)
		{
			var initialized = false;
			lock (registrationLock)
			{
				callbacks.Enqueue(new KeyValuePair<Action<ILazyLoadingModel, object>, object>(loadedCallback, userState));
				initialized = IsLoaded;
			}

			if (initialized)
				NotifyCallbacks();
		}

		public IKrlModule GetModule([NotNull] string filePath)
		{
			return GetModule(filePath, false);
		}

		/// <summary>
		/// Non-KRL paths give null without touching the model. With ensureParsedModule, the file
		/// and its module partner, if any, are first brought up to date through the worker.
		/// </summary>
		public IKrlModule GetModule([NotNull] string filePath, bool ensureParsedModule)
		{
			if (filePath == null) throw new ArgumentNullException(nameof(filePath));

			if (!filePath.IsKrlFile()) return null;
			if (ensureParsedModule)
			{
				var modulePartner = filePath.GetModulePartner();
				EnsureFilesAreUpdated(modulePartner == null
					? new[] { filePath }
					: new[] { filePath, modulePartner });
			}
			return Model.GetModule(filePath);
		}

		public bool IsLoading { get; private set; }

		internal bool IsUpdating
		{
			get => isUpdating;
			// IsUpdatingChanged fires only on a real change, so repeated sets from the worker
			// raise nothing.
			set
			{
				if (value == isUpdating)
					return;
				isUpdating = value;
				IsUpdatingChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		internal ILogger Logger
		{
			// Creates a NullLogger on first read when none is set, so the getter never returns
			// null.
			get => logger ?? (logger = new NullLogger());
			set => logger = value;
		}

		private LazyModel.ParseWorker Parser { get; set; }

		internal LazyModel(KrlModel model, [NotNull] Func<string, IKrlSource> getActiveSource)
		{
			Model = model ?? throw new ArgumentNullException(nameof(model));
			this.getActiveSource = getActiveSource ?? throw new ArgumentNullException(nameof(getActiveSource));
		}

		/// <summary>
		/// Loads only once: a call while loading or after loading returns at once. Files that match
		/// filesLoadedSynchronous are parsed before this returns, and the rest go to the worker.
		/// Errors are logged, not thrown.
		/// </summary>
		public void BeginLoad(IEnumerable<string> filePaths, params string[] filesLoadedSynchronous)
		{
			lock (registrationLock)
			{
				if (IsLoading || IsLoaded)
					return;
				IsLoading = true;
			}

			// Parser is created here, so RemoveFile, UpdateAsync, SuppressUpdate, ResumeUpdate and
			// GetModule with ensureParsedModule need BeginLoad to have run.
			Parser = new ParseWorker(this)
			{
				ThreadCulture = Thread.CurrentThread.CurrentUICulture
			};

			try
			{
				var remainingFiles = ParseSynchronousFiles(filePaths, filesLoadedSynchronous);

				Parser.Initialize(remainingFiles);
			}
			catch (Exception ex)
			{
				Logger.Error("Error while initializing the parser.", ex);
			}
		}

		/// <summary>
		/// Removes the file from the worker first, waiting if it is being parsed, so the worker
		/// can't put it back after Model.Remove.
		/// </summary>
		public void RemoveFile(string filePath)
		{
			Parser.Remove(filePath);
			Model.Remove(filePath);
		}

		public void ResumeUpdate()
		{
			Parser.ResumeUpdates();
		}

		public void SuppressUpdate()
		{
			Parser.SuppressUpdates();
		}

		public void Update(string filePath)
		{
			UpdateFileFromActiveSource(filePath, true);
		}

		/// <summary>
		/// Synchronous parses on the caller's thread and notifies the source; Asynchronous queues
		/// the path for the worker; NoUpdate does nothing.
		/// </summary>
		public void Update(string filePath, ModelUpdateMode updateMode)
		{
			if (filePath == null) throw new ArgumentNullException(nameof(filePath));

			switch (updateMode)
			{
				case ModelUpdateMode.Synchronous:
					Update(filePath);
					break;
				case ModelUpdateMode.Asynchronous:
					UpdateAsync(filePath);
					break;
				case ModelUpdateMode.NoUpdate:
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(updateMode), updateMode, null);
			}
		}

		public void UpdateAsync(string filePath)
		{
			lock (registrationLock)
			{
				Parser.Enqueue(filePath);
			}
		}

		/// <summary>
		/// Only the first Dispose(true) disposes the model and raises Disposed; later calls do
		/// nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					Model.Dispose();
					Disposed?.Invoke(this, EventArgs.Empty);
				}
			}
			disposed = true;
		}

		protected virtual void RaiseSourceNotFound([NotNull] string filePath)
		{
			if (filePath == null) throw new ArgumentNullException(nameof(filePath));

			SourceNotFound?.Invoke(this, new SourceNotFoundEventArgs(filePath));
		}

		/// <summary>
		/// Holds registrationLock for the whole wait, so UpdateAsync calls block until these files
		/// are processed.
		/// </summary>
		private void EnsureFilesAreUpdated(params string[] filePaths)
		{
			lock (registrationLock)
			{
				foreach (var filePath in filePaths)
					Parser.EnsureProcessed(filePath);
			}
		}

		private void LoadCompleted()
		{
			lock (registrationLock)
			{
				IsLoaded = true;
				IsLoading = false;
			}

			try
			{
				NotifyCallbacks();
			}
			catch (Exception ex)
			{
				Logger.Error("Error while notifying loaded callbacks.", ex);
			}
		}

		/// <summary>
		/// Drains the queue one callback at a time, without holding the lock while starting each
		/// one.
		/// </summary>
		private void NotifyCallbacks()
		{
			bool HasCallbacks()
			{
				lock (registrationLock)
				{
					return callbacks.Count > 0;
				}
			}

			while (HasCallbacks())
			{
				// HasCallbacks and the dequeue take the lock separately, so another thread may
				// empty the queue in between; the no-op pair covers that case.
				var callbackInfos = new KeyValuePair<Action<ILazyLoadingModel, object>, object>((l, o) => { }, null);
				lock (registrationLock)
				{
					if (callbacks.Count > 0)
						callbackInfos = callbacks.Dequeue();
				}

				NotifyCallback(callbackInfos.Key, callbackInfos.Value);
			}
		}

		private void NotifyCallback(Action<ILazyLoadingModel, object> callBack, object value)
		{
			// Each callback runs on its own task; a fault is only logged and never reaches the
			// caller.
			Task.Run(() => callBack(this, value))
				.ContinueWith(t => LogError(t, null), TaskContinuationOptions.OnlyOnFaulted);
		}

		private void LogError(Task t, object arg2)
		{
			var exception = t?.Exception?.GetBaseException();
			if (exception != null)
				Logger.Error("Lazy loading callback failed", exception);
			else
				Logger.Error("Lazy loading callback failed with an unknown error");
		}

		/// <summary>
		/// Keeps only KRL files, orders them by file name and walks them once. A file that matches
		/// the synchronous list is parsed now together with its module partner. The partner is
		/// taken out of remainingFiles if the ordering placed it earlier. Everything else is
		/// returned for the worker. Parses here never notify sources.
		/// </summary>
		private ICollection<string> ParseSynchronousFiles(IEnumerable<string> filePaths, string[] filesLoadedSynchronized)
		{
			var sortedFilePaths = filePaths.Where(s => s.IsKrlFile())
				.OrderBy(System.IO.Path.GetFileName)
				.ToList();

			var parsedFiles = new HashSet<string>();
			var remainingFiles = new List<string>(sortedFilePaths.Count);

			void ParseModule(string filePath)
			{
				parsedFiles.Add(filePath);
				UpdateFileFromActiveSource(filePath, false);
				var modulePartner = filePath.GetModulePartner();
				if (sortedFilePaths.Contains(modulePartner) && !parsedFiles.Contains(modulePartner))
				{
					parsedFiles.Add(modulePartner);
					remainingFiles.Remove(modulePartner);
					UpdateFileFromActiveSource(modulePartner, false);
				}
			}

			foreach (var sourcePath in sortedFilePaths)
			{
				if (parsedFiles.Contains(sourcePath))
					continue;
				if (ShouldBeLoadedSynchronous(sourcePath, filesLoadedSynchronized))
					ParseModule(sourcePath);
				else
					remainingFiles.Add(sourcePath);
			}
			return remainingFiles;
		}

		/// <summary>
		/// Matches when a list entry ends with filePath, ignoring case; null entries are skipped.
		/// For example, the entry C:\R1\Program\main.src matches Program\main.src and the full
		/// path, but not main.dat.
		/// </summary>
		private bool ShouldBeLoadedSynchronous(string filePath, string[] filesToLoadSynchronous)
		{
			foreach (var fileToLoadSynchronous in filesToLoadSynchronous)
			{
				if (fileToLoadSynchronous?.EndsWith(filePath, StringComparison.OrdinalIgnoreCase) == true)
					return true;
			}
			return false;
		}

		public bool SupportIgnoreKrlModelParameter
		{
			// A value set explicitly wins; otherwise the manager decides, and with no manager the
			// result is false.
			get => supportIgnoreKrlModelParameter ?? UseValueFromManager();
			set => supportIgnoreKrlModelParameter = value;
		}

		public IKrlModelManager ModelManager { get; set; }

		private bool UseValueFromManager()
		{
			return ModelManager != null && ModelManager.SupportIgnoreKrlModelParameter;
		}

		/// <summary>
		/// With a null source, the file is dropped from the model and SourceNotFound is raised.
		/// Otherwise the text is parsed into the model, or the module is removed when the ignore
		/// parameter is supported and present. notifySource passes the new model to the source.
		/// Failures go to UpdateFailed handlers when any are attached; otherwise they are rethrown
		/// to the caller or the worker.
		/// </summary>
		private void UpdateFileFromActiveSource(string filePath, bool notifySource)
		{
			var source = getActiveSource(filePath);
			if (source != null)
			{
				try
				{
					var content = source.Text;
					if (SupportIgnoreKrlModelParameter && KrlModelIgnoreParameter.ModuleIgnored(content))
					{
						Model.Remove(filePath);
						Logger.Debug("File {0} was ignored by krl model parameter", filePath);
					}
					else
					{
						Model.Parse(filePath, content);
						Logger.Debug("File {0} was update in the krl model", filePath);
					}

					if (notifySource)
						source.UpdateComplete(Model);
				}
				catch (Exception ex)
				{
					if (UpdateFailed != null)
						UpdateFailed(this, new UpdateFailedEventArgs(filePath, source, ex));
					else
						throw;
				}
			}
			else
			{
				Model.Remove(filePath);
				RaiseSourceNotFound(filePath);
			}
		}
	}
}
