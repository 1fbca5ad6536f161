/*
 * Shows a dialog and reports the user's choice as a MessageBoxResult.
 */
using System.Windows;

namespace BelneVel.PartialProjectHandler.Contracts
{
    public interface IImportProfinetDeviceStackDialogLauncher
    {
        MessageBoxResult ShowDialog();
    }
}
