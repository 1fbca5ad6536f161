/*
 * Lets the user set one username and password on the selected targets. The command is available
 * when there is a selection in the update monitor or in the rollout manager. In the update
 * monitor, execution is handed to the view model's SetUserCredentials. In the rollout manager, the
 * selected view models are mapped to rollout targets and a credential dialog is shown with the
 * known usernames. On confirmation, the same credentials are written to every selected target's
 * connection info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.CredentialDialog.ViewModel;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;
using BelneVel.UpdateManager.Utils;
namespace BelneVel.UpdateManager.Commands
{
	internal class SetUserCredentialsCommand : Syritia.Components.Command
	{
		public SetUserCredentialsCommand([NotNull] IUIFramework2 uiFramework, [NotNull] ICommandMediator mediator)
		{
			if (uiFramework == null)
			{
				throw new ArgumentNullException("uiFramework");
			}
			if (mediator == null)
			{
				throw new ArgumentNullException("mediator");
			}
			this.mediator = mediator;
			this.UiFramework = uiFramework;
			base.OriginalName = "UpdateManager.SetUserCredentials";
		}

		[NotNull]
		public IUIFramework2 UiFramework { get; }

		[SonarSuppression("S1309", "S1066")]
		public override Syritia.Components.CommandStates GetCommandState(object context, params object[] parameters)
		{
			if (this.mediator.IsUpdateMonitor())
			{
				UpdateManagerViewModel updateMonitorViewModel = this.mediator.GetUpdateMonitorViewModel();
				// A null view model or an empty selection does not return None here. It falls
				// through to the rollout-manager check below.
				if (updateMonitorViewModel != null && Enumerable.Any<TargetViewModel>(updateMonitorViewModel.SelectedTargets))
				{
					return Syritia.Components.CommandStates.Available;
				}
			}
			Syritia.Components.CommandStates result;
			if (this.mediator.IsRolloutManager() && Enumerable.Any<RolloutTargetViewModel>(this.mediator.GetSelectedRolloutTargets()))
			{
				result = Syritia.Components.CommandStates.Available;
			}
			else
			{
				result = Syritia.Components.CommandStates.None;
			}
			return result;
		}

		[SonarSuppression("S1309", "S126")]
		protected override void OnExecute(object context, params object[] parameters)
		{
			if (this.mediator.IsUpdateMonitor())
			{
				UpdateManagerViewModel updateMonitorViewModel = this.mediator.GetUpdateMonitorViewModel();
				if (updateMonitorViewModel != null)
				{
					updateMonitorViewModel.SetUserCredentials();
				}
			}
			else
			{
				if (this.mediator.IsRolloutManager())
				{
					// The selection is materialised into a list, so the dialog step and the write
					// loop work on the same targets.
					this.SetRolloutTargetCredentials(this.mediator.GetRollout(), (from t in this.mediator.GetSelectedRolloutTargets()
					select t.Target).ToList<IRolloutTarget>());
				}
			}
		}

		private void SetRolloutTargetCredentials(IRollout rollout, ICollection<IRolloutTarget> targets)
		{
			IEnumerable<TargetConnectionInfo> rolloutConnections = from t in rollout.GetTargets()
			select t.ConnectionInfo;
			IEnumerable<TargetConnectionInfo> selectedConnections = from t in targets
			select t.ConnectionInfo;
			// Collects the distinct non-blank usernames across all targets of the rollout. For
			// example, usernames "a", "a", " " and "b" give the list ["a", "b"].
			List<string> sourceList = (from i in rolloutConnections
			select i.Username into name
			where !string.IsNullOrWhiteSpace(name)
			select name).Distinct<string>().ToList<string>();
			// Applies the same filtering to the selected targets only, and the result is passed to
			// the dialog as the second list.
			List<string> userNameList = (from i in selectedConnections
			select i.Username into name
			where !string.IsNullOrWhiteSpace(name)
			select name).Distinct<string>().ToList<string>();
			CredentialDialogViewModel credentialDialogViewModel = new CredentialDialogViewModel(sourceList, userNameList);
			CredentialDialog.View.CredentialDialog credentialDialog = new CredentialDialog.View.CredentialDialog(credentialDialogViewModel);
			// ShowWpfDialog returns a nullable bool. Only an explicit true applies the
			// credentials, so a cancel or a null result leaves the targets unchanged.
			if (TheApplication.ShowWpfDialog(credentialDialog) == true)
			{
				foreach (IRolloutTarget rolloutTarget in targets)
				{
					// Every selected target receives the identical username and password,
					// overwriting whatever values it held before.
					rolloutTarget.ConnectionInfo.Username = credentialDialogViewModel.UserName;
					rolloutTarget.ConnectionInfo.Password = credentialDialogViewModel.Password;
				}
			}
		}

		[NotNull]
		private readonly ICommandMediator mediator;
	}
}
