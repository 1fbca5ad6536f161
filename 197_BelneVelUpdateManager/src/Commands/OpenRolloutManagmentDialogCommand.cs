/*
 * Enables the command that opens the rollout management dialog only when the active workspace has
 * no system name or is the administration workspace, and disables it otherwise. Execution just
 * asks the component to open the dialog.
 */
using System;

using Syritia.Components;

using JetBrains.Annotations;

namespace BelneVel.UpdateManager.Commands
{
	public class OpenRolloutManagmentDialogCommand : Syritia.Components.Command
	{
		[NotNull]
		private readonly UpdateManagerComponent component;

		public OpenRolloutManagmentDialogCommand([NotNull] UpdateManagerComponent component)
		{
		    this.component = component ?? throw new ArgumentNullException("component");
		    OriginalName = "UpdateManager.OpenRollout";
		}

		public override Syritia.Components.CommandStates GetCommandState(object context, params object[] parameters)
		{
			// The null-conditional chain yields null when there is no workspace management or no
			// active workspace, so those cases count as blank and enable the command.
			var systemName = component.WorkspaceManagement?.ActiveWorkspace?.SystemName;
			if (string.IsNullOrWhiteSpace(systemName)) {
				return CommandStates.Enabled;
			}

			if (systemName == "WorkspaceAdministration") {
				return CommandStates.Enabled;
			}
			return CommandStates.Disabled;
		}
		protected override void OnExecute(object context, params object[] parameters)
		{
			component.OpenRolloutManagerDialog();
		}
	}
}
