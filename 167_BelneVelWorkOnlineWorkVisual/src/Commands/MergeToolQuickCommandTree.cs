/*
 * Variant of MergeToolQuickCommand that passes the fixed string "RepositoryTree" to its base.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
	public class MergeToolQuickCommandTree : MergeToolQuickCommand
	{
		public MergeToolQuickCommandTree(WorkOnlineWorkVisualComponent component, string commandName) : base(component, commandName, "RepositoryTree")
		{
		}
	}
}
