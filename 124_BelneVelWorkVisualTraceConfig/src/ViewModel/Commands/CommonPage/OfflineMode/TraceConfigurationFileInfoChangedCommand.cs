/*
 * Reacts to a new selection of a trace configuration on the common page by loading that file,
 * after first protecting unsaved edits to the currently loaded one. CanExecute allows a run only
 * when the selected and loaded entries are different objects and the page is not suppressing this
 * behaviour. With unsaved changes, the user can save under a new name, discard the edits, or
 * cancel, which restores the previous selection. After loading, missing configuration data
 * triggers a list rebuild through the current connection mode's load command. Otherwise a success
 * message with the file's display name is logged.
 */
using System;

using JetBrains.Annotations;

using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;
// ReSharper disable All

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OfflineMode
{
    public class TraceConfigurationFileInfoChangedCommand : ParameterlessCommandBase
    {
        private readonly ICommonPageViewModel                        commonPageViewModel;
        /// <summary>
        /// The provider is kept for the save dialog helper. The other services are resolved from it
        /// once, in the constructor.
        /// </summary>
        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;
        private readonly ITraceConfigurationViewModel                traceConfigurationViewModel;
        private readonly IConfigSaveDialogLauncher                   configSaveDialogLauncher;
        private readonly ITraceDataLoader                            traceDataLoader;
        private readonly ITraceConfigurationSaver                    traceConfigSaver;

        public TraceConfigurationFileInfoChangedCommand([NotNull] ITraceConfigurationViewModel traceConfigurationViewModel,
                                                        [NotNull] ICommonPageViewModel commonPageViewModel,
                                                        [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException(nameof(traceConfigurationViewModel));
            }

            if (commonPageViewModel == null)
            {
                throw new ArgumentNullException(nameof(commonPageViewModel));
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException(nameof(traceConfigurationServiceProvider));
            }

            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.commonPageViewModel         = commonPageViewModel;
            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;
            
            configSaveDialogLauncher    = traceConfigurationServiceProvider.GetService<IConfigSaveDialogLauncher>();
            traceDataLoader             = traceConfigurationServiceProvider.GetService<ITraceDataLoader>();
            traceConfigSaver            = traceConfigurationServiceProvider.GetService<ITraceConfigurationSaver>();
        }

        public override bool CanExecute()
        {
            DataContracts.Model.Configuration.TraceConfigurationFileInformation loadedConfigInfo   = traceConfigurationViewModel.LoadedConfigurationContainer.ConfigInfo;
            DataContracts.Model.Configuration.TraceConfigurationFileInformation selectedConfigInfo = commonPageViewModel.SelectedConfigurationContainer.ConfigInfo;

            // Without both a loaded entry and a selected entry, there is nothing to switch from or
            // to.
            if (loadedConfigInfo == null || selectedConfigInfo == null)
            {
                return false;
            }

            // This is a reference comparison, so reselecting the very object already loaded does
            // nothing. An equal but distinct instance still counts as a change.
            if (ReferenceEquals(loadedConfigInfo, selectedConfigInfo))
            {
                return false;
            }
            // While this flag is set, the selection can change without this command prompting or
            // loading.
            return !commonPageViewModel.PreventBehaviourExecutionOnSelectedTraceConfigurationChanged;
        }

        public override void Execute()
        {
            if (traceConfigurationViewModel.ConfigChanged)
            {
                // Discard is offered, the overwrite box starts checked, and the saved file is not
                // selected afterwards, because the new selection is about to be loaded.
                var settings = new SaveDialogSettings {IsDiscardVisible = true, SelectConfigurationAfterSaving = false, IsOverwriteCheckedInitially = true};

                ConfigSaveDialogResult saveResult = CommonPageHelper.ShowSaveDialog(traceConfigurationViewModel,
                                                                        commonPageViewModel,
                                                                        traceConfigurationServiceProvider,
                                                                        configSaveDialogLauncher,
                                                                        settings);

                switch (saveResult.DialogResult)
                {
                    // Save As writes the edits to the chosen file name, and execution then
                    // continues to load the new selection.
                    case DialogResult.Save:
                        traceConfigSaver.SaveAs(traceConfigurationViewModel, saveResult.FileName);
                        break;
                    // Cancel aborts the switch. Nothing is loaded, and the loaded file stays
                    // current.
                    case DialogResult.Cancel:
                        // Update displayed configuration in combo box
                        commonPageViewModel.SetSelectedTraceConfiguration(traceConfigurationViewModel.LoadedConfigurationContainer.ConfigInfo);
                        return;
                    // Clearing the changed flag drops the edits before loading, so the prompt is
                    // not repeated for them.
                    case DialogResult.Discard:
                        traceConfigurationViewModel.ConfigChanged = false;
                        break;
                    // No other dialog result is expected, so any other value throws.
                    default:
                        throw new InvalidOperationException($"Invalid DialogResult value.");
                }
            }

            // This loads the common page's current selection, which is the newly chosen entry in
            // every path that reaches this line.
            traceDataLoader.LoadTraceConfiguration();

            // A null configuration after loading means the load produced no data. The list is then
            // rebuilt, and that command reselects and reloads if the entry is no longer listed.
            if (traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration == null)
            {
                MessageLogger.WriteInfo("General", "ConfigurationsRefreshed", null, null);
                
                commonPageViewModel.CurrentConnectionModeViewModel.LoadTraceConfigurationFileInfoDataCommand.Execute(null);
                
                return;
            }
            // The display name of the loaded file is passed as the message argument for the
            // success entry.
            MessageLogger.WriteInfo("General", Constants.DeserializationSuccessful, null, new object[] { traceConfigurationViewModel.LoadedConfigurationContainer.ConfigInfo.DisplayName });
        }
    }
}
