/*
 * Builds the WorkVisual side of the safety configuration: a mediator for a device controller, a
 * plausibility engine builder and view model for a safety revision, and the editor control from
 * that view model. The revision read from the device picks the version-specific classes.
 * Unsupported low revisions are rejected in both revision-based methods. CreateWorkVisualViewModel
 * receives an engine builder instead of making one, so callers normally get it from
 * CreateSafetyPlausibilityEngineBuilder with the same revision. The stored service provider and
 * environment are shared by mediator creation, the view model branches and the MADA services
 * lookup.
 */
namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    using System;
    using System.Windows.Controls;
    using Atoms.Device;
    using Common;
    using Common.DirectoryResource;
    using Factories;
    using MadaConfiguration.Interfaces;
    using Repositories.ParameterInfoRepositories.DevUserSettings;
    using Repositories.ParameterValueRepositories;
    using ViewModel;
    using ViewModel.Builder;
    using ViewModel.Interfaces;
    using Common.SafeGridAdaptation;
    using SafeGridParameters;
    using Legacy;


    /// <summary>
    /// Implements the safety configuration data model factory.
    /// </summary>
    public class DataModelFactoryWorkVisual : DataModelFactory, IDataModelFactoryWorkVisual
    {
        /// <summary>
        /// The safety application environment instance.
        /// </summary>
        private readonly Interfaces.ISafetyApplicationEnvironment safetyApplicationEnvironment;

        /// <summary>
        /// Reference to a service provider.
        /// </summary>
        private readonly System.IServiceProvider serviceProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataModelFactoryWorkVisual" /> class.
        /// </summary>
        /// <param name="serviceProvider">
        /// Instance of a service availability environment.
        /// </param>
        /// <param name="safetyApplicationEnvironment">
        /// The safety application environment.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when the <paramref name="serviceProvider"/> is <see langword="null"/>.
        /// Thrown when the <paramref name="safetyApplicationEnvironment"/> is <see langword="null"/>.
        /// </exception>
        public DataModelFactoryWorkVisual(
            System.IServiceProvider serviceProvider,
            Interfaces.ISafetyApplicationEnvironment safetyApplicationEnvironment) :
            base(serviceProvider, safetyApplicationEnvironment)
        {
            // These checks run after both arguments have already gone to the base constructor.
            // They guarantee that the fields read later by CreateMediator, the view model branches
            // and GetMadaServicesFactory are never null.
            if (serviceProvider == null)
            {
                throw new ArgumentNullException(nameof(serviceProvider));
            }

            if (safetyApplicationEnvironment == null)
            {
                throw new ArgumentNullException(nameof(safetyApplicationEnvironment));
            }

            this.serviceProvider = serviceProvider;
            this.safetyApplicationEnvironment = safetyApplicationEnvironment;
        }

        /// <summary>
        /// Test if the given device contains a safety configuration.
        /// </summary>
        /// <param name="deviceController">
        /// A safety device object, which should be tested.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if the given device contains a safety configuration, otherwise <see langword="false"/>.
        /// </returns>
        public bool CanContainSafetyConfig(IDeviceController deviceController)
        {
            // Null is rejected before the try block, so it surfaces as ArgumentNullException
            // instead of being caught below and turned into false.
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            // A revision of zero means the device holds no safety configuration. Any exception
            // from the revision lookup also yields false, so a device whose description cannot be
            // read counts as unable to contain one.
            try
            {
                return DeviceDescriptionRevision.GetSafetyConfigRevision(deviceController) != 0u;
            }
            catch (Exception)
            {
                // cannot be tested
                return false;
            }
        }

        /// <summary>
        /// Create the safety configuration main view control.
        /// </summary>
        /// <param name="viewModel">
        /// View model of the safety main view control.
        /// </param>
        /// <returns>
        /// A new safety configuration main view control.
        /// </returns>
        public UserControl CreateMainViewControl(ISafetyConfigWorkVisualVM viewModel)
        {
            // The null check sits inside the using block, so the bracket is disposed even when the
            // ArgumentNullException is thrown.
            using (SCHelpers.CreateBracket("Create safety view control"))
            {
                if (viewModel == null)
                {
                    throw new ArgumentNullException(nameof(viewModel));
                }

                // The factory only delegates here; the view model builds its own editor window.
                return viewModel.CreateEditorWindow();
            }
        }

        /// <summary>
        /// Creates the safety plausibility engine builder instance for the specified revision.
        /// </summary>
        /// <param name="revision">
        /// The revision of the safety controller.
        /// </param>
        /// <returns>
        /// The plausibility engine builder instance.
        /// </returns>
        /// <exception cref="System.NotSupportedException">
        /// Thrown when revisions up to <c>SafetyConfigConstants.DevUserRev40</c> are requested.
        /// </exception>
        public ISafetyPlausibilityEngineBuilder CreateSafetyPlausibilityEngineBuilder(uint revision)
        {
            using (SCHelpers.CreateBracket("Create plausibility engine"))
            {
                // Revisions up to and including DevUserRev40 are rejected. The ranges are tested
                // in ascending order: DevUserRev70 itself still maps to builder 82, a revision
                // just above it maps to 83, and DevUserRevA0 starts the range of the current
                // builder.
                if (revision <= SafetyConfigConstants.DevUserRev40)
                {
                    throw new NotSupportedException(string.Format("This revision ({0}) is not supported anymore.", revision));
                }

                if (revision > SafetyConfigConstants.DevUserRev40 &&
                    revision <= SafetyConfigConstants.DevUserRev70)
                {
                    // Every builder receives only the environment's LandaliaEnvironment, not the
                    // whole safety application environment.
                    return new PlausibilityEngineBuilder82(safetyApplicationEnvironment.LandaliaEnvironment);
                }

                if (revision > SafetyConfigConstants.DevUserRev70 &&
                    revision < SafetyConfigConstants.DevUserRevA0)
                {
                    return new PlausibilityEngineBuilder83(safetyApplicationEnvironment.LandaliaEnvironment);
                }

                if (revision >= SafetyConfigConstants.DevUserRevA0 &&
                    revision < SafetyConfigConstants.DevUserRevB0)
                {
                    // The lower bound is inclusive here, unlike the exclusive bound at
                    // DevUserRev70 in the branch above.
                    return new PlausibilityEngineBuilder(safetyApplicationEnvironment.LandaliaEnvironment);
                }

                // This branch returns the same builder type as the DevUserRevA0 range. Only
                // CreateWorkVisualViewModel treats the two ranges differently.
                if (revision >= SafetyConfigConstants.DevUserRevB0)
                {
                    return new PlausibilityEngineBuilder(safetyApplicationEnvironment.LandaliaEnvironment);
                }

                // Reached only by a revision that none of the ranges above matches.
                throw new NotSupportedException(string.Format("Unknown safeplc revision ({0}).", revision));
            }
        }

        /// <summary>
        /// Creates a Mediator.
        /// </summary>
        /// <param name="deviceController">
        /// The device controller.
        /// </param>
        /// <returns>
        /// A mediator instance.
        /// </returns>
        public override ISafetyConfigMediator CreateMediator(IDeviceController deviceController)
        {
            // This overload sends the safety files to a new TemporaryDirectoryResource instead of
            // a directory chosen by the caller.
            return CreateMediator(deviceController, new TemporaryDirectoryResource());
        }

        /// <summary>
        /// Creates a Mediator.
        /// </summary>
        /// <param name="deviceController">
        /// The device controller.
        /// </param>
        /// <param name="safetyFilesDestinationDir">
        /// The safety files destination directory.
        /// </param>
        /// <returns>
        /// A mediator instance.
        /// </returns>
        public override ISafetyConfigMediator CreateMediator(IDeviceController deviceController, IDirectoryResource safetyFilesDestinationDir)
        {
            // The check stays outside the try block because the catch handler reads
            // deviceController's FirmwareVersion and DisplayName. The null is reported as
            // ArgumentNullException rather than being wrapped.
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            try
            {
                var safetyConfigRevision =
                    DeviceDescriptionRevision.GetSafetyConfigRevision(deviceController);

                // A zero revision means the device has no safety configuration. The exception
                // thrown in that case is caught below and wrapped like any other failure. Each
                // call creates its own SafeGridReplacement and repositories, so mediators do not
                // share those objects.
                return safetyConfigRevision == 0u
                    ? throw new SafetyConfigException()
                    : new SafetyConfigMediator(
                                        safetyFilesDestinationDir,
                                        new SafeGridReplacement(),
                                        this.safetyApplicationEnvironment,
                                        this.serviceProvider,
                                        deviceController,
                                        safetyConfigRevision,
                                        new DevUserSettingsRepository(),
                                        new ParameterValueRepository());
            }
            catch (Exception exception)
            {
                // Every failure, including the zero-revision case above, is traced with the
                // firmware version and rethrown as a
                // WorkVisualDeviceControllerGeneratorNotAvailible exception with the original as
                // inner exception.
                SCHelpers.Trace.WriteLine(string.Format("Invalid firmware version of device controller: {0}", deviceController.FirmwareVersion));
                // A null display name is replaced by NotAvailableString so the exception message
                // always has a device name.
                throw new SafetyConfigException(SafetyConfigExceptionType.WorkVisualDeviceControllerGeneratorNotAvailible, exception, deviceController.DisplayName ?? SafetyConfigConstants.NotAvailableString);
            }
        }

        /// <summary>
        /// Create a DataModelBuilder instance.
        /// </summary>
        /// <param name="revision">
        /// The user revision.
        /// </param>
        /// <param name="safetyConfigCommonMessageLog">
        /// The first message logger.
        /// </param>
        /// <param name="safetyConfigWorkVisualMessageLog">
        /// The second message logger.
        /// </param>
        /// <param name="safetyPlausibilityEngineBuilder">
        /// The safety plausibility engine builder.
        /// </param>
        /// <returns>
        /// A new DataModelBuilder.
        /// </returns>
        public ISafetyConfigWorkVisualVM CreateWorkVisualViewModel(uint revision, CoreUtil.Logging.IMessageLogger safetyConfigCommonMessageLog, CoreUtil.Logging.IMessageLogger safetyConfigWorkVisualMessageLog, ISafetyPlausibilityEngineBuilder safetyPlausibilityEngineBuilder)
        {
            // Only the two loggers are checked. The revision is validated by the range tests
            // below, and the engine builder is passed on without a null check.
            if (safetyConfigCommonMessageLog == null)
            {
                throw new ArgumentNullException(nameof(safetyConfigCommonMessageLog));
            }

            if (safetyConfigWorkVisualMessageLog == null)
            {
                throw new ArgumentNullException(nameof(safetyConfigWorkVisualMessageLog));
            }

            using (SCHelpers.CreateBracket("Create WorkVisual safety view model"))
            {
                // The same revision ranges as CreateSafetyPlausibilityEngineBuilder, so a builder
                // made from the same revision matches the view model generation chosen here.
                if (revision <= SafetyConfigConstants.DevUserRev40)
                {
                    throw new NotSupportedException(string.Format("This revision ({0}) is not supported anymore.", revision));
                }

                // One CommunicationInterface instance is created per call. In the
                // DevUserRev70-and-above branches it goes to both the data model builder and the
                // view model, so both use the same object. The DevUserRev40 to DevUserRev70 branch
                // gives it only to the data model builder.
                var communicationInterface = new Common.BusConfiguration.CommunicationInterface();
                if (revision > SafetyConfigConstants.DevUserRev40 &&
                    revision <= SafetyConfigConstants.DevUserRev70)
                {
                    // The oldest supported generation takes no axis list view provider and no
                    // communication interface on the view model.
                    return new SafetyConfigWorkVisualVM82(
                                                      this.safetyApplicationEnvironment,
                                                      new DataModelBuilder82(
                                                          new MadaBuilder(),
                                                          this.GetMadaServicesFactory(),
                                                          communicationInterface),
                                                      safetyPlausibilityEngineBuilder,
                                                      safetyConfigCommonMessageLog,
                                                      safetyConfigWorkVisualMessageLog);
                }

                // For example, a revision between DevUserRev70 and DevUserRevA0 gets view model 83
                // with DataModelBuilder83 and the WorkVisual axis list provider.
                if (revision > SafetyConfigConstants.DevUserRev70 &&
                    revision < SafetyConfigConstants.DevUserRevA0)
                {
                    return new SafetyConfigWorkVisualVM83(
                                                      this.safetyApplicationEnvironment,
                                                      new DataModelBuilder83(
                                                          new MadaBuilder(),
                                                          new WorkVisualAxisListViewProvider(),
                                                          this.GetMadaServicesFactory(),
                                                          communicationInterface),
                                                      safetyPlausibilityEngineBuilder,
                                                      communicationInterface,
                                                      safetyConfigCommonMessageLog,
                                                      safetyConfigWorkVisualMessageLog);
                }

                // The DevUserRevA0 range pairs the current view model type with
                // DataModelBuilder852 rather than the current DataModelBuilder.
                if (revision >= SafetyConfigConstants.DevUserRevA0 &&
                    revision < SafetyConfigConstants.DevUserRevB0)
                {
                    return new SafetyConfigWorkVisualVM(
                                                      this.safetyApplicationEnvironment,
                                                      new DataModelBuilder852(
                                                          new MadaBuilder(),
                                                          new WorkVisualAxisListViewProvider(),
                                                          this.GetMadaServicesFactory(),
                                                          communicationInterface),
                                                      safetyPlausibilityEngineBuilder,
                                                      communicationInterface,
                                                      safetyConfigCommonMessageLog,
                                                      safetyConfigWorkVisualMessageLog);
                }

                // DevUserRevB0 and above uses the current DataModelBuilder. Only the data model
                // builder type sets this branch apart from the previous one.
                if (revision >= SafetyConfigConstants.DevUserRevB0)
                {
                    var dataModelBuilder =
                        new DataModelBuilder(
                            new MadaBuilder(),
                            new WorkVisualAxisListViewProvider(),
                            this.GetMadaServicesFactory(),
                            communicationInterface);

                    return new SafetyConfigWorkVisualVM(
                        this.safetyApplicationEnvironment,
                        dataModelBuilder,
                        safetyPlausibilityEngineBuilder,
                        communicationInterface,
                        safetyConfigCommonMessageLog,
                        safetyConfigWorkVisualMessageLog);
                }

                // Reached only by a revision outside every range above.
                throw new NotSupportedException(string.Format("Unknown safeplc revision ({0}).", revision));
            }
        }

        /// <summary>
        /// Extracts the mada services factory from the services.
        /// </summary>
        private IMadaServicesFactory GetMadaServicesFactory()
        {
            // The service is looked up again on each call. It is resolved inside each branch, so a
            // missing or wrong-typed IMadaServicesFactory is reported only after the revision has
            // passed the range checks. Both a null result and an object of another type fail the
            // pattern match and raise ServiceNotFoundException.
            if (!(this.serviceProvider.GetService(typeof(IMadaServicesFactory)) is IMadaServicesFactory factory))
            {
                throw new Syritia.Components.ServiceNotFoundException("IMadaServicesFactory");
            }

            return factory;
        }
    }
}
