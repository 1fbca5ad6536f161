/*
 * Same delete-and-refocus flow as DeleteSelectionCommand. It overrides only Delete, passing true
 * instead of false to RepositoryTreeUtil.DeleteSelection.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
	using System.Linq;
	using WorkOnline;

	public class MoveSelectionToRecycleBinCommand : DeleteSelectionCommand
	{
		public MoveSelectionToRecycleBinCommand(WorkOnlineWorkVisualComponent component)
			: base(component)
		{
			this.OriginalName = "BelneVel.MoveSelectionToRecycleBin";
		}

		protected override void Delete()
		{
			var nodesToDelete = RepositoryTree.SelectedNodes.ToList();
			RepositoryTreeUtil.DeleteSelection(nodesToDelete, true, this.Component.WorkOnlineFactory.CreateMessageBox());
		}
	}
}
