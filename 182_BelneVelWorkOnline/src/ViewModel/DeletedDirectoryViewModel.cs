namespace BelneVel.WorkOnline.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using JetBrains.Annotations;

    using BelneVel.CoreUtil.Windows;
    using BelneVel.WorkOnline.Contracts;
    using BelneVel.WorkOnline.Properties;

    /// <summary>
    /// Wraps the modification for a directory to the TreeView model.
    /// </summary>
    public sealed class DeletedDirectoryViewModel : DirectoryViewModel, IModificationHolder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeletedDirectoryViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent of this node.</param>
        /// <param name="modification">The directory modification for which to create the node.</param>
        /// <param name="treeManager">The tree manager to use for the directory.</param>
        /// <param name="dispatcher">Dispatcher to dispatch changes to correct thread.</param>
        public DeletedDirectoryViewModel(ParentNodeViewModel parent, ITreeManager treeManager, IDispatcher dispatcher, [NotNull] DirectoryModification modification)
            : base(parent, treeManager, dispatcher, true)
        {
            // The modification is required because events are subscribed to it and the display
            // name is read from it.
            if (modification == null)
            {
                throw new ArgumentNullException("modification");
            }

            this.Modification = modification;
            // These subscriptions are undone in Dispose so the modification does not keep this
            // node alive.
            this.Modification.TypeChanged += this.OnTypeChanged;
            this.Modification.Removed += this.OnRemoved;
            this.Modification.ModificationAdded += this.OnModificationAdded;

            this.DisplayName = this.Modification.CurrentName;

            // Visibility follows the ShowDeletedNodes option and is updated again in
            // OnOptionsChanged.
            this.IsVisible = this.Options.ShowDeletedNodes;

            // A modification without children is loaded immediately, since there is nothing to
            // load lazily on expand.
            if (!this.Modification.Children.Any())
            {
                this.Load();
            }

            // The state is set last, after visibility and loading.
            this.State = NodeState.Deleted;
        }

        /// <summary>
        /// Gets the directory or file modifications that impact this view model.
        /// </summary>
        /// <returns>All modification that impact the node represented by this view model.</returns>
        public IEnumerable<Modification> GetModifications()
        {
            // Yields the directory first, then all its descendants, so acting on the node covers
            // the whole deleted subtree.
            yield return this.Modification;

            foreach (var child in this.Modification.Descendants)
            {
                yield return child;
            }
        }

        /// <summary>
        /// Gets the modification this node represents.
        /// </summary>
        public DirectoryModification Modification { get; private set; }

        /// <summary>
        /// Gets the node object that maintains the state for this model.
        /// </summary>
        public override object NodeObject
        {
            get
            {
                return this.Modification;
            }
        }

        /// <summary>
        /// Gets the description shown in the tooltip for this type of node.
        /// </summary>
        public override object ToolTip
        {
            get
            {
                return Resources.DirectoryDeletedToolTip;
            }
        }

        /// <summary>
        /// Sets the out of sync state for the node. If specified node file node view model is contained in the directory
        /// out of sync state for that instance is updated.
        /// </summary>
        /// <param name="path">Full path where the out of sync state has changed.</param>
        /// <param name="outOfDate">New out of sync state.</param>
        public override void SetSyncState(string path, bool outOfDate)
        {
            // Only existing subdirectories are recursed into; deleted files match by their
            // original path.
            foreach (var child in this.Children)
            {
                var childDirectory = child as ExistingDirectoryViewModel;
                if (childDirectory != null)
                {
                    childDirectory.SetSyncState(path, outOfDate);
                }

                var file = child as DeletedFileViewModel;
                if (file != null && Equals(path, file.Modification.OriginalPath))
                {
                    // Clears the remark when the file is back in sync.
                    file.Remarks = outOfDate ? RemarksViewModels.OutOfSync : null;
                }
            }
        }

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        /// <param name="disposing">True if called from user code; false if executed by the garbage collector.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Modification.TypeChanged -= this.OnTypeChanged;
                this.Modification.Removed -= this.OnRemoved;
                this.Modification.ModificationAdded -= this.OnModificationAdded;
                // Cleared so the modification is no longer reachable through this node after
                // disposal.
                this.Modification = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Callback method that is invoked when an option is changed.
        /// </summary>
        /// <param name="changedOption">The name of the changed option.</param>
        protected override void OnOptionsChanged(string changedOption)
        {
            if (changedOption == "ShowDeletedNodes")
            {
                this.IsVisible = this.Options.ShowDeletedNodes;
            }
        }

        private void OnModificationAdded(object sender, ModificationEventArgs e)
        {
            // Modification events can arrive on another thread; children are changed only on the
            // dispatcher thread.
            if (this.Dispatcher.CheckAccess())
            {
                this.EnsureDeletedModificationIsLoaded(e.Modification);
            }
            else
            {
                this.Dispatcher.Invoke(new Action<Modification>(this.EnsureDeletedModificationIsLoaded), e.Modification);
            }
        }

        private void OnRemoved(object sender, EventArgs e)
        {
            this.Remove();
        }

        private void OnTypeChanged(object sender, ModificationTypeChangedEventArgs e)
        {
            // Any Unchanged bit means the deletion was undone, so the node is removed.
            if ((e.NewValue & ModificationType.Unchanged) > 0)
            {
                this.Remove();
                return;
            }

            // A node that is no longer purely deleted is removed, since it no longer belongs in
            // the deleted view.
            if (e.OldValue == ModificationType.Deleted && e.NewValue != ModificationType.Deleted)
            {
                this.Remove();
            }
        }
    }
}
