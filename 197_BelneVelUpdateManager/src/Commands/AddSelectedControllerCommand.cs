/*
 * Adds the single controller selected in the online tree as an update-manager target.
 * GetCommandState enables the command while a controller item is selected. OnExecute fetches the
 * selection again and passes it to AddController. AddController builds a TargetConnectionInfo from
 * the device's base address and name and shows the error dialog for that one target if the service
 * refuses it.
 */
using System;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.OnlineCellsTree;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Contracts;
using BelneVel.UpdateManager.Utils;
namespace BelneVel.UpdateManager.Commands
{
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	internal class AddSelectedControllerCommand : Syritia.Components.Command
	{
		public AddSelectedControllerCommand([NotNull] IOnlineCellTree onlineCellTree, [NotNull] IUpdateManagerService updateManagerService, [NotNull] IAddControllerErrorDialog errorDialog)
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
			base.OriginalName = "Editors.UpdateManagerComponent.AddSelectedController";
			this.onlineCellTree = onlineCellTree;
			this.updateManagerService = updateManagerService;
			this.errorDialog = errorDialog;
		}

		public override Syritia.Components.CommandStates GetCommandState(object context, params object[] parameters)
		{
			// The null check is compared with true, so Available means exactly that
			// GetSelectedItem returned a controller.
			return bool.Equals(this.onlineCellTree.GetSelectedItem<IControllerTreeItem>() != null, true) ? Syritia.Components.CommandStates.Available : Syritia.Components.CommandStates.None;
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			// The selection is read again at execution time rather than reused from the state
			// check, so it may be null by now. AddController then does nothing.
			this.AddController(this.onlineCellTree.GetSelectedItem<IControllerTreeItem>());
		}

		private void AddController(IControllerTreeItem controller)
		{
			if (controller != null)
			{
				TargetConnectionInfo targetConnectionInfo = new TargetConnectionInfo((controller.DeviceInfo.BaseAddress))
				{
					ServerName = controller.DeviceInfo.Name
				};
				// A false return from AddTarget is the only failure signal here. The dialog
				// receives this single target, unlike the list passed by the checked-controllers
				// command.
				if (!this.updateManagerService.AddTarget(targetConnectionInfo))
				{
					this.errorDialog.ShowError(targetConnectionInfo);
				}
			}
		}

		private readonly IOnlineCellTree onlineCellTree;

		private readonly IUpdateManagerService updateManagerService;

		private readonly IAddControllerErrorDialog errorDialog;
	}
}
