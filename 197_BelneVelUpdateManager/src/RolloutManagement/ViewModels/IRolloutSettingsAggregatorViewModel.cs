using BelneVel.UpdateManager.Persistence.Data;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    /// <summary>
    /// Interface for the rollout to aggregate the multi edit capabilities.
    /// </summary>
    /// <seealso cref="IRolloutSettingsViewModel" />
    public interface IRolloutSettingsAggregatorViewModel : IRolloutSettingsViewModel
    {
        /// <summary>
        /// Gets a Boolean indicating whether the current <see cref="IRolloutSettingsAggregatorViewModel" /> is package provision method modified.
        /// </summary>
        bool IsPackageProvisionModified { get; set; }

        /// <summary>
        /// Changes to multi edit mode.
        /// </summary>
        void ChangeToMultiEditMode();

        /// <summary>
        /// Validates the maximum degree of parallelism.
        /// </summary>
        /// <param name="inputValue">The value.</param>
        /// <returns>The validation result for the maximum degree of parallelism.</returns>
        string ValidateMaximumDegreeOfParallelism(int? inputValue);

        /// <summary>
        /// Validates the password.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The validation result for the password.</returns>
        string ValidatePassword(string value);

        /// <summary>
        /// Validates the password confirmation.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The validation result for the password confirmation.</returns>
        string ValidatePasswordConfirmation(string value);

        /// <summary>
        /// Validates the selected bundle.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The validation result for the selected bundle.</returns>
        string ValidateSelectedBundle(BundleInfo value);
    }
}
