/*
 * Removes the entry selected in the grouped trigger list, clears that selection and marks the
 * parent configuration as changed.
 */
using System.Linq;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.TriggerPage
{
	public class RemoveSelectedTriggerCommand : ParameterlessCommandBase
	{
		#region Fields

		private readonly ITriggerPageViewModel triggerPageViewModel;

		#endregion

		#region Constructors and Destructors

		public RemoveSelectedTriggerCommand(ITriggerPageViewModel triggerPageViewModel)
		{
			this.triggerPageViewModel = triggerPageViewModel;
		}

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// Requires a selected entry and a collection that is non-null and not empty.
		/// </summary>
		public override bool CanExecute()
		{
			return triggerPageViewModel.GroupedSelectedTrigger != null
				   && triggerPageViewModel.GroupedSelectedTriggers != null
				   && triggerPageViewModel.GroupedSelectedTriggers.Any();
		}

		public override void Execute()
		{
			// The checks are repeated here: if the selection is no longer in the collection,
			// Execute returns without removing anything or touching ConfigChanged.
			var selectedTrigger = triggerPageViewModel.GroupedSelectedTrigger;
			if (selectedTrigger == null ||
				!triggerPageViewModel.GroupedSelectedTriggers.Contains(selectedTrigger))
			{
				return;
			}

			triggerPageViewModel.GroupedSelectedTriggers.Remove(selectedTrigger);
			// The selection is reset after removal so it cannot keep pointing at an entry that is
			// gone.
			triggerPageViewModel.GroupedSelectedTrigger = null;
			triggerPageViewModel.Parent.ConfigChanged = true;
		}

		#endregion
	}
}
