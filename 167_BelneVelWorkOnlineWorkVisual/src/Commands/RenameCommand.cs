/*
 * Offers in-place renaming of the repository tree's selected node. The command shows only when
 * there is a selection that the tree allows to be renamed, and executing it puts that node into
 * editing mode.
 */
using Syritia.Components;
using BelneVel.WorkOnline.View;
using System.Linq;

namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    /// <summary>
    /// Renames the item currently selected in the RepositoryTree
    /// </summary>
    public class RenameCommand : TreeNodeCommand
    {
        public const string CommandName = "Edit.Rename";

        public RenameCommand(WorkOnlineWorkVisualComponent component) : base(component)
        {
            OriginalName = CommandName;
        }

        /// <summary>
        /// Requires a non-empty SelectedNodes, a non-null SelectedNode and a true
        /// CanRenameSelectedNodes; failing any one of these checks hides the command.
        /// </summary>
        protected override CommandStates GetCommandStateOverride(object context, object[] parameters)
        {
            if (!RepositoryTree.SelectedNodes.Any())
            {
                return CommandStates.Hidden;
            }

            if (RepositoryTree.SelectedNode == null)
            {
                return CommandStates.Hidden;
            }

            if (!RepositoryTree.CanRenameSelectedNodes())
            {
                return CommandStates.Hidden;
            }

            return CommandStates.Visible;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Only sets IsEditing on the node; no name is changed here.
            RepositoryTree.SelectedNode.IsEditing = true;
        }
    }
}
