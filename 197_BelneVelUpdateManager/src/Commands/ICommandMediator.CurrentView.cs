/*
 * Gives commands access to the current view. It answers whether the update monitor or the rollout
 * manager is shown and returns each view model, the rollout, and the selected update or rollout
 * targets.
 */
using System.Collections.Generic;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;
using BelneVel.Update.ClientUtils.RolloutManagement;

namespace BelneVel.UpdateManager.Commands
{
    public interface ICommandMediator
    {
        IRollout GetRollout();

        RolloutManagerViewModel GetRolloutViewModel();

        IEnumerable<RolloutTargetViewModel> GetSelectedRolloutTargets();

        IEnumerable<TargetViewModel> GetSelectedUpdateTargets();

        UpdateManagerViewModel GetUpdateMonitorViewModel();

        bool IsRolloutManager();

        bool IsUpdateMonitor();
    }
}
