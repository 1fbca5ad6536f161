/*
 * Edit.Cut command for the repository tree. It is enabled when the tree allows cutting the
 * selection, and running it asks the tree to cut the selected nodes.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
	using Syritia.Components;

	public class CutCommand : TreeNodeCommand
	{
		public CutCommand(WorkOnlineWorkVisualComponent component)
			: base(component)
		{
			this.OriginalName = CommandName;
		}

		public const string CommandName = "Edit.Cut";

		protected override CommandStates GetCommandStateOverride(object context, object[] parameters)
		{
			// Unlike copy, cutting is also disabled while a debugger is attached.
			if (
				RepositoryTree.CanCutSelectedNodes() == false
				|| IsDebuggerAttached() == true
			)
			{
				return CommandStates.Disabled;
			}

			return CommandStates.Enabled;
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			RepositoryTree.CutSelectedNodes();
		}
	}
}
