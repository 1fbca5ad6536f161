/*
 * Loads trace configurations and trace feature lists into a shared TraceConfigurationViewModel,
 * either from files on disk or from a connected device. A file load goes through the configuration
 * provider, then ProcessDeserializationResult decides whether the result is usable, then the
 * initializers run, update instructions are built and may be shown in a dialog, and the validator
 * fills the page's ValidationErrors. An online load follows a similar path from a downloaded
 * stream, with no update dialog, and ends with ConfigChanged cleared. Feature lists come from the
 * device or from the local feature directory for a controller type and version, and the local
 * directory is the fallback when the download throws. An exception during either configuration
 * load resets the loaded configuration and is logged.
 */
namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using JetBrains.Annotations;
    using BelneVel.AFApplicationCore;
    using BelneVel.Contracts.DeviceInfo;
    using BelneVel.Contracts.Trace;
    using BelneVel.Contracts.Trace.Model.Features;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.Trace.Config.util;
    using BelneVel.WorkVisual.Trace.Config.DataContracts;
    using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
    using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
    using BelneVel.WorkVisual.Trace.Config.Logic;
    using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
    using BelneVel.WorkVisual.Trace.Config.Properties;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters;
    using BelneVel.WorkVisual.Trace.Config.View.Dialogs;
    using BelneVel.WorkVisual.Trace.Config.Util;
    using Constants = BelneVel.WorkVisual.Trace.Config.Util.Constants;

    /// <summary>

    /// Class for loading trace configurations.

    /// </summary>

    public class TraceDataLoader : ITraceDataLoader

    {
        /// <summary>
        /// Reads feature files from the local feature directory; used only by LoadTraceFeatures.
        /// </summary>
        private readonly ITraceFeatureProvider featureProvider;

        /// <summary>
        /// Reads the versions present in a feature zip directory and matches a version against
        /// them; used only by CheckIfFeatureExistsForSpecifiedVersion.
        /// </summary>
        private readonly IControllerVersionManager controllerVersionManager;

        /// <summary>
        /// Talks to the connected device: downloads configuration streams and feature lists.
        /// </summary>
        private readonly IOnlineTraceAccess onlineTraceAccess;

        /// <summary>
        /// Produces the update instructions after a file load; a non-empty result opens the update
        /// dialog and marks the configuration as changed.
        /// </summary>
        private readonly ITraceConfigUpdateInstructionBuilder traceConfigUpdateInstructionBuilder;

        private readonly ITraceConfigurationProvider traceConfigurationProvider;

        /// <summary>
        /// Shared target of every load: LoadedConfigurationContainer, AvailableTraceFeatures and
        /// ConfigChanged are written here, and the common page view model is reached through it.
        /// </summary>
        private readonly TraceConfigurationViewModel traceConfigurationViewModel;

        /// <summary>
        /// Run in list order after each file load, and also passed to the reset helper when a load
        /// fails.
        /// </summary>
        private readonly List<ITraceConfigurationViewModelInitializer> traceConfigurationViewModelInitializers;

        private readonly ITraceConfigurationValidator traceConfigValidator;

        /// <summary>
        /// Turns update instructions into the areas shown in the update dialog.
        /// </summary>
        private readonly IUpdateDialogMessageProvider updateDialogLoadMessageProvider;


        /// <summary>

        /// Initializes a new instance of the <see cref="TraceDataLoader"/> class.

        /// </summary>

        /// <param name="traceConfigurationViewModel">The trace configuration view model.</param>

        /// <param name="traceConfigurationProvider">The trace configuration provider.</param>

        /// <param name="updateDialogLoadMessageProvider">The configuration update load message provider.</param>

        /// <param name="traceConfigUpdateInstructionBuilder">The trace configuration update instruction builder.</param>

        /// <param name="traceConfigValidator">Trace configuration validator.</param>

        /// <param name="traceConfigurationViewModelInitializers">The trace configuration view model initializer.</param>

        /// <param name="onlineTraceAccess">The online Trace access.</param>

        /// <param name="featureProvider">The feature provider.</param>

        /// <param name="controllerVersionManager">The controller version manager.</param>

        /// <exception cref="ArgumentNullException">

        /// If <paramref name="traceConfigurationViewModel"/> is null.


        /// </exception>

        public TraceDataLoader(

            [NotNull] TraceConfigurationViewModel traceConfigurationViewModel,

            [NotNull] ITraceConfigurationProvider traceConfigurationProvider,

            [NotNull] IUpdateDialogMessageProvider updateDialogLoadMessageProvider,

            [NotNull] ITraceConfigUpdateInstructionBuilder traceConfigUpdateInstructionBuilder,

            [NotNull] ITraceConfigurationValidator traceConfigValidator,

            [NotNull] List<ITraceConfigurationViewModelInitializer> traceConfigurationViewModelInitializers,

            [NotNull] IOnlineTraceAccess onlineTraceAccess,

            [NotNull] ITraceFeatureProvider featureProvider,

            [NotNull] IControllerVersionManager controllerVersionManager)

        {
            // Each null check throws before any field is assigned, so a failed construction never
            // yields a partly set instance.
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException("traceConfigurationViewModel");
            }

            if (traceConfigurationProvider == null)
            {
                throw new ArgumentNullException("traceConfigurationProvider");
            }

            if (updateDialogLoadMessageProvider == null)
            {
                throw new ArgumentNullException("updateDialogLoadMessageProvider");
            }

            if (traceConfigUpdateInstructionBuilder == null)
            {
                throw new ArgumentNullException("traceConfigUpdateInstructionBuilder");
            }

            if (traceConfigValidator == null)
            {
                throw new ArgumentNullException("traceConfigValidator");
            }

            if (traceConfigurationViewModelInitializers == null)
            {
                throw new ArgumentNullException("traceConfigurationViewModelInitializers");
            }

            if (onlineTraceAccess == null)
            {
                throw new ArgumentNullException("onlineTraceAccess");
            }

            if (featureProvider == null)
            {
                throw new ArgumentNullException("featureProvider");
            }

            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.traceConfigurationProvider = traceConfigurationProvider;
            this.updateDialogLoadMessageProvider = updateDialogLoadMessageProvider;
            this.traceConfigValidator = traceConfigValidator;
            this.traceConfigUpdateInstructionBuilder = traceConfigUpdateInstructionBuilder;
            this.traceConfigurationViewModelInitializers = traceConfigurationViewModelInitializers;
            this.onlineTraceAccess = onlineTraceAccess;
            this.featureProvider = featureProvider;
            this.controllerVersionManager = controllerVersionManager;
        }

        /// <summary>

        /// Gets the common page view model.

        /// </summary>

        /// <value>

        /// The common page view model.

        /// </value>
        private ICommonPageViewModel CommonPageViewModel

        {
            get
            {
                // Read through on every access rather than cached, so each call uses whatever page
                // view model the main view model holds at that moment.
                return this.traceConfigurationViewModel.CommonPageVM;
            }
        }

        /// <summary>

        /// Load <see cref="TraceConfiguration"/>.

        /// </summary>
        public void LoadTraceConfiguration()
        {
            // The selected container is the source of the load; the view model's
            // LoadedConfigurationContainer is where the result ends up.
            ConfigurationContainer configurationContainer = this.CommonPageViewModel.SelectedConfigurationContainer;
            

            TraceConfigurationFileInformation configInfo = configurationContainer.ConfigInfo;

            // With no file information there is nothing to load: the loaded configuration is reset
            // and the method returns without logging or validating.
            if (configInfo == null)

            {

                TraceConfigurationCommandHelper.ResetLoadedConfiguration(

                    this.traceConfigurationViewModel,

                    this.traceConfigurationViewModelInitializers);


                return;
            }

            try
            {
                // The file overload needs the user and feature/template directories, the file name
                // and type, the controller type of the selected version, and the schema path.
                DeserializationResult<TraceConfiguration> deserializationResult =

                    this.traceConfigurationProvider.Load(

                        this.traceConfigurationViewModel.TraceUserConfigurationDirectory,

                        this.traceConfigurationViewModel.TraceFeatureAndTemplateDirectory,

                        configInfo.FileName,

                        configInfo.TraceConfigurationType,
                        configurationContainer.Version.ControllerType,

                        this.CommonPageViewModel.CurrentTraceConfigurationSchemaFilePath);

                // Yields null for hard errors, after logging a warning; a result that only failed
                // validation or lacked a schema file is still returned.
                TraceConfiguration deserializedConfiguration = ProcessDeserializationResult(deserializationResult, configInfo.DisplayName);

                if (deserializedConfiguration == null)

                {

                    // Clearing ConfigInfo here means the next line copies null into the loaded
                    // container too, so the selected and loaded containers agree that nothing was
                    // loaded.
                    configurationContainer.ConfigInfo = null;

                }

                // A null configuration is still assigned and the initializers still run, so the
                // view shows an empty state rather than keeping the previous configuration.
                this.traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration = deserializedConfiguration;
                this.traceConfigurationViewModel.LoadedConfigurationContainer.ConfigInfo = configurationContainer.ConfigInfo;
                
                // Initializers run after the loaded container has been set, so any initializer
                // that reads it sees the new configuration.
                foreach (ITraceConfigurationViewModelInitializer initializer in this.traceConfigurationViewModelInitializers)
                {
                    initializer.Initialize();
                }

                // Materialized once so that the dialog and the Any() check below work on the same
                // set of instructions.
                List<TraceConfigUpdateInstruction> configUpdateInstructions = this.traceConfigUpdateInstructionBuilder.Build().ToList();

                // Must come after the loaded container's ConfigInfo is set, because the dialog
                // header reads its DisplayName.
                this.ShowUpdateDialog(configUpdateInstructions);

                // A loaded file that needed update instructions counts as modified: two
                // instructions give true, an empty list gives false.
                this.traceConfigurationViewModel.ConfigChanged = configUpdateInstructions.Any();

                // Validate the loaded config

                this.CommonPageViewModel.ValidationErrors =

                    this.traceConfigValidator.Validate();
            }
            catch (Exception ex)
            {
                // Any exception from loading, initializing, building, the dialog or validation
                // lands here: the loaded configuration is reset, an error naming the file is
                // logged, and the exception details go only to the debug log.
                TraceConfigurationCommandHelper.ResetLoadedConfiguration(

                    this.traceConfigurationViewModel,

                    this.traceConfigurationViewModelInitializers);

                MessageLogger.WriteError("General", Constants.DeserializationFailed, null, configInfo.DisplayName);

                DebugLogger.WriteError(ex);
            }
        }

        /// <summary>

        /// Loads the trace configuration online.

        /// </summary>

        /// <param name="ipAddress">The ip address of the connected device.</param>

        /// <param name="fileName">Filename of the configuration (including file extension).</param>

        /// <param name="controllerDisplayName">Display name of the controller.</param>

        public void LoadTraceConfigurationOnline(string ipAddress, string fileName, string controllerDisplayName)
        {
            // Used only for messages: for example, "Trace1.xml" becomes "Trace1".
            string withoutExtension = Path.GetFileNameWithoutExtension(fileName);

            try
            {
                // The using block disposes the downloaded stream even when deserialization or the
                // initializers throw.
                using (Stream stream = this.onlineTraceAccess.DownloadTraceConfigurationStream(ipAddress, fileName, controllerDisplayName))
                {
                    // The stream overload is given no directories, file type or schema path,
                    // unlike the file load.
                    DeserializationResult<TraceConfiguration> deserializationResult = this.traceConfigurationProvider.Load(stream);

                    // The downloaded configuration is paired with the selected container's file
                    // information; on failure that information is cleared, as in the file load.
                    ConfigurationContainer configurationContainer = this.CommonPageViewModel.SelectedConfigurationContainer;

                    // Messages name the downloaded file, not the selected container.
                    TraceConfiguration deserializedConfiguration = ProcessDeserializationResult(deserializationResult, withoutExtension);

                    if (deserializedConfiguration == null)
                    {
                        configurationContainer.ConfigInfo = null;
                    }

                    this.traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration = deserializedConfiguration;
                    this.traceConfigurationViewModel.LoadedConfigurationContainer.ConfigInfo = configurationContainer.ConfigInfo;

                    // Unlike the file load, no update instructions are built and no update dialog
                    // is shown for a configuration read from the device.
                    TraceConfigurationCommandHelper.RunAllInitializersPreservingConfigChangedState(
                        this.traceConfigurationViewModel,
                        this.traceConfigurationViewModelInitializers);

                    // Validate the loaded config

                    this.CommonPageViewModel.ValidationErrors =

                        this.traceConfigValidator.Validate();

                    // Set last, after the initializers and validation, so a configuration just
                    // read from the device always starts out unchanged.
                    this.traceConfigurationViewModel.ConfigChanged = false;
                }
            }
            catch (Exception ex)
            {
                // Same reset as the file load, but the failure is logged below as a warning rather
                // than an error, and names the downloaded file.
                TraceConfigurationCommandHelper.ResetLoadedConfiguration(

                this.traceConfigurationViewModel,

                this.traceConfigurationViewModelInitializers);

                MessageLogger.WriteWarning("General", Constants.DeserializationFailed, null, withoutExtension);

                DebugLogger.WriteError(ex);
            }
        }

        /// <summary>

        /// Loads the trace features online.

        /// </summary>

        /// <param name="ipAddress">The ip address of the connected device.</param>

        /// <param name="controllerDisplayName">Display name of the controller.</param>

        /// <param name="onlineVersion">The controllers online version of controller.software.</param>

        public void LoadTraceFeaturesOnline(string ipAddress, string controllerDisplayName, ControllerVersionAdapter onlineVersion)
        {
            try
            {
                // Load the online features

                List<TraceFeatureDetail> traceFeatures =

                    this.onlineTraceAccess.DownloadFeatures(ipAddress, controllerDisplayName).OrderBy(f => f.TraceFeature.Name).ToList();

                // Reached only after the download and sort succeeded, so a download that throws
                // leaves the current list for the fallback to clear and refill.
                this.traceConfigurationViewModel.AvailableTraceFeatures.Clear();

                // Features are added in alphabetical order of their names.
                traceFeatures.ForEach(feature => this.traceConfigurationViewModel.AvailableTraceFeatures.Add(feature));
            }
            catch
            {
                // Load offline features as fallback


                MessageLogger.WriteWarning(
                    "General",
                    Constants.DownloadOnlineFeatureFailedUseFallback,
                    null);

                // Any exception from the try block, including one from the download, triggers the
                // local fallback, which uses the controller type and display version reported by
                // the device.
                this.LoadVersionSpecificFeatures(onlineVersion.ControllerType, onlineVersion.DisplayVersion);
            }
        }

        /// <summary>

        /// Loads the trace features for controller version.

        /// </summary>

        /// <param name="controllerType">Type of the controller.</param>

        /// <param name="version">The version.</param>
        public void LoadVersionSpecificFeatures(ControllerType controllerType, string version)
        {
            // Clear all Available Features

            this.traceConfigurationViewModel.AvailableTraceFeatures.Clear();


            // ToList forces the deserialization, so warnings for unreadable features are logged
            // before any feature is added to the list.
            IEnumerable<TraceFeatureDetail> traceFeatures =

                this.LoadTraceFeatures(

                    this.traceConfigurationViewModel.TraceFeatureAndTemplateDirectory,

                    version, controllerType).ToList();

            foreach (TraceFeatureDetail feature in traceFeatures)
            {
                this.traceConfigurationViewModel.AvailableTraceFeatures.Add(feature);
            }
        }

        /// <summary>

        /// Checks if the specified version and controllerType has trace features.

        /// </summary>

        /// <param name="selectedControllerType">The selected controller type.</param>

        /// <param name="selectedVersion">The selected version.</param>

        /// <returns>True if the specified version and controllerType has trace features, false otherwise.</returns>
        public bool CheckIfFeatureExistsForSpecifiedVersion(ControllerType selectedControllerType, string selectedVersion)
        {
            // The zip path depends only on the controller type; the version is used only in the
            // match below.
            string zipFeaturePath = TraceProviderHelper.BuildFeatureZipFilePathForControllerType(
                selectedControllerType,
                this.traceConfigurationViewModel.TraceFeatureAndTemplateDirectory);

            // The versions on disk are read before the requested version is parsed, so the
            // directory is queried even when the requested version string turns out to be invalid.
            List<Version> featureVersions = this.controllerVersionManager.GetVersionsFromZipDirectory(zipFeaturePath).ToList();

            Version version;

            try
            {
                // System.Version needs two to four numeric parts, for example "8.6" or "8.6.3"; a
                // single part such as "8" or a non-numeric part throws, and so does null.
                version = new Version(selectedVersion);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                
                MessageLogger.WriteError(
                    "General",
                    Constants.InvalidControllerVersionFormat,
                    null,
                    selectedVersion);

                // Callers get false both for a malformed version string and for a version with no
                // match, but only the malformed case logs an error.
                return false;
            }

            // Whether a feature set fits the requested version is decided entirely by the version
            // manager, given the versions found in the zip directory.
            return this.controllerVersionManager.HasVersionBestMatchInMinorRange(featureVersions, version);
        }

        /// <summary>

        /// Deserializes all trace-features in the specified directory.

        /// </summary>

        /// <param name="deserializedResultList">The deserialized result list.</param>

        /// <param name="selectedControllerVersion">The selected controller version.</param>

        /// <returns>

        /// Returns <see cref="TraceFeatureData"/> list.

        /// </returns>
        private static IEnumerable<TraceFeatureData> DeserializeFeatures(DeserializationResultList<TraceFeatureData> deserializedResultList, string selectedControllerVersion)
        {
            // An iterator: nothing is deserialized or logged until the caller enumerates it, and a
            // second enumeration would log the warnings again.
            foreach (DeserializationResult<TraceFeatureData> result in deserializedResultList.DeserializationResults)
            {
                if (result.ErrorType != DeserializationErrorType.NoError)
                {
                    // Only a DeserializationFailed warning is given the controller version; the
                    // other error types are logged with a null argument.
                    string version = null;

                    if (result.ErrorType == DeserializationErrorType.DeserializationFailed)
                    {
                        version = selectedControllerVersion;
                    }

                    MessageLogger.WriteWarning("General", TraceConfigurationCommandHelper.GetResourceKeyForDeserializationErrorType(result.ErrorType), null, version);
                }
                else
                {
                    // Only features that deserialized without error are returned; failed ones are
                    // skipped after their warning.
                    yield return result.DeserializedObject;
                }
            }
        }

        /// <summary>
        /// Maps a configuration load result to either the configuration or null. NoError,
        /// ValidationFailed and SchemaFileNotFound return the deserialized object with no warning
        /// logged here; validation problems are reported later by the validator. Every other error
        /// type logs a warning and returns null.
        /// </summary>
        private TraceConfiguration ProcessDeserializationResult(

            DeserializationResult<TraceConfiguration> deserializationResult,

            string configurationName)

        {
            if (deserializationResult.ErrorType == DeserializationErrorType.NoError

                || deserializationResult.ErrorType == DeserializationErrorType.ValidationFailed

                || deserializationResult.ErrorType == DeserializationErrorType.SchemaFileNotFound)

            {
                return deserializationResult.DeserializedObject;

            }

            // Only DeserializationFailed names the configuration: a file "Trace1" that fails to
            // parse logs that error's message with "Trace1", while other error types log with an
            // empty string.
            string versionOrName = string.Empty;

            if (deserializationResult.ErrorType == DeserializationErrorType.DeserializationFailed)
            {
                versionOrName = configurationName;
            }

            MessageLogger.WriteWarning(
                "General",
                TraceConfigurationCommandHelper.GetResourceKeyForDeserializationErrorType(deserializationResult.ErrorType),
                null,
                versionOrName);

            return null;
        }

        /// <summary>

        /// Loads the trace features.

        /// </summary>

        /// <param name="traceFeatureDirectory">The trace feature directory.</param>

        /// <param name="selectedControllerVersion">The selected controller version.</param>

        /// <param name="selectedControllerType">The selected controller type</param>
        /// <returns>The deserialized trace features</returns>
        private IEnumerable<TraceFeatureDetail> LoadTraceFeatures(string traceFeatureDirectory, string selectedControllerVersion, ControllerType selectedControllerType)
        {
            // The provider selects the feature files for the given directory, version and
            // controller type, and reports whether the schema file was found.
            DeserializationResultList<TraceFeatureData> featureList = this.featureProvider.GetTraceFeatures(traceFeatureDirectory, selectedControllerVersion, selectedControllerType);

            // A missing schema only logs a warning; the features are still deserialized and
            // returned.
            if (!featureList.SchemaFound)
            {
                MessageLogger.WriteWarning("General", Constants.SchemaFileNotFound, null);
            }

            // ToList runs the iterator once here, so each feature warning is logged exactly once;
            // the Select that follows is lazy and builds the detail objects when the caller
            // enumerates.
            return DeserializeFeatures(featureList, selectedControllerVersion)
                .ToList()
                .Select(traceFeature => new TraceFeatureDetail(traceFeature, Utilities.GetAxes(traceFeature.Name)));
        }

        /// <summary>

        /// Shows up the configuration update dialog.

        /// </summary>

        /// <param name="updateInstructions">The update instructions list.</param>
        private void ShowUpdateDialog(IList<TraceConfigUpdateInstruction> updateInstructions)
        {
            // With a null or empty list there is no dialog and no update messages are written.
            if (updateInstructions == null || !updateInstructions.Any())
            {
                return;
            }

            // The header combines the loaded file's display name with the editable version of the
            // selected container.
            TraceConfigurationUpdateDialogViewModel updateDialogVM = new TraceConfigurationUpdateDialogViewModel(

                UpdateDialogType.Load)

            {
                HeaderTitle = Resources.UpdateDialogLoadHeaderTitle.FormatInvariant(this.traceConfigurationViewModel.LoadedConfigurationContainer.ConfigInfo.DisplayName, this.traceConfigurationViewModel.CommonPageVM.SelectedConfigurationContainer.EditableVersion),

                HeaderCaption = Resources.UpdateDialogLoadHeaderCaption,

                Title = Resources.UpdateDialogLoadTitle
            };

            foreach (UpdateAreaAdapter updateArea in this.updateDialogLoadMessageProvider.GetUpdateAreas(updateInstructions))
            {
                updateDialogVM.UpdateAreas.Add(updateArea);
            }

            // While a new file is being created the dialog is not shown, but the update messages
            // below are still written.
            if (!this.CommonPageViewModel.IsNewFileCreation)
            {
                TheApplication.ShowWpfDialog(new TraceConfigurationUpdateDialog { DataContext = updateDialogVM });
            }

            // The update areas are logged as messages whether or not the dialog was shown.
            UpdateDialogMessageProviderHelper.WriteUpdateMessages(updateDialogVM.UpdateAreas);
        }
    }
}
