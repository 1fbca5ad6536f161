/*
 * Shows a modal dialog for a given source that asks the user whether to retry, skip that source or
 * skip all sources, and returns the action the view model holds once the dialog closes.
 */
using BelneVel.AFApplicationCore;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.View.Dialogs;
using System.Windows.Input;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ServiceNotRespondingDialog
{
  public class ServiceNotRespondingDialogLauncher : IServiceNotRespondingDialogLauncher
  {
    public ServiceNotRespondingAction ShowDialog(FullDeviceInfo currentSource)
    {
      ServiceNotRespondingDialogViewModel viewModel = new ServiceNotRespondingDialogViewModel(currentSource);
      View.Dialogs.ServiceNotRespondingDialog theDialog = new View.Dialogs.ServiceNotRespondingDialog(viewModel);

      // The override cursor is cleared while the dialog is open and then set to the wait cursor
      // afterwards, whatever it was before the call.
      Mouse.OverrideCursor = null;
      TheApplication.ShowWpfDialog(theDialog);
      Mouse.OverrideCursor = Cursors.Wait;

      return viewModel.DialogResult;
    }
  }
}
