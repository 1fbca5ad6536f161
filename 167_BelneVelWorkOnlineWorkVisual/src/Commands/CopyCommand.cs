/*
 * Edit.Copy command for the repository tree. It is enabled only when the tree reports that the
 * current selection can be copied, and running it asks the tree to copy the selected nodes.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
	using Syritia.Components;

	public class CopyCommand : TreeNodeCommand
	{
		public CopyCommand(WorkOnlineWorkVisualComponent component)
			: base(component)
		{
			this.OriginalName = CommandName;
		}

		public const string CommandName = "Edit.Copy";

		protected override CommandStates GetCommandStateOverride(
			object context,
			object[] parameters)
		{
			return RepositoryTree.CanCopySelectedNodes() ? CommandStates.Enabled : CommandStates.Disabled;
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			RepositoryTree.CopySelectedNodes();
		}
	}
}
