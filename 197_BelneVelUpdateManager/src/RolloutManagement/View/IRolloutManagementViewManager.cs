using BelneVel.AFApplicationCore.View;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.RolloutManagement.View
{
    /// <summary>
    /// View manager for rollout manager.
    /// </summary>
    public interface IRolloutManagementViewManager : IViewManager
    {
        /// <summary>
        /// Shows the rollout management view.
        /// </summary>
        /// <returns>If the view has been shown successfully true otherwise false.</returns>
        bool ShowRolloutManagementView();

        /// <summary>
        /// Shows the rollout management view.
        /// </summary>
        /// <param name="rolloutToSetAsSelected">The rollout to set as selected.</param>
        /// <returns>Returns true if the passed rollout could be selected.</returns>
        bool ShowRolloutManagementView(IRollout rolloutToSetAsSelected);

        /// <summary>
        /// Shows the rollout management view.
        /// </summary>
        /// <param name="rolloutToSetAsSelected">The rollout to set as selected.</param>
        /// <returns>Returns true if the passed rollout could be selected.</returns>
        bool ShowRolloutManagementView(IRolloutSettingsViewModel rolloutToSetAsSelected);
    }
}
