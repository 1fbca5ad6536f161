/*
 * Records which of three actions the user picked: each command writes its fixed
 * ServiceNotRespondingAction into DialogResult, which the launcher reads after the dialog closes.
 */
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ServiceNotRespondingDialog
{
  public class ServiceNotRespondingDialogViewModel
  {
    public ServiceNotRespondingDialogViewModel(FullDeviceInfo currentSource)
    {
      CurrentSource = currentSource;

      RetryLoadingSourceCommand = new RelayCommand(_ =>
      {
        DialogResult = ServiceNotRespondingAction.Retry;
      });

      SkipCurrentSourceCommand = new RelayCommand(_ =>
      {
        DialogResult = ServiceNotRespondingAction.SkipCurrent;
      });

      SkipAllSourcesCommand = new RelayCommand(_ =>
      {
        DialogResult = ServiceNotRespondingAction.SkipAll;
      });
    }

    public FullDeviceInfo CurrentSource { get; private set; }
    /// <summary>
    /// If the dialog closes without any command running, this keeps the enum's default value; if
    /// several commands run, the last one wins.
    /// </summary>
    public ServiceNotRespondingAction DialogResult { get; private set; }

    public RelayCommand RetryLoadingSourceCommand { get; private set; }
    public RelayCommand SkipAllSourcesCommand { get; private set; }
    public RelayCommand SkipCurrentSourceCommand { get; private set; }
  }
}
