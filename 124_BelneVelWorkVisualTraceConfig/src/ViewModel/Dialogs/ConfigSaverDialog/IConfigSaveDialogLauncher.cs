/*
 * Abstracts showing the configuration save dialog for a view model and returning its DialogResult.
 */
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog
{
    public interface IConfigSaveDialogLauncher
    {
        DialogResult ShowDialog(ConfigSaveDialogViewModel configSaveDialogViewModel);
    }
}
