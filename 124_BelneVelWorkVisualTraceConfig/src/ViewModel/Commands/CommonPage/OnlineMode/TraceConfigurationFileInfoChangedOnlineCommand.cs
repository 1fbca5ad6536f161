/*
 * Reacts to a change of the selected trace configuration in online mode by loading the newly
 * selected entry from its device. If the loaded configuration has unsaved edits, a save dialog
 * first offers three choices. Save stores the edits under the chosen file name, Discard drops
 * them, and Cancel restores the previous selection and stops. If no configuration is loaded
 * afterwards, the connection mode's LoadTraceConfigurationFileInfoDataCommand is run to refresh
 * the list from the device. CanExecute blocks the command when the selection is the loaded entry
 * object itself or when the common page sets
 * PreventBehaviourExecutionOnSelectedTraceConfigurationChanged.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;
using System;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OnlineMode
{
    /// <summary>
    /// Provides a <see cref="ICommand"/> that serves as a handler for changing the selected configuration in <see cref="ICommonPageViewModel.SelectedConfigurationContainer"/>.
    /// </summary>
    public class TraceConfigurationFileInfoChangedOnlineCommand : ParameterlessFailSafeCommandBase
    {
        private readonly ICommonPageViewModel commonPageViewModel;
        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;
        private readonly ITraceConfigurationViewModel traceConfigurationViewModel;
        /// <summary>
        /// The dialog launcher, loader and saver are resolved once at construction and reused on
        /// every execution.
        /// </summary>
        private readonly IConfigSaveDialogLauncher configSaveDialogLauncher;
        private readonly ITraceDataLoader traceDataLoader;
        private readonly ITraceConfigurationSaver configSaver;

        /// <summary>
        /// Initializes a new instance of the <see cref="TraceConfigurationFileInfoChangedOnlineCommand"/> class.
        /// </summary>
        /// <param name="traceConfigurationViewModel">
        /// The <see cref="ITraceConfigurationViewModel"/> instance.
        /// </param>
        /// <param name="commonPageViewModel">
        /// The <see cref="ICommonPageViewModel"/> instance.
        /// </param>
        /// <param name="traceConfigurationServiceProvider">
        /// The <see cref="ITraceConfigurationServiceProvider"/> that provides needed services.
        /// </param>
        public TraceConfigurationFileInfoChangedOnlineCommand([NotNull] ITraceConfigurationViewModel traceConfigurationViewModel, [NotNull] ICommonPageViewModel commonPageViewModel, [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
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

            configSaveDialogLauncher = traceConfigurationServiceProvider.GetService<IConfigSaveDialogLauncher>();
            traceDataLoader = traceConfigurationServiceProvider.GetService<ITraceDataLoader>();
            configSaver = traceConfigurationServiceProvider.GetService<ITraceConfigurationSaver>();
        }

        /// <summary>
        /// Analog to <see cref="FailSafeCanExecute"/> and used to modify the "normal" behavior of CanExecute.
        /// </summary>
        /// <remarks>In case of an exception fail-safe CanExecute is used instead.</remarks>
        /// <seealso cref="FailSafeCanExecute"/>
        public override bool CanExecute()
        {
            // Both a loaded entry and a selected entry must exist; if either is null, the command
            // is disabled.
            var loadedConfig = traceConfigurationViewModel.LoadedConfigurationContainer.ConfigInfo;
            var selectedConfig = commonPageViewModel.SelectedConfigurationContainer.ConfigInfo;

            if (loadedConfig == null || selectedConfig == null)
            {
                return false;
            }

            // This is a reference comparison: selecting the same entry object again does nothing,
            // while an equal but distinct object still passes.
            if (ReferenceEquals(loadedConfig, selectedConfig))
            {
                return false;
            }

            // The common page can set this flag to change the selection without triggering a
            // reload.
            return !commonPageViewModel.PreventBehaviourExecutionOnSelectedTraceConfigurationChanged;
        }

        /// <summary>
        /// Executes the <see cref="TraceConfigurationFileInfoChangedOnlineCommand"/> in fail safe context.
        /// </summary>
        public override void FailSafeExecute()
        {
            if (traceConfigurationViewModel.ConfigChanged)
            {
                // The dialog offers Discard, does not change the selection after saving, and
                // starts with overwrite checked.
                var saveDialogSettings = new SaveDialogSettings
                {
                    IsDiscardVisible = true,
                    SelectConfigurationAfterSaving = false,
                    IsOverwriteCheckedInitially = true
                };

                // The dialog receives the display names of the user-specific entries in the list
                // and the loaded container whose edits are to be saved.
                var configurationDialogViewModel = new ConfigSaveDialogViewModel(commonPageViewModel.TraceConfigurations.SelectDisplayNamesOfUserSpecificConfigurations(), traceConfigurationServiceProvider, traceConfigurationViewModel.LoadedConfigurationContainer, saveDialogSettings);

                switch (configSaveDialogLauncher.ShowDialog(configurationDialogViewModel))
                {
                    // The edits are saved under the file name entered in the dialog, and execution
                    // then goes on to load the new selection.
                    case DialogResult.Save:
                        configSaver.SaveAs(traceConfigurationViewModel, configurationDialogViewModel.FileName);
                        break;
                    case DialogResult.Cancel:
                        // The selection is put back on the loaded entry so the list and the editor
                        // agree again. The command returns before loading, so the edited
                        // configuration stays loaded.
                        commonPageViewModel.SetSelectedTraceConfiguration(traceConfigurationViewModel.LoadedConfigurationContainer.ConfigInfo);
                        return;
                    case DialogResult.Discard:
                        // Clearing the flag drops the edits, and they are overwritten when the new
                        // selection is loaded below.
                        traceConfigurationViewModel.ConfigChanged = false;
                        break;
                    default:
                        // Any other dialog result throws, so nothing is loaded.
                        throw new InvalidOperationException("Invalid DialogResult value.");
                }
            }

            // The selection is read again after the dialog, so the load uses the selection as it
            // stands now.
            var configurationContainer = this.commonPageViewModel.SelectedConfigurationContainer;
            var configurationSource = configurationContainer.Source;
            // The entry is loaded by FileName from the selected source's device. Whether a
            // configuration arrived is judged next from LoadedConfigurationContainer.
            this.traceDataLoader.LoadTraceConfigurationOnline(configurationSource.DeviceInfo.BaseAddress, configurationContainer.ConfigInfo.FileName, configurationSource.DisplayName);

            // If no configuration was loaded, the list is refreshed from the device. That command
            // keeps the selection if it still exists, and otherwise selects and loads the first
            // entry.
            if (traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration == null)
            {
                MessageLogger.WriteInfo("General", "ConfigurationsRefreshed");
                this.commonPageViewModel.CurrentConnectionModeViewModel.LoadTraceConfigurationFileInfoDataCommand.Execute(null);
                return;
            }

            // Success is logged with the display name of the entry that is now loaded.
            MessageLogger.WriteInfo("General", Constants.DeserializationSuccessful, null, traceConfigurationViewModel.LoadedConfigurationContainer.ConfigInfo.DisplayName);
        }

        /// <summary>
        /// A customized "catch {}" - handler.
        /// </summary>
        /// <param name="ex">
        /// The exception that caused the handler to "jump in".
        /// </param>
        public override void HandleError(Exception ex)
        {
            // After a failure the selected source is marked unavailable.
            commonPageViewModel.SelectedConfigurationContainer.Source.IsCurrentlyAvailable = false;
        }
    }
}
