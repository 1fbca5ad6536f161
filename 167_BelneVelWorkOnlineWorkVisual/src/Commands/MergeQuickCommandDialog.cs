/*
 * Offers the preferred merge tool inside the synchronize dialog, for a file whose sync item has a
 * visible, solvable conflict. Execution remembers the dialog's job view model and launches the
 * tool with a close callback. When the tool closes with changes, the matching sync item's active
 * state is set to true.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.Components;
    using JetBrains.Annotations;
    using BelneVel.AtomsServices;
    using BelneVel.Diff.MergeTools.DataContracts;
    using BelneVel.Diff.MergeTools.DataContracts.Enums;
    using BelneVel.WorkOnline.Contracts;
    using BelneVel.WorkOnline.FileOperationsUtil;
    using BelneVel.WorkOnline.ViewModel;

    public class MergeQuickCommandDialog : MergeToolQuickCommand
    {
        private SyncJobViewModel jobViewModel;

        public MergeQuickCommandDialog(WorkOnlineWorkVisualComponent component, string commandName)
            : base(component, commandName, "SynchronizeDialog")
        {
            ToolType = ExternalToolType.Merge;
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            IFile file = GetSelectedFile(context, parameters);
            var jobViewModel = context as SyncJobViewModel;
            if (jobViewModel != null && file != null)
            {
                var selectedNode = GetSelectedFileSyncItem(jobViewModel.SyncItems, file.RepositoryPath);
                // All four conditions must hold. A file with no sync item, no conflict, an
                // unsolvable conflict or a hidden conflict view keeps the command disabled
                // regardless of the wrapped state.
                if (selectedNode != null && selectedNode.HasConflict && selectedNode.ConflictViewModel.Conflict.IsSolvable && selectedNode.ConflictViewModel.Visible)
                {
                    return GetWrappedCommandState(context, parameters);
                }
            }

            return CommandStates.Disabled;
        }

        internal static SyncItemViewModel GetSelectedFileSyncItem([NotNull] IList<SyncItemViewModel> syncItems, [NotNull] string filePath)
        {
            if (syncItems == null)
            {
                throw new ArgumentNullException(nameof(syncItems));
            }

            if (filePath == null)
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            // Returns the first item that is not a directory and whose modification's current path
            // equals filePath according to Normalize.ArePathsEqual, or null when none matches.
            return syncItems.FirstOrDefault(i => Normalize.ArePathsEqual(i.Item.Modification.CurrentPath, filePath) && i.IsDirectory == false);
        }

        protected override void OnExecuteOverride(object context, params object[] parameters)
        {
            // Stored for ExternalToolClosed, which runs later and reads the sync items from this
            // field.
            this.jobViewModel = context as SyncJobViewModel;
            var file = GetSelectedFile(context, parameters);

            // A null file yields no preferred command, so this branch is skipped before
            // file.FullPath is read. The caller's parameters are replaced by the file path and a
            // tool parameter carrying the close callback.
            if (GetPreferredToolCommand(file, parameters) != null && jobViewModel != null)
            {
                base.OnExecuteOverride(context, file.FullPath, new ExternalToolParameter() { ToolClosed = this.ExternalToolClosed });
            }
        }

        private void ExternalToolClosed(bool hasChanges, ExternalToolParameter toolParameters)
        {
            if (hasChanges == false)
            {
                return;
            }

            // The file is resolved again from the original path handed to the tool, and its
            // repository path is used to find the sync item in the stored job view model.
            var file = this.Component.GetServiceSafe<IRepositoryManager>().GetRepository(toolParameters.OriginalPath).GetFile(toolParameters.OriginalPath);
            var selectedFileSyncItem = GetSelectedFileSyncItem(this.jobViewModel.SyncItems, file.RepositoryPath);
            selectedFileSyncItem.ChangeActiveState(true);
        }
    }
}
