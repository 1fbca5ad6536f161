using System;
using System.Collections.Concurrent;
using System.Linq;
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// Provides a base class for <see cref="KrlModel"/> managers.
    /// </summary>
    /// <typeparam name="T">
    /// The type of the owner associated with the model. In case of workcells usually the <see cref="Uri"/>.
    /// </typeparam>
    public abstract class KrlModelManager<T> : KrlModelSourceManager<T>, IKrlModelManager
        where T : class
    {
        #region Fields

        private bool updateInProgress;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlModelManager{T}"/> class.
        /// </summary>
        protected KrlModelManager()
        {
            Models = new ConcurrentDictionary<T, LazyModel>();
            UpdateMode = ModelUpdateMode.Asynchronous;
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Is raised when the model has changed.
        /// </summary>
        public event EventHandler<ModelChangedEventArgs> ModelChanged;

        /// <summary>
        /// Is raised when the state if <see cref="UpdateInProgress"/> has changed.
        /// </summary>
        public event EventHandler UpdateInProgressChanged;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Gets the <see cref="LazyModel"/> used by this manager assigned with the specified
        /// <paramref name="fileOrModelPath"/>..
        /// </summary>
        /// <param name="fileOrModelPath">The KRL module file path or model path.</param>
        /// <returns>The <see cref="LazyModel"/> assigned with the specified <paramref name="fileOrModelPath"/>.</returns>
        public ILazyLoadingModel GetModel(string fileOrModelPath)
        {
            var owner = GetOwner(fileOrModelPath);
            if (owner == null)
            {
                return null;
            }

            LazyModel lazyModel;

            if (Models.TryGetValue(owner, out lazyModel))
            {
                if (lazyModel != null)
                {
                    return lazyModel;
                }

                // A stored null entry is treated as absent and dropped so that a real model can be
                // created in its place.
                Models.TryRemove(owner, out lazyModel);
            }

            // The factory methods must not return null; a null result is turned into an exception
            // instead of storing a broken entry.
            var krlModel = CreateKrlModel(owner, fileOrModelPath)
                           ?? throw new InvalidOperationException(
                               "The CreateKrlModel method must return a valid KrlModel.");

            lazyModel = CreateLazyModel(owner, krlModel)
                        ?? throw new InvalidOperationException(
                            "The CreateLazyModel method must return a valid LazyModel.");

            // The hook runs before the model is published in the dictionary, so other callers
            // never see a model that the hook has not yet seen.
            OnModelCreated(lazyModel);

            lazyModel.Logger = Logger;
            // If another thread added a model for the same owner first, TryAdd fails and this call
            // returns the stored model; the newly built model is then disposed without being
            // registered or loaded.
            if (Models.TryAdd(owner, lazyModel))
            {
                // The handlers are attached only after a successful add, so that RemoveOwner can
                // detach exactly what was attached here.
                lazyModel.SourceNotFound += OnSourceNotFound;
                lazyModel.UpdateFailed += OnUpdateFailed;
                lazyModel.IsUpdatingChanged += OnIsUpdatingChanged;
                // The requested path is passed in addition to the owner's initial paths, so that
                // it gets loaded even when it is not among them.
                lazyModel.BeginLoad(GetInitialFilePaths(owner), new[] { fileOrModelPath });
                // The Changed handler of the inner model is attached only once loading has
                // finished, so ModelChanged is not raised for the initial load.
                lazyModel.RegisterLoadedCallback(OnModelLoaded, null);

                return lazyModel;
            }

            if (Models.TryGetValue(owner, out var existingModel) && existingModel != null)
            {
                lazyModel.Dispose();
                return existingModel;
            }

            throw new InvalidOperationException($"Could not add the LazyModel for owner {owner}.");
        }


        public IKrlModule GetModule(string filePath)
        {
            return GetModule(filePath, false);
        }

        public IKrlModule GetModule(string filePath, bool ensureParsedModule)
        {
            // Paths that are not KRL files return null without creating a model for their owner.
            return filePath.IsKrlFile() ? GetModel(filePath)?.GetModule(filePath, ensureParsedModule) : null;
        }

        /// <summary>
        /// Returns true if this manager contains a <see cref="LazyModel"/> for the associated owner.
        /// </summary>
        /// <param name="fileOrModelPath">The KRL module file path or model path.</param>
        /// <returns>True if this manager contains a model for the associated owner; otherwise, false.</returns>
        public virtual bool Contains(string fileOrModelPath)
        {
            var owner = GetOwner(fileOrModelPath);
            // A null value stored under the owner counts as not contained.
            return owner != null && Models.TryGetValue(owner, out var model) && model != null;
        }

        /// <summary>
        /// Removes the <see cref="LazyModel"/> for the associated owner of the specified
        /// <paramref name="fileOrModelPath"/>.
        /// </summary>
        /// <param name="fileOrModelPath">The KRL module file path or model path.</param>
        /// <returns>
        /// True if a model for the associated owner of the specified <paramref name="fileOrModelPath"/> has been
        /// removed; otherwise, false.
        /// </returns>
        public virtual bool Remove(string fileOrModelPath)
        {
            var owner = GetOwner(fileOrModelPath);
            return owner != null && RemoveOwner(owner);
        }

        public void SuppressUpdate(string fileOrModelPath)
        {
            GetModelWhenCreated(fileOrModelPath)?.SuppressUpdate();
        }

        public void ResumeUpdate(string fileOrModelPath)
        {
            GetModelWhenCreated(fileOrModelPath)?.ResumeUpdate();
        }

        /// <summary>
        /// Updates the file specified by its <paramref name="filePath"/>.
        /// </summary>
        /// <param name="filePath">The path of the file to update.</param>
        public void Update(string filePath)
        {
            GetModelWhenCreated(filePath)?.Update(filePath, UpdateMode);
        }

        /// <summary>
        /// Gets whether this manager is currently updating one or more <see cref="LazyModel"/>.
        /// </summary>
        public bool UpdateInProgress
        {
            get => updateInProgress;

            set
            {
                // The event is raised only when the value really flips, so repeated refreshes with
                // the same result stay silent.
                if (value == updateInProgress)
                {
                    return;
                }

                updateInProgress = value;
                UpdateInProgressChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the active <see cref="IKrlSource"/> for the specified file path.
        /// </summary>
        /// <param name="filePath">An absolute file path.</param>
        /// <returns>The <see cref="IKrlSource"/> for the specified file path.</returns>
        public override IKrlSource GetActiveSource(string filePath)
        {
            // Without a model for the path's owner no source is reported, even when the registry
            // holds an entry for it.
            return Contains(filePath) ? base.GetActiveSource(filePath) : null;
        }

        /// <summary>
        /// Gets or sets the <see cref="ModelUpdateMode"/>.
        /// </summary>
        public ModelUpdateMode UpdateMode { get; set; }

        public bool SupportIgnoreKrlModelParameter { get; set; } = true;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the model mapping.
        /// </summary>
        /// <value>The model mapping.</value>
        protected ConcurrentDictionary<T, LazyModel> Models { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Clears all models.
        /// </summary>
        protected virtual void ClearModels()
        {
            // The keys are copied first, so RemoveOwner can change the dictionary while the loop
            // runs.
            var owners = Models.Keys.ToArray();
            foreach (var owner in owners)
            {
                RemoveOwner(owner);
            }
        }

        /// <summary>
        /// Creates the <see cref="KrlModel"/> to be used for the specified owner.
        /// </summary>
        /// <param name="owner">The owner use to create the model.</param>
        /// <param name="filePath">The KRL module file path.</param>
        /// <returns>A new instance of the <see cref="KrlModel"/> class.</returns>
        protected virtual KrlModel CreateKrlModel(T owner, string filePath)
        {
            return KrlModel.ForKrlModelManager(this).WithDefaultSystemModulesProvider().Build();
        }

        /// <summary>
        /// Creates the <see cref="LazyModel"/> to be used for the specified owner.
        /// </summary>
        /// <param name="owner">The owner use to create the model.</param>
        /// <param name="krlModel">The <see cref="KrlModel"/> to be used by the created <see cref="LazyModel"/>.</param>
        /// <returns>A new instance of the <see cref="LazyModel"/> class.</returns>
        protected virtual LazyModel CreateLazyModel(T owner, KrlModel krlModel)
        {
            return new LazyModel(krlModel, this) { Logger = Logger };
        }

        protected LazyModel GetModelWhenCreated(string fileOrModelPath)
        {
            var owner = GetOwner(fileOrModelPath);
            // Unlike GetModel, this never creates a model; it returns null when the owner or its
            // model is absent.
            return owner != null && Models.TryGetValue(owner, out var lazyModel) ? lazyModel : null;
        }

        protected void NotifyFileCreated([NotNull] string filePath)
        {
            NotifyFileCreated(filePath, UpdateMode);
        }

        protected void NotifyFileCreated([NotNull] string filePath, ModelUpdateMode updateMode)
        {
            if (filePath == null) throw new ArgumentNullException(nameof(filePath));
            if (!filePath.IsKrlFile())
            {
                return;
            }

            // A created file only refreshes a model that already exists; no model is created for
            // it.
            GetModelWhenCreated(filePath)?.Update(filePath, updateMode);
        }

        protected void NotifyFileDeleted([NotNull] string filePath)
        {
            if (filePath == null) throw new ArgumentNullException(nameof(filePath));
            if (!filePath.IsKrlFile())
            {
                return;
            }

            var lazyModel = GetModelWhenCreated(filePath);
            if (lazyModel != null)
            {
                lazyModel.RemoveFile(filePath);
                // The file is dropped from the model before its default source is released, and
                // only when the owner's model exists.
                NotifySourceDeleted(filePath);
            }
        }

        protected void NotifyFileMoved([NotNull] string oldPath, [NotNull] string newPath)
        {
            if (oldPath == null) throw new ArgumentNullException(nameof(oldPath));
            if (newPath == null) throw new ArgumentNullException(nameof(newPath));
            // Without a model for the old path's owner the move is ignored, even if the new path
            // belongs to an owner that has a model.
            var lazyModel = GetModelWhenCreated(oldPath);
            if (lazyModel == null)
            {
                return;
            }

            // Moving to a path that is not a KRL file is treated as deleting the old file.
            if (newPath.IsKrlFile())
            {
                MoveInternal(lazyModel, oldPath, newPath);
                return;
            }

            NotifyFileDeleted(oldPath);
        }

        /// <summary>
        /// Is called when the specified path can not be resolved in any source.
        /// </summary>
        /// <param name="filePath">The missing file path.</param>
        protected virtual void OnMissingSource(string filePath)
        {
        }

        /// <summary>
        /// Is called when a <see cref="LazyModel"/> is created.
        /// </summary>
        /// <param name="lazyModel">The lazy model.</param>
        protected virtual void OnModelCreated(LazyModel lazyModel)
        {
        }

        protected override void OnSourceChanged(object sender, [NotNull] KrlSourceChangedEventArgs e)
        {
            if (e == null) throw new ArgumentNullException(nameof(e));
            // The update mode carried by the event takes precedence; otherwise the manager's
            // UpdateMode is used.
            GetModelWhenCreated(e.FilePath)?.Update(e.FilePath, e.UpdateMode ?? UpdateMode);
        }

        protected override void OnSourceRegistered(string filePath, IKrlSource source, IKrlSource previousSource)
        {
            // The model is refreshed before the base hook runs, so it reads the newly pushed
            // source.
            GetModelWhenCreated(filePath)?.Update(filePath, UpdateMode);
            base.OnSourceRegistered(filePath, source, previousSource);
        }

        protected override void OnSourceUnregistered(string filePath, IKrlSource source, IKrlSource activeSource)
        {
            // A null active source means no source is left for the path, so the file is taken out
            // of the model instead of being re-read.
            if (activeSource == null)
            {
                RemoveFile(filePath);
            }
            else
            {
                GetModelWhenCreated(filePath)?.Update(filePath, UpdateMode);
            }

            base.OnSourceUnregistered(filePath, source, activeSource);
        }

        /// <summary>
        /// Is called when an <see cref="UpdateFailedEventArgs"/> is raised. The default implementation will re-throw
        /// the exception.
        /// </summary>
        /// <param name="e">The event args.</param>
        protected virtual void OnUpdateFailed([NotNull] UpdateFailedEventArgs e)
        {
            if (e == null) throw new ArgumentNullException(nameof(e));
            // By default a failed update turns into an exception raised from inside the
            // update-failed event handler.
            throw new InvalidOperationException($"The update of the file path {e.FilePath} failed.", e.Exception);
        }

        protected void RemoveFile(string filePath)
        {
            if (GetOwner(filePath) != null)
            {
                GetModelWhenCreated(filePath)?.RemoveFile(filePath);
            }
        }

        protected virtual bool RemoveOwner(T owner)
        {
            // Only the caller that actually removes the entry detaches the handlers and disposes
            // the model, so concurrent removals dispose it at most once.
            if (!Models.TryRemove(owner, out var lazyModel))
            {
                return false;
            }

            if (lazyModel == null)
            {
                return false;
            }

            lazyModel.SourceNotFound -= OnSourceNotFound;
            lazyModel.UpdateFailed -= OnUpdateFailed;
            lazyModel.IsUpdatingChanged -= OnIsUpdatingChanged;
            // This handler may never have been attached if the load had not finished; removing a
            // handler that was never added has no effect.
            lazyModel.Model.Changed -= OnModelChanged;
            lazyModel.Dispose();
            // The owner's source registry is dropped after the model is disposed.
            NotifySourcesOwnerDeleted(owner);
            return true;
        }

        private void MoveInternal(LazyModel lazyModel, string oldPath, string newPath)
        {
            var module = lazyModel.GetModule(oldPath);
            if (module != null)
            {
                // module is a KRL module - either a system module or normal module
                if (module.HasSourceFile() && module.HasDatFile())
                {
                    // a full module - remove old KRL file without replacing it with other sources and update new path
                    NotifyFileDeleted(oldPath);
                    lazyModel.Update(newPath, UpdateMode);
                }
                else
                {
                    // either a direct module or a system module - may or may not be replaced with other sources
                    if (lazyModel.GetModule(newPath) == null)
                    {
                        // A module with no counterpart at the new path keeps its parsed state and
                        // is renamed rather than reparsed; only the old default source is
                        // released.
                        NotifySourceDeleted(oldPath);
                        lazyModel.Model.RenameModule(oldPath, newPath);
                    }
                    else
                    {
                        // A module already known at the new path is reloaded from there, and the
                        // old entry is deleted.
                        NotifyFileDeleted(oldPath);
                        lazyModel.Update(newPath, UpdateMode);
                    }
                }
            }
            else
            {
                // KRL file not in model
                lazyModel.Update(newPath, UpdateMode);
            }
        }

        private void OnIsUpdatingChanged(object sender, EventArgs e)
        {
            RefreshUpdateInProgress();
        }

        private void OnModelChanged(object sender, ModelChangedEventArgs e)
        {
            ModelChanged?.Invoke(this, e);
        }

        private void OnModelLoaded(ILazyLoadingModel lazyModel, object userState)
        {
            lazyModel.Model.Changed += OnModelChanged;
        }

        private void OnSourceNotFound(object sender, SourceNotFoundEventArgs e)
        {
            OnMissingSource(e.FilePath);
        }

        private void OnUpdateFailed(object sender, UpdateFailedEventArgs e)
        {
            OnUpdateFailed(e);
        }

        /// <summary>
        /// Creates the default <see cref="IKrlSource"/> for the specified file path.
        /// </summary>
        /// <param name="filePath">The file path to the KRL file.</param>
        /// <returns>A new instance of a <see cref="IKrlSource"/> containing the file path.</returns>
        protected abstract override IKrlSource CreateDefaultSource(string filePath);

        /// <summary>
        /// Gets the paths of the file that should be used to instantiate the <see cref="KrlModel"/>.
        /// </summary>
        /// <param name="owner">The owner to get the files for.</param>
        /// <returns>A sequence of KRL module file paths.</returns>
        protected abstract System.Collections.Generic.IEnumerable<string> GetInitialFilePaths(T owner);

        private void RefreshUpdateInProgress()
        {
            // The flag is recomputed over all models rather than toggled, so overlapping updates
            // of several models are counted correctly.
            UpdateInProgress = Models.Values.Any(x => x != null && x.IsUpdating);
        }

        #endregion
    }
}
