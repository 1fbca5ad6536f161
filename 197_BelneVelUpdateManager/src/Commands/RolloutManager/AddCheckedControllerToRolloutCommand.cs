/*
 * Adds every controller checked in the online cell tree to the current rollout as a connection
 * target. Controllers already present are collected and reported together in one error dialog. The
 * state check needs a rollout and at least one checked controller, and execution reads the checked
 * items again.
 */
using System;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.OnlineCellsTree;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.Commands.RolloutManager
{
	public class AddCheckedControllerToRolloutCommand : Syritia.Components.Command
	{
		private readonly IAddControllerErrorDialog errorDialog;
		private readonly IOnlineCellTree onlineCellTree;
		private readonly ICommandMediator commandMediator;

		public AddCheckedControllerToRolloutCommand([NotNull] ICommandMediator commandMediator,
			[NotNull] IOnlineCellTree onlineCellTree, [NotNull] IAddControllerErrorDialog errorDialog)
		{
			OriginalName = "Editors.UpdateManagerComponent.AddCheckedControllerToRollout";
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

			var checkedController = onlineCellTree.GetCheckedItems<IControllerTreeItem>();
			if (checkedController.Any()) {
				return CommandStates.Enabled;
			}

			return CommandStates.Disabled;
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			var rolloutManager = commandMediator.GetRollout();
			if (rolloutManager == null) {
				return;
			}

			var items = onlineCellTree.GetCheckedItems<IControllerTreeItem>();
			var errorList = new System.Collections.Generic.List<TargetConnectionInfo>();
			foreach (var item in items) {
				// The device info is cast to DeviceInfo to reach BaseAddress, so a checked item
				// whose device info is another type throws InvalidCastException here.
				var connectionInfo = new TargetConnectionInfo(((DeviceInfo)item.DeviceInfo).BaseAddress)
				{
					ServerName = item.DeviceInfo.Name
				};

				// GetTargets is queried again for each item, so a target added earlier in this
				// loop counts too. If two checked controllers yield connection infos that are
				// equal under ==, the second goes into errorList.
				if (!rolloutManager.GetTargets().Any(x => x.ConnectionInfo == connectionInfo)) {
					rolloutManager.AddTarget(connectionInfo);
				}
				else {
					errorList.Add(connectionInfo);
				}
			}
			// Runs once after the loop, even when errorList is empty.
			errorDialog.ShowError(errorList);
		}
	}
}
