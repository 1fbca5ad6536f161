/*
 * Toggles whether the page shows its selected triggers grouped, then rebuilds
 * GroupedSelectedTriggers through the helper, so the rebuild runs after the flag is flipped.
 * CanExecute is not overridden, and the constructor stores the view model without a null check.
 */
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.TriggerPage
{
	public class GroupTriggersCommand : ParameterlessCommandBase
	{
		#region Fields

		private readonly ITriggerPageViewModel triggerPageViewModel;

		#endregion

		#region Constructors and Destructors

		public GroupTriggersCommand(ITriggerPageViewModel triggerPageViewModel)
		{
			this.triggerPageViewModel = triggerPageViewModel;
		}

		#endregion

		#region Public Methods and Operators

		public override void Execute()
		{
			triggerPageViewModel.SelectedChannelsAreGrouped = !triggerPageViewModel.SelectedChannelsAreGrouped;
			TriggerPageCommandHelper.RefreshGroupedSelectedTriggers(triggerPageViewModel);
		}

		#endregion
	}
}
