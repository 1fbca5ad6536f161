/*
 * Keeps a tree of repository nodes in step with a repository manager and with each repository's
 * connection and debugger state. RepositoriesViewModel is the root node: it adds and removes
 * RepositoryViewModel children when the manager reports added or deleted repositories, moving each
 * handler onto the dispatcher thread first. It subscribes to the manager's refresh events only
 * after the first refresh completes, and it detaches the add and delete handlers for the duration
 * of each refresh. Each RepositoryViewModel derives a ConnectionState from its active connection
 * target and debug states. It starts or stops an OutOfSyncLogic according to the
 * WatchOnlineChanges option and which nodes are expanded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Collections.Generic;
using BelneVel.CoreUtil.Diagnostics;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkOnline.Connections;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Debugging;
using BelneVel.WorkOnline.OnlineServices;
using BelneVel.WorkOnline.Repository;
using BelneVel.AtomsServices;

namespace BelneVel.WorkOnline.ViewModel
{
    /// <summary>
    /// Represents a repository.
    /// </summary>
    public sealed class RepositoryViewModel : ParentNodeViewModel, IModificationHolder
    {
        #region Fields

        /// <summary>
        /// The target whose AvailabilityChanged is currently subscribed. It is replaced only
        /// through RefreshActiveConnectionTarget, so exactly one target is subscribed at a time,
        /// and it is null when there is no connection manager or no active target.
        /// </summary>
        private IConnectionTarget activeConnectionTarget;
        private IConnectionManager connectionManager;

        private ConnectionState connectionState;
        private IFileRepository fileRepository;
        private bool isDebuggerAttached;
        private bool isHighlighted;
        /// <summary>
        /// Stays null when no active target existed at construction or when its construction threw,
        /// and every start and stop path then returns early.
        /// </summary>
        private OutOfSyncLogic outOfSyncLogic;
        private IDebugStates debugStates;

        #endregion

        /// <summary>
        /// Instantiates a new instance of this class.
        /// </summary>
        /// <param name="parent">Parent view-model. <see langword="null"/> in the case of RepositoriesViewModel</param>
        /// <param name="dispatcher"></param>
        /// <param name="fileRepository">File repository represented by this view-model.</param>
        /// <param name="treeManager"></param>
        public RepositoryViewModel(ParentNodeViewModel parent, [NotNull] IDispatcher dispatcher, IFileRepository fileRepository, ITreeManager treeManager)
            : base(parent, treeManager, dispatcher, true)
        {
            if (dispatcher == null)
            {
                throw new ArgumentNullException("dispatcher");
            }

            // The repository events are subscribed here and detached in Dispose; a missing
            // repository throws before any subscription is made.
            this.fileRepository = fileRepository ?? throw new ArgumentNullException("fileRepository");
            fileRepository.DirectoryAdded += OnDirectoryAdded;
            fileRepository.DirectoryDeleted += OnDirectoryDeleted;

            DisplayName = fileRepository.Name;
            // This is the starting state when the repository offers no connection manager, because
            // nothing below would set it otherwise.
            ConnectionState = ConnectionState.NoConnection;

            connectionManager = fileRepository.GetService<IConnectionManager>();
            if (connectionManager != null)
            {
                RefreshActiveConnectionTarget();
                connectionManager.ActiveConnectionChanged += OnActiveConnectionChanged;
            }

            DebugStates = fileRepository.GetService<IDebugStates>();
            if (DebugStates != null)
            {
                RefreshConnectionState();

                DebugStates.IsDebuggerAttachedChanged += OnIsDebuggerAttachedChanged;
            }

            // Must run after the active target is resolved, because OutOfSyncLogic is only created
            // when a target exists.
            SetupOutOfSyncLogic();
            IsExpanded = true;
        }

        /// <summary>
        /// Gets modification records of descendants of the repository.
        /// </summary>
        /// <returns>Modification records of descendants of the repository.</returns>
        public IEnumerable<Modification> GetModifications()
        {
            // Lazy iterator: children are walked depth-first in Children order each time the
            // result is enumerated, and children that are not IModificationHolder are skipped.
            foreach (IModificationHolder child in Children.OfType<IModificationHolder>())
            {
                foreach (Modification modification in child.GetModifications())
                {
                    yield return modification;
                }
            }
        }

        /// <summary>
        /// Gets connection state of the target of this repository.
        /// </summary>
        public ConnectionState ConnectionState
        {
            get => connectionState;
            set
            {
                // The equality guard means PropertyChanged fires only on a real change; the other
                // properties below follow the same pattern.
                if (value == connectionState)
                {
                    return;
                }

                connectionState = value;
                FirePropertyChanged(() => ConnectionState);
            }
        }

        public IDebugStates DebugStates
        {
            get => debugStates;
            set
            {
                if (value == debugStates)
                {
                    return;
                }

                debugStates = value;
                FirePropertyChanged(() => DebugStates);
            }
        }

        /// <summary>
        /// Gets the file repository represented by this view-model.
        /// </summary>
        public IFileRepository FileRepository => fileRepository;

        /// <summary>
        /// Gets whether a debugger is attached to the target of this repository.
        /// </summary>
        public bool IsDebuggerAttached
        {
            get => isDebuggerAttached;
            private set
            {
                if ( isDebuggerAttached == value )
                {
                    return;
                }

                isDebuggerAttached = value;
                FirePropertyChanged( ()=> IsDebuggerAttached );
            }
        }

        public bool IsHighlighted
        {
            get => isHighlighted;
            set
            {
                if (value == isHighlighted)
                {
                    return;
                }

                isHighlighted = value;
                FirePropertyChanged(() => IsHighlighted);
            }
        }

        public override object NodeObject => FileRepository;

        public Object Tag {get;set;}
        
        public override object ToolTip
        {
            get
            {
                // Only the two known target types produce a description; any other target type, or
                // no active target, yields a null tooltip.
                KrcConnectionTarget krcConnectionTarget = activeConnectionTarget as KrcConnectionTarget;
                if (krcConnectionTarget != null)
                {
                    var wrapper = new KrcConnectionTargetDescriptionWrapper(krcConnectionTarget);
                    return wrapper.GetDescription();
                }

                FolderConnectionTarget folderConnectionTarget = activeConnectionTarget as FolderConnectionTarget;
                if (folderConnectionTarget != null)
                {
                    var wrapper = new FolderConnectionTargetDescriptionWrapper(folderConnectionTarget);
                    return wrapper.GetDescription();
                }

                return null;
            }
        }
        
        /// <summary>
        /// Maps a modification to the tree node of its containing directory by matching directory
        /// names level by level, returning null if any level has no name or no matching child node.
        /// </summary>
        public ParentNodeViewModel GetParentForModification(Modification modification)
        {
            List<Modification> parents = new List<Modification>(5);
            DirectoryModification parent;
            // Collects the ancestors nearest-first, so parents[0] is the direct parent and the
            // last entry is the topmost directory.
            for (parent = modification.Parent; parent != null; parent = parent.Parent)
            {
                parents.Add(parent);
            }

            ParentNodeViewModel parentNode = this;
            // Starts at Count - 2 because the topmost ancestor corresponds to this repository node
            // itself. Example: parents [b, a, top] matches "a" under this node, then "b" under
            // that node, and returns b's node. With zero or one ancestors the loop does not run
            // and this node is returned.
            for (int i = parents.Count - 2; i >= 0; i--)
            {
                string parentName = parents[i].CurrentName;
                if (parentName == null)
                {
                    return null;
                }

                parentNode = parentNode.Children.OfType<ParentNodeViewModel>().FirstOrDefault(p => parentName.Equals(p.ModificationName));
                if (parentNode == null)
                {
                    return null;
                }
            }

            return parentNode;
        }

        /// <summary>
        /// Invoked when a child has been collapsed.
        /// </summary>
        internal void ChildCollapsed()
        {
            if (outOfSyncLogic == null)
            {
                return;
            }

            // Stops the watch only when no child is left expanded; if the option is off the logic
            // was already stopped by OnOptionsChanged.
            if (Children.Any(c => c.IsExpanded) == false)
            {
                if (Options.WatchOnlineChanges)
                {
                    outOfSyncLogic.Stop();
                }
            }
        }

        /// <summary>
        /// Invoked when a child has been expanded.
        /// </summary>
        internal void ChildExpanded()
        {
            if (outOfSyncLogic == null)
            {
                return;
            }

            // Any child expansion starts the watch while the option is on; ChildCollapsed and
            // OnCollapsed are the paths that stop it.
            if (Options.WatchOnlineChanges)
            {
                outOfSyncLogic.Start();
            }
        }

        /// <summary>
        /// Detaches every handler this node attached and disposes the out-of-sync logic, so a
        /// removed node no longer reacts to repository, connection or debugger events.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ( fileRepository != null )
                {
                    fileRepository.DirectoryAdded -= OnDirectoryAdded;
                    fileRepository.DirectoryDeleted -= OnDirectoryDeleted;
                    fileRepository = null;
                }
                if ( connectionManager != null )
                {
                    connectionManager.ActiveConnectionChanged -= OnActiveConnectionChanged;
                    connectionManager = null;
                }
                if ( activeConnectionTarget != null )
                {
                    activeConnectionTarget.AvailabilityChanged -= OnTargetAvailabilityChanged;
                    activeConnectionTarget = null;
                }
                if ( outOfSyncLogic != null )
                {
                    outOfSyncLogic.Dispose();
                    outOfSyncLogic = null;
                }
                
                if (DebugStates != null)
                {
                    DebugStates.IsDebuggerAttachedChanged -= OnIsDebuggerAttachedChanged;
                    // Setting the property to null also raises PropertyChanged for DebugStates.
                    DebugStates = null;
                }
            }

            base.Dispose(disposing);
        }

        protected override void OnCollapsed()
        {
            if (outOfSyncLogic == null)
            {
                return;
            }

            // Collapsing the repository node stops watching even if children stay expanded;
            // OnExpanded restarts it in that case.
            if (Options.WatchOnlineChanges)
            {
                outOfSyncLogic.Stop();
            }
        }

        protected override void OnExpanded()
        {
            if (outOfSyncLogic == null)
            {
                return;
            }

            // Reuses ChildExpanded so the restart also honours the WatchOnlineChanges option.
            if (Children.Any(c => c.IsExpanded))
            {
                ChildExpanded();
            }
        }

        protected override void OnOptionsChanged(string changedOption)
        {
            // Only this option affects the watch; turning it on starts watching only if some child
            // is expanded, and turning it off always stops it.
            if ( changedOption == "WatchOnlineChanges" )
            {
                if ( outOfSyncLogic == null )
                {
                    return;
                }

                if (Options.WatchOnlineChanges)
                {
                    if (Children.Any(c => c.IsExpanded))
                    {
                        outOfSyncLogic.Start();
                    }
                }
                else
                {
                    outOfSyncLogic.Stop();
                }
            }
        }

        private void OnActiveConnectionChanged(object sender, EventArgs e)
        {
            RefreshActiveConnectionTarget();
        }

        private void OnDirectoryAdded(object sender, DirectoryChangedEventArgs e)
        {
            // Only mirror directory changes rebuild the node. Invoke runs Refresh on the
            // dispatcher thread and waits until it finishes.
            if ( e.IsMirror )
            {
                Dispatcher.Invoke((Action)Refresh);
            }
        }

        private void OnDirectoryDeleted(object sender, DirectoryChangedEventArgs e)
        {
            if ( e.IsMirror )
            {
                Dispatcher.Invoke((Action)Refresh);
            }
        }

        private void OnTargetAvailabilityChanged(object sender, EventArgs e)
        {
            RefreshConnectionState();
        }

        private void OnIsDebuggerAttachedChanged( object sender, EventArgs eventArgs )
        {
            RefreshConnectionState();
        }

        private void RefreshActiveConnectionTarget()
        {
            // Detaching from the old target first keeps a replaced target from updating this
            // node's state.
            if (activeConnectionTarget != null)
            {
                activeConnectionTarget.AvailabilityChanged -= OnTargetAvailabilityChanged;
            }

            // Without a connection manager the previous target is kept and re-subscribed below,
            // leaving the subscription unchanged.
            if ( connectionManager != null )
            {
                activeConnectionTarget = connectionManager.GetActiveConnectionTarget();
            }

            if (activeConnectionTarget != null)
            {
                activeConnectionTarget.AvailabilityChanged += OnTargetAvailabilityChanged;
            }

            RefreshConnectionState();
        }

        /// <summary>
        /// Priority order: no target gives NoConnection; an attached debugger gives
        /// DebuggerAttached even when the target is unavailable; otherwise availability decides
        /// between Connected and Offline.
        /// </summary>
        private void RefreshConnectionState()
        {
            if (activeConnectionTarget == null)
            {
                ConnectionState = ConnectionState.NoConnection;
            }
            else if (DebugStates != null && DebugStates.IsDebuggerAttached)
            {
                ConnectionState = ConnectionState.DebuggerAttached;
            }
            else
            {
                ConnectionState = activeConnectionTarget.IsAvailable ? ConnectionState.Connected : ConnectionState.Offline;
            }

            // Computed apart from ConnectionState, so it can be true while the state shows
            // NoConnection.
            IsDebuggerAttached = DebugStates != null  && DebugStates.IsDebuggerAttached ;
        }

        private void SetupOutOfSyncLogic()
        {
            // Any exception from creating or starting the logic is logged and swallowed. If the
            // constructor threw, outOfSyncLogic stays null; if Start threw, it exists but is not
            // running.
            try
            {
                if ( activeConnectionTarget != null )
                {
                    outOfSyncLogic = new OutOfSyncLogic(FileRepository, activeConnectionTarget);

                    if ( Options.WatchOnlineChanges )
                    {
                        // Watching starts here only when the option is on, this node is expanded
                        // and at least one child is expanded, matching the rule the expand and
                        // collapse handlers keep.
                        if (IsExpanded)
                        {
                            if (Children.Any(c => c.IsExpanded))
                            {
                                outOfSyncLogic.Start();   
                            }
                        }
                    }
                }
            }
            catch (Exception e) 
            {
                TraceLogger.Error(e.ToString());
            }
        }
    }

    /// <summary>
    /// Extensions for NodeState.
    /// </summary>
    public static class NodeStateExtensions
    {
        /// <summary>
        /// Check if <paramref name="state"/> contains <paramref name="flag"/>.
        /// </summary>
        /// <param name="state">Value.</param>
        /// <param name="flag">Flag.</param>
        /// <returns><see langword="true"/> if <paramref name="state"/> contains <paramref name="flag"/>, otherwise <see langword="false"/>.</returns>
        public static bool Contains(this NodeState state, NodeState flag)
        {
            // True when the two values share at least one bit. Example: state A|B with flag B
            // gives a nonzero result, so true; a zero flag always gives false, and a multi-bit
            // flag is true on any overlap.
            return (state & flag) > 0;
        }
    }

    /// <summary>
    /// ViewModel which represents all repositories.
    /// </summary>
    public sealed class RepositoriesViewModel : ParentNodeViewModel
    {
        private bool isUpdating;
        private bool repositoriesAvailable;
        private string repositoriesPath;

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="repositoryManager">Repository manager to visualize.</param>
        /// <param name="dispatcher"></param>
        /// <param name="treeManager"></param>
        public RepositoriesViewModel([NotNull] IRepositoryManager repositoryManager, IDispatcher dispatcher, ITreeManager treeManager)
            : base( null, treeManager, dispatcher, true)
        {

            if (repositoryManager == null)
            {
                throw new ArgumentNullException("repositoryManager");
            }

            // The command parameter is ignored; executing the command starts an asynchronous
            // manager refresh.
            RefreshCommand = new RelayCommand( o=> {Refresh();});
            ExpandCommand = new RelayCommand(o => {Expand();});

            RepositoryManager = repositoryManager;
            RepositoriesAvailable = RepositoryManager.RootDirectoryAvailable;

            NodeComparer = new RepositoryNodeViewModelViewComparer();

            IsExpanded = true;
            IsUpdating = true;
            RepositoriesAvailable = true;
            // The refresh event handlers are attached only inside this callback, so refresh events
            // raised before the first refresh completes are not handled.
            RepositoryManager.RegisterRefreshCompletedCallback(OnFirstRefreshCompleted);
        }

        public IRepositoryManager RepositoryManager { get; }

        public ICommand ExpandCommand { get; }

        /// <summary>
        /// Refreshes this view-model and all <see cref="RepositoryViewModel"/>s child of this view-model.
        /// </summary>
        public ICommand RefreshCommand { get; }
        
        public override object NodeObject => null;

        /// <summary>
        /// Gets whether this instance is updating it's internal repository data structure.
        /// </summary>
        public bool IsUpdating
        {
            get => isUpdating;
            private set
            {
                if (isUpdating == value)
                {
                    return;
                }

                isUpdating = value;
                FirePropertyChanged(() => IsUpdating);
            }
        }

        /// <summary>
        /// Gets whether all repositories are available.
        /// </summary>
        /// <remarks>
        /// If <see langword="false"/> and the process does not continue a hint to create a folder for all repositories should be shown.
        /// </remarks>
        public bool RepositoriesAvailable
        {
            get => repositoriesAvailable;
            set
            {
                if (repositoriesAvailable == value)
                {
                    return;
                }

                repositoriesAvailable = value;
                FirePropertyChanged(()=>RepositoriesAvailable);
            }
        }

        public override void Refresh()
        {
            // The base refresh is not called here. Rebuilding children happens in
            // UpdateAfterRefreshCompleted once the manager raises RefreshCompleted.
            RepositoryManager.RefreshAsync();
        }

        public string RepositoriesPath
        {
            get => repositoriesPath;
            set
            {
                if (value == repositoriesPath)
                {
                    return;
                }

                repositoriesPath = value;
                FirePropertyChanged(() => RepositoriesPath);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing handlers that were never attached is harmless for events, so this works
                // whether or not the first refresh completed.
                RepositoryManager.RepositoryAdded -= OnRepositoryAdded;
                RepositoryManager.RepositoryDeleted -= OnRepositoryDeleted;
                RepositoryManager.RefreshStarted -= OnRefreshStarted;
                RepositoryManager.RefreshCompleted -= OnRefreshCompleted;
            }

            base.Dispose(disposing);
        }

        private void OnRefreshStarted(object sender, EventArgs e)
        {
            // While the manager refreshes, repository add and delete notifications are ignored;
            // the full rebuild after completion brings the children up to date.
            RepositoryManager.RepositoryAdded -= OnRepositoryAdded;
            RepositoryManager.RepositoryDeleted -= OnRepositoryDeleted;

            IsUpdating = true;
            RepositoriesAvailable = true;
        }

        private void OnFirstRefreshCompleted()
        {
            RepositoryManager.RefreshStarted += OnRefreshStarted;
            RepositoryManager.RefreshCompleted += OnRefreshCompleted;

            UpdateAfterRefreshCompleted();
        }

        private void OnRefreshCompleted(object sender, EventArgs e)
        {
            UpdateAfterRefreshCompleted();
        }

        private void UpdateAfterRefreshCompleted()
        {
            // Paired with the removal in OnRefreshStarted, so one subscription per handler exists
            // between refreshes.
            RepositoryManager.RepositoryAdded += OnRepositoryAdded;
            RepositoryManager.RepositoryDeleted += OnRepositoryDeleted;

            IsUpdating = false;

            // returns a string like c:/repositories
            RepositoriesPath = RepositoryManager.RootPath;

            // returns true if root folder exists
            RepositoriesAvailable = RepositoryManager.RootDirectoryAvailable;

            // Rebuilds the child nodes from the refreshed manager state after the flags and path
            // have been updated.
            base.Refresh();
        }

        private void OnRepositoryAdded(object sender, RepositoryManagerChangedEventArgs e)
        {
            // Re-enters itself on the dispatcher thread and waits, because Children may only be
            // changed there.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<object, RepositoryManagerChangedEventArgs>(OnRepositoryAdded), sender, e);
                return;
            }

            var rvm = new RepositoryViewModel(this, Dispatcher, e.ChangedFileRepository, TreeManager);
            // The comparer picks the index that keeps children in its sort order, computed against
            // a list copy of the current children.
            int newPosition = NodeComparer.GetPosition(rvm, this.Children.Where(c => c != this).ToList());

            Children.Insert(newPosition, rvm);
        }

        private void OnRepositoryDeleted(object sender, RepositoryManagerChangedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<object, RepositoryManagerChangedEventArgs>(OnRepositoryDeleted), sender, e);
                return;
            }

            // Nodes are matched by repository equality. When no node matches, nothing happens;
            // otherwise the node is removed from the tree and then disposed so it drops its event
            // subscriptions.
            RepositoryViewModel rvm = Children.OfType<RepositoryViewModel>().FirstOrDefault(rv => rv.FileRepository.Equals(e.ChangedFileRepository));
            if (rvm != null)
            {
                rvm.Remove();
                rvm.Dispose();
            }
        }

        void Expand()
        {
        }
    }
}
