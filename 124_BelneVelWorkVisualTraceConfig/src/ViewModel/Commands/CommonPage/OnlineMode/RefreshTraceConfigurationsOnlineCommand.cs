/*
 * Reloads the list of trace configuration files of the selected online source. The whole run
 * happens inside an auto-update suspender for the trace state provider. Pending changes are first
 * resolved through the save dialog with save, discard or cancel. Then the connection mode view
 * model's load command refreshes the file list. The configuration is reloaded from the device only
 * when the same selection container object is still selected afterwards. Failures end in one
 * warning message.
 */
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;
using System;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OnlineMode
{
    public class RefreshTraceConfigurationsOnlineCommand : ParameterlessFailSafeCommandBase
    {
        [NotNull] private readonly ICommonPageViewModel commonPageViewModel;
        [NotNull] private readonly IConfigSaveDialogLauncher configSaveDialogLauncher;
        [NotNull] private readonly IConnectionModeViewModel onlineModeViewModel;
        [NotNull] private readonly ISuspendTraceStateProviderAutoUpdateFactory suspendTraceStateProviderAutoUpdateFactory;
        [NotNull] private readonly ITraceConfigurationSaver traceConfigurationSaver;
        [NotNull] private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;
        [NotNull] private readonly ITraceConfigurationViewModel traceConfigurationViewModel;
        [NotNull] private readonly ITraceDataLoader traceDataLoader;
        /// <summary>
        /// Null until TraceStateProvider is first read; it is not resolved in the constructor.
        /// </summary>
        [CanBeNull] private ITraceStateProvider traceStateProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="RefreshTraceConfigurationsOnlineCommand" /> class.
        /// </summary>
        /// <param name="commonPageViewModel">The common page view model.</param>
        /// <param name="onlineModeViewModel">The online mode view model.</param>
        /// <param name="traceConfigurationServiceProvider">The trace configuration service provider.</param>
        /// <exception cref="ArgumentNullException">
        /// commonPageViewModel
        /// or
        /// onlineModeViewModel
        /// or
        /// traceConfigurationServiceProvider
        /// </exception>
        public RefreshTraceConfigurationsOnlineCommand([NotNull] ICommonPageViewModel commonPageViewModel,
                                                       [NotNull] IConnectionModeViewModel onlineModeViewModel,
                                                       [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (commonPageViewModel == null)
            {
                throw new ArgumentNullException(nameof(commonPageViewModel));
            }

            if (onlineModeViewModel == null)
            {
                throw new ArgumentNullException(nameof(onlineModeViewModel));
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException(nameof(traceConfigurationServiceProvider));
            }

            this.onlineModeViewModel = onlineModeViewModel;
            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;
            this.commonPageViewModel = commonPageViewModel;
            // The trace configuration view model is taken from the common page's Parent rather
            // than passed in separately.
            traceConfigurationViewModel = commonPageViewModel.Parent;

            suspendTraceStateProviderAutoUpdateFactory = traceConfigurationServiceProvider.GetService<ISuspendTraceStateProviderAutoUpdateFactory>();
            traceDataLoader = traceConfigurationServiceProvider.GetService<ITraceDataLoader>();
            configSaveDialogLauncher = traceConfigurationServiceProvider.GetService<IConfigSaveDialogLauncher>();
            traceConfigurationSaver = traceConfigurationServiceProvider.GetService<ITraceConfigurationSaver>();
        }

        /// <summary>
        /// The first read resolves the service and caches it in the field; later reads reuse the
        /// cached instance.
        /// </summary>
        [NotNull]
        private ITraceStateProvider TraceStateProvider => traceStateProvider ?? (traceStateProvider = traceConfigurationServiceProvider.GetService<ITraceStateProvider>());

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>True when command can be executed, otherwise false.</returns>
        public override bool CanExecute()
        {
            // Enabled only while the selected source is flagged available;
            // CreateNewTraceConfigurationOnlineCommand clears that flag in its error handler.
            return commonPageViewModel.SelectedConfigurationContainer.Source.IsCurrentlyAvailable;
        }

        /// <summary>
        /// Executes the fail-safe command.
        /// </summary>
        public override void FailSafeExecute()
        {
            // The suspender is disposed when the using block ends, including the early returns
            // inside the switch, so auto update is suspended for the whole refresh on every path.
            using (suspendTraceStateProviderAutoUpdateFactory.CreateAutoUpdateSuspender(commonPageViewModel, TraceStateProvider, true))
            {
                // check if config is changed

                if (traceConfigurationViewModel.ConfigChanged)
                {
                    // The dialog offers Discard, does not select the saved configuration
                    // afterwards and starts with overwrite checked.
                    var saveDialogSettings = new SaveDialogSettings
                        {
                            IsDiscardVisible = true,
                            SelectConfigurationAfterSaving = false,
                            IsOverwriteCheckedInitially = true
                        };
                    var configSaveDialogResult = CommonPageHelper.ShowSaveDialog(traceConfigurationViewModel,
                                                                                 commonPageViewModel,
                                                                                 traceConfigurationServiceProvider,
                                                                                 configSaveDialogLauncher,
                                                                                 saveDialogSettings);

                    // Save continues only if SaveAs reports success, otherwise a warning is logged
                    // and the refresh is skipped. Cancel skips the refresh, Discard clears
                    // ConfigChanged before reloading, and any other value throws.
                    switch (configSaveDialogResult.DialogResult)
                    {
                        case DialogResult.Save:
                            if (!traceConfigurationSaver.SaveAs(traceConfigurationViewModel, configSaveDialogResult.FileName))
                            {
                                MessageLogger.WriteWarning("General", "ConfigurationsRefreshFailed");
                                return;
                            }
                            break;

                        case DialogResult.Cancel:
                            return;

                        case DialogResult.Discard:
                            traceConfigurationViewModel.ConfigChanged = false;
                            break;

                        default:
                            throw new InvalidOperationException("Invalid DialogResult value.");
                    }
                }

                // The source and its base address are read before the load command runs, because
                // that command replaces the selected container.
                var selectedSource = commonPageViewModel.SelectedConfigurationContainer.Source;
                var baseAddress = selectedSource.DeviceInfo.BaseAddress;
                var previouslySelectedConfigurationContainer = onlineModeViewModel.CommonPageViewModel.SelectedConfigurationContainer;
                // After this call the selected container may be a new object, which the reference
                // comparison below relies on.
                onlineModeViewModel.LoadTraceConfigurationFileInfoDataCommand.Execute(null);

                MessageLogger.WriteInfo("General", "ConfigurationsRefreshed");

                // selectedConfigurationContainer changed, because LoadTraceConfigurationFileInfoDataCommand was executed.
                var loadConfigContainer = onlineModeViewModel.CommonPageViewModel.SelectedConfigurationContainer;

                // load the loaded trace configuration file info selected in combobox
                if (ReferenceEquals(previouslySelectedConfigurationContainer, loadConfigContainer))
                {
                    // Reached only when the selected container is the same instance as before the
                    // reload; the address captured before the load is used together with the file
                    // name of that container.
                    traceDataLoader.LoadTraceConfigurationOnline(baseAddress,
                                                                 commonPageViewModel.SelectedConfigurationContainer.ConfigInfo.FileName,
                                                                 selectedSource.DisplayName);
                }
            }
        }

        /// <summary>
        /// Every exception is reported with the same warning key as a failed save; unlike the
        /// create command, the source's availability is left unchanged.
        /// </summary>
        public override void HandleError(Exception ex)
        {
            MessageLogger.WriteWarning("General", "ConfigurationsRefreshFailed");
        }
    }
}
