using Syritia.Components;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Controls.ConfirmationDialogWithCheckBox;
using BelneVel.Controls.MessageBox;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    /// <summary>
    /// Interface to pass needed parameters for creating dialogues for cloning or updating rollouts.
    /// </summary>
    public interface IApplicationParams
    {
        /// <summary>
        /// Gets the configuration service.
        /// </summary>
        ISyritiaConfigurationService ConfigurationService { get; }

        /// <summary>
        /// Gets the confirmation dialog with checkbox launcher.
        /// </summary>
        IConfirmationDialogWithCheckboxLauncher ConfirmationDialogWithCheckboxLauncher { get; }

        /// <summary>
        /// Gets the message box launcher.
        /// </summary>
        ILandaliaMessageBoxLauncher MessageBoxLauncher { get; }

        /// <summary>
        /// Gets the application reference.
        /// </summary>
        ITheApplication TheApplication { get; }
    }
}
