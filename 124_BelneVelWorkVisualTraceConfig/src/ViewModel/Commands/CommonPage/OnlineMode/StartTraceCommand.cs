/*
 * Starts a trace on the connected controller using the loaded configuration. CanExecute allows
 * this only in online mode, with a loaded configuration, an available online source, and trace
 * state End. FailSafeExecute pauses automatic trace-state updates and then attempts the start: it
 * checks state, saves and activates if required, confirms overwriting an existing result and
 * verifies activation before starting. Auto-update is resumed only when the attempt returns false.
 * HandleError marks the selected source unavailable.
 */
using System;
using System.Linq;
using System.Windows;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Properties;
using BelneVel.WorkVisual.Trace.Config.Util;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OfflineMode;
using BelneVel.WorkVisual.Trace.Config.ViewModel.ConnectionMode;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OnlineMode
{
    /// <summary>
    /// The fail-safe base routes exceptions from FailSafeExecute to HandleError.
    /// </summary>
    public class StartTraceCommand : ParameterlessFailSafeCommandBase
    {
        #region Fields

        private readonly ITraceConfigurationViewModel traceConfigurationViewModel;
        private readonly ICommonPageViewModel commonPageViewModel;
        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;
        private readonly IOnlineTraceAccess onlineTraceAccess;
        private readonly ITraceConfigurationSaver traceConfigurationSaver;
        /// <summary>
        /// Not readonly, because it is filled lazily by the TraceStateProvider property.
        /// </summary>
        private ITraceStateProvider traceStateProvider;

        #endregion


        public StartTraceCommand(
            [NotNull] ITraceConfigurationViewModel traceConfigurationViewModel,
            [NotNull] ICommonPageViewModel commonPageViewModel,
            [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException("traceConfigurationViewModel");
            }

            if (commonPageViewModel == null)
            {
                throw new ArgumentNullException("commonPageViewModel");
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException("traceConfigurationServiceProvider");
            }

            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.commonPageViewModel = commonPageViewModel;

            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;
            onlineTraceAccess = traceConfigurationServiceProvider.GetService<IOnlineTraceAccess>();
            traceConfigurationSaver = traceConfigurationServiceProvider.GetService<ITraceConfigurationSaver>();
        }

        #region Instance Properties

        /// <summary>
        /// Yields null when the current connection mode is not an OnlineModeViewModel.
        /// </summary>
        private OnlineModeViewModel OnlineModeViewModel
        {
            get
            {
                return commonPageViewModel.CurrentConnectionModeViewModel as OnlineModeViewModel;
            }
        }

        /// <summary>
        /// Resolved from the provider on first access and cached afterwards.
        /// </summary>
        private ITraceStateProvider TraceStateProvider
        {
            get
            {
                return traceStateProvider ?? (traceStateProvider = traceConfigurationServiceProvider.GetService<ITraceStateProvider>());
            }
        }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Each missing piece disables the command: no loaded configuration, not online, no source,
        /// or state Writing. Otherwise it needs an online, currently available source and state
        /// exactly End.
        /// </summary>
        public override bool CanExecute()
        {
            if (this.traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration == null)
            {
                return false;
            }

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

            return configurationSource.IsOnlineSource && configurationSource.IsCurrentlyAvailable && onlineModeViewModel.KrcTraceState == Constants.TraceStateEnd;
        }

        /// <summary>
        /// Auto-update is stopped before any state checks so they read a stable state. After a
        /// successful start it stays stopped, and CheckTraceExecution has been called instead.
        /// </summary>
        public override void FailSafeExecute()
        {
            TraceStateProvider.StopAutoUpdate();

            if (!TryStartTrace())
            {
                TraceStateProvider.StartAutoUpdate();
            }
        }

        /// <summary>
        /// Any exception from execution marks the selected source unavailable. That makes
        /// CanExecute false for the start, stop and trigger commands alike.
        /// </summary>
        public override void HandleError(Exception ex)
        {
            this.commonPageViewModel.SelectedConfigurationContainer.Source.IsCurrentlyAvailable = false;
        }

        /// <summary>
        /// Returns false, so the caller resumes auto-update, when the state forbids starting, the
        /// user declines to overwrite, a state refresh fails or the loaded configuration is not the
        /// active one.
        /// </summary>
        private bool TryStartTrace()
        {
            if (!TraceCanBeStarted(OnlineModeViewModel))
            {
                return false;
            }

            // Saving and activation happen before the result-file check, so a declined overwrite
            // leaves the configuration already saved and activated.
            SaveAndActivateIfRequired();

            var configurationSource = this.commonPageViewModel.SelectedConfigurationContainer.Source;
            var krcUrl = configurationSource.DeviceInfo.BaseAddress;


            // The result file names are compared with the Basename using the list's default,
            // case-sensitive string equality.
            var traceResultFiles = onlineTraceAccess.GetTraceResultFiles(krcUrl).ToList();
            var currentConfigBaseName = traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration.Basename;

            if (traceResultFiles.Contains(currentConfigBaseName))
            {
                // The Yes/No question defaults to Yes. Any answer other than Yes logs the
                // cancellation and aborts.
                var dialogResult =
                    MessageBox.Show(
                    string.Format(Resources.DialogMessageResultOverwriteFile, traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration.Basename),
                    Resources.DialogMessageResultOverwriteFileCaption,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question,
                    MessageBoxResult.Yes);

                if (dialogResult != MessageBoxResult.Yes)
                {
                    MessageLogger.WriteInfo("General", Constants.TraceStartCanceled);
                    return false;
                }
            }

            // State is refreshed again after saving and activating, so the name check below reads
            // current values. A failed refresh aborts without logging here.
            if (!TraceStateProvider.UpdateTraceStateProperties())
            {
                return false;
            }

            // The controller's active trace name must match the loaded file name, ignoring case.
            // If it does not, activation did not take effect, so an error naming the basename is
            // logged and the start is refused.
            if (!String.Equals(OnlineModeViewModel.KrcTraceName, traceConfigurationViewModel.LoadedConfigurationContainer.ConfigInfo.FileName, StringComparison.InvariantCultureIgnoreCase))
            {
                MessageLogger.WriteError("General", Constants.TraceConfigurationIsNotActivatedTraceCannotBeStarted, null, traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration.Basename);
                return false;
            }

            // The start call passes the source's DisplayName, not the configuration name.
            onlineTraceAccess.StartTrace(krcUrl, configurationSource.DisplayName);
            TraceStateProvider.CheckTraceExecution();

            return true;
        }

        /// <summary>
        /// Saves under the container's ConfigInfo.FileName without asking for validation results,
        /// and requests online activation. Nothing happens when the configuration is already active
        /// and unchanged.
        /// </summary>
        private void SaveAndActivateIfRequired()
        {
            ConfigurationContainer configurationContainer = traceConfigurationViewModel.LoadedConfigurationContainer;

            if (!String.Equals(OnlineModeViewModel.KrcTraceName, configurationContainer.ConfigInfo.FileName, StringComparison.InvariantCultureIgnoreCase) || traceConfigurationViewModel.ConfigChanged)
            {
                //currently loaded config is not activated or has unsaved changes
                //so we save it, and then activate it
                traceConfigurationSaver.Save(this.traceConfigurationViewModel,
                                             configurationContainer.ConfigInfo.FileName,
                                             configurationContainer.TraceConfiguration,
                                             configurationContainer.Source,
                                             askForValidationResult: false,
                                             collectViewModelChanges: true,
                                             activateTraceConfigurationOnline: true);
            }
        }

        /// <summary>
        /// A failed state refresh returns false without a message. A state other than End, or a
        /// running execution check, logs TraceAlreadyStarted.
        /// </summary>
        private bool TraceCanBeStarted(OnlineModeViewModel onlineModeViewModel)
        {
            if (!TraceStateProvider.UpdateTraceStateProperties())
            {
                return false;
            }

            if (onlineModeViewModel.KrcTraceState != Constants.TraceStateEnd || TraceStateProvider.TraceExecutionCheckIsRunning())
            {
                MessageLogger.WriteInfo("General", Constants.TraceAlreadyStarted);
                return false;
            }

            return true;
        }

        #endregion
    }
}
