/*
 * Shows the save-as dialog modally for a given view model, first letting it propose a file name
 * when its command allows this, and returns the result that the view model's commands set.
 */
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.View.Dialogs;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.SaveAsDialog
{
  public class SaveAsDialogLauncher : ISaveAsDialogLauncher
  {
    public DialogResult ShowDialog(ISaveAsDialogViewModel saveAsDialogViewModel)
    {
      System.Windows.Input.ICommand generateProposedFileNameCommand = saveAsDialogViewModel.GenerateProposedFileNameCommand;
      // This runs before the view is created, so the proposed name is already in place when the
      // dialog opens.
      if (generateProposedFileNameCommand.CanExecute(null))
      {
        generateProposedFileNameCommand.Execute(null);
      }

      View.Dialogs.SaveAsDialog saveAsDialog = new View.Dialogs.SaveAsDialog { DataContext = saveAsDialogViewModel };
      TheApplication.ShowWpfDialog(saveAsDialog);

      return saveAsDialogViewModel.DialogResult;
    }
  }
}
