/*
 * Deletes the rollouts selected in the rollout management dialog after the user confirms.
 * CanExecute requires a selection in which the helper reports no rollout as running. Execute shows
 * a yes/no box listing the names, deletes each rollout through the rollout manager, removes only
 * the successful ones from the view model's list and moves the selection to a neighbouring entry.
 * Rollouts still in create mode are removed from the list without calling the manager. A failure
 * is reported for that rollout and leaves its entry in the list.
 */
using System;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Properties;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.Commands.RolloutManager
{
  public class DeleteRolloutFromDialogCommand : CommandWithParameterBase
  {
    private readonly ICommandMediator commandMediator;
    private readonly ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher;
    private readonly IRolloutManager rolloutManager;

    public DeleteRolloutFromDialogCommand([NotNull] ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher,
      [NotNull] IRolloutManagerParams rolloutManagerParams)
    {
      if (rolloutManagerParams == null)
      {
        throw new ArgumentNullException(nameof(rolloutManagerParams));
      }

      this.landaliaMessageBoxLauncher = landaliaMessageBoxLauncher ?? throw new ArgumentNullException(nameof(landaliaMessageBoxLauncher));
      rolloutManager = rolloutManagerParams.RolloutManager;
      commandMediator = rolloutManagerParams.CommandMediator;
    }

    public override bool CanExecute(object parameter)
    {
      if (!(parameter is IRolloutManagementViewModel rolloutManagementViewModel))
      {
        return false;
      }

      // An empty selection disables the command, as does any selected rollout the helper reports
      // as running.
      return rolloutManagementViewModel.SelectedRollouts.Any()
             && rolloutManagementViewModel.SelectedRollouts.All(r => RolloutCommandHelper.IsRolloutNotRunning(r, commandMediator));
    }

    public override void Execute(object parameter)
    {
      var rolloutManagementViewModel = parameter as IRolloutManagementViewModel;
      if (rolloutManagementViewModel == null)
      {
        return;
      }

      var messageTextStringBuilder = new StringBuilder();
      messageTextStringBuilder.AppendLine(Resources.DeleteRolloutConfirmations);
      // Names are listed one per line, in natural order, under the confirmation text.
      rolloutManagementViewModel.SelectedRollouts.OrderByNatural(r => r.Name).ForEach(r => { messageTextStringBuilder.AppendLine(r.Name); });
      // The plural caption is used when more than one rollout is selected.
      var messageBoxCaption = rolloutManagementViewModel.SelectedRollouts.Count() > 1 ? Resources.DeleteRolloutsConfirmationCaption : Resources.DeleteRolloutConfirmationCaption;
      if (landaliaMessageBoxLauncher.Show(messageTextStringBuilder.ToString(), messageBoxCaption, LandaliaMessageBoxMessageType.Question, LandaliaMessageBoxButton.YesNo) != LandaliaMessageBoxResult.Yes)
      {
        return;
      }

      // TryDeleteRollout runs while ToList materialises this query, so every manager deletion
      // finishes before any entry leaves the list. The indexes are sorted descending so that
      // removing the highest first keeps the lower indexes valid.
      var deletedRolloutIndexes = rolloutManagementViewModel.SelectedRollouts
                                                            .Where(TryDeleteRollout)
                                                            .Select(selectedRollout => rolloutManagementViewModel.Rollouts.IndexOf(selectedRollout))
                                                            .OrderByDescending(r => r)
                                                            .ToList();

      if (!deletedRolloutIndexes.Any())
      {
        return;
      }

      // Computed with the list count from before the removal.
      var newSelectedIndex = GetNewSelectionIndex(deletedRolloutIndexes, rolloutManagementViewModel.Rollouts.Count);
      foreach (var deletedRolloutIndex in deletedRolloutIndexes)
      {
        rolloutManagementViewModel.Rollouts.Remove(rolloutManagementViewModel.Rollouts[deletedRolloutIndex]);
      }

      // After every rollout is deleted, the computed index is 0 and the list is empty, so nothing
      // is selected here and the empty case is handled below.
      if (newSelectedIndex < rolloutManagementViewModel.Rollouts.Count)
      {
        rolloutManagementViewModel.SetSelectedRollout(rolloutManagementViewModel.Rollouts[newSelectedIndex]);
      }

      if (!rolloutManagementViewModel.Rollouts.Any())
      {
        rolloutManagementViewModel.UpdateSelectedRollout();
      }
    }

    /// <summary>
    /// The last entry of the descending list is the lowest deleted index. Example: with five
    /// rollouts, deleting 1 and 3 gives [3, 1]; 1 is below 5 - 2 = 3, so 1 is returned, which after
    /// removal holds the former index 2. Deleting 3 and 4 gives 3, which is not below 3, so 2 is
    /// returned, the last remaining entry. Results at or below zero become 0.
    /// </summary>
    private static int GetNewSelectionIndex(System.Collections.Generic.IReadOnlyCollection<int> deletedRolloutIndexes, int rolloutCount)
    {
      var newSelectedRolloutIndex = deletedRolloutIndexes.Last();
      if (newSelectedRolloutIndex < rolloutCount - deletedRolloutIndexes.Count)
      {
        return newSelectedRolloutIndex;
      }

      newSelectedRolloutIndex -= 1;
      if (newSelectedRolloutIndex <= 0)
      {
        return 0;
      }

      return newSelectedRolloutIndex;
    }

    private bool TryDeleteRollout(IRolloutSettingsViewModel rolloutSettingsViewModel)
    {
      // A rollout still in create mode is neither looked up nor deleted through the rollout
      // manager; it counts as deleted and is only removed from the list.
      if (rolloutSettingsViewModel.EditMode == EditMode.Create)
      {
        return true;
      }

      var rolloutDeleteTask = rolloutManager.GetRollout(rolloutSettingsViewModel.Name);

      try
      {
        rolloutManager.DeleteRollout(rolloutDeleteTask);
      }
      catch (System.IO.IOException e)
      {
        // The IOException's own message is shown as a warning, and returning false keeps the
        // rollout in the list.
        landaliaMessageBoxLauncher.Show(
          e.Message, 
          Resources.DeleteRolloutConfirmationCaption, 
          LandaliaMessageBoxMessageType.Warning, 
          LandaliaMessageBoxButton.Ok);

        return false;
      }
      catch (Exception e)
      {
        // Any other failure is logged, and a generic message is shown instead of the exception
        // text.
        DebugLogger.WriteError(e);
        landaliaMessageBoxLauncher.Show(
          Resources.UnknownErrorWhileDeletingRollout, 
          Resources.DeleteRolloutConfirmationCaption, 
          LandaliaMessageBoxMessageType.Warning, 
          LandaliaMessageBoxButton.Ok);

        return false;
      }

      return true;
    }
  }
}
