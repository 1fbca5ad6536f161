/*
 * Reacts to a change of the selected trace source in the common page. If the loaded configuration
 * has unsaved changes and its source is still available, the user chooses save, discard or cancel.
 * Cancel puts the previously loaded source back into the selection and stops. Otherwise the
 * sources manager loads the newly selected source. The configuration is reloaded explicitly when
 * the selected configuration's display name is the same before and after that load.
 */
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;
using System;
using System.Linq;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage
{
    /// <summary>
    /// Command, that is executed when the source was changed.
    /// </summary>
    public class TraceSourceChangedCommand : ParameterlessCommandBase
    {
        [NotNull] private readonly ICommonPageViewModel commonPageViewModel;
        [NotNull] private readonly IConfigSaveDialogLauncher configSaveDialogLauncher;
        [NotNull] private readonly ITraceConfigurationSaver configSaver;
        [NotNull] private readonly ITraceDataLoader traceDataLoader;
        [NotNull] private readonly ISourcesManager sourcesManager;
        [NotNull] private readonly ITraceConfigurationViewModel traceConfigurationViewModel;
        [NotNull] private readonly ITraceConfigurationServiceProvider serviceProvider;


        /// <summary>
        /// Initializes a new instance of the <see cref="TraceSourceChangedCommand" /> class.
        /// </summary>
        /// <param name="traceConfigurationViewModel">The trace configuration view model.</param>
        /// <param name="commonPageViewModel">The common page view model.</param>
        /// <param name="serviceProvider">The service provider.</param>
        /// <exception cref="ArgumentNullException">
        /// traceConfigurationViewModel
        /// or
        /// commonPageViewModel
        /// or
        /// serviceProvider
        /// </exception>
        public TraceSourceChangedCommand([NotNull] ITraceConfigurationViewModel traceConfigurationViewModel,
                                         [NotNull] ICommonPageViewModel commonPageViewModel,
                                         [NotNull] ITraceConfigurationServiceProvider serviceProvider
                                                        )
        {
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException(nameof(traceConfigurationViewModel));
            }

            if (commonPageViewModel == null)
            {
                throw new ArgumentNullException(nameof(commonPageViewModel));
            }

            if (serviceProvider == null)
            {
                throw new ArgumentNullException(nameof(serviceProvider));
            }

            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.commonPageViewModel = commonPageViewModel;
            this.serviceProvider = serviceProvider;

            // Services are resolved once here and reused on every execution.
            sourcesManager = serviceProvider.GetService<ISourcesManager>();
            configSaveDialogLauncher = serviceProvider.GetService<IConfigSaveDialogLauncher>();
            configSaver = serviceProvider.GetService<ITraceConfigurationSaver>();
            traceDataLoader = serviceProvider.GetService<ITraceDataLoader>();
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>True when command can be executed, otherwise false.</returns>
        public override bool CanExecute()
        {
            // Returns false when no source is selected or while
            // PreventBehaviourExecutionOnSelectedSourceChanged is set.
            return commonPageViewModel.SelectedConfigurationContainer.Source != null
                   && !commonPageViewModel.PreventBehaviourExecutionOnSelectedSourceChanged;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public override void Execute()
        {
            var loadedSource = traceConfigurationViewModel.LoadedConfigurationContainer.Source;

            // The dialog appears only when there are changes and the loaded source is still
            // reachable; with a missing or unavailable loaded source the switch proceeds and the
            // changes are not offered for saving.
            if (traceConfigurationViewModel.ConfigChanged && loadedSource != null && loadedSource.IsCurrentlyAvailable)
            {
                var saveDialogSettings = new SaveDialogSettings
                    {
                        IsDiscardVisible = true,
                        SelectConfigurationAfterSaving = false,
                        IsOverwriteCheckedInitially = true
                    };
                var configSaveDialogResult =
                    CommonPageHelper.ShowSaveDialog(traceConfigurationViewModel,
                                                    commonPageViewModel,
                                                    serviceProvider,
                                                    configSaveDialogLauncher,
                                                    saveDialogSettings);

                // Discard proceeds without touching ConfigChanged, Save calls SaveAs and proceeds,
                // and any unknown value throws.
                switch (configSaveDialogResult.DialogResult)
                {
                    case DialogResult.Discard:
                        break;

                    case DialogResult.Save:
                        configSaver.SaveAs(traceConfigurationViewModel, configSaveDialogResult.FileName);
                        break;

                    case DialogResult.Cancel:
                        // With no DeviceInfo on the loaded source, the first available source is
                        // chosen. Otherwise the available source whose device base address equals
                        // the loaded one is chosen, or null when none matches.
                        var cachedSource = loadedSource.DeviceInfo == null
                                                ? commonPageViewModel.AvailableSources.FirstOrDefault()
                                                : commonPageViewModel.AvailableSources
                                                                     .FirstOrDefault(cs => cs.DeviceInfo != null && cs.DeviceInfo.BaseAddress.Equals(loadedSource.DeviceInfo.BaseAddress));
                        // reselect the old value to reset the combobox entry
                        commonPageViewModel.SetSelectedSource(cachedSource);
                        return;
                    default:
                        throw new InvalidOperationException("Invalid DialogResult value.");
                }
            }

            // Captured before LoadSelectedSource, which may replace the selected container.
            var lastSelectedConfigurationContainer = commonPageViewModel.SelectedConfigurationContainer;

            sourcesManager.LoadSelectedSource(traceConfigurationViewModel, commonPageViewModel);

            var newlySelectedConfigurationContainer = commonPageViewModel.SelectedConfigurationContainer;
            // Null when the old container had no ConfigInfo.
            var lastSelectedConfigurationInfoDisplayName = lastSelectedConfigurationContainer.ConfigInfo?.DisplayName;

            // LoadSelectedSource can leave no configuration selected, in which case nothing is
            // loaded.
            if (newlySelectedConfigurationContainer.ConfigInfo == null)
            {
                // selection was removed in sources manager
                return;
            }

            // For example, if both the old and the new selection show "Default", the configuration
            // is reloaded explicitly from the new source; with different names nothing more is
            // loaded here.
            if (lastSelectedConfigurationInfoDisplayName == newlySelectedConfigurationContainer.ConfigInfo.DisplayName)
            {
                LoadTraceConfiguration();
            }
        }

        /// <summary>
        /// Online sources load by base address, file name and display name taken from the selected
        /// container; any other source uses the parameterless load.
        /// </summary>
        private void LoadTraceConfiguration()
        {
            if (commonPageViewModel.SelectedConfigurationContainer.Source.IsOnlineSource)
            {
                traceDataLoader.LoadTraceConfigurationOnline(commonPageViewModel.SelectedConfigurationContainer.Source.DeviceInfo.BaseAddress,
                                                             commonPageViewModel.SelectedConfigurationContainer.ConfigInfo.FileName,
                                                             commonPageViewModel.SelectedConfigurationContainer.Source.DisplayName);
            }
            else
            {
                traceDataLoader.LoadTraceConfiguration();
            }
        }
    }
}
