/*
 * Enables and runs adding the rollout targets the mediator reports as selected to a rollout that
 * is already running. The command mediator is the only source for the current rollout, the
 * selection and the update-monitor mode. The state check and the execution each read the selection
 * again.
 */
using System;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.Commands
{
	public class AddTargetsToRunningRolloutCommand : Syritia.Components.Command
	{
		private readonly ICommandMediator commandMediator;

		public AddTargetsToRunningRolloutCommand([NotNull] ICommandMediator commandMediator)
		{
		    this.commandMediator = commandMediator ?? throw new ArgumentNullException("commandMediator");
		    OriginalName = "UpdateManager.AddTargetsToRunningRollout";
		}
		public override Syritia.Components.CommandStates GetCommandState(object context, params object[] parameters)
		{
			if (commandMediator.IsUpdateMonitor()) {
				return CommandStates.Disabled;
			}

			var rollout = commandMediator.GetRollout();
			if (rollout == null) {
				return CommandStates.Disabled;
			}

			var targets = commandMediator.GetSelectedRolloutTargets()
			                             .Select(t => t.Target).ToList();

			// An empty selection and a refusal by the rollout both disable the command. Any() is
			// checked first, so the rollout is never asked about an empty list.
			if (!targets.Any() || !rollout.CanAddTargetsToRunningRollout(targets)) {
				return CommandStates.Disabled;
			}

			return CommandStates.Enabled;
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			var rollout = commandMediator.GetRollout();

			var targets = commandMediator.GetSelectedRolloutTargets()
			                             .Select(t => t.Target).ToList();
			if (!targets.Any()) {
				return;
			}
			rollout.AddTargetsToRunningRollout(targets);
		}
	}
}
