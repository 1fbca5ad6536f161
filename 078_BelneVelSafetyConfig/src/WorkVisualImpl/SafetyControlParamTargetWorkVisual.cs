namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    using System;
    using System.IO;
    using Common;
    using CoreUtil.ExceptionHandling;
    using CoreUtil.Logging;
    using ViewModel.Interfaces;
    using BelneVel.AtomsServices.Interfaces.CodeGeneration;
    using BelneVel.SafetyConfig.CodeGeneration;
    using BelneVel.SafetyConfig.Common.DirectoryResource;

    /// <summary>
    /// Implements the control program parameter deployment target for the WorkVisual safety configuration editor.
    /// </summary>
    class SafetyControlParamTargetWorkVisual : SafetyControlParamTarget
    {
        /// <summary>
        /// The message logger for the application.
        /// </summary>
        private readonly IMessageLogger commonMessageLogger;

        /// <summary>
        /// The message logger for the work visual.
        /// </summary>
        private readonly IMessageLogger workVisualMessageLogger;

        /// <summary>
        /// Provider instance for getting models related to generated files from the safety controllers.
        /// </summary>
        private readonly IFileModelWrapperProvider fileModelWrapperProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyControlParamTargetWorkVisual" /> class.
        /// </summary>
        /// <param name="commonResourceService">
        /// The common resource service instance.
        /// </param>
        /// <param name="viewModel">
        /// The active safety configuration view model instance.
        /// </param>
        /// <param name="dataModelFactory">
        /// The safety configuration data model factory instance.
        /// </param>
        /// <param name="safetyApplicationEnvironment">
        /// The safety application environment.
        /// </param>
        /// <param name="commonMessageLogger">
        /// The message logger for the application.
        /// </param>
        /// <param name="workVisualMessageLogger">
        /// The message logger for the work visual.
        /// </param>
        /// <param name="fileModelWrapperProvider">
        /// Provider instance for getting models related to generated files from the safety controllers.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <paramref name="commonResourceService"/> is <see langword="null"/>.
        /// Thrown when the <paramref name="viewModel"/> is <see langword="null"/>.
        /// Thrown when the <paramref name="dataModelFactory"/> is <see langword="null"/>.
        /// Thrown when the <paramref name="safetyApplicationEnvironment"/> is <see langword="null"/>.
        /// Thrown when the <paramref name="commonMessageLogger"/> is <see langword="null"/>.
        /// Thrown when the <paramref name="workVisualMessageLogger"/> is <see langword="null"/>.
        /// Thrown when the <paramref name="fileModelWrapperProvider"/> is <see langword="null"/>.
        /// </exception>
        public SafetyControlParamTargetWorkVisual(
            Syritia.Components.ICommonResourceService2 commonResourceService,
            ISafetyConfigBaseVM viewModel,
            IDataModelFactoryWorkVisual dataModelFactory,
            Interfaces.ISafetyApplicationEnvironment safetyApplicationEnvironment,
            IMessageLogger commonMessageLogger,
            IMessageLogger workVisualMessageLogger,
            IFileModelWrapperProvider fileModelWrapperProvider)
            : base(commonResourceService, viewModel, dataModelFactory, safetyApplicationEnvironment)
        {
            // The base constructor receives the first four arguments before these checks run. All
            // seven arguments are checked for null here, before any field is assigned.
            if (commonResourceService == null)
            {
                throw new ArgumentNullException(nameof(commonResourceService));
            }

            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            if (dataModelFactory == null)
            {
                throw new ArgumentNullException(nameof(dataModelFactory));
            }

            if (safetyApplicationEnvironment == null)
            {
                throw new ArgumentNullException(nameof(safetyApplicationEnvironment));
            }

            if (commonMessageLogger == null)
            {
                throw new ArgumentNullException(nameof(commonMessageLogger));
            }

            if (workVisualMessageLogger == null)
            {
                throw new ArgumentNullException(nameof(workVisualMessageLogger));
            }

            if (fileModelWrapperProvider == null)
            {
                throw new ArgumentNullException(nameof(fileModelWrapperProvider));
            }

            // Fields are set only after every check has passed, so a half-initialized instance is
            // never created.
            this.commonMessageLogger = commonMessageLogger;
            this.workVisualMessageLogger = workVisualMessageLogger;
            this.fileModelWrapperProvider = fileModelWrapperProvider;
        }

        /// <summary>
        /// Creates the safety configuration view model.
        /// </summary>
        /// <param name="deviceController">
        /// The safety module device controller where the safety configuration  is loaded from.
        /// </param>
        /// <returns>
        /// The safety configuration view model instance.
        /// </returns>
        protected override ISafetyConfigBaseVM CreateViewModel(Atoms.Device.IDeviceController deviceController)
        {
            // The mediator is disposed when this method returns. The view model below is built
            // from the revision read here, and the mediator is not passed to it.
            using (var mediator = DataModelFactory.CreateMediator(deviceController))
            {
                // A true result means a new project was created instead of an existing one being
                // loaded. The user is told through the WorkVisual logger, with the device display
                // name.
                if (mediator.LoadExistingOrCreateNewSafeGridProject())
                {
                    SCHelpers.TraceVerbose("New safety project created, but not yet supported.");
                    this.workVisualMessageLogger.AddInfo("DefaultSafetyConfigurationCreated", deviceController.DisplayName);
                }

                // This one revision selects both the plausibility engine builder and the view
                // model, so the two always belong to the same revision range. Revisions up to
                // DevUserRev40 make both factory calls throw NotSupportedException.
                var revision = mediator.ExpectedSafePlcRevision;
                // The cast needs the factory held by the base class to implement
                // IDataModelFactoryWorkVisual. Any other type throws InvalidCastException here.
                var dataModelFactory = (IDataModelFactoryWorkVisual)DataModelFactory;
                var planbBuilder =
                    dataModelFactory.CreateSafetyPlausibilityEngineBuilder(revision);

                return dataModelFactory.CreateWorkVisualViewModel(
                    revision,
                    this.commonMessageLogger,
                    this.workVisualMessageLogger,
                    planbBuilder);
            }
        }

        /// <summary>
        /// Prepares and executes the parameter export.
        /// </summary>
        /// <param name="platformModel">
        /// The platform model of the control program.
        /// </param>
        /// <param name="targetPath">
        /// The target path for the parameter file.
        /// </param>
        /// <param name="viewModel">
        /// The safety configuration view model instance instance.
        /// </param>
        protected override void PrepareAndExecuteParameterExport(
            BelneVel.CodeGeneration.IPlatformModel platformModel,
            string targetPath,
            ISafetyConfigBaseVM viewModel)
        {
            // Both resources are disposed in reverse order after the export. The filled temporary
            // directory therefore exists only for the compare, import and export steps below.
            using (var mediator = DataModelFactory.CreateMediator(viewModel.DeviceController))
            using (var directory = MadaExtractor.CreateAndFillTemporaryMadaDirectory(mediator, platformModel.BuildResults, this.fileModelWrapperProvider))
            {
                // Both subdirectory paths go to the update step and to the export, so both read
                // the same extracted files.
                var dataDirectory = Path.Combine(directory.DirectoryPath, "R1");
                var configDirectory = Path.Combine(directory.DirectoryPath, "Config");

                // This runs before the export, so the binary file is written from parameters that
                // have been compared against the controller's machine data.
                EnsureUpdatedMadaParameters(
                    viewModel,
                    this.workVisualMessageLogger,
                    dataDirectory,
                    configDirectory);

                viewModel.ExportBinaryParameterFile(
                    targetPath,
                    dataDirectory,
                    configDirectory);
            }
        }

        /// <summary>
        /// Ensures that the view model contains up-to-date parameter data, loaded from the safety controller device.
        /// </summary>
        /// <param name="viewModel">
        /// The safety configuration view model for executing mada compare.
        /// </param>
        /// <param name="messageLogger">
        /// The message logger which gets the infos, warnings and errors on execution.
        /// </param>
        /// <param name="dataDirectory">
        /// The data directory where the parameter files are located.
        /// </param>
        /// <param name="configDirectory">
        /// The config directory where the parameter files are located.
        /// </param>
        private void EnsureUpdatedMadaParameters(
            ISafetyConfigBaseVM viewModel,
            IMessageLogger messageLogger,
            string dataDirectory,
            string configDirectory)
        {
            // The order matters: compare first, import only when differences were found, then
            // update the braking-before parameters, then check for parameter updates. The compare
            // and update results decide whether to save below.
            try
            {
                viewModel.CompareMachineData(dataDirectory, configDirectory);
                // An empty compare result means the machine data already matches, so the import is
                // skipped.
                if (viewModel.ParameterCompareResult.Count > 0)
                {
                    viewModel.ImportMachineData(dataDirectory, configDirectory);
                }

                viewModel.BrakeBeforeRestrictedAreasData.UpdateBrakingBeforeParameters();
                viewModel.CheckForParameterUpdates();
            }
            catch (SafetyConfigException exception)
            {
                // Only this exception type, with at least one message, produces one warning per
                // message. Any other SafetyConfigException, or this type with a null or empty
                // message list, produces one generic warning naming the device. Exceptions of
                // other types are not caught here.
                if (exception.ExceptionType == SafetyConfigExceptionType.LoadedParameterDiffersFromParameterConfigurationFile &&
                    exception.MessageInfos != null &&
                    exception.MessageInfos.Count > 0)
                {
                    foreach (var messageInfo in exception.MessageInfos)
                    {
                        messageLogger.AddWarning(
                            "SafetyConfigLoadMadaWrongParameters",
                            messageInfo.Message);
                    }
                }
                else
                {
                    messageLogger.AddWarning(
                        "SafetyConfigMadaCompareFailed",
                        viewModel.DeviceController.DisplayName);
                }

                // After a caught failure nothing is saved. The caller still continues to the
                // export with the view model in its current state.
                return;
            }

            // The view model is saved only when the compare or the update check reported
            // something. When both results are empty, the stored configuration is left untouched.
            if (viewModel.ParameterCompareResult.Count == 0 &&
                viewModel.ParameterUpdateResult.Count == 0)
            {
                return;
            }

            // A failed save is thrown, not logged, so it ends the export in the caller.
            if (viewModel.Save() == false)
            {
                throw new SafetyConfigException(SafetyConfigExceptionType.SafetyModuleDataSaveFailedRestart);
            }
        }
    }
}
