/*
 * Creates a new rollout from the update targets currently selected in the monitor and opens the
 * rollout management view on it in create mode. The command is enabled only when the mediator
 * reports the update monitor and at least one selected target. On execution it refreshes the
 * rollout list and builds a rollout with a default name, configured or default parallelism and one
 * target entry per selected target. The factory wraps that rollout in a settings view model, which
 * is added to the shared list before the view is shown.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.Properties;
using BelneVel.UpdateManager.RolloutManagement.View;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.Commands.RolloutManager
{
  public class CreateRolloutCommand : TargetManagerCommand
  {
    private readonly ICommandMediator commandMediator;
    private readonly IRolloutManagementViewModel rolloutManagementViewModel;
    private readonly IRolloutSettingsViewModelFactory rolloutSettingsViewModelFactory;
    private readonly IRolloutManagementViewManager viewManager;

    /// <summary>
    /// Every dependency except the component is null-checked here; the component is only read for
    /// its UiFramework in the base call.
    /// </summary>
    public CreateRolloutCommand([NotNull] UpdateManagerComponent component, 
      [NotNull] IRolloutManagementViewModel rolloutManagementViewModel,
      [NotNull] ICommandMediator commandMediator,
      [NotNull] IRolloutManagementViewManager viewManager, 
      [NotNull] IRolloutSettingsViewModelFactory rolloutSettingsViewModelFactory)
      : base(component.UiFramework)
    {
      this.rolloutManagementViewModel = rolloutManagementViewModel ?? throw new ArgumentNullException(nameof(rolloutManagementViewModel));
      this.commandMediator = commandMediator ?? throw new ArgumentNullException(nameof(commandMediator));
      this.viewManager = viewManager ?? throw new ArgumentNullException(nameof(viewManager));
      this.rolloutSettingsViewModelFactory = rolloutSettingsViewModelFactory ?? throw new ArgumentNullException(nameof(rolloutSettingsViewModelFactory));
      OriginalName = "UpdateManager.CreateRollout";
    }

    public override CommandStates GetCommandState(object context, params object[] parameters)
    {
      // Both conditions must hold, so an empty target selection keeps the command disabled.
      return commandMediator.IsUpdateMonitor() && commandMediator.GetSelectedUpdateTargets().Any() 
        ? CommandStates.Enabled 
        : CommandStates.Disabled;
    }
    protected override void OnExecute(object context, params object[] parameters)
    {
      // Runs before the name is chosen, so the next default name is derived from the rollout list
      // as it stands after this call.
      rolloutManagementViewModel.CreateRolloutList();

      var settings = new RolloutSettings
      {
        MaximumDegreeOfParallelism = RolloutCommandHelper.GetConfigurationValue("DefaultRolloutParallelism") ?? 10
      };
      var newRollout = new RolloutDataExtended
      {
        Name = RolloutCommandHelper.DetermineNextDefaultRolloutName(rolloutManagementViewModel.Rollouts.Select(r => r.Name)),
        InstructionFile = string.Empty,
        Settings = settings,
        Targets = GetRolloutTargets().Select(t => new RolloutTargetData {ConnectionInfo = t}).ToList()
      };

      // True when any target from the mediator's GetRolloutTargets has a non-blank password; the
      // flag is passed to the factory with the new rollout.
      var passwordPassedTogether = commandMediator.GetRolloutTargets().Any(t => !t.Password.IsNullOrWhiteSpace());
      var createdRolloutViewModel = rolloutSettingsViewModelFactory.Create(newRollout, rolloutManagementViewModel, passwordPassedTogether , EditMode.Create);
      rolloutManagementViewModel.Rollouts.Add(createdRolloutViewModel);
      // The data context is set before the view is shown, so the view binds to the management view
      // model that now holds the new rollout.
      viewManager.View.DataContext = rolloutManagementViewModel;
      viewManager.ShowRolloutManagementView(createdRolloutViewModel);
    }

    private IEnumerable<TargetConnectionInfo> GetRolloutTargets()
    {
      var selectedUpdateTargets = commandMediator.GetSelectedUpdateTargets();
      // A null selection gives an empty list; otherwise the address, server name, password and
      // username are copied from each target's TargetInfo into a new TargetConnectionInfo.
      return selectedUpdateTargets == null 
        ? new List<TargetConnectionInfo>()
        : new List<TargetConnectionInfo>(selectedUpdateTargets.Select(t => new TargetConnectionInfo(t.TargetInfo.Address)
        {
          ServerName = t.TargetInfo.ServerName, Password = t.TargetInfo.Password,  Username = t.TargetInfo.Username,
        }));
    }
  }
}
