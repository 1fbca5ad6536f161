/*
 * Abstracts the service-not-responding dialog for a device source, returning the
 * ServiceNotRespondingAction the user chooses.
 */
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ServiceNotRespondingDialog
{
  public interface IServiceNotRespondingDialogLauncher
  {
    ServiceNotRespondingAction ShowDialog(FullDeviceInfo currentSource);
  }
}
