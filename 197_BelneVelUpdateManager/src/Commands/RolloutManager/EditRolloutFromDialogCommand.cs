/*
 * Switches the selected rollout, or every rollout in a multi-selection, into edit mode from the
 * rollout management dialog. CanExecute treats an aggregator view model as a multi-selection and
 * any other selected rollout as a single one. Execute asks the helper for opened rollout instances
 * for all selected rollouts and continues only when one came back for each. With an aggregator,
 * each selected view model is matched to its instance by name and the aggregator then enters
 * multi-edit mode. Otherwise, a single selection is switched to edit mode directly.
 */
using System;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Controls.ConfirmationDialogWithCheckBox;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.Commands.RolloutManager
{
  /// <summary>
  /// Command for modification of the selected rollout.
  /// </summary>
  public class EditRolloutFromDialogCommand : CommandWithParameterBase
  {
    private readonly ICommandMediator commandMediator;
    private readonly ISyritiaConfigurationService configurationService;
    private readonly IConfirmationDialogWithCheckboxLauncher confirmationDialogWithCheckboxLauncher;
    private readonly ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher;
    private readonly IRolloutManager rolloutManager;
    private readonly ITheApplication theApplication;

    /// <summary>
    /// Both parameter objects are null-checked, and their members are stored as given.
    /// </summary>
    public EditRolloutFromDialogCommand([NotNull] IRolloutManagerParams rolloutManagerParams, [NotNull] IApplicationParams applicationParams)
    {
      if (rolloutManagerParams == null)
      {
        throw new ArgumentNullException(nameof(rolloutManagerParams));
      }

      if (applicationParams == null)
      {
        throw new ArgumentNullException(nameof(applicationParams));
      }

      rolloutManager = rolloutManagerParams.RolloutManager;
      landaliaMessageBoxLauncher = applicationParams.MessageBoxLauncher;
      commandMediator = rolloutManagerParams.CommandMediator;
      theApplication = applicationParams.TheApplication;
      configurationService = applicationParams.ConfigurationService;
      confirmationDialogWithCheckboxLauncher = applicationParams.ConfirmationDialogWithCheckboxLauncher;
    }

    public override bool CanExecute(object parameter)
    {
      if (!(parameter is IRolloutManagementViewModel viewModel))
      {
        return false;
      }

      var selectedRollout = viewModel.SelectedRollout;
      if (selectedRollout == null)
      {
        return false;
      }

      // An aggregator already in multi-select edit mode disables the command.
      if (selectedRollout is IRolloutSettingsAggregatorViewModel aggregatorViewModel && aggregatorViewModel.EditMode == EditMode.MultiSelectEdit)
      {
        return false;
      }

      if (selectedRollout is IRolloutSettingsAggregatorViewModel)
      {
        // For a multi-selection, each selected rollout must be in neither Create nor None mode and
        // must not be reported as running by the helper.
        return viewModel.SelectedRollouts.All(SelectedRolloutIsEditable);
      }

      // A single rollout qualifies only when it is not already in Create or Edit mode and is not
      // running.
      return selectedRollout.EditMode != EditMode.Create && selectedRollout.EditMode != EditMode.Edit && RolloutCommandHelper.IsRolloutNotRunning(selectedRollout, commandMediator);
    }

    private bool SelectedRolloutIsEditable(IRolloutSettingsViewModel selectedRollout)
    {
      return selectedRollout.EditMode != EditMode.Create && selectedRollout.EditMode != EditMode.None && RolloutCommandHelper.IsRolloutNotRunning(selectedRollout, commandMediator);
    }

    public override void Execute(object parameter)
    {
      var rolloutManagementViewModel = parameter as IRolloutManagementViewModel;
      if (rolloutManagementViewModel == null)
      {
        return;
      }

      // Counted before the helper runs, so it can be compared with the number of instances
      // returned.
      var numberOfSelectedRollouts = rolloutManagementViewModel.SelectedRollouts.Count();
      var openedRolloutInstances = RolloutCommandHelper.GetOpenedRolloutInstancesForAllSelectedRollouts(
        rolloutManagementViewModel,
        landaliaMessageBoxLauncher, 
        rolloutManager, 
        commandMediator, 
        theApplication, 
        configurationService, 
        confirmationDialogWithCheckboxLauncher);

      // Continues only when every selected rollout produced an opened instance; a null, empty or
      // partial result leaves all rollouts unchanged.
      if (openedRolloutInstances == null || !openedRolloutInstances.Any() || openedRolloutInstances.Count != numberOfSelectedRollouts)
      {
        return;
      }
    
      if (rolloutManagementViewModel.SelectedRollout is IRolloutSettingsAggregatorViewModel aggregator)
      {
        foreach (var vm in rolloutManagementViewModel.SelectedRollouts)
        {
          // Instances are paired with view models by name, and a view model without a match keeps
          // its mode.
          var openedRolloutInstance = openedRolloutInstances.FirstOrDefault(r => r.Name == vm.Name);
          if (openedRolloutInstance != null)
          {
            vm.ChangeToEditMode(openedRolloutInstance);
          }
        }

        // Switched after the individual rollouts, so the aggregator enters multi-edit with its
        // members already in edit mode.
        aggregator.ChangeToMultiEditMode();
        return;
      }
  
      // A selection of more than one without an aggregator changes nothing.
      if (numberOfSelectedRollouts == 1)
      {
        var openedRolloutInstance = openedRolloutInstances.FirstOrDefault();
        if (openedRolloutInstance != null)
        {
          rolloutManagementViewModel.SelectedRollout.ChangeToEditMode(openedRolloutInstance);
        }
      }
    }
  }
}
