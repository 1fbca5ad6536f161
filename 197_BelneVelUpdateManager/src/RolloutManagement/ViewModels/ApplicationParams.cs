/*
 * Bundles four application services for the rollout management view models: configuration, the
 * confirmation dialog with check box, the message box launcher and the application. The
 * constructor rejects any null service, and the properties are read-only, so each one is always
 * set and never changes.
 */
using System;
using Syritia.Components;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Controls.ConfirmationDialogWithCheckBox;
using BelneVel.Controls.MessageBox;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    /// <summary>
    /// The application's services the rollout management dialog's commands use.
    /// </summary>
    public class ApplicationParams : IApplicationParams
    {
        /// <summary>
        /// Each argument is checked separately, so the exception names the one that is missing.
        /// </summary>
        public ApplicationParams(ISyritiaConfigurationService configurationService, IConfirmationDialogWithCheckboxLauncher confirmationDialogWithCheckboxLauncher, ILandaliaMessageBoxLauncher messageBoxLauncher, ITheApplication theApplication)
        {
            ConfigurationService = configurationService ?? throw new ArgumentNullException(nameof(configurationService));
            ConfirmationDialogWithCheckboxLauncher = confirmationDialogWithCheckboxLauncher ?? throw new ArgumentNullException(nameof(confirmationDialogWithCheckboxLauncher));
            MessageBoxLauncher = messageBoxLauncher ?? throw new ArgumentNullException(nameof(messageBoxLauncher));
            TheApplication = theApplication ?? throw new ArgumentNullException(nameof(theApplication));
        }

        public ISyritiaConfigurationService ConfigurationService { get; }

        public IConfirmationDialogWithCheckboxLauncher ConfirmationDialogWithCheckboxLauncher { get; }

        public ILandaliaMessageBoxLauncher MessageBoxLauncher { get; }

        public ITheApplication TheApplication { get; }
    }
}
