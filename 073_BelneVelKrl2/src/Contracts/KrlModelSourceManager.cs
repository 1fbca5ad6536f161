using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Logging;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// Provides a class managing <see cref="IKrlSource"/>.
    /// </summary>
    public abstract class KrlModelSourceManager<T> : IKrlModelSourceManager, ILoggerOwner
        where T : class
    {
        #region Fields

        private readonly object sourceLock = new Object();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlModelSourceManager{T}"/> class.
        /// </summary>
        protected KrlModelSourceManager()
        {
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Is raised when the active <see cref="IKrlSource"/> for a path changes.
        /// </summary>
        public event EventHandler<ActiveSourceChangedEventArgs> ActiveSourceChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the <see cref="ILogger"/> used by this <see cref="KrlModelSourceManager{T}"/>.
        /// </summary>
        public ILogger Logger { get; } = LoggerFactory.GetLogger<KrlModelSourceManager<T>>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets the source registry.
        /// </summary>
        /// <value>The source registry.</value>
        protected Dictionary<T, Dictionary<string, SourceEntry>> SourceRegistry { get; } =
            new Dictionary<T, Dictionary<string, SourceEntry>>();

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Creates and registers an <see cref="IKrlSource"/> for the specified file path.
        /// </summary>
        /// <param name="filePath">An absolute file path.</param>
        /// <param name="source">The <see cref="IKrlSource"/> pointing to the file.</param>
        public virtual void RegisterSource([NotNull] string filePath, [NotNull] IKrlSource source)
        {
            if (filePath == null) throw new ArgumentNullException(nameof(filePath));

            if (source == null) throw new ArgumentNullException(nameof(source));

            // OPERATE paths are skipped entirely, so no source entry is ever created for them.
            if (SystemModule.IsOperate(filePath))
                return; // OPERATE path must not be resolved or added

            // allowNoDefaultSource is true so that a pushed source can be registered even when no
            // default source can be made for the path.
            lock (sourceLock)
            {
                var entry = GetOrCreateSourceEntry(filePath, true);
                entry?.PushSource(source);
            }
        }

        /// <summary>
        /// Gets the active <see cref="IKrlSource"/> for the specified file path.
        /// </summary>
        /// <param name="filePath">An absolute file path.</param>
        /// <returns>The <see cref="IKrlSource"/> for the specified file path.</returns>
        public virtual IKrlSource GetActiveSource(string filePath)
        {
            lock (sourceLock)
            {
                SourceEntry entry = GetOrCreateSourceEntry(filePath);
                return entry?.GetActiveSource();
            }
        }

        /// <summary>
        /// Unregisters an <see cref="IKrlSource"/> for the specified file path.
        /// </summary>
        /// <param name="filePath">An absolute file path.</param>
        /// <returns>The <see cref="IKrlSource"/> that was registered for the specified file path.</returns>
        public virtual IKrlSource UnregisterSource([NotNull] string filePath)
        {
            if (filePath == null) throw new ArgumentNullException(nameof(filePath));

            if (SystemModule.IsOperate(filePath))
                return null; // OPERATE path must not be resolved or removed

            // Popping may activate the next existing source or the default source, and it may
            // remove the entry once nothing is left.
            lock (sourceLock)
            {
                return GetOrCreateSourceEntry(filePath)?.PopSource();
            }
        }

        public IKrlSource GetDefaultSource(string filePath)
        {
            return GetOrCreateSourceEntry(filePath)?.DefaultSource;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the default <see cref="IKrlSource"/> for the specified file path.
        /// </summary>
        /// <param name="filePath">The file path to the KRL file.</param>
        /// <returns>A new instance of a <see cref="IKrlSource"/> containing the file path.</returns>
        protected abstract IKrlSource CreateDefaultSource(string filePath);

        /// <summary>
        /// Returns whether the specified <see cref="IKrlSource"/> is the default source fof its path.
        /// </summary>
        /// <param name="filePath">The associated file path.</param>
        /// <param name="source">The file source to check.</param>
        /// <returns>True if the file is the default source; otherwise, false.</returns>
        protected bool IsDefaultSource([NotNull] string filePath, [NotNull] IKrlSource source)
        {
            if (filePath == null) throw new ArgumentNullException(nameof(filePath));

            if (source == null) throw new ArgumentNullException(nameof(source));

            SourceEntry entry = GetOrCreateSourceEntry(filePath);
            if (entry == null)
            {
                return false;
            }

            // Equals is used here, so sources that override equality compare by value.
            return Equals(entry.DefaultSource, source);
        }

        protected void NotifySourceDeleted(string filePath)
        {
            T owner = GetOwner(filePath);
            if (owner == null)
            {
                return;
            }

            lock (sourceLock)
            {
                if (SourceRegistry.TryGetValue(owner, out var entry))
                {
                    if (entry.TryGetValue(filePath, out var fileEntry))
                    {
                        fileEntry.NotifySourceDeleted();
                        // The entry is removed only when no pushed sources remain after the
                        // default source is released.
                        if (!fileEntry.HasSources)
                        {
                            entry.Remove(filePath);
                        }
                    }
                }
            }
        }

        protected virtual void NotifySourcesOwnerDeleted(T owner)
        {
            if (owner == null)
            {
                return;
            }

            lock (sourceLock)
            {
                if (SourceRegistry.TryGetValue(owner, out var sources))
                {
                    // The owner is removed before its entries are disposed, so disposal callbacks
                    // cannot find it again through the registry.
                    SourceRegistry.Remove(owner);
                    foreach (var sourceEntry in sources.Values)
                    {
                        sourceEntry.Dispose();
                    }

                    Logger.Debug($"Removed owner {owner} from source registry.");
                }
            }
        }

        /// <summary>
        /// Gets the owner of the specified path. If there is no owner for the path, this method has to return
        /// <see langword="null"/>.
        /// </summary>
        /// <param name="hintPath">The path that might hint to the owner.</param>
        /// <returns>The owner instance.</returns>
        protected abstract T GetOwner(string hintPath);

        /// <summary>
        /// Is called when an <see cref="IKrlSource"/> has changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An <see cref="KrlSourceChangedEventArgs"/> containing the event data.</param>
        protected abstract void OnSourceChanged(object sender, KrlSourceChangedEventArgs e);

        /// <summary>
        /// Is called when an <see cref="IKrlSource"/> has been registered.
        /// </summary>
        /// <param name="filePath">The registration file path.</param>
        /// <param name="source">The registered source.</param>
        protected virtual void OnSourceRegistered(string filePath, IKrlSource source, IKrlSource previousSource)
        {
        }

        /// <summary>
        /// Is called when an <see cref="IKrlSource"/> has been unregistered.
        /// </summary>
        /// <param name="filePath">The unregistration file path.</param>
        /// <param name="source">The unregistered source.</param>
        protected virtual void OnSourceUnregistered(string filePath, IKrlSource source, IKrlSource activeSource)
        {
        }

        /// <summary>
        /// Raises the <see cref="ActiveSourceChanged"/> event.
        /// </summary>
        /// <param name="args">The <see cref="ActiveSourceChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void RaiseActiveSourceChanged([NotNull] ActiveSourceChangedEventArgs args)
        {
            if (args == null) throw new ArgumentNullException(nameof(args));

            ActiveSourceChanged?.Invoke(this, args);
        }

        private SourceEntry GetOrCreateSourceEntry([NotNull] string filePath, bool allowNoDefaultSource = false)
        {
            if (filePath == null)
                throw new ArgumentNullException(nameof(filePath));

            // Non-KRL paths and paths without an owner never get an entry; all callers treat that
            // as null.
            if (!filePath.IsKrlFile()) return null;

            var owner = GetOwner(filePath);
            if (owner == null)
                return null;

            lock (sourceLock)
            {
                if (!SourceRegistry.TryGetValue(owner, out var entry))
                {
                    Logger.Debug($"Registered owner {owner} in source registry.");
                    // File paths are matched case-insensitively within one owner.
                    entry = new Dictionary<string, SourceEntry>(StringComparer.OrdinalIgnoreCase);
                    SourceRegistry[owner] = entry;
                }

                if (!entry.TryGetValue(filePath, out var source))
                {
                    var krlModuleFileSource = CreateDefaultSource(filePath);

                    // Without a default source the entry is created only when explicitly allowed;
                    // otherwise lookups do not create empty entries.
                    if (krlModuleFileSource == null && !allowNoDefaultSource)
                    {
                        return null;
                    }

                    Logger.Debug($"Created source entry for file {filePath} of owner {owner}.");
                    source = new SourceEntry(this, filePath, krlModuleFileSource) { Logger = Logger };
                    entry[filePath] = source;
                }

                return source;
            }
        }

        private void RemoveSourceEntry(string filePath)
        {
            T owner = GetOwner(filePath);
            if (owner == null)
            {
                return;
            }

            // This does not take sourceLock itself; callers reach it through PopSource while
            // already holding that lock.
            if (SourceRegistry.TryGetValue(owner, out var sources))
            {
                Logger.Debug($"Removed source entry for file {filePath} of owner {owner}.");
                sources.Remove(filePath);
            }
        }

        #endregion

        /// <summary>
        /// Holds, for one file path, a stack of pushed sources over an optional default source.
        /// Only the active source, which is the top of the stack or else the default, has the
        /// manager's Changed handler attached.
        /// </summary>
        protected class SourceEntry : IDisposable
        {
            #region Fields

            private readonly Stack<IKrlSource> registeredSources;

            private bool disposed;

            #endregion

            #region Constructors and Destructors

            public SourceEntry(
                [NotNull] KrlModelSourceManager<T> sourceManager,
                [NotNull] string filePath,
                IKrlSource defaultSource)
            {
                SourceManager = sourceManager ?? throw new ArgumentNullException(nameof(sourceManager));
                FilePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
                DefaultSource = defaultSource;
                registeredSources = new Stack<IKrlSource>();

                if (DefaultSource != null)
                {
                    // The default source is subscribed immediately because it is active while the
                    // stack is empty.
                    DefaultSource.Changed += SourceManager.OnSourceChanged;
                }
            }

            #endregion

            #region Properties

            /// <summary>
            /// Gets the default <see cref="IKrlSource"/>.
            /// </summary>
            [CanBeNull]
            public IKrlSource DefaultSource { get; private set; }

            /// <summary>
            /// Gets the file path.
            /// </summary>
            /// <value>The file path.</value>
            [NotNull]
            public string FilePath { get; }

            /// <summary>
            /// Gets whether this entry has any sources.
            /// </summary>
            public bool HasSources => registeredSources.Count > 0 || DefaultSource != null;

            /// <summary>
            /// Gets the <see cref="SourceManager"/> owning this <see cref="SourceEntry"/>.
            /// </summary>
            [NotNull]
            public KrlModelSourceManager<T> SourceManager { get; }

            #endregion

            #region Properties

            internal ILogger Logger { get; set; }

            #endregion

            #region Public Methods and Operators

            public IKrlSource GetActiveSource()
            {
                return registeredSources.Count > 0 ? registeredSources.Peek() : DefaultSource;
            }

            public IKrlSource PopSource()
            {
                if (registeredSources.Count > 0)
                {
                    IKrlSource source = registeredSources.Pop();
                    // The popped source was the active one, so only its handler has to be
                    // detached.
                    source.Changed -= SourceManager.OnSourceChanged;
                    (source as IKrlSourceNotifications)?.OnDeactivated();
                    (source as IKrlSourceNotifications)?.OnRemoved();
                    Logger.Debug(
                        $"The source {source.Name} was deactivated/removed for path {source.FilePath}.");

                    // Sources below the top whose files no longer exist are discarded until one
                    // exists, or the default is used.
                    IKrlSource activeSource = PopToNextExisting();
                    if (activeSource != null)
                    {
                        activeSource.Changed += SourceManager.OnSourceChanged;
                        (activeSource as IKrlSourceNotifications)?.OnActivated();
                        Logger.Debug(
                            $"The source {activeSource.Name} was activated for path {activeSource.FilePath}.");
                    }

                    // The manager is notified with the new active source; null there means the
                    // file has no source any more.
                    SourceManager.OnSourceUnregistered(FilePath, source, activeSource);
                    SourceManager.RaiseActiveSourceChanged(
                        new ActiveSourceChangedEventArgs(FilePath, activeSource, source));
                    return source;
                }

                return null;
            }

            public void PushSource([NotNull] IKrlSource source)
            {
                if (source == null) throw new ArgumentNullException(nameof(source));

                if (string.IsNullOrWhiteSpace(source.FilePath))
                    throw new ArgumentException(
                        "The FilePath of the specified source can not be null or empty.",
                        nameof(source));

                // Pushing the source that is already active does nothing, so no duplicate handlers
                // or notifications occur.
                IKrlSource oldActive = GetActiveSource();

                // don't push same source twice
                if (Equals(oldActive, source))
                {
                    return;
                }

                // deactivate old source
                if (oldActive != null)
                {
                    // Only the previous active source loses its handler, which keeps at most one
                    // subscription per path.
                    oldActive.Changed -= SourceManager.OnSourceChanged;
                    (oldActive as IKrlSourceNotifications)?.OnDeactivated();
                    Logger.Debug($"The source {oldActive.Name} was deactivated for path {oldActive.FilePath}.");
                }

                // activate new source
                source.Changed += SourceManager.OnSourceChanged;
                registeredSources.Push(source);
                (source as IKrlSourceNotifications)?.OnAdded();
                (source as IKrlSourceNotifications)?.OnActivated();
                Logger.Debug($"The source {source.Name} was pushed as active source for path {source.FilePath}.");

                // notify
                SourceManager.OnSourceRegistered(FilePath, source, oldActive);
                SourceManager.RaiseActiveSourceChanged(new ActiveSourceChangedEventArgs(FilePath, source, oldActive));

                // After a push, a default source whose file no longer exists is released, because
                // the pushed source now covers the path.
                RefreshDefaultSourceState();
            }

            #endregion

            internal void NotifySourceDeleted()
            {
                RefreshDefaultSourceState(true);
            }

            internal void RefreshDefaultSourceState(bool forceRemove = false)
            {
                if (DefaultSource == null)
                {
                    return;
                }

                // forceRemove releases the default even when its file still exists, as used for
                // delete notifications and disposal.
                if (forceRemove || !DefaultSource.Exists)
                {
                    DefaultSource.Changed -= SourceManager.OnSourceChanged;
                    (DefaultSource as IDisposable)?.Dispose();
                    DefaultSource = null;
                }
            }

            #region Methods

            protected virtual void Dispose(bool disposing)
            {
                if (!disposed)
                {
                    if (disposing)
                    {
                        RemoveAllSources();
                        RefreshDefaultSourceState(true);
                    }
                }

                // The flag is set even when disposing is false, so later calls do nothing.
                disposed = true;
            }

            #endregion

            #region Public Methods and Operators

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            #endregion

            #region Methods

            private IKrlSource PopToNextExisting()
            {
                while (registeredSources.Count > 0)
                {
                    IKrlSource source = registeredSources.Peek();
                    if (source.Exists)
                    {
                        return source;
                    }

                    // Discarded non-existing sources never had the handler attached, since only
                    // the top source was active.
                    registeredSources.Pop();
                    (source as IKrlSourceNotifications)?.OnDeactivated();
                    (source as IKrlSourceNotifications)?.OnRemoved();
                }

                // nothing else has been found so return DefaultSource
                RefreshDefaultSourceState();
                if (DefaultSource == null)
                {
                    // With no sources left at all, the entry is removed from the owner's registry.
                    SourceManager.RemoveSourceEntry(FilePath);
                }

                return DefaultSource;
            }

            private void RemoveAllSources()
            {
                while (registeredSources.Count > 0)
                {
                    var source = registeredSources.Pop();
                    source.Changed -= SourceManager.OnSourceChanged;
                    (source as IKrlSourceNotifications)?.OnDeactivated();
                    (source as IKrlSourceNotifications)?.OnRemoved();
                }
            }

            #endregion
        }
    }
}
