/*
 * Adds the one controller selected in the online cell tree to the current rollout as a target. If
 * a target with an equal connection info is already there, it shows the error dialog for that
 * controller instead. The state check needs both a rollout and a selected controller, and
 * execution looks the selection up again.
 */
using System;
using System.Linq;

using Syritia.Components;

using JetBrains.Annotations;

using BelneVel.AtomsServices.Interfaces.OnlineCellsTree;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.Commands.RolloutManager
{
	public class AddSelectedControllerToRolloutCommand : Syritia.Components.Command
	{
		private readonly IAddControllerErrorDialog errorDialog;
		private readonly IOnlineCellTree onlineCellTree;
		private readonly ICommandMediator commandMediator;

		public AddSelectedControllerToRolloutCommand([NotNull] ICommandMediator commandMediator,
			[NotNull] IOnlineCellTree onlineCellTree, [NotNull] IAddControllerErrorDialog errorDialog)
		{
			OriginalName = "Editors.UpdateManagerComponent.AddSelectedControllerToRollout";
			this.onlineCellTree = onlineCellTree ?? throw new ArgumentNullException("onlineCellTree");
			this.errorDialog = errorDialog ?? throw new ArgumentNullException("errorDialog");
			this.commandMediator = commandMediator ?? throw new ArgumentNullException("commandMediator");
		}
		public override Syritia.Components.CommandStates GetCommandState(object context, params object[] parameters)
		{
			var rolloutManager = commandMediator.GetRollout();
			if (rolloutManager == null) {
				return CommandStates.Disabled;
			}

			var selectedItem = onlineCellTree.GetSelectedItem<IControllerTreeItem>();
			if (selectedItem != null) {
				return CommandStates.Enabled;
			}

			return CommandStates.Disabled;
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			AddController(onlineCellTree.GetSelectedItem<IControllerTreeItem>());
		}

		private void AddController(IControllerTreeItem controller)
		{
			// A null controller adds nothing and shows no dialog.
			if (controller == null) {
				return;
			}
			// Unlike the checked-items command, BaseAddress is read from the device info without a
			// cast. The device name becomes the server name.
			var connectionInfo = new TargetConnectionInfo(controller.DeviceInfo.BaseAddress)
			{
				ServerName = controller.DeviceInfo.Name
			};

			var rollout = commandMediator.GetRollout();

			// Targets are compared by their ConnectionInfo with ==. A match sends only this one
			// connection info to the error dialog.
			if (!rollout.GetTargets().Any(x => x.ConnectionInfo == connectionInfo)) {
				rollout.AddTarget(connectionInfo);
			}
			else {
				errorDialog.ShowError(connectionInfo);
			}
		}
	}
}
