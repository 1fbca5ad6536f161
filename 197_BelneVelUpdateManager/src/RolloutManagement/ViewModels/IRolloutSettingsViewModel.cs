using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Update.ClientUtils;
using BelneVel.Update.Core.Credentials;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Persistence.Data;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    /// <summary>
    /// Interface for the rollout settings view model used by the rollout manager.
    /// </summary>
    public interface IRolloutSettingsViewModel
    {
        /// <summary>
        /// Gets the available bundles.
        /// </summary>
        ObservableCollection<BundleInfo> AvailableBundles { get; set; }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        ICommand CancelCommand { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can edit name.
        /// </summary>
        bool CanEditName { get;  }

        /// <summary>
        /// Gets a value indicating whether this instance can edit rollout settings.
        /// </summary>
        bool CanEditRolloutSettings { get;  }

        /// <summary>
        /// Gets the download credentials.
        /// </summary>
        IList<ICredential> DownloadCredentials { get; set; }

        /// <summary>
        /// Gets the edit mode.
        /// </summary>
        EditMode EditMode { get; }
        
        /// <summary>
        /// Gets the import bundle command.
        /// </summary>
        ICommand ImportBundleCommand { get;}

        /// <summary>
        /// Gets a value indicating whether include credentials is checked.
        /// </summary>
        bool IncludeCredentials { get;  }

        /// <summary>
        /// Gets a Boolean indicating whether the current <see cref="IRolloutSettingsViewModel" /> is save needed.
        /// </summary>
        /// <returns>True if a save is needed, false if not.</returns>
        bool IsSaveNeeded();

        /// <summary>
        /// Gets the master rollout targets.
        /// </summary>
        IEnumerable<RolloutTargetData> MasterRolloutTargets { get; }

        /// <summary>
        /// Gets the maximum degree of parallelism.
        /// </summary>
        int? MaximumDegreeOfParallelism { get; set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the package provisioning methods.
        /// </summary>
        IEnumerable<PackageProvisionMethod> PackageProvisioningMethods { get; }

        /// <summary>
        /// Gets the password.
        /// </summary>
        string Password { get; }

        /// <summary>
        /// Gets the password confirmation.
        /// </summary>
        string PasswordConfirmation { get; }

        /// <summary>
        /// Gets or sets the rollout.
        /// </summary>
        IRollout Rollout { get; set; }

        /// <summary>
        /// Gets the save command.
        /// </summary>
        RelayCommand SaveCommand { get; }

        /// <summary>
        /// Gets a value indicating whether credentials should be saved to the rollout.
        /// </summary>
        bool SavedCredentials { get; }

        /// <summary>
        /// Gets the selected bundle.
        /// </summary>
        BundleInfo SelectedBundle { get; set; }

        /// <summary>
        /// Gets the selected provisioning method.
        /// </summary>
        PackageProvisionMethod? SelectedProvisioningMethod { get; set; }

        /// <summary>
        /// Determines whether this instance [can save].
        /// </summary>
        /// <returns>True if the current rollout can be saved.</returns>
        bool CanSave();

        /// <summary>
        /// Determines whether [are settings valid].
        /// </summary>
        /// <returns>True if all rollout settings are valid.</returns>
        bool AreSettingsValid();

        /// <summary>
        /// Changes to edit mode.
        /// </summary>
        /// <param name="openedRollout">The opened rollout.</param>
        void ChangeToEditMode(IRollout openedRollout);

        /// <summary>
        /// Refreshes the selected bundle.
        /// </summary>
        void RefreshSelectedBundle();

        /// <summary>
        /// Validates the name of the rollout.
        /// </summary>
        /// <param name="value">The rollout name.</param>
        /// <returns>The validation result for the rollout name.</returns>
        string ValidateRolloutName(string value);
        
        /// <summary>
        /// Saves modification to rollout instance.
        /// </summary>
        /// <param name="rollout">The rollout.</param>
        void SaveModificationToRolloutInstance(IRollout rollout);
    }
}
