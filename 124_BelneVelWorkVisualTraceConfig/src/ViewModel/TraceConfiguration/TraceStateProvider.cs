/*
 * Tracks the trace state of the controller behind the selected online configuration source and
 * shows it on the online mode view model. One dispatcher timer refreshes the state on every tick
 * while auto-update is on. A second timer acts as a one-shot delayed check: CheckTraceExecution
 * starts it, and its tick stops it, refreshes once, may log an error about a trace that ended, and
 * then starts auto-update. UpdateTraceStateProperties also flags the configuration source as
 * available or not, which controls whether the next query fails fast.
 */
namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration
{
    using System;
    using JetBrains.Annotations;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.ConnectionMode;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ServiceNotRespondingDialog;
    using BelneVel.WorkVisual.Trace.Config.Util;
    using System.Windows;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;

    public class TraceStateProvider : ITraceStateProvider
    {
        #region Fields

        private readonly IOnlineTraceAccess onlineTraceAccess;
        private readonly ICommonPageViewModel commonPageViewModel;
        /// <summary>
        /// Drives the periodic refresh controlled by StartAutoUpdate and StopAutoUpdate.
        /// </summary>
        private readonly IDispatcherTimerWrapper updateTraceStateTimerWrapper;
        /// <summary>
        /// Drives the single delayed check run by CheckTrace.
        /// </summary>
        private readonly IDispatcherTimerWrapper startTraceCheckerTimerWrapper;
        private readonly IServiceNotRespondingDialogLauncher serviceNotRespondingDialogLauncher;
        #endregion

        #region Constructors
        
        public TraceStateProvider([NotNull] IOnlineTraceAccess onlineTraceAccess, [NotNull] ICommonPageViewModel commonPageViewModel)
            : this(onlineTraceAccess, commonPageViewModel, TimeSpan.FromSeconds(1))
        {
        }

        /// <summary>
        /// The update timer uses tickerInterval, and the check timer is fixed at 2 seconds and 20
        /// milliseconds.
        /// </summary>
        public TraceStateProvider([NotNull] IOnlineTraceAccess onlineTraceAccess, [NotNull] ICommonPageViewModel commonPageViewModel, TimeSpan tickerInterval)
            : this(onlineTraceAccess, commonPageViewModel, new DispatchTimerWrapper(tickerInterval), new DispatchTimerWrapper(new TimeSpan(0, 0, 0, 2, 20)))
        {
        }
        
            public TraceStateProvider(
            [NotNull] IOnlineTraceAccess onlineTraceAccess,
            [NotNull] ICommonPageViewModel commonPageViewModel,
            [NotNull] IDispatcherTimerWrapper updateTraceStateTimer,
            [NotNull] IDispatcherTimerWrapper startTraceCheckerTimer)
        {
            if (onlineTraceAccess == null)
            {
                throw new ArgumentNullException("onlineTraceAccess");
            }

            if (commonPageViewModel == null)
            {
                throw new ArgumentNullException("commonPageViewModel");
            }

            if (updateTraceStateTimer == null)
            {
                throw new ArgumentNullException("updateTraceStateTimer");
            }

            if (startTraceCheckerTimer == null)
            {
                throw new ArgumentNullException("startTraceCheckerTimer");
            }

            this.onlineTraceAccess = onlineTraceAccess;
            this.commonPageViewModel = commonPageViewModel;

            this.updateTraceStateTimerWrapper = updateTraceStateTimer;
            // Both ticks run on the dispatcher timers, so the view model properties are set from
            // the timer callbacks.
            this.updateTraceStateTimerWrapper.RegisterTickFunc(() => this.UpdateTraceStateProperties());

            this.startTraceCheckerTimerWrapper = startTraceCheckerTimer;
            this.startTraceCheckerTimerWrapper.RegisterTickFunc(this.CheckTrace);
        }

        #endregion

        /// <summary>
        /// Start is not called again while the check is pending, so repeated calls do not stack
        /// checks.
        /// </summary>
        public void CheckTraceExecution()
        {
            if (!this.startTraceCheckerTimerWrapper.IsEnabled)
            {
                this.startTraceCheckerTimerWrapper.Start();
            }
        }

        public bool TraceExecutionCheckIsRunning()
        {
            return this.startTraceCheckerTimerWrapper.IsEnabled;
        }

        /// <summary>
        /// Returns true only when a state was read and written into an online mode view model; each
        /// failure path clears the shown state instead.
        /// </summary>
        public bool UpdateTraceStateProperties()
        {
            var configurationSource = this.commonPageViewModel.SelectedConfigurationContainer.Source;

            // Offline or missing sources do not query the controller.
            if (configurationSource == null || !configurationSource.IsOnlineSource)
            {
                this.ResetStateProperties();
                return false;
            }

            try
            {
                // A source already marked unavailable is queried with fail-fast so a dead
                // connection does not block each tick.
                var failFast = !configurationSource.IsCurrentlyAvailable;
                var krcTrace = this.onlineTraceAccess.GetTraceInfo(configurationSource.DeviceInfo, failFast);
                var traceState = krcTrace.KrcTraceState;
                // A null state is handled like a failure: the source is marked unavailable and the
                // next query fails fast.
                if (traceState == null)
                {
                    configurationSource.IsCurrentlyAvailable = false;
                    this.ResetStateProperties();
                    return false;
                }

                configurationSource.IsCurrentlyAvailable = true;
                // When the current connection mode is not online, the source is still marked
                // available, but nothing is shown and the result is false.
                if (this.commonPageViewModel.CurrentConnectionModeViewModel is OnlineModeViewModel onlineModeViewModel)
                {
                    onlineModeViewModel.KrcTraceState = traceState.State;
                    onlineModeViewModel.KrcTraceName = traceState.TraceFile;
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                configurationSource.IsCurrentlyAvailable = false;
                this.ResetStateProperties();
                return false;
            }
        }

        public void StartAutoUpdate()
        {
            if (!this.AutoUpdateIsEnabled())
            {
                this.updateTraceStateTimerWrapper.Start();
            }
        }

        public void StopAutoUpdate()
        {
            if (this.AutoUpdateIsEnabled())
            {
                this.updateTraceStateTimerWrapper.Stop();
            }
        }

        private bool AutoUpdateIsEnabled()
        {
            return this.updateTraceStateTimerWrapper.IsEnabled;
        }

        /// <summary>
        /// Does nothing unless the current connection mode is online.
        /// </summary>
        private void ResetStateProperties()
        {
            var onlineModeViewModel = this.commonPageViewModel.CurrentConnectionModeViewModel as OnlineModeViewModel;

            if (onlineModeViewModel == null)
            {
                return;
            }

            onlineModeViewModel.KrcTraceState = string.Empty;
            onlineModeViewModel.KrcTraceName = string.Empty;
        }

        private void CheckTrace()
        {
            // Stopping first makes this a single check per CheckTraceExecution call.
            this.startTraceCheckerTimerWrapper.Stop();
            this.UpdateTraceStateProperties();

            var viewModel = commonPageViewModel.CurrentConnectionModeViewModel as OnlineModeViewModel;

            // Auto-update starts even when no online view model is present.
            if (viewModel == null)
            {
                this.StartAutoUpdate();
                return;
            }

            // An ended trace with a record time above 4 is logged as an error; auto-update starts
            // either way.
            if (viewModel.KrcTraceState == Constants.TraceStateEnd && this.commonPageViewModel.RecordTime > 4)
            {
                MessageLogger.WriteError("General", Constants.InvalidTraceConfigSmartHmiFeedback);
            }

            this.StartAutoUpdate();
        }
    }
}
