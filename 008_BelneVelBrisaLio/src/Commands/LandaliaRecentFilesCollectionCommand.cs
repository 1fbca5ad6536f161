/*
 * Wraps another recent-files collection command so that it is usable only in the
 * WorkspaceProgramming workspace. Outside it the command is disabled and lists no sub-commands.
 * Inside it the state comes from the base class, while the sub-commands and execution come from
 * the wrapped command.
 */
using System.Collections;
using System.Collections.Generic;
using Syritia.Components;
using Syritia.UIFramework;

namespace BelneVel.BrisaLio.Commands
{
    public class LandaliaRecentFilesCollectionCommand : CollectionCommand
    {
        private readonly CollectionCommand originalCommand;
        private readonly IWorkspaceManagement workspaceManagement;
        /// <summary>
        /// Returned while disabled, so callers get an empty list rather than null.
        /// </summary>
        private readonly List<Command> empty = new List<Command>();

        public LandaliaRecentFilesCollectionCommand(IWorkspaceManagement workspaceManagement, CollectionCommand originalCommand)
        {
            OriginalName = "BrisaLio.File.RecentFileCollection";
            this.workspaceManagement = workspaceManagement;
            this.originalCommand = originalCommand;
        }

        public override IList SubCommandInfos
        {
            get
            {
                if (GetCommandState(null) == CommandStates.Disabled)
                {
                    return empty;
                }
                return originalCommand.SubCommandInfos;
            }
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // A missing workspace and a workspace without a system name both count as disabled.
            if (workspaceManagement.ActiveWorkspace == null || workspaceManagement.ActiveWorkspace.SystemName == null)
            {
                return CommandStates.Disabled;
            }
            if (workspaceManagement.ActiveWorkspace.SystemName != "WorkspaceProgramming")
            {
                return CommandStates.Disabled;
            }
            return base.GetCommandState(context, parameters);
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            originalCommand.Execute(context, parameters);
        }
    }
}
