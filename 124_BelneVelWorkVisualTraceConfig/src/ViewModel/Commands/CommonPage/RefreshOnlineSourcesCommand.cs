/*
 * Re-discovers the available trace sources and keeps the editor consistent with the new selection.
 * Unsaved changes are resolved first through the save dialog, where Cancel stops the refresh. The
 * sources manager then refreshes the sources while a wait cursor is shown. Depending on the
 * previously loaded source, the manager loads the selected source. The configuration is reloaded
 * explicitly only when the selected configuration's display name did not change. The constructor
 * does no argument checks.
 */
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;
using System;
using System.Windows.Input;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage
{
    public class RefreshOnlineSourcesCommand : ParameterlessCommandBase
    {
        [NotNull] private readonly ICommonPageViewModel commonPageViewModel;
        [NotNull] private readonly IConfigSaveDialogLauncher configSaveDialogLauncher;
        [NotNull] private readonly ISourcesManager sourcesManager;
        [NotNull] private readonly ITraceConfigurationSaver traceConfigSaver;
        [NotNull] private readonly ITraceConfigurationServiceProvider serviceProvider;
        [NotNull] private readonly ITraceConfigurationViewModel traceConfigurationViewModel;
        [NotNull] private readonly ITraceDataLoader traceDataLoader;


        /// <summary>
        /// Initializes a new instance of the <see cref="RefreshOnlineSourcesCommand" /> class.
        /// </summary>
        /// <param name="traceConfigurationViewModel">The trace configuration view model.</param>
        /// <param name="commonPageViewModel">The common page view model.</param>
        /// <param name="serviceProvider">The service provider.</param>
        public RefreshOnlineSourcesCommand(ITraceConfigurationViewModel traceConfigurationViewModel,
                                           ICommonPageViewModel commonPageViewModel,
                                           ITraceConfigurationServiceProvider serviceProvider)
        {
            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.commonPageViewModel = commonPageViewModel;
            this.serviceProvider = serviceProvider;

            // The services are resolved once here; every execution uses these instances.
            sourcesManager = serviceProvider.GetService<ISourcesManager>();
            configSaveDialogLauncher = serviceProvider.GetService<IConfigSaveDialogLauncher>();
            traceConfigSaver = serviceProvider.GetService<ITraceConfigurationSaver>();
            traceDataLoader = serviceProvider.GetService<ITraceDataLoader>();
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public override void Execute()
        {
            if (traceConfigurationViewModel.ConfigChanged)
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

                // Save calls SaveAs and continues with the refresh, Discard clears ConfigChanged,
                // Cancel returns before anything is refreshed, and any other value throws.
                switch (configSaveDialogResult.DialogResult)
                {
                    case DialogResult.Save:
                        traceConfigSaver.SaveAs(traceConfigurationViewModel, configSaveDialogResult.FileName);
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

            // The wait cursor covers only RefreshSources; setting OverrideCursor back to null
            // restores the normal cursor.
            Mouse.OverrideCursor = Cursors.Wait;
            sourcesManager.RefreshSources(commonPageViewModel);
            Mouse.OverrideCursor = null;

            // The source of the configuration currently loaded in the editor, compared below with
            // the selection made after the refresh.
            var lastSelectedSource = traceConfigurationViewModel.LoadedConfigurationContainer.Source;
            var newlySelectedSource = commonPageViewModel.SelectedConfigurationContainer.Source;

            MessageLogger.WriteInfo("General", "SourcesRefreshed");

            // Loading is skipped only when the loaded source exists, is no longer available and is
            // still the selected source. For example, a loaded source that went offline but stays
            // selected keeps its configuration without reloading.
            if (lastSelectedSource == null || lastSelectedSource.IsCurrentlyAvailable || lastSelectedSource != newlySelectedSource)
            {
                // Captured before LoadSelectedSource, which may replace the selected container.
                var lastSelectedConfigurationContainer = commonPageViewModel.SelectedConfigurationContainer;

                sourcesManager.LoadSelectedSource(traceConfigurationViewModel, commonPageViewModel);

                var newlySelectedConfigurationContainer = commonPageViewModel.SelectedConfigurationContainer;

                if (newlySelectedConfigurationContainer.ConfigInfo == null)
                {
                    // selection was removed in sources manager
                    return;
                }

                // When the old container had no ConfigInfo, the left side is null and equals the
                // new display name only if that is null as well.
                if (lastSelectedConfigurationContainer.ConfigInfo?.DisplayName == newlySelectedConfigurationContainer.ConfigInfo.DisplayName)
                {
                    LoadTraceConfiguration();
                }
            }
        }

        /// <summary>
        /// Online sources are loaded from the device by base address, file name and source display
        /// name of the selected container; other sources use the parameterless load.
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
