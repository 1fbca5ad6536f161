/*
 * Abstracts showing the create-file dialog for a view model and returning its DialogResult.
 */
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.CreateFileDialog
{
  public interface ICreateFileDialogLauncher
  {
    DialogResult ShowDialog(CreateFileDialogViewModel createFileDialogVm);
  }
}
