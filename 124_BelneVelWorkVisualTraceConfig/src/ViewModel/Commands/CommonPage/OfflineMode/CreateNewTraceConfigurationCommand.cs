/*
 * Creates a new user-specific trace configuration, either blank or copied from a template, then
 * saves it and makes it the selected configuration. Execute first hands unsaved changes of the
 * current configuration to the helper. It then shows the create-file dialog with the existing
 * user-specific names and builds the configuration from the dialog's choice. The result is saved
 * as "<name>.xml". After a successful save, FinishFileCreation switches the controller version if
 * needed, selects the new file and reloads trace data. After a failed save, HandleSaveFailed
 * deletes any file left in the user configuration directory under that name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.CreateFileDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OfflineMode
{
    using TraceConfiguration = BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration.TraceConfiguration;
    /// <summary>
    /// Parameterless command that chains the changed-configuration helper, the create-file dialog,
    /// configuration building and saving. Each step can end Execute early.
    /// </summary>
    public class CreateNewTraceConfigurationCommand : ParameterlessCommandBase
    {
        #region Fields

        /// <summary>
        /// Only the two view models and the service provider are passed in. Every other
        /// collaborator below is resolved from the provider in the constructor.
        /// </summary>
        private readonly ICommonPageViewModel commonPageViewModel;
        private readonly IConfigSaveDialogLauncher configSaveDialogLauncher;
        private readonly ICreateFileDialogLauncher createFileDialogLauncher;
        private readonly IFileSystemAccess fileSystemAccess;
        private readonly ITraceConfigurationProvider traceConfigurationProvider;
        private readonly ITraceConfigurationSaver traceConfigurationSaver;
        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;
        private readonly ITraceConfigurationViewModel traceConfigurationViewModel;
        private readonly ITraceDataLoader traceDataLoader;

        #endregion

        /// <summary>
        /// Rejects a null for any of the three arguments. The remaining services are looked up once
        /// here and kept for the command's lifetime.
        /// </summary>
        public CreateNewTraceConfigurationCommand(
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

            // The resolved services are stored without further checks, so the provider must be
            // able to supply each of these six interfaces.
            configSaveDialogLauncher = traceConfigurationServiceProvider.GetService<IConfigSaveDialogLauncher>();
            createFileDialogLauncher = traceConfigurationServiceProvider.GetService<ICreateFileDialogLauncher>();
            traceConfigurationProvider = traceConfigurationServiceProvider.GetService<ITraceConfigurationProvider>();
            traceConfigurationSaver = traceConfigurationServiceProvider.GetService<ITraceConfigurationSaver>();
            traceDataLoader = traceConfigurationServiceProvider.GetService<ITraceDataLoader>();
            fileSystemAccess = traceConfigurationServiceProvider.GetService<IFileSystemAccess>();
        }

        #region Instance Methods

        /// <summary>
        /// Runs the whole creation flow on the calling thread. A false helper result, a cancelled
        /// dialog, a failed template load or a failed save each stop it, and only a successful save
        /// reaches FinishFileCreation.
        /// </summary>
        public override void Execute()
        {
            // The display names of user-specific configurations are materialized once. The same
            // list feeds both the save helper and the create-file dialog.
            List<string> existingConfigurationNames = this.commonPageViewModel
                                                          .TraceConfigurations
                                                          .SelectDisplayNamesOfUserSpecificConfigurations()
                                                          .ToList();
            // The source is read before the helper runs and is reused later as the save target for
            // the new file.
            ConfigurationSource configurationSource = this.commonPageViewModel.SelectedConfigurationContainer.Source;

            // The helper is only consulted when there are unsaved changes. If it returns false,
            // the command stops before the create-file dialog is shown.
            if (traceConfigurationViewModel.ConfigChanged && !CreateNewTraceConfigurationCommandHelper.HandleConfigChanged(
                                                                 traceConfigurationServiceProvider,
                                                                 traceConfigurationSaver,
                                                                 traceDataLoader,
                                                                 configSaveDialogLauncher,
                                                                 traceConfigurationViewModel,
                                                                 commonPageViewModel,
                                                                 existingConfigurationNames,
                                                                 configurationSource,
                                                                 false))
            {
                return;
            }

            var createFileDialogViewModel = new CreateFileDialogViewModel(traceConfigurationViewModel, existingConfigurationNames, traceConfigurationServiceProvider);
            DialogResult createFileDialogResult = createFileDialogLauncher.ShowDialog(createFileDialogViewModel);

            // Only Cancel aborts here. Any other dialog result continues with the name and
            // container the dialog view model holds.
            if (createFileDialogResult == DialogResult.Cancel)
            {
                return;
            }

            string newConfigurationName = createFileDialogViewModel.FileName;

            ConfigurationContainer configurationContainer = createFileDialogViewModel.ConfigurationContainer;

            // The template comes from the container's ConfigInfo and the controller version from
            // its Version. A null result means the template load failed and the errors were
            // already logged.
            TraceConfiguration traceConfiguration = CreateNewTraceConfiguration(configurationContainer.ConfigInfo, configurationContainer.Version, newConfigurationName);

            if (traceConfiguration == null)
            {
                return;
            }

            // The file name is the entered name plus ".xml", so "Axis1" becomes "Axis1.xml" with
            // display name "Axis1". The entry is typed UserSpecific.
            var traceConfigurationFileInformation = new TraceConfigurationFileInformation($"{newConfigurationName}.xml", newConfigurationName, TraceConfigurationType.UserSpecific);

            // The save uses the source captured at the start of Execute and the ".xml" file name
            // built above.
            if (CreateNewTraceConfigurationCommandHelper.TrySaveConfiguration(traceConfigurationViewModel, traceConfigurationSaver, traceConfiguration, configurationSource, traceConfigurationFileInformation.FileName))
            {
                FinishFileCreation(configurationContainer, traceConfigurationFileInformation);
            }
            else
            {
                // A failed save passes the bare name, and HandleSaveFailed rebuilds the same
                // "<name>.xml" path.
                HandleSaveFailed(newConfigurationName);
            }
        }

        /// <summary>
        /// Returns true for the four fatal error types: TraceConfigNotFound, DeserializationFailed,
        /// TraceConfigZipFileNotFound and TraceFeatureZipFileNotFound. In those cases it logs the
        /// specific error plus the general creation-failed error. Any other non-None error is
        /// logged only as a warning and returns false, so the loaded configuration is still used.
        /// </summary>
        private static bool WriteErrorTypeOnMessageLogger(DeserializationResult<TraceConfiguration> deserializationResult, TraceConfigurationFileInformation selectedTemplate)
        {
            if (deserializationResult.ErrorType == DeserializationErrorType.TraceConfigNotFound ||
                deserializationResult.ErrorType == DeserializationErrorType.DeserializationFailed ||
                deserializationResult.ErrorType == DeserializationErrorType.TraceConfigZipFileNotFound ||
                deserializationResult.ErrorType == DeserializationErrorType.TraceFeatureZipFileNotFound)
            {
                // Only DeserializationFailed fills the message argument, with the template's
                // display name. The other fatal types log without one.
                string argument = null;

                if (deserializationResult.ErrorType == DeserializationErrorType.DeserializationFailed)
                {
                    argument = selectedTemplate.DisplayName;
                }

                MessageLogger.WriteError("General", TraceConfigurationCommandHelper.GetResourceKeyForDeserializationErrorType(deserializationResult.ErrorType), null, argument);
                MessageLogger.WriteError("General", Constants.CreateTraceConfigurationFailed);

                return true;
            }

            if (deserializationResult.ErrorType != DeserializationErrorType.None)
            {
                MessageLogger.WriteWarning("General", TraceConfigurationCommandHelper.GetResourceKeyForDeserializationErrorType(deserializationResult.ErrorType));
            }

            return false;
        }

        /// <summary>
        /// A template of type Built needs no file. It yields a fresh configuration with the new
        /// name, the view model's default pre-trigger and Time 60. Every other template type is
        /// loaded from disk.
        /// </summary>
        private TraceConfiguration CreateNewTraceConfiguration(TraceConfigurationFileInformation templateConfigurationFileInformation, ControllerVersionAdapter selectedControllerVersionAdapter, string configurationName)
        {
            if (templateConfigurationFileInformation.TraceConfigurationType == TraceConfigurationType.Built)
            {
                return new TraceConfiguration
                           {
                               Basename = configurationName,
                               PreTrigger = this.traceConfigurationViewModel.TraceOptionConfiguration.DefaultPreTrigger,
                               Time = 60
                           };
            }

            return CreateNewTraceConfigurationBasedOnTemplate(templateConfigurationFileInformation, selectedControllerVersionAdapter, configurationName);
        }

        /// <summary>
        /// Resolves the schema path from the template directory, the version's display version and
        /// its controller type. It then loads the template with both directories and the template's
        /// own file name and type. On a fatal load error it returns null.
        /// </summary>
        private TraceConfiguration CreateNewTraceConfigurationBasedOnTemplate(TraceConfigurationFileInformation templateConfigurationFileInformation, ControllerVersionAdapter selectedControllerVersionAdapter, string configurationName)
        {
            string selectedSchemaFile = traceConfigurationProvider.GetTraceConfigurationSchemaFilePath(
                this.traceConfigurationViewModel.TraceFeatureAndTemplateDirectory,
                selectedControllerVersionAdapter.DisplayVersion,
                selectedControllerVersionAdapter.ControllerType);

            DeserializationResult<TraceConfiguration> deserializerResult = traceConfigurationProvider.Load(this.traceConfigurationViewModel.TraceUserConfigurationDirectory, this.traceConfigurationViewModel.TraceFeatureAndTemplateDirectory, templateConfigurationFileInformation.FileName, templateConfigurationFileInformation.TraceConfigurationType, selectedControllerVersionAdapter.ControllerType, selectedSchemaFile);

            if (WriteErrorTypeOnMessageLogger(deserializerResult, templateConfigurationFileInformation))
            {
                return null;
            }

            TraceConfiguration loadedConfiguration = deserializerResult.DeserializedObject;
            // The loaded template keeps all its settings, but its Basename is replaced so it
            // carries the new configuration's name.
            loadedConfiguration.Basename = configurationName;

            return loadedConfiguration;
        }

        /// <summary>
        /// IsNewFileCreation is set for the duration of this sequence and cleared at its end. The
        /// order matters: version switch, then selection, then load, then an optional save.
        /// </summary>
        private void FinishFileCreation(ConfigurationContainer dialogContainer, TraceConfigurationFileInformation traceConfigurationFileInformation)
        {
            commonPageViewModel.IsNewFileCreation = true;

            ControllerVersionAdapter dialogSelectedVersion = dialogContainer.Version;
            // This container reference is read before the version switch and the load. The save
            // below uses this same reference.
            ConfigurationContainer loadedConfigurationContainer = this.traceConfigurationViewModel.LoadedConfigurationContainer;

            // When the loaded version differs from the dialog's version, the step fetches a
            // matching adapter from the available versions. It adds the adapter to that list if it
            // had to be created, selects it and applies it before the new file is selected.
            if (VersionHandlingHelper.DoesLoadedVersionDifferFromSelectedVersion(loadedConfigurationContainer.Version, dialogContainer.EditableVersion, dialogSelectedVersion.ControllerType))
            {
                ControllerVersionAdapter createdAdapter = TraceConfigurationCommandHelper.GetAdapterForSpecifiedControllerTypeAndVersion(commonPageViewModel.AvailableControllerVersions, dialogSelectedVersion.ControllerType, dialogSelectedVersion.DisplayVersion, out bool newAdapterCreated);

                if (newAdapterCreated)
                {
                    commonPageViewModel.AvailableControllerVersions.Add(createdAdapter);
                }

                commonPageViewModel.SelectedConfigurationContainer.Version = createdAdapter;
                commonPageViewModel.ApplySelectedControllerVersionCommand.Execute(null);
            }

            // The new file is selected first, and then its data is loaded into the view model.
            CreateNewTraceConfigurationCommandHelper.SetSelectedTraceConfiguration(commonPageViewModel, traceConfigurationFileInformation);

            traceDataLoader.LoadTraceConfiguration();

            // If loading left ConfigChanged set, the changes are saved at once under the new
            // display name. Online activation is off and no validation prompt is shown.
            if (this.traceConfigurationViewModel.ConfigChanged)
            {
                traceConfigurationSaver.Save(this.traceConfigurationViewModel,
                                             traceConfigurationFileInformation.DisplayName,
                                             loadedConfigurationContainer.TraceConfiguration,
                                             loadedConfigurationContainer.Source,
                                             askForValidationResult: false,
                                             collectViewModelChanges: true,
                                             activateTraceConfigurationOnline: false);
            }

            commonPageViewModel.IsNewFileCreation = false;
        }

        /// <summary>
        /// Removes the file that a failed save may have left. The path is the user configuration
        /// directory plus "&lt;name&gt;.xml", and the file is deleted only if it exists.
        /// </summary>
        private void HandleSaveFailed(string configurationName)
        {
            string fullPath = Path.Combine(this.traceConfigurationViewModel.TraceUserConfigurationDirectory, $"{configurationName}.xml");

            if (fileSystemAccess.FileExists(fullPath))
            {
                fileSystemAccess.DeleteFile(fullPath);
            }
        }

        #endregion
    }
}
