/*
 * Fires the trigger of a trace that is waiting on the controller behind the selected online
 * source. It is enabled only in online mode with an available source and trace state exactly Wait.
 * Any exception during the call marks the source unavailable, which disables these online
 * commands.
 */
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util;
using BelneVel.WorkVisual.Trace.Config.ViewModel.ConnectionMode;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OnlineMode
{
    public class TriggerTraceCommand : ParameterlessFailSafeCommandBase
    {
        private readonly ICommonPageViewModel commonPageViewModel;
        private readonly IOnlineTraceAccess onlineTraceAccess;

        /// <summary>
        /// Neither argument is null-checked, and the online access service is resolved once here.
        /// </summary>
        public TriggerTraceCommand(ICommonPageViewModel commonPageViewModel, ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            this.commonPageViewModel = commonPageViewModel;
            onlineTraceAccess = traceConfigurationServiceProvider.GetService<IOnlineTraceAccess>();
        }

        public override bool CanExecute()
        {
            var onlineModeViewModel = this.commonPageViewModel.CurrentConnectionModeViewModel as OnlineModeViewModel;

            if (onlineModeViewModel == null)
            {
                return false;
            }

            var configurationSource = this.commonPageViewModel.SelectedConfigurationContainer.Source;

            if (configurationSource == null)
            {
                return false;
            }

            if (onlineModeViewModel.KrcTraceState == Constants.TraceStateWriting)
            {
                return false;
            }

            // Unlike stopping, triggering needs exactly Wait, so a trace already Triggered cannot
            // be triggered again.
            return configurationSource.IsOnlineSource && configurationSource.IsCurrentlyAvailable && onlineModeViewModel.KrcTraceState == Constants.TraceStateWait;
        }

        public override void FailSafeExecute()
        {
            var configurationSource = this.commonPageViewModel.SelectedConfigurationContainer.Source;
            var krcUrl = configurationSource.DeviceInfo.BaseAddress;

            // The trigger request is addressed by the device's base address and the source's
            // DisplayName.
            onlineTraceAccess.TriggerTrace(krcUrl, configurationSource.DisplayName);
        }

        public override void HandleError(System.Exception ex)
        {
            // Clearing IsCurrentlyAvailable makes CanExecute return false until the flag is set
            // again elsewhere.
            this.commonPageViewModel.SelectedConfigurationContainer.Source.IsCurrentlyAvailable = false;
        }
    }
}
