/*
 * Rebuilds the list of available trace configurations for the controller version of the current
 * selection. It reselects and reloads only when the old selection is no longer listed. The
 * provider receives the user, feature/template and option package directories, the version's
 * display string and controller type, and the current schema file path. Its result goes into the
 * list through Refresh. The selected container is captured before the refresh so its ConfigInfo
 * can be looked up in the new list afterwards.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OfflineMode
{
    public class LoadTraceConfigurationFileInfoDataCommand : ParameterlessCommandBase
    {
        private readonly ICommonPageViewModel         commonPageViewModel;
        private readonly ITraceConfigurationViewModel traceConfigurationViewModel;
        /// <summary>
        /// Both services are resolved once from the service provider and reused on every Execute
        /// call.
        /// </summary>
        private readonly ITraceConfigurationProvider  traceConfigurationProvider;
        private readonly ITraceDataLoader             traceDataLoader;

        public LoadTraceConfigurationFileInfoDataCommand([NotNull] ITraceConfigurationViewModel traceConfigurationViewModel,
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

            traceConfigurationProvider = traceConfigurationServiceProvider.GetService<ITraceConfigurationProvider>();
            traceDataLoader = traceConfigurationServiceProvider.GetService<ITraceDataLoader>();
        }

        public override void Execute()
        {
            // The container is read once, before the refresh. Its Version supplies both the
            // display version and the controller type passed to the provider.
            ConfigurationContainer configurationContainer = commonPageViewModel.SelectedConfigurationContainer;
            ControllerVersionAdapter controllerVersionAdapter = configurationContainer.Version;

            IList<TraceConfigurationFileInformation> traceConfigurationInformation = traceConfigurationProvider.GetTraceConfigurationInformationData(traceConfigurationViewModel.TraceUserConfigurationDirectory,
                                                                                                                                        traceConfigurationViewModel.TraceFeatureAndTemplateDirectory,
                                                                                                                                        controllerVersionAdapter.DisplayVersion,
                                                                                                                                        controllerVersionAdapter.ControllerType,
                                                                                                                                        traceConfigurationViewModel.OptionPackageDirectory,
                                                                                                                                        commonPageViewModel.CurrentTraceConfigurationSchemaFilePath);
            // After this call the list holds the new information data, while
            // configurationContainer still refers to the selection made before the refresh.
            commonPageViewModel.TraceConfigurations.Refresh(traceConfigurationInformation);
            
            // don't load if the selection was stable
            if (!commonPageViewModel.TraceConfigurations.Contains(configurationContainer.ConfigInfo))
            {
                // A vanished selection is replaced by the first entry in sorted order, or by the
                // default value if the list is empty.
                commonPageViewModel.SetSelectedTraceConfiguration(commonPageViewModel.TraceConfigurations.SortedFirstOrDefault());

                // Loading happens only in this branch. A selection that is still listed keeps its
                // already loaded data and any unsaved edits.
                traceDataLoader.LoadTraceConfiguration();
            }
        }
    }
}
