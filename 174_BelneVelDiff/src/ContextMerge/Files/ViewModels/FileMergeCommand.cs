/*
 * Adapts an external-tool command description to a MergeCommand for a single file node in the
 * merge tree. The tool receives the node's target and source temporary files as its original and
 * comparison paths. Each file is given a title built from the node name and a localized side
 * label.
 */
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.Controls.Imaging;
using BelneVel.Diff.ContextMerge.Files.Nodes;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Merge.Properties;

namespace BelneVel.Diff.ContextMerge.Files.ViewModels
{
    class FileMergeCommand : MergeCommand
    {
        readonly CommandInfo commandInfo;
        readonly FileMergeNode fileNode;

        /// <summary>
        /// The icon is wrapped in an IconSource only when CommandInfo supplies one. Otherwise the
        /// base command gets null.
        /// </summary>
        public FileMergeCommand(CommandInfo commandInfo, FileMergeNode fileNode)
            : base(commandInfo.DisplayName, commandInfo.Icon != null ? new IconSource(commandInfo.Icon) : null)
        {
            this.commandInfo = commandInfo;
            this.fileNode = fileNode;
        }

        /// <summary>
        /// Enabled only when the tool reports Enabled for this file's parameter and the node's
        /// merge action is still Undecided. Once a side has been chosen for the file, the command
        /// is disabled.
        /// </summary>
        public override bool CanExecute()
        {
            var state = commandInfo.Command.GetCommandState(null, GetExternalToolParameter());
            if (state != CommandStates.Enabled)
            {
                return false;
            }

            return fileNode != null && fileNode.MergeAction == BelneVel.Merge.MergeAction.Undecided;
        }

        public override void Execute()
        {
            var parameter = GetExternalToolParameter();
            // The first argument is passed as null, in the same way as in the state query in
            // CanExecute.
            commandInfo.Command.Execute(null, parameter);
        }

        /// <summary>
        /// Built fresh on each call. For a node named "a.cs", the titles become "a.cs - " followed
        /// by the TargetProject and SourceProject resource strings.
        /// </summary>
        private ExternalToolParameter GetExternalToolParameter()
        {
            return new ExternalToolParameter
                       {
                           OriginalPath = fileNode.GetTargetTempFile(),
                           ComparisonPath = fileNode.GetSourceTempFile(),
                           WorkingFileInfo =
                               new WorkingFileInfo
                                   {
                                       OriginalFileTitle = fileNode.Name + " - " + Resources.TargetProject,
                                       ComparisonFileTitle = fileNode.Name + " - " + Resources.SourceProject
                                   }
                       };
        }
    }
}
