/*
 * Empties the page's grouped trigger selection and marks the parent configuration as changed.
 */
using System.Linq;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.TriggerPage
{
	public class RemoveAllSelectedTriggersCommand : ParameterlessCommandBase
	{
		#region Fields

		private readonly ITriggerPageViewModel triggerPageViewModel;

		#endregion

		#region Constructors and Destructors

		public RemoveAllSelectedTriggersCommand(ITriggerPageViewModel triggerPageViewModel)
		{
			this.triggerPageViewModel = triggerPageViewModel;
		}

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// Disabled when the collection is null or already empty, so clearing an empty selection
		/// never flags a change.
		/// </summary>
		public override bool CanExecute()
		{
			return triggerPageViewModel.GroupedSelectedTriggers != null && triggerPageViewModel.GroupedSelectedTriggers.Any();
		}

		public override void Execute()
		{
			// Every group is removed at once, so TriggerPageCollector will then write an empty
			// Triggers list.
			triggerPageViewModel.GroupedSelectedTriggers.Clear();
			triggerPageViewModel.Parent.ConfigChanged = true;
		}

		#endregion
	}
}
