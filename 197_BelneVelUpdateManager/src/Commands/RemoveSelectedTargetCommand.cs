/*
 * Removes the selected targets from whichever view the mediator reports as active. In the update
 * monitor, both availability and execution defer to the view model's DeleteCommand. In the rollout
 * manager, the selected rollout target view models are mapped to their targets, and the current
 * rollout is asked whether it can remove them. Execution then removes them and logs an info
 * message when removal throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;
namespace BelneVel.UpdateManager.Commands
{
	internal class RemoveSelectedTargetCommand : TargetManagerCommand
	{
		public RemoveSelectedTargetCommand([NotNull] IUIFramework2 uiFramework, [NotNull] ICommandMediator mediator, [NotNull] IMessageLogger messageLogger) : base(uiFramework)
		{
			if (mediator == null)
			{
				throw new ArgumentNullException("mediator");
			}
			if (messageLogger == null)
			{
				throw new ArgumentNullException("messageLogger");
			}
			this.mediator = mediator;
			this.messageLogger = messageLogger;
			base.OriginalName = "UpdateManager.RemoveSelectedTarget";
		}

		public override Syritia.Components.CommandStates GetCommandState(object context, params object[] parameters)
		{
			Syritia.Components.CommandStates result;
			if (this.mediator.IsUpdateMonitor())
			{
				UpdateManagerViewModel updateMonitorViewModel = this.mediator.GetUpdateMonitorViewModel();
				// Available needs at least one selected target and a DeleteCommand that can
				// execute. If either fails, the result is None.
				result = (Enumerable.Any<TargetViewModel>(updateMonitorViewModel.SelectedTargets) && updateMonitorViewModel.DeleteCommand.CanExecute(null)) ? Syritia.Components.CommandStates.Available : Syritia.Components.CommandStates.None;
			}
			else
			{
				if (this.mediator.IsRolloutManager())
				{
					IRollout rollout = this.mediator.GetRollout();
					List<IRolloutTarget> source = (from t in this.mediator.GetSelectedRolloutTargets()
					select t.Target).ToList<IRolloutTarget>();
					// A null rollout, an empty selection or a rollout that refuses this set of
					// targets all fall through to None.
					if (rollout != null && Enumerable.Any<IRolloutTarget>(source) && rollout.CanRemoveTargets(source))
					{
						return Syritia.Components.CommandStates.Available;
					}
				}
				result = Syritia.Components.CommandStates.None;
			}
			return result;
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			if (this.mediator.IsUpdateMonitor())
			{
				this.mediator.GetUpdateMonitorViewModel().DeleteCommand.Execute(null);
			}
			// This is not an else branch. If the mediator reports both views, both removals run.
			if (this.mediator.IsRolloutManager())
			{
				IRollout rollout = this.mediator.GetRollout();
				List<RolloutTargetViewModel> selectedTargets = this.mediator.GetSelectedRolloutTargets().ToList<RolloutTargetViewModel>();
				try
				{
					// The projection is lazy, but it runs over the list already copied from the
					// selection, so later selection changes do not alter what gets removed.
					rollout.RemoveTargets(from t in selectedTargets
					select t.Target);
				}
				catch (InvalidOperationException)
				{
					// Only InvalidOperationException is caught. Any other exception from
					// RemoveTargets propagates to the caller.
					this.messageLogger.AddInfo("RemoveSelectedTargetsFailed", Array.Empty<object>());
				}
			}
		}

		private readonly ICommandMediator mediator;

		private readonly IMessageLogger messageLogger;
	}
}
