/*
 * Opens the rollout management view from the toolbar for the rollout the mediator currently
 * reports. The command is enabled only when such a rollout exists and the helper's state check
 * passes. Execution points the view at the management view model and then shows it for that
 * rollout.
 */
using System;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.RolloutManagement.View;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.Commands.RolloutManager
{
  public class EditRolloutFromToolbarCommand : ParameterlessCommandBase
  {
    private readonly ICommandMediator commandMediator;
    private readonly IRolloutManagementViewModel rolloutManagementViewModel;
    private readonly IRolloutManagementViewManager viewManager;

    public EditRolloutFromToolbarCommand([NotNull] IRolloutManagementViewModel rolloutManagementViewModel,
      [NotNull] ICommandMediator commandMediator,[NotNull] IRolloutManagementViewManager viewManager)
    {
      this.rolloutManagementViewModel = rolloutManagementViewModel ?? throw new ArgumentNullException(nameof(rolloutManagementViewModel));
      this.commandMediator = commandMediator ?? throw new ArgumentNullException(nameof(commandMediator));
      this.viewManager = viewManager ?? throw new ArgumentNullException(nameof(viewManager));
    }

    public override bool CanExecute()
    {
      var rollout = commandMediator.GetRollout();
      if (rollout == null)
      {
        return false;
      }

      // Only a rollout whose state the helper accepts enables the command.
      return RolloutCommandHelper.CheckIfRolloutStateIValidForRunning(rollout);
    }

    public override void Execute()
    {
      var rollout = commandMediator.GetRollout();
      // The data context is set before the view is shown, so the view binds to the management view
      // model.
      viewManager.View.DataContext = rolloutManagementViewModel;
      viewManager.ShowRolloutManagementView(rollout);
    }
  }
}
