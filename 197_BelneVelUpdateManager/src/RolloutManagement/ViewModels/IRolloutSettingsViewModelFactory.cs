using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Persistence.Data;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    /// <summary>
    /// Factory interface for creating rolloutsettings view model.
    /// </summary>
    public interface IRolloutSettingsViewModelFactory
    {
        /// <summary>
        /// Creates a view model for the specified rollout data.
        /// </summary>
        /// <param name="rolloutData">The rollout data.</param>
        /// <param name="rolloutManagementViewModel">The rollout management view model.</param>
        /// <returns>The created rollout setting view model.</returns>
        IRolloutSettingsViewModel Create(RolloutDataExtended rolloutData, IRolloutManagementViewModel rolloutManagementViewModel);

        /// <summary>
        /// Creates a view model for the specified rollout data.
        /// </summary>
        /// <param name="rolloutData">The rollout data.</param>
        /// <param name="rolloutManagementViewModel">The rollout management view model.</param>
        /// <param name="savedCredentials">The saved credentials.</param>
        /// <returns>
        /// The created rollout setting view model.
        /// </returns>
        IRolloutSettingsViewModel Create(RolloutDataExtended rolloutData, IRolloutManagementViewModel rolloutManagementViewModel, bool savedCredentials);

        /// <summary>
        /// Creates a view model for the specified rollout data.
        /// </summary>
        /// <param name="rolloutData">The rollout data.</param>
        /// <param name="rolloutManagementViewModel">The rollout management view model.</param>
        /// <param name="savedCredentials">The saved credentials.</param>
        /// <param name="editMode">The edit mode.</param>
        /// <returns>
        /// The created rollout setting view model.
        /// </returns>
        IRolloutSettingsViewModel Create(RolloutDataExtended rolloutData, IRolloutManagementViewModel rolloutManagementViewModel, bool savedCredentials, EditMode editMode);

        /// <summary>
        /// Creates a view model for the specified rollout data.
        /// </summary>
        /// <param name="rolloutData">The rollout data.</param>
        /// <param name="rolloutManagementViewModel">The rollout management view model.</param>
        /// <param name="editMode">The edit mode.</param>
        /// <returns>
        /// The created rollout setting view model.
        /// </returns>
        IRolloutSettingsViewModel Create(RolloutDataExtended rolloutData, IRolloutManagementViewModel rolloutManagementViewModel, EditMode editMode);

        /// <summary>
        /// Creates the aggregator view model.
        /// </summary>
        /// <param name="rolloutData">The rollout data.</param>
        /// <param name="rolloutManagementViewModel">The rollout management view model.</param>
        /// <param name="commonRolloutSettingValues">The common rollout setting values.</param>
        /// <param name="editMode">The edit mode.</param>
        /// <returns>
        /// The created rollout settings view model.
        /// </returns>
        IRolloutSettingsAggregatorViewModel CreateAggregatorViewModel(RolloutDataExtended rolloutData, IRolloutManagementViewModel rolloutManagementViewModel, CommonRolloutSettingValues commonRolloutSettingValues, EditMode editMode);
    }
}
