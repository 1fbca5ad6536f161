/*
 * Toggle command for showing deleted nodes. The state and the action both come from the first
 * RepositoriesViewModel found in the parameters. The command is disabled without one. It shows as
 * Checked while deleted nodes are shown and as Enabled while they are hidden, and running it flips
 * that option.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
	using System.Linq;
	using Syritia.Components;
	using WorkOnline.ViewModel;
	
	public class ShowHideDeletedItemsCommand : Command
	{
		public ShowHideDeletedItemsCommand()
		{
			this.OriginalName = "BelneVel.ShowHideDeletedItems";
		}

		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			if (parameters == null || parameters.Length == 0)
			{
				return CommandStates.Disabled;
			}

			var repositoriesViewModel = parameters.OfType<RepositoriesViewModel>().FirstOrDefault();

			if (repositoriesViewModel == null)
			{
				return CommandStates.Disabled;
			}

			return repositoriesViewModel.Options.ShowDeletedNodes == false ? CommandStates.Enabled : CommandStates.Checked;
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			if (parameters == null || parameters.Length == 0)
			{
				return;
			}

			var repositoriesViewModel = parameters.OfType<RepositoriesViewModel>().FirstOrDefault();

			if (repositoriesViewModel == null)
			{
				return;
			}

			repositoriesViewModel.Options.ShowDeletedNodes = !repositoriesViewModel.Options.ShowDeletedNodes;
		}
	}
}
