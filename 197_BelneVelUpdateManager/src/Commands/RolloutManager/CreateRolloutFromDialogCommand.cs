/*
 * Adds a blank rollout from within the rollout management dialog and selects it. Execute builds a
 * rollout with the next default name, an empty instruction file, configured or default parallelism
 * of ten and no targets. The factory turns it into a create-mode settings view model, which is
 * appended to the shared rollout list and made the selection.
 */
using System;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Controls.ConfirmationDialogWithCheckBox;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.Commands.RolloutManager
{
  public class CreateRolloutFromDialogCommand : ParameterlessCommandBase
  {
    private readonly IRolloutManagementViewModel rolloutManagementViewModel;
    private readonly IRolloutSettingsViewModelFactory rolloutSettingsViewModelFactory;

    public CreateRolloutFromDialogCommand([NotNull] IRolloutSettingsViewModelFactory rolloutSettingsViewModelFactory,
      [NotNull] IRolloutManagementViewModel rolloutManagementViewModel)
    {
      this.rolloutSettingsViewModelFactory = rolloutSettingsViewModelFactory ?? throw new ArgumentNullException(nameof(rolloutSettingsViewModelFactory));
      this.rolloutManagementViewModel = rolloutManagementViewModel ?? throw new ArgumentNullException(nameof(rolloutManagementViewModel));
    }

    public override bool CanExecute()
    {
      // No precondition is checked, so a new rollout can be added at any time.
      return true;
    }

    public override void Execute()
    {
      var settings = new RolloutSettings
      {
        MaximumDegreeOfParallelism = RolloutCommandHelper.GetConfigurationValue("DefaultRolloutParallelism") ?? 10
      };
      // The names of rollouts already listed feed the helper that picks the default name for the
      // new one.
      var currentRolloutNames = rolloutManagementViewModel.Rollouts.Select(r => r.Name);
      var newRollout = new RolloutDataExtended
      {
        Name = RolloutCommandHelper.DetermineNextDefaultRolloutName(currentRolloutNames),
        InstructionFile = string.Empty,
        Settings = settings,
      };

      var createdRolloutViewModel = rolloutSettingsViewModelFactory.Create(newRollout, rolloutManagementViewModel, EditMode.Create);
      RefreshRolloutList(createdRolloutViewModel);
    }

    private void RefreshRolloutList(IRolloutSettingsViewModel createdRollout)
    {
      rolloutManagementViewModel.Rollouts.Add(createdRollout);
      // Selection happens after the add, so the new entry is already in the list when it is
      // selected.
      rolloutManagementViewModel.SetSelectedRollout(createdRollout);
    }
  }
}
