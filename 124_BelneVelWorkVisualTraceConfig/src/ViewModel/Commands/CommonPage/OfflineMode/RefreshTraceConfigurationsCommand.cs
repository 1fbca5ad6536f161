/*
 * Reloads the list of configuration files and refreshes the loaded trace data. Unsaved changes are
 * handled first through a save dialog that also offers Discard. After the list is reloaded, trace
 * data is loaded explicitly only when the same container instance is still selected.
 */
using System;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OfflineMode
{
    /// <summary>
    /// Gets its view models through the connection-mode view model passed in, and its services from
    /// the provider.
    /// </summary>
    internal class RefreshTraceConfigurationsCommand : ParameterlessCommandBase
    {
        private readonly IConnectionModeViewModel offlineModeViewModel;
        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;
        private readonly ICommonPageViewModel commonPageViewModel;
        private readonly ITraceConfigurationViewModel traceConfigurationViewModel;
        private readonly ITraceDataLoader traceDataLoader;
        private readonly IConfigSaveDialogLauncher configSaveDialogLauncher;
        private readonly ITraceConfigurationSaver traceConfigSaver;

        /// <summary>
        /// Arguments are not null-checked here. The common page view model and its Parent are read
        /// from offlineModeViewModel immediately, so it must already be fully set up.
        /// </summary>
        public RefreshTraceConfigurationsCommand(
            [NotNull] IConnectionModeViewModel offlineModeViewModel,
            [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            this.offlineModeViewModel = offlineModeViewModel;
            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;

            commonPageViewModel = offlineModeViewModel.CommonPageViewModel;
            traceConfigurationViewModel = commonPageViewModel.Parent;

            traceDataLoader = traceConfigurationServiceProvider.GetService<ITraceDataLoader>();
            configSaveDialogLauncher = traceConfigurationServiceProvider.GetService<IConfigSaveDialogLauncher>();
            traceConfigSaver = traceConfigurationServiceProvider.GetService<ITraceConfigurationSaver>();
        }

        public override void Execute()
        {
            if (traceConfigurationViewModel.ConfigChanged)
            {
                // The dialog offers Discard, has overwrite checked initially, and does not select
                // the saved configuration afterwards, since the refresh decides the selection
                // itself.
                var dialogSettings = new SaveDialogSettings
                                          {
                                              IsDiscardVisible = true,
                                              SelectConfigurationAfterSaving = false,
                                              IsOverwriteCheckedInitially = true
                                          };

                ConfigSaveDialogResult dialogResult = CommonPageHelper.ShowSaveDialog(
                    traceConfigurationViewModel,
                    commonPageViewModel,
                    traceConfigurationServiceProvider,
                    configSaveDialogLauncher,
                    dialogSettings);

                // Save writes under the chosen name and continues. Cancel ends the whole refresh.
                // Discard clears ConfigChanged so the changes are dropped on reload. Any other
                // result throws InvalidOperationException.
                switch (dialogResult.DialogResult)
                {
                    case DialogResult.Save:
                        traceConfigSaver.SaveAs(traceConfigurationViewModel, dialogResult.FileName);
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

            // The container instance is captured before the reload so the selection afterwards can
            // be compared by reference.
            ConfigurationContainer previouslySelectedContainer = offlineModeViewModel.CommonPageViewModel.SelectedConfigurationContainer;

            offlineModeViewModel.LoadTraceConfigurationFileInfoDataCommand.Execute(null);

            MessageLogger.WriteInfo("General", "ConfigurationsRefreshed", null, null);

            ConfigurationContainer nowSelectedContainer = offlineModeViewModel.CommonPageViewModel.SelectedConfigurationContainer;

            // The comparison is reference identity, not value equality. When a different instance
            // is selected after the reload, this command does not load trace data itself.
            if (ReferenceEquals(previouslySelectedContainer, nowSelectedContainer))
            {
                traceDataLoader.LoadTraceConfiguration();
            }
        }
    }
}
