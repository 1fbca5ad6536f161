namespace BelneVel.WorkOnline.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using BelneVel.WorkOnline.Properties;
    using BelneVel.WorkOnline.Synchronization;

    /// <summary>
    /// Wraps a synchronization item for online file sync.
    /// </summary>
    public class DownloadSyncItemViewModel : SyncItemViewModel
    {
        /// <summary>
        /// Templates keyed by action flags; combined keys such as Changed | Moved need their own
        /// entry, and each template's tooltip gets the file or directory word when a description is
        /// built from it.
        /// </summary>
        private static readonly Dictionary<ActionType, ActionDescription> DescriptionTemplates = new Dictionary<ActionType, ActionDescription>
            {
                {
                    ActionType.None,
                    new ActionDescription(
                        Resources.SynchDialogActionNone,
                        Resources.DownloadDialogActionNoneNoChangesNecessary,
                        ActionType.None)
                },
                {
                    ActionType.Added,
                    new ActionDescription(
                        Resources.SynchDialogActionCreate,
                        Resources.DownloadDialogActionCreateTooltip,
                        ActionType.None)
                },
                {
                    ActionType.Added | ActionType.Deleted,
                    new ActionDescription(
                        Resources.SynchDialogActionOverwrite,
                        Resources.DownloadDialogRevokeWithVersionFromControllerOnOriginalLocation,
                        ActionType.None)
                }, 
                {
                    ActionType.Changed,
                    new ActionDescription(
                        Resources.SynchDialogActionOverwrite, 
                        Resources.DownloadDialogActionOverwriteTooltip, 
                        ActionType.None)
                },
                {
                    ActionType.Deleted,
                    new ActionDescription(
                        Resources.SynchDialogActionDelete, 
                        Resources.DownloadDialogActionDeleteInRepository, 
                        ActionType.None)
                },
                {
                    ActionType.Moved,
                    new ActionDescription(
                        Resources.DownloadDialogRevokeMove,
                        Resources.DownloadDialogActionRevokeMove,
                        ActionType.None)
                },
                {
                    ActionType.Changed | ActionType.Moved,
                    new ActionDescription(
                        Resources.DownloadDialogRevokeMoveOverwrite,
                        Resources.DownloadDialogRevokeMoveOverwriteAction,
                        ActionType.None)
                },
                {
                    ActionType.Renamed,
                    new ActionDescription(
                        Resources.DownloadDialogRevokeRename,
                        Resources.DownloadDialogRevokeRenameAction,
                        ActionType.None)
                },
                {
                    ActionType.Changed | ActionType.Renamed,
                    new ActionDescription(
                        Resources.DownloadDialogRevokeRenameOverwrite,
                        Resources.DownloadDialogRevokeRenameOverwriteFileAction,
                        ActionType.None)
                }
            };

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadSyncItemViewModel"/> class.
        /// </summary>
        /// <param name="downloadSyncItem">Synchronization item from the core.</param>
        /// <param name="parent">Reference to the parent node.</param>
        public DownloadSyncItemViewModel(DownloadSyncItem downloadSyncItem, SyncJobViewModel parent)
            : base(downloadSyncItem, parent)
        {
        }

        /// <summary>
        /// Gets the name displayed in the tree view.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                // The current path of the local modification is preferred; the target path is used
                // only when there is no modification.
                if (this.SyncItem.Modification != null)
                {
                    return this.SyncItem.Modification.CurrentPath;
                }

                return this.SyncItem.TargetPath;
            }
        }

        /// <summary>
        /// Gets the state of the modification this view model wraps.
        /// </summary>
        public override NodeState? ModificationState
        {
            get
            {
                if (this.SyncItem.Modification != null)
                {
                    // The modification type is cast directly to NodeState, so the two enums must
                    // keep matching values.
                    return (NodeState?)this.Item.Modification.Type;
                }

                // Null means there is no local modification for this item.
                return null;
            }
        }

        /// <summary>
        /// Gets the specific synchronization item this view model represents.
        /// </summary>
        public DownloadSyncItem SyncItem
        {
            get
            {
                // Null if the wrapped item is not a DownloadSyncItem.
                return this.Item as DownloadSyncItem;
            }
        }

        /// <summary>
        /// Gets the macro name displayed in the tree view.
        /// </summary>
        public string TargetDisplayName
        {
            get
            {
                return Path.GetFileName(this.TargetPath);
            }
        }

        /// <summary>
        /// Gets the dictionary of description templates that are used for this node view model type.
        /// </summary>
        protected override Dictionary<ActionType, ActionDescription> ActionDescriptionsTemplates
        {
            get
            {
                return DescriptionTemplates;
            }
        }

        /// <summary>
        /// Notification from the model that sync action has changed.
        /// </summary>
        /// <param name="sender">The model that has raised the notification.</param>
        /// <param name="e">Additional event arguments.</param>
        protected override void OnSyncActionChanged(object sender, EventArgs e)
        {
            // The active state is updated before the base handler runs, so base work sees the
            // current state.
            this.ChangeActiveState(this.Item.IsActive);
            base.OnSyncActionChanged(sender, e);
        }
    }
}
