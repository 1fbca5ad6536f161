/*
 * Reuses the online merge-tool command flow, including the controller file download, the executor
 * and the cleanup, but picks a compare tool instead of a merge tool for the target path.
 */
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.Diff.MergeTools.DataContracts.Enums;
using BelneVel.Diff.MergeTools.ViewModels.Commands.CompareToolCommands;

namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    public class ExternalFileOnlineDiffToolCommand : ExternalFileOnlineMergeToolCommand
    {
        public ExternalFileOnlineDiffToolCommand(WorkOnlineWorkVisualComponent component) : base(component)
        {
        }

        protected ExternalFileOnlineDiffToolCommand([NotNull] WorkOnlineWorkVisualComponent component, [NotNull] string commandName) : base(component, commandName)
        {
        }

        /// <summary>
        /// Asks the external tool service for compare commands registered for the target path. It
        /// returns the first one reporting Visible for these parameters, or null when none exists
        /// or none is visible; the inherited GetCommandState hides the command on null.
        /// </summary>
        public override Command GetPreferredToolCommand(ExternalFileOnlineMergeToolParameter cmdParams)
        {
            var commandInfos = ToolOnlineService.GetCommands<CompareExternalFileWithToolCommand>(
                ExternalToolType.Compare,
                cmdParams.TargetPath).ToList();

            if (!commandInfos.Any())
            {
                return null;
            }
            var command = commandInfos
                .FirstOrDefault(x => x.Command.GetCommandState(this, cmdParams) == CommandStates.Visible)
                ?.Command;
            return command;
        }
    }
}
