/*
 * Edit.Paste command for the repository tree. It is enabled when the tree reports that pasting is
 * possible, and running it asks the tree to paste.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
	using Syritia.Components;

	public class PasteCommand : TreeNodeCommand
	{
		public PasteCommand(WorkOnlineWorkVisualComponent component)
			: base(component)
		{
			this.OriginalName = CommandName;
		}

		public const string CommandName = "Edit.Paste";

		protected override CommandStates GetCommandStateOverride(object context, object[] parameters)
		{
			return RepositoryTree.CanPaste() ? CommandStates.Enabled : CommandStates.Disabled;
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			RepositoryTree.Paste();
		}
	}
}
