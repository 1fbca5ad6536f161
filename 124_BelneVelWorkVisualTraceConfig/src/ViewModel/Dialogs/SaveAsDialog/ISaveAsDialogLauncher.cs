/*
 * Abstracts showing the save-as dialog, passing its view model through the ISaveAsDialogViewModel
 * contract and returning a DialogResult.
 */
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.SaveAsDialog
{
  public interface ISaveAsDialogLauncher
  {
    DialogResult ShowDialog(ISaveAsDialogViewModel saveAsDialogViewModel);
  }
}
