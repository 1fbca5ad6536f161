/*
 * Builds the objects for a safety configuration session with one device controller: a mediator, a
 * machine data service, a safety product service and the configuration view model. The constructor
 * stores a service provider and an application environment that every factory method shares.
 * CreateViewModel opens a mediator and loads its data to read the device description revision. It
 * then uses that revision to choose which view model, data model builder and plausibility engine
 * builder to assemble, and disposes the mediator as it returns. The machine data services factory
 * is looked up from the service provider on each use.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Attributes;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.Common.DirectoryResource;
using BelneVel.SafetyConfig.Common.SafeGridAdaptation;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.MachineData;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.SafetyConfig.ViewModel.Builder;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel
{
    /// <summary>
    ///     Factory class for the <see cref="SafetyConfigMediator" />
    /// </summary>
    public class DataModelFactory : IDataModelFactory
    {
        #region Fields

        private readonly ISafetyApplicationEnvironment safetyApplicationEnvironment;

        private readonly IServiceProvider serviceProvider;

        #endregion

        #region Constructor/Destructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="DataModelFactory" /> class.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="safetyApplicationEnvironment">The safety application environment.</param>
        /// <exception cref="ArgumentNullException">
        ///     serviceProvider
        ///     or
        ///     safetyApplicationEnvironment
        /// </exception>
        public DataModelFactory(IServiceProvider serviceProvider, ISafetyApplicationEnvironment safetyApplicationEnvironment)
        {
            // Both dependencies are checked up front, so the factory methods use the fields
            // without null checks of their own.
            if (serviceProvider == null)
            {
                throw new ArgumentNullException(nameof(serviceProvider));
            }

            if (safetyApplicationEnvironment == null)
            {
                throw new ArgumentNullException(nameof(safetyApplicationEnvironment));
            }

            this.safetyApplicationEnvironment = safetyApplicationEnvironment;
            this.serviceProvider = serviceProvider;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes safety files into a new TemporaryDirectoryResource; CreateViewModel calls this
        /// virtual overload, so overriding it changes the mediator that CreateViewModel reads the
        /// revision from.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public virtual ISafetyConfigMediator CreateMediator(IDeviceController deviceController)
        {
            return CreateMediator(deviceController, new TemporaryDirectoryResource());
        }

        /// <summary>
        /// Only deviceController is null-checked; the destination directory is handed on as given,
        /// with new SafeGridReplacement and repository instances per call, while the environment
        /// and service provider are the factory's shared ones.
        /// </summary>
        public virtual ISafetyConfigMediator CreateMediator(
            IDeviceController deviceController,
            IDirectoryResource safetyFilesDestinationDir)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            SafetyConfigMediator ret = new SafetyConfigMediator(
                safetyFilesDestinationDir,
                new SafeGridReplacement(),
                safetyApplicationEnvironment,
                serviceProvider, deviceController,
                uint.MaxValue,
                new DevUserSettingsRepository(),
                new ParameterValueRepository());
            return ret;
        }

        /// <summary>
        /// Resolves the machine data services factory through GetMadaServicesFactory, so this
        /// throws ServiceNotFoundException when none is registered.
        /// </summary>
        public ISafetyMachineDataService CreateSafetyMachineDataService()
        {
            return new SafetyMachineDataService(GetMadaServicesFactory());
        }

        [ExcludeFromAutomaticTest]
        public virtual ISafetyProductService CreateSafetyProductService(IDeviceController deviceController)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            return new SafetyProductService(deviceController);
        }

        /// <summary>
        /// The revision checks below read mediator.Data, so LoadSafetyConfigData must succeed on
        /// the fresh mediator before any view model can be chosen.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public virtual ISafetyConfigBaseVM CreateViewModel(IDeviceController deviceController)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            // The using block disposes the mediator on every exit, including the
            // NotSupportedException for old controllers and each return.
            using (var mediator = CreateMediator(deviceController))
            {
                mediator.LoadSafetyConfigData();
                // The checks run in this order, so each later one is reached only after the
                // earlier ones returned false; a revision up to DevUserRev40 is rejected, and the
                // final branch gets every revision at or above DevUserRevA0.
                if (Is81ViewModelNeeded(mediator))
                {
                    throw new NotSupportedException("Controllers of version 8.1 are not supported anymore");
                }

                // One CommunicationInterface instance goes to the data model builder and, in the
                // 8.3 and default branches, to the view model as well.
                var communicationInterface = new CommunicationInterface();

                if (Is82ViewModelNeeded(mediator))
                {
                    return new SafetyConfigBaseVM82(safetyApplicationEnvironment, new DataModelBuilder82(
                                                        new MadaBuilder(), GetMadaServicesFactory(), communicationInterface),
                                                    new PlausibilityEngineBuilder82(safetyApplicationEnvironment.LandaliaEnvironment));
                }

                // Reached only for revisions at or above DevUserRev80 and below DevUserRevA0.
                if (Is83ViewModelNeeded(mediator))
                {
                    return new SafetyConfigBaseVM83(safetyApplicationEnvironment, new DataModelBuilder83(
                                                        new MadaBuilder(),
                                                        null,
                                                        GetMadaServicesFactory(),
                                                        communicationInterface),
                                                    new PlausibilityEngineBuilder83(safetyApplicationEnvironment.LandaliaEnvironment),
                                                    communicationInterface);
                }

                // Default branch for revisions at or above DevUserRevA0; the data model builder is
                // still picked by revision in CreateDataModelBuilder85, which reads mediator.Data
                // before the using block disposes it.
                return new SafetyConfigBaseVM(
                    safetyApplicationEnvironment,
                    CreateDataModelBuilder85(mediator, GetMadaServicesFactory(), communicationInterface),
                    new PlausibilityEngineBuilder(
                        safetyApplicationEnvironment.LandaliaEnvironment),
                    communicationInterface);
            }
        }

        private static IDataModelBuilder CreateDataModelBuilder85(
            ISafetyConfigMediator mediator,
            IMadaServicesFactory madaServicesFactory,
            ICommunicationInterface communicationInterface)
        {
            // Revisions below DevUserRevB0 get DataModelBuilder852, DevUserRevB0 and above get
            // DataModelBuilder; both receive null as their second argument.
            if (mediator.Data.DevDescrRevision < SafetyConfigConstants.DevUserRevB0)
            {
                return new DataModelBuilder852(
                    new MadaBuilder(),
                    null,
                    madaServicesFactory,
                    communicationInterface);
            }

            return new DataModelBuilder(
                new MadaBuilder(),
                null,
                madaServicesFactory,
                communicationInterface);
        }

        /// <summary>
        /// Revisions up to and including DevUserRev40 count as 8.1, which CreateViewModel rejects.
        /// </summary>
        private static bool Is81ViewModelNeeded(ISafetyConfigMediator mediator)
        {
            return mediator.Data.DevDescrRevision <= SafetyConfigConstants.DevUserRev40;
        }

        private static bool Is82ViewModelNeeded(ISafetyConfigMediator mediator)
        {
            return mediator.Data.DevDescrRevision < SafetyConfigConstants.DevUserRev80;
        }

        private static bool Is83ViewModelNeeded(ISafetyConfigMediator mediator)
        {
            return mediator.Data.DevDescrRevision < SafetyConfigConstants.DevUserRevA0;
        }

        private IMadaServicesFactory GetMadaServicesFactory()
        {
            // GetService returns object; the pattern match turns both a missing registration and
            // one of another type into ServiceNotFoundException carrying the interface name.
            if (!(serviceProvider.GetService(typeof(IMadaServicesFactory)) is IMadaServicesFactory madaServicesFactory))
            {
                throw new Syritia.Components.ServiceNotFoundException(nameof(IMadaServicesFactory));
            }

            return madaServicesFactory;
        }

        #endregion
    }
}
