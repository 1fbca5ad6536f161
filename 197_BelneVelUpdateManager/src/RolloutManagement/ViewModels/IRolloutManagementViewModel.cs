using System.Collections.ObjectModel;
using System.Windows.Input;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Commands.RolloutManager;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    /// <summary>
    /// Interface for the view model of the rollout management.
    /// </summary>
    public interface IRolloutManagementViewModel
    {
        /// <summary>
        /// Gets or sets the clone rollout command.
        /// </summary>
        /// <value>
        /// The clone rollout command.
        /// </value>
        ICommand CloneRolloutCommand { get; set; }

        /// <summary>
        /// Gets the delete rollout command.
        /// </summary>
        /// <value>
        /// The delete rollout command.
        /// </value>
        ICommand DeleteRolloutCommand { get; }

        /// <summary>
        /// Gets or sets the edit rollout command.
        /// </summary>
        /// <value>
        /// The edit rollout command.
        /// </value>
        ICommand EditRolloutCommand { get; set; }

        /// <summary>
        /// Gets the open rollout command.
        /// </summary>
        /// <value>
        /// The open rollout command.
        /// </value>
        IOpenRolloutFromDialogCommand OpenRolloutCommand { get; }

        /// <summary>
        /// Gets the rollout manager.
        /// </summary>
        /// <value>
        /// The rollout manager.
        /// </value>
        IRolloutManager RolloutManager { get; }

        /// <summary>
        /// Gets the rollouts.
        /// </summary>
        /// <value>
        /// The rollouts.
        /// </value>
        ObservableCollection<IRolloutSettingsViewModel> Rollouts { get; }

        /// <summary>
        /// Gets the selected rollouts.
        /// </summary>
        /// <value>
        /// The selected rollouts.
        /// </value>
        ObservableCollection<IRolloutSettingsViewModel> SelectedRollouts { get; }

        /// <summary>
        /// Gets the selected rollout.
        /// </summary>
        /// <value>
        /// The selected rollout.
        /// </value>
        IRolloutSettingsViewModel SelectedRollout { get; }

        /// <summary>
        /// Creates a rollout list.
        /// </summary>
        void CreateRolloutList();

        /// <summary>
        /// Disposes not opened rollouts.
        /// </summary>
        void DisposeNotOpenedRollouts();

        /// <summary>
        /// Sets the selected rollout.
        /// </summary>
        /// <param name="rolloutToSelect">The rollout to select.</param>
        void SetSelectedRollout(IRollout rolloutToSelect);

        /// <summary>
        /// Sets the selected rollout.
        /// </summary>
        /// <param name="rolloutToSelect">The rollout to select.</param>
        void SetSelectedRollout(IRolloutSettingsViewModel rolloutToSelect);

        /// <summary>
        /// Updates the selected rollout.
        /// </summary>
        void UpdateSelectedRollout();
    }
}
