namespace BelneVel.WorkOnline.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.CoreUtil.Windows;
    using BelneVel.WorkOnline.Contracts;
    using BelneVel.WorkOnline.Properties;
    using BelneVel.WorkOnline.Synchronization;

    /// <summary>
    /// Wraps one synchronization item of a synchronization job for the synchronization dialog:
    /// its name, its action, whether it is executed and its conflict.
    /// </summary>
    public class SyncItemViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Templates of the upload direction keyed by action flags.
        /// </summary>
        private static readonly Dictionary<ActionType, ActionDescription> UploadDescriptionTemplates = new Dictionary<ActionType, ActionDescription>
            {
                { ActionType.None, new ActionDescription(Resources.SynchDialogActionNone, Resources.FileUnchangedToolTip) },
                { ActionType.Added, new ActionDescription(Resources.SynchDialogActionCreate, Resources.FileAddedToolTip) },
                { ActionType.Changed, new ActionDescription(Resources.SynchDialogActionOverwrite, Resources.FileChangedToolTip) },
                { ActionType.Deleted, new ActionDescription(Resources.SynchDialogActionDelete, Resources.FileDeletedToolTip) },
                { ActionType.Moved, new ActionDescription(Resources.SynchDialogActionOverwrite, Resources.FileMovedToolTip) },
                { ActionType.Renamed, new ActionDescription(Resources.SynchDialogActionOverwrite, Resources.FileRenamedToolTip) },
                { ActionType.Changed | ActionType.Moved, new ActionDescription(Resources.SynchDialogActionOverwrite, Resources.FileChangedAndMovedToolTip) },
                { ActionType.Changed | ActionType.Renamed, new ActionDescription(Resources.SynchDialogActionOverwrite, Resources.FileChangedAndRenamedToolTip) }
            };

        private bool isActive;

        private bool isSelected;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncItemViewModel"/> class.
        /// </summary>
        /// <param name="syncItem">Synchronization item from the core.</param>
        /// <param name="parent">The job view model holding this item.</param>
        public SyncItemViewModel(SyncItem syncItem, SyncJobViewModel parent)
        {
            if (syncItem == null)
            {
                throw new ArgumentNullException("syncItem");
            }

            this.Item = syncItem;
            this.Parent = parent;
            this.isActive = syncItem.IsActive;

            var uploadItem = syncItem as UploadSyncItem;
            if (uploadItem != null && uploadItem.Conflict != null && !uploadItem.Conflict.IsEmpty())
            {
                this.ConflictViewModel = new SynchronizeItemConflictViewModel(uploadItem.Conflict, this);
            }

            syncItem.SynchronizationActionsChanged += this.OnSyncActionChanged;
            syncItem.ErrorDescriptionChanged += this.OnErrorDescriptionChanged;
            syncItem.SynchronizationResultChanged += this.OnSynchronizationResultChanged;
        }

        /// <summary>
        /// Gets the description of what synchronizing this item does.
        /// </summary>
        public ActionDescription ActionDescription
        {
            get
            {
                var action = this.Action;
                ActionDescription template;
                if (!this.ActionDescriptionsTemplates.TryGetValue(action & ActionType.AllActions, out template))
                {
                    template = ActionDescription.Empty;
                }

                return new ActionDescription(template, action);
            }
        }

        /// <summary>
        /// Gets the conflict of this item, or null when it has none.
        /// </summary>
        public SynchronizeItemConflictViewModel ConflictViewModel { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this item has a conflict.
        /// </summary>
        public bool HasConflict => this.ConflictViewModel != null;

        /// <summary>
        /// Gets a value indicating whether this item is a directory.
        /// </summary>
        public bool IsDirectory => this.Item.IsDirectory;

        /// <summary>
        /// Gets the name displayed in the list.
        /// </summary>
        public virtual string DisplayName
        {
            get
            {
                if (this.Item.Modification != null)
                {
                    return this.Item.Modification.CurrentPath;
                }

                return this.Item.TargetPath;
            }
        }

        /// <summary>
        /// Gets the error of this item, if any.
        /// </summary>
        public string ErrorDescription => this.Item.ErrorDescription;

        /// <summary>
        /// Gets a value indicating whether this item has a conflict the user has not solved yet.
        /// </summary>
        public bool HasUnsolvedConflict => this.ConflictViewModel != null && this.ConflictViewModel.IsUnsolved;

        /// <summary>
        /// Gets or sets a value indicating whether this item is synchronized. An item with an error
        /// stays inactive.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return this.isActive;
            }

            set
            {
                if (value && this.Item.HasError)
                {
                    return;
                }

                if (value && this.ConflictViewModel != null && this.ConflictViewModel.IsUnsolved)
                {
                    // Activating an item with a conflict is the user's decision to solve it.
                    this.ConflictViewModel.Solve = true;
                }

                this.Item.IsActive = value;
                this.ChangeActiveState(this.Item.IsActive);
                this.Parent?.OnItemActiveChanged(this);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this item is selected in the list.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    this.FirePropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Gets the synchronization item from the core.
        /// </summary>
        public SyncItem Item { get; private set; }

        /// <summary>
        /// Gets the state of the modification this view model wraps, or null without one.
        /// </summary>
        public virtual NodeState? ModificationState
        {
            get
            {
                if (this.Item.Modification != null)
                {
                    return (NodeState?)this.Item.Modification.Type;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the job view model holding this item.
        /// </summary>
        public SyncJobViewModel Parent { get; private set; }

        /// <summary>
        /// Gets the result of the synchronization of this item, or null before it ran.
        /// </summary>
        public SyncResult SynchronizationResult => this.Item.SynchronizationResult;

        /// <summary>
        /// Gets the path of the item on the target.
        /// </summary>
        public string TargetPath
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Item.TargetPath))
                {
                    return this.Item.TargetPath;
                }

                return this.Item.Modification != null ? this.Item.Modification.CurrentPath : null;
            }
        }

        /// <summary>
        /// Gets the dictionary of description templates that are used for this item type.
        /// </summary>
        protected virtual Dictionary<ActionType, ActionDescription> ActionDescriptionsTemplates => UploadDescriptionTemplates;

        /// <summary>
        /// Gets the action flags of this item: the modification's kind (or, without a
        /// modification, created or overwritten on the target) and whether it is a file or a directory.
        /// </summary>
        protected ActionType Action
        {
            get
            {
                var kind = this.Item.IsDirectory ? ActionType.Directory : ActionType.File;
                if (this.Item.SynchronizationActions == null || !this.Item.SynchronizationActions.Any())
                {
                    return ActionType.None | kind;
                }

                if (this.Item.Modification != null)
                {
                    return (ActionType)(int)this.Item.Modification.Type | kind;
                }

                return (this.Item.ExistsOnTarget ? ActionType.Changed : ActionType.Added) | kind;
            }
        }

        /// <summary>
        /// Takes over the active state of the item and tells the view.
        /// </summary>
        /// <param name="active">The new state.</param>
        public void ChangeActiveState(bool active)
        {
            if (this.isActive != active)
            {
                this.isActive = active;
                this.FirePropertyChanged("IsActive");
            }
        }

        /// <summary>
        /// Notification from the model that sync action has changed.
        /// </summary>
        /// <param name="sender">The model that has raised the notification.</param>
        /// <param name="e">Additional event arguments.</param>
        protected virtual void OnSyncActionChanged(object sender, EventArgs e)
        {
            this.FirePropertyChanged("ActionDescription");
        }

        private void OnErrorDescriptionChanged(object sender, EventArgs e)
        {
            this.ChangeActiveState(this.Item.IsActive);
            this.FirePropertyChanged("ErrorDescription");
        }

        private void OnSynchronizationResultChanged(object sender, EventArgs e)
        {
            this.FirePropertyChanged("SynchronizationResult");
        }
    }
}
