using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Common.ApplicationServices.Dialogs;
using BelneVel.Common.ResourceAccess;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.SmartHMI.Trace.util;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Properties;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.CreateFileDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.Dialogs.CreateFileDialog
{
    /// <summary>
    /// Checks the version typed in the create-file dialog and, once it is known, reloads the
    /// template list for that controller type and version.
    /// </summary>
    public class LoadConfigurationsForSelectedVersionCommand : ParameterlessCommandBase
    {
        private readonly CreateFileDialogViewModel createFileDialogViewModel;
        private readonly ITraceConfigurationProvider configurationProvider;
        private readonly ITraceDataLoader dataLoader;
        private readonly IIndexedResourceAccessor resourceAccessor;
        private readonly ITraceConfigurationViewModel traceConfigurationViewModel;
        private readonly IDialogService dialogService;

        public LoadConfigurationsForSelectedVersionCommand([NotNull] ITraceConfigurationViewModel traceConfigurationViewModel, [NotNull] CreateFileDialogViewModel createFileDialogViewModel,
            [NotNull] ITraceConfigurationServiceProvider serviceProvider)
        {
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException("traceConfigurationViewModel");
            }

            if (createFileDialogViewModel == null)
            {
                throw new ArgumentNullException("createFileDialogViewModel");
            }

            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.createFileDialogViewModel = createFileDialogViewModel;
            this.configurationProvider = serviceProvider.GetService<ITraceConfigurationProvider>();
            this.dataLoader = serviceProvider.GetService<ITraceDataLoader>();
            this.resourceAccessor = serviceProvider.GetService<IIndexedResourceAccessor>();
            this.dialogService = serviceProvider.GetService<IDialogService>();
        }

        /// <summary>
        /// Enabled when nothing has been loaded yet, or when the typed version differs from the
        /// loaded one for the selected controller type.
        /// </summary>
        public override bool CanExecute()
        {
            ControllerVersionAdapter committedVersion = createFileDialogViewModel.LoadedVersion;
            if (committedVersion == null)
            {
                // when there is no version finally applied (this is the first time to select any version in this editor), the version should be handled
                return true;
            }

            ControllerVersionAdapter selectedVersionAdapter = createFileDialogViewModel.ConfigurationContainer.Version;
            if (selectedVersionAdapter == null || string.IsNullOrEmpty(createFileDialogViewModel.ConfigurationContainer.EditableVersion))
            {
                // currently selected version is empty, nothing to load
                return false;
            }

            // The typed text is compared rather than the adapter's version, because the user may
            // have edited the text without picking an adapter.
            return VersionHandlingHelper.DoesLoadedVersionDifferFromSelectedVersion(
                committedVersion, createFileDialogViewModel.ConfigurationContainer.EditableVersion, selectedVersionAdapter.ControllerType);
        }

        public override void Execute()
        {
            ConfigurationContainer container = createFileDialogViewModel.ConfigurationContainer;
            ControllerVersionAdapter committedVersion = createFileDialogViewModel.LoadedVersion;

            // Story: checking behavior for new created cell with controller type and version ---------------------- 

            ControllerType controllerType = container.Version.ControllerType;
            string version = container.EditableVersion;

            // story 1: check if the entered version's format is correct, otherwise we don't have to search for features for that version (there is a bit later another validation to check the entered version's resources)
            if (!StringExtension.HasValidVersionFormat(version))
            {
                // Either failure branch hands the container and the last loaded version to the
                // helper, and no template is loaded for the rejected version.
                VersionHandlingHelper.HandleVersionWithInvalidFormat(container, committedVersion);
                return;
            }

            // story 2: check, if a feature for the entered version exists
            if (!dataLoader.CheckIfFeatureExistsForSpecifiedVersion(controllerType, version))
            {
                VersionHandlingHelper.HandleVersionWithoutFeature(dialogService, resourceAccessor, controllerType, container, committedVersion);
                return;
            }

            // story 3: 
            // it does not make sense to handle the story "version is known and valid => load templates", because there are no templates available
            // for the specific version until the creation of the new cell has finalized

            // old (--------------- story for "creating/importing new cells") ---------------------- 
            TraceConfigurationFileInformation oldSelected = container.ConfigInfo;
            // The list is rebuilt from scratch and the "New" entry is always put first, so it is
            // still offered when the provider returns no files.
            createFileDialogViewModel.AvailableTemplates.Clear();
            createFileDialogViewModel.AvailableTemplates.Add(new TraceConfigurationFileInformation(Resources.New, Resources.New, DataContracts.Enums.TraceConfigurationType.New));
            ControllerVersionAdapter loadedDevice = container.Version;
            bool isNewAdapterCreated;
            // Reuses a matching adapter from the available versions or creates one; only a newly
            // created adapter is added, which keeps the list free of duplicates.
            ControllerVersionAdapter controllerVersionAdapter = TraceConfigurationCommandHelper.GetAdapterForSpecifiedControllerTypeAndVersion(
                createFileDialogViewModel.AvailableControllerVersions, loadedDevice.ControllerType, version, out isNewAdapterCreated);
            // Paths come from the adapter found for the typed version string.
            string schemaFilePath = configurationProvider.GetTraceConfigurationSchemaFilePath(
                traceConfigurationViewModel.TraceFeatureAndTemplateDirectory, controllerVersionAdapter.DisplayVersion, controllerVersionAdapter.ControllerType);
            IList<TraceConfigurationFileInformation> fileInformations = configurationProvider.GetTraceConfigurationInformationData(
                traceConfigurationViewModel.TraceUserConfigurationDirectory,
                traceConfigurationViewModel.TraceFeatureAndTemplateDirectory,
                controllerVersionAdapter.DisplayVersion,
                controllerVersionAdapter.ControllerType,
                traceConfigurationViewModel.OptionPackageDirectory,
                schemaFilePath);

            if (isNewAdapterCreated)
            {
                createFileDialogViewModel.AvailableControllerVersions.Add(controllerVersionAdapter);
            }

            container.Version = controllerVersionAdapter;
            // A separate copy is stored, so later edits to the container's adapter do not change
            // the loaded version that CanExecute compares against.
            createFileDialogViewModel.LoadedVersion = new ControllerVersionAdapter(controllerVersionAdapter.ControllerType, controllerVersionAdapter.DisplayVersion);
            fileInformations.ForEach(e => createFileDialogViewModel.AvailableTemplates.Add(e));
            // Keeps the earlier template selection by display name if it still exists, otherwise
            // falls back to the sorted first entry.
            container.ConfigInfo = createFileDialogViewModel.AvailableTemplates.FirstOrDefault(e => e.DisplayName.Equals(oldSelected.DisplayName)) ??
                                   createFileDialogViewModel.AvailableTemplates.SortedFirstOrDefault();
        }
    }
}
