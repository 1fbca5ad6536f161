namespace BelneVel.ProjectMerge.UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;

    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.UIFramework;

    using BelneVel.CoreUtil.Logging;
    using BelneVel.Diff.ContextMerge.Files.Comparer;
    using BelneVel.Online;
    using BelneVel.ProjectMerge.MergeHelpers;
    using BelneVel.ProjectMerge.MergeHelpers.TreeNodes;

    /// <summary>
    /// The steps of the merge editor: waits until every controller's compared project is loaded,
    /// builds the merge tree of the loaded ones, and merges the chosen values into the project.
    /// </summary>
    internal class MergeEditorViewModel : INotifyPropertyChanged, IDisposable
    {
        private const string MergeStateDone = "done";

        private const string MergeStateStarted = "started";

        private readonly IObjectStore objectStore;

        private readonly MessageLogger logger;

        private readonly IContext mergeStateContext;

        private readonly SynchronizationContext synchronizationContext;

        private readonly object readyLock = new object();

        private IList<ProjectMergeManager> readyMergeManagers;

        private MergeTreeBaseNode selectedMergeTreeNode;

        private MergerState state;

        private bool hasDiffBuilderOptionsChanges;

        /// <summary>
        /// Initializes a new instance of the <see cref="MergeEditorViewModel"/> class.
        /// </summary>
        /// <param name="objectStore">The object store of the open project.</param>
        /// <param name="mergeManagers">One merge manager per controller.</param>
        /// <param name="componentFramework">The component framework.</param>
        /// <param name="logger">The logger of the merge.</param>
        /// <param name="mergeStateContext">The context told of the merge's start and end.</param>
        /// <param name="onlineDevices">The controllers on the network.</param>
        /// <param name="mergeEnvironment">The component that started the merge.</param>
        public MergeEditorViewModel(
            IObjectStore objectStore,
            IList<ProjectMergeManager> mergeManagers,
            ISyritiaComponentFramework componentFramework,
            MessageLogger logger,
            IContext mergeStateContext,
            IOnlineDevices onlineDevices,
            IProjectMergeManagerEnvironment mergeEnvironment)
        {
            this.objectStore = objectStore;
            this.MergeManagers = mergeManagers;
            this.logger = logger;
            this.mergeStateContext = mergeStateContext;
            this.synchronizationContext = SynchronizationContext.Current;
            this.TreeModel = new MergeTreeModel(componentFramework);
            foreach (var mergeManager in mergeManagers)
            {
                mergeManager.PropertyChanged += this.OnMergeManagerPropertyChanged;
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when every compared project is loaded and the merge tree is built.
        /// </summary>
        public event EventHandler ReadyForMerge;

        /// <summary>
        /// Gets a value indicating whether the next step can be taken.
        /// </summary>
        public bool CanContinue
        {
            get { return this.readyMergeManagers != null && this.state != MergerState.Done; }
        }

        /// <summary>
        /// Gets or sets the editor window the merge is shown in.
        /// </summary>
        public IEditorFrame2 EditorFrame { get; set; }

        /// <summary>
        /// Gets the diff builder of the selected node (the text diff of a file), or null.
        /// </summary>
        public DiffBuilder FileDiffBuilder
        {
            get { return this.selectedMergeTreeNode == null ? null : this.selectedMergeTreeNode.DiffBuilder; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the diff options were changed; setting it tells
        /// the editor to build the differences again.
        /// </summary>
        public bool HasDiffBuilderOptionsChanges
        {
            get
            {
                return this.hasDiffBuilderOptionsChanges;
            }

            set
            {
                this.hasDiffBuilderOptionsChanges = value;
                this.FirePropertyChanged("HasDiffBuilderOptionsChanges");
            }
        }

        /// <summary>
        /// Gets the merge managers, one per controller.
        /// </summary>
        public IList<ProjectMergeManager> MergeManagers { get; private set; }

        /// <summary>
        /// Gets the merge managers whose compared controller was found; null until all are loaded.
        /// </summary>
        public IList<ProjectMergeManager> ReadyMergeManagers
        {
            get { return this.readyMergeManagers; }
        }

        /// <summary>
        /// Gets or sets the node selected in the merge tree.
        /// </summary>
        public MergeTreeBaseNode SelectedMergeTreeNode
        {
            get
            {
                return this.selectedMergeTreeNode;
            }

            set
            {
                this.selectedMergeTreeNode = value;
                this.FirePropertyChanged("SelectedMergeTreeNode");
                this.FirePropertyChanged("FileDiffBuilder");
            }
        }

        /// <summary>
        /// Gets the merge tree: one controller node per ready merge manager.
        /// </summary>
        public MergeTreeModel TreeModel { get; private set; }

        /// <summary>
        /// Ends the merge without merging: closes the editor window.
        /// </summary>
        public void CancelMerge()
        {
            if (this.EditorFrame != null)
            {
                this.EditorFrame.Close();
            }
        }

        /// <summary>
        /// Merges the values chosen in the tree into the project and tells the merge state
        /// context ("started", then "done").
        /// </summary>
        public void DoMerge()
        {
            this.SetMergeState(MergeStateStarted);
            try
            {
                foreach (MergeTreeBaseNode node in this.TreeModel.GetChildren(null).OfType<MergeTreeBaseNode>())
                {
                    node.MergeOnlineValues();
                }
            }
            catch (Exception exception)
            {
                DebugLogger.WriteError(exception);
                this.logger.AddError(exception.Message);
            }

            this.state = MergerState.Done;
            this.SetMergeState(MergeStateDone);
            this.FirePropertyChanged("CanContinue");
        }

        /// <summary>
        /// Takes the next step: waits for the projects, then shows the differences, then merges.
        /// </summary>
        /// <returns>The step now shown.</returns>
        public MergerState DoNext()
        {
            switch (this.state)
            {
                case MergerState.None:
                case MergerState.GetDesiredMergeProjects:
                case MergerState.GetProjectsFromControllers:
                    this.state = this.readyMergeManagers == null ? MergerState.GetProjectsFromControllers : MergerState.GetDesiredUserChanges;
                    break;

                case MergerState.GetDesiredUserChanges:
                    this.DoMerge();
                    break;
            }

            return this.state;
        }

        /// <summary>
        /// Releases the merge tree and the managers' events.
        /// </summary>
        public void Dispose()
        {
            foreach (var mergeManager in this.MergeManagers)
            {
                mergeManager.PropertyChanged -= this.OnMergeManagerPropertyChanged;
            }

            this.selectedMergeTreeNode = null;
            this.TreeModel.Dispose();
        }

        /// <summary>
        /// Builds the merge tree once every merge manager has finished loading (progress 100).
        /// </summary>
        internal void BuildTreeWhenLoaded()
        {
            lock (this.readyLock)
            {
                if (this.readyMergeManagers != null || this.MergeManagers.Any(manager => manager.ProgressValue != 100))
                {
                    return;
                }

                var ready = this.MergeManagers.Where(manager => manager.SelectedMergeProjectType != SelectedMergeProject.DontMerge && manager.OnlineController != null).ToList();
                foreach (var mergeManager in ready)
                {
                    var node = new ControllerMergeNode(null, mergeManager, mergeManager.MatchType);
                    node.ComputeChanges((text, value) => mergeManager.ReportProgress(text, value));
                    this.TreeModel.AddChild(node);
                }

                this.readyMergeManagers = ready;
            }

            this.Post(() =>
            {
                this.FirePropertyChanged("ReadyMergeManagers");
                this.FirePropertyChanged("CanContinue");
                var handler = this.ReadyForMerge;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            });
        }

        private void OnMergeManagerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ProgressValue")
            {
                this.BuildTreeWhenLoaded();
            }
        }

        private void SetMergeState(string mergeState)
        {
            if (this.mergeStateContext != null)
            {
                this.mergeStateContext.Value = mergeState;
            }
        }

        private void Post(Action action)
        {
            if (this.synchronizationContext == null || this.synchronizationContext == SynchronizationContext.Current)
            {
                action();
            }
            else
            {
                this.synchronizationContext.Post(state => action(), null);
            }
        }

        private void FirePropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
