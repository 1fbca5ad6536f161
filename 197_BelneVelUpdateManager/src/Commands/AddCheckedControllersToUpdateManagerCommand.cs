/*
 * Turns every controller checked in the online tree into an update-manager target and reports the
 * ones that could not be added. GetCommandState enables the command only while at least one
 * controller item is checked. OnExecute reads the same checked set and builds a
 * TargetConnectionInfo for each controller from its base address and device name. It hands each
 * one to the service and collects every target the service refuses. The collected failures go to
 * the error dialog in a single call after the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.OnlineCellsTree;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Contracts;
using BelneVel.UpdateManager.Utils;
namespace BelneVel.UpdateManager.Commands
{
	internal class AddCheckedControllersToUpdateManagerCommand : Syritia.Components.Command
	{
		public AddCheckedControllersToUpdateManagerCommand([NotNull] IOnlineCellTree onlineCellTree, [NotNull] IUpdateManagerService updateManagerService, [NotNull] IAddControllerErrorDialog errorDialog)
		{
			if (onlineCellTree == null)
			{
				throw new ArgumentNullException("onlineCellTree");
			}
			if (updateManagerService == null)
			{
				throw new ArgumentNullException("updateManagerService");
			}
			if (errorDialog == null)
			{
				throw new ArgumentNullException("errorDialog");
			}
			base.OriginalName = "Editors.UpdateManagerComponent.AddCheckedController";
			this.onlineCellTree = onlineCellTree;
			this.updateManagerService = updateManagerService;
			this.errorDialog = errorDialog;
		}

		public override Syritia.Components.CommandStates GetCommandState(object context, params object[] parameters)
		{
			// Any stops at the first checked controller, so availability is decided without
			// walking the whole checked set.
			return Enumerable.Any<IControllerTreeItem>(this.onlineCellTree.GetCheckedItems<IControllerTreeItem>()) ? Syritia.Components.CommandStates.Available : Syritia.Components.CommandStates.None;
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			IEnumerable<IControllerTreeItem> checkedItems = this.onlineCellTree.GetCheckedItems<IControllerTreeItem>();
			List<TargetConnectionInfo> failedTargets = new List<TargetConnectionInfo>();
			foreach (IControllerTreeItem controller in checkedItems)
			{
				// The cast needs DeviceInfo to be the concrete DeviceInfo type. Any other
				// implementation throws InvalidCastException, which leaves the loop, and targets
				// added before that point stay added.
				TargetConnectionInfo targetConnectionInfo = new TargetConnectionInfo((((DeviceInfo)controller.DeviceInfo).BaseAddress))
				{
					ServerName = controller.DeviceInfo.Name
				};
				if (!this.updateManagerService.AddTarget(targetConnectionInfo))
				{
					failedTargets.Add(targetConnectionInfo);
				}
			}
			// The dialog is called once per execution with the whole failure list, which is empty
			// when every AddTarget returned true.
			this.errorDialog.ShowError(failedTargets);
		}

		private readonly IOnlineCellTree onlineCellTree;

		private readonly IUpdateManagerService updateManagerService;

		private readonly IAddControllerErrorDialog errorDialog;
	}
}
