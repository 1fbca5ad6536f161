namespace BelneVel.WorkOnline.ViewModel
{
    using System;
    using System.Collections.Generic;

    using JetBrains.Annotations;

    using BelneVel.CoreUtil.Windows;
    using BelneVel.WorkOnline.Contracts;
    using BelneVel.WorkOnline.Properties;

    /// <summary>
    /// Wraps the modification for a file to the TreeView model.
    /// </summary>
    public sealed class DeletedFileViewModel : FileViewModel, IModificationHolder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeletedFileViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent of this node.</param>
        /// <param name="fileModification">The file modification for which to create the node.</param>
        /// <param name="treeManager">The tree manager to use for the file.</param>
        /// <param name="dispatcher">Dispatcher to dispatch changes to correct thread.</param>
        public DeletedFileViewModel(ParentNodeViewModel parent, ITreeManager treeManager, IDispatcher dispatcher, [NotNull] FileModification fileModification)
            : base(parent, treeManager, dispatcher)
        {
            // The modification is required because events are subscribed to it and the display
            // name is read from it.
            if (fileModification == null)
            {
                throw new ArgumentNullException("fileModification");
            }

            this.Modification = fileModification;
            this.Modification.TypeChanged += this.OnTypeChanged;
            this.Modification.Removed += this.OnRemoved;
            this.Modification.OutOfSyncChanged += this.OnOutOfSyncChanged;

            this.DisplayName = this.Modification.CurrentName;
            this.IsVisible = this.Options.ShowDeletedNodes;

            this.State = NodeState.Deleted;

            // Sets the initial remark, which later changes only through events or the
            // WatchOnlineChanges option.
            this.UpdateOutOfSync();
        }

        /// <summary>
        /// Gets the directory or file modifications that impact this view model.
        /// </summary>
        /// <returns>All modification that impact the node represented by this view model.</returns>
        public IEnumerable<Modification> GetModifications()
        {
            yield return this.Modification;
        }

        /// <summary>
        /// Gets the modification this node represents.
        /// </summary>
        public FileModification Modification { get; private set; }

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
                return string.Format(Resources.FileDeletedToolTip, this.Modification.CurrentName);
            }
        }

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        /// <param name="disposing">True if called from user code; false if executed by the garbage collector.</param>
        protected override void Dispose(bool disposing)
        {
            // Guarded against a second disposal, after which the modification is already null.
            if (disposing && this.Modification != null)
            {
                this.Modification.TypeChanged -= this.OnTypeChanged;
                this.Modification.Removed -= this.OnRemoved;
                this.Modification.OutOfSyncChanged -= this.OnOutOfSyncChanged;
                this.Modification = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets the path of the file this node represents. Path is use it to determine the icon of the node.
        /// </summary>
        /// <returns>Path that represents the file of the node view model.</returns>
        protected override string GetFilePath()
        {
            // The current path is used for the icon even though the file is deleted.
            return this.Modification.CurrentPath;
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

            // Watching online changes governs whether out-of-sync remarks are shown at all.
            if (changedOption == "WatchOnlineChanges")
            {
                this.UpdateOutOfSync();
            }
        }

        private void OnOutOfSyncChanged(object sender, EventArgs e)
        {
            // The out-of-sync event may come from a worker thread; remarks are updated only on the
            // dispatcher thread.
            if (this.Dispatcher.CheckAccess())
            {
                this.UpdateOutOfSync();
            }
            else
            {
                this.Dispatcher.Invoke(new Action(this.UpdateOutOfSync));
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

            if (e.OldValue == ModificationType.Deleted && e.NewValue != ModificationType.Deleted)
            {
                this.Remove();
            }
        }

        private void UpdateOutOfSync()
        {
            // With watching off, the remark is always cleared regardless of the modification's
            // state.
            if (this.Options.WatchOnlineChanges)
            {
                this.Remarks = this.Modification.OutOfSync ? RemarksViewModels.OutOfSync : null;
            }
            else
            {
                this.Remarks = null;
            }
        }
    }
}
