namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog
{
    using DataContracts.Enums;
    using View.Dialogs;
    using BelneVel.AFApplicationCore;

    /// <summary>
    /// Launches the config save dialog.
    /// </summary>
    public class ConfigSaveDialogLauncher : IConfigSaveDialogLauncher
    {
        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="configSaveDialogViewModel">The config save dialog view model.</param>
        /// <returns>DataContracts.Enums.DialogResult that describes which button was pressed.</returns>
        public DialogResult ShowDialog(ConfigSaveDialogViewModel configSaveDialogViewModel)
        {
            // The proposed file name is filled in before the dialog is shown so it appears already
            // entered.
            if (configSaveDialogViewModel.GenerateProposedFileNameCommand.CanExecute(null))
            {
                configSaveDialogViewModel.GenerateProposedFileNameCommand.Execute(null);
            }

            var dialog = new ConfigSaveDialog { DataContext = configSaveDialogViewModel };
            // Reading DialogResult after this call assumes the dialog is modal and blocks until
            // closed.
            TheApplication.ShowWpfDialog(dialog);

            // If the window is closed without a button, this is whatever DialogResult held before.
            return configSaveDialogViewModel.DialogResult;
        }
    }
}
