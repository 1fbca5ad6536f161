/*
 * Builds file generators on request, looked up by the exact generator type. The constructor fills
 * a dictionary that maps each generator type to a private factory method; GetMadaFileGenerator<T>
 * finds that method and runs it. Most generators take this factory, the file model, the parameters
 * factory and the environment context, get DeviceController and MadaServices set afterwards, and
 * are cached in a field so later requests return the same object. The machine-config generators
 * (axis data, chain data, stiffness tables and similar) are built fresh on every request from one
 * shared controller generation context and one files-generator service. Services from the service
 * provider are resolved lazily on first use and kept in fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Landalia.MachineConfig.Catalogs.Components;
using Landalia.MachineConfig.Generators;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.Krl.CodeGeneration;
using BelneVel.MadaConfiguration.Configuration;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.FileGenerators.MachineDat;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.MachinesCatalog.Convert;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parameters;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    /// <summary>
    /// Holds one device controller for its whole lifetime, so each cached generator and the shared
    /// generation context belong to that controller. Create a new factory to generate files for a
    /// different controller.
    /// </summary>
    public class MadaFileGeneratorFactory : IMadaFileGeneratorFactory
    {
        // ReSharper disable once MemberCanBePrivate.Global
        public MadaFileGeneratorFactory(IDeviceController controller, IEnvironmentContext context, IServiceProvider serviceProvider, IMadaFileModel madaFileModel, IParametersFactory parametersFactory)
        {
        // ReSharper restore MemberCanBePrivate.Global
            DeviceController = controller;
            MadaFileModel = madaFileModel;
            ParametersFactory = parametersFactory;
            environmentContext = context;
            this.serviceProvider = serviceProvider;
            // Only this service is resolved in the constructor. The other services are resolved
            // through lazy properties the first time a generator needs them.
            defaultFileProvider = AtomModelExtensions.GetServiceSafe<IDefaultFileProvider>(this.serviceProvider);
            // Built last, after every field it depends on is set. Creating the method-group
            // delegates runs none of the Get* methods, so no generator exists yet after
            // construction.
            factoryFunctions = CreateFactoryFunctions();
        }

        /// <summary>
        /// Callers name the concrete generator class, e.g.
        /// GetMadaFileGenerator&lt;MotorFileGenerator&gt;(), and get the cached MotorFileGenerator
        /// for this controller.
        /// </summary>
        public T GetMadaFileGenerator<T>() where T : MadaFileGenerator
        {
            // The key is typeof(T) exactly. A base class or an unregistered subclass of a
            // registered generator finds no entry and ends in the exception below.
            if (factoryFunctions.TryGetValue(typeof(T), out var factoryFunction))
            {
                // The cast holds because each dictionary entry pairs a type with a method that
                // constructs exactly that type.
                return (T)factoryFunction();
            }
            // Thrown for any type missing from CreateFactoryFunctions. A new generator needs an
            // entry there as well as its factory method.
            throw new InvalidOperationException($"Generator for type '{typeof(T)}' not found");
        }

        public IDeviceController DeviceController { get; }

        public IMadaFileModel MadaFileModel { get; }

        public IParametersFactory ParametersFactory { get; }

        /// <summary>
        /// The ?? pattern caches the first non-null result. If the service provider returns null,
        /// the field stays null and the lookup runs again on the next access.
        /// </summary>
        private IExternalFileProvider ExternalFileProvider => externalFileProvider ?? (externalFileProvider = (IExternalFileProvider)serviceProvider.GetService(typeof(IExternalFileProvider)));

        /// <summary>
        /// Resolved on first use, like ExternalFileProvider. It is only needed by the generators
        /// that load a KRL dat file model.
        /// </summary>
        private IFileModelWrapperProvider FileModelWrapperProvider => fileModelWrapperProvider ?? (fileModelWrapperProvider = serviceProvider.GetService<IFileModelWrapperProvider>());

        /// <summary>
        /// Nearly every factory method asks this service for MadaServices, so the first generator
        /// request resolves it.
        /// </summary>
        private IMadaServicesFactory MadaServicesFactory => madaServicesFactory ?? (madaServicesFactory = serviceProvider.GetService<IMadaServicesFactory>());

        /// <summary>
        /// Used only by the CtrlGainTabBin generator, so it is resolved only when that generator is
        /// requested.
        /// </summary>
        private IObjectStore ObjectStore => objectStore ?? (objectStore = (IObjectStore)serviceProvider.GetService(typeof(IObjectStore)));

        /// <summary>
        /// Return the list of <see cref="IWaggonDriverExtender"/>s configured
        /// in the application configuration. This list is read during the first access.
        /// </summary>
        private IList<IWaggonDriverExtender> WaggonDriverExtenders => waggonDriverExtenders ?? (waggonDriverExtenders = LoadExtenders());

        /// <summary>
        /// Returns the IControllerGenerationContext created from the DeviceController
        /// </summary>
        private IControllerGenerationContext GenerationContext
        {
            // Built once and shared by every machine-config generator. Those generators are not
            // cached, but they all read this same context.
            get
            {
                // The conversion runs only on the first access. Later changes to DeviceController
                // are not reflected in the cached context.
                if (controllerGenerationContext == null)
                {
                    // The MadaServices and the connection manager must exist before conversion,
                    // because the converter reads both to build the machine-config controller.
                    var madaServices = MadaServicesFactory.GetMadaServices(DeviceController);
                    var connectionManager = MadaServicesFactory.GetConnectionManager(DeviceController);
                    var machineConfigController = MachinesCatalog.Convert.DeviceControllerToController.DeviceControllerToControllerConverter.ToController(DeviceController, madaServices, connectionManager);
                    // Wraps the converted controller. This is the object the axis, chain, safety
                    // and table generators receive.
                    controllerGenerationContext = ControllerGenerationContext.Create(machineConfigController);
                }
                // Returns the cached context on every later access.
                return controllerGenerationContext;
            }
        }

        /// <summary>
        /// Returns the IMachineConfigFilesGeneratorService.
        /// </summary>
        private IMachineConfigFilesGeneratorService MachineConfigFilesGeneratorService => machineConfigFilesGeneratorService ?? (machineConfigFilesGeneratorService = new MachineConfigFilesGeneratorService(ComponentsCatalog.EmbeddedCatalog));

        /// <summary>
        /// Creates a dictionary of all super typed instance factory functions.
        /// </summary>
        private IDictionary<Type, Func<MadaFileGenerator>> CreateFactoryFunctions()
        {
            // The collection initializer calls Add for each pair. A type listed twice throws
            // ArgumentException here, which makes the constructor fail.
            var factoryFunctions = new Dictionary<Type, Func<MadaFileGenerator>>
            {
                {typeof(NextGenDriveTechFileGenerator), GetNextGenDriveTechFileGenerator},
                {typeof(MMAxisAdapterFileGenerator), GetMmAxisAdapterFileGenerator},
                {typeof(AxisFileFileGenerator), GetAxisFileFileGenerator},
                {typeof(SensorFileGenerator), GetSensorFileGenerator},
                {typeof(CtrlAdditionalFunctionFileGenerator), GetCtrlAdditionalFunctionFileGeneratorFileGenerator},
                {typeof(KrcAxesFileGenerator), GetKrcAxesFileGenerator},
                {typeof(NgDecoupleFileGenerator), GetNgDecoupleFileGenerator},
                {typeof(CfCoreFileGenerator), GetCfCoreFileGenerator},
                {typeof(EAWaggonDriverFileGenerator), GetEaWaggonDriverFileGenerator},
                {typeof(LdpFileGenerator), GetLdpFileGenerator},
                {typeof(MdrBrakeTestIniFileGenerator), GetMdrBrakeTestIniFileGenerator},
                {typeof(MdlCtlDataDrvIniFileGenerator), GetMdlCtlDataDrvIniFileGenerator},
                {typeof(MotiondrvIniFileGenerator), GetMotiondrvIniFileGenerator},
                {typeof(MotiondrvIniCommonFileGenerator), GetMotiondrvIniComonFileGenerator},
                {typeof(DriveCtrlFileGenerator), GetDriveCtrlFileGenerator},
                {typeof(MotorFileGenerator), GetMotorFileGenerator},
                {typeof(ServoFileGenerator), GetServoFileGenerator},
                {typeof(CfCoreWaggonDriverFileGenerator), GetCoreWaggonDriverFileGenerator},
                {typeof(RobCorFileGenerator), GetRobCoreFileGenerator},
                {typeof(CustomDatFileGenerator), GetCustomDatFileGenerator},
                {typeof(MachineDatFileGenerator), GetMachineDatFileGenerator},
                {typeof(SupplyFileGenerator), GetSupplyFileFileGenerator},
                {typeof(CabControlFileGenerator), GetCabControlGenerator},
                {typeof(SAppServicesFileGenerator), GetSAppServicesFileGenerator},
                {typeof(NgSharedOFileGenerator), GetNgSharedGenerator},
                {typeof(CtrlGainTabBinFileGenerator), GetCtrlGainTabBinFileGenerator},
                {typeof(SupplyServoFileGenerator), GetSupplyServoFileGenerator},
                {typeof(AxisDataFileGenerator), GetAxisDataFileGenerator},
                {typeof(ChainDataFileGenerator), GetChainDataFileGenerator},
                {typeof(EkoDataFileGenerator), GetEkoDataFileGenerator},
                {typeof(MotionModesFileGenerator), GetMotionModesFileGenerator},
                {typeof(ModelGenerator), GetModelGenerator},
                {typeof(SafetyKinematicsGenerator), GetSafetyKinematicsGenerator},
                {typeof(SafetyBusTopologyGenerator), GetSafetyBusTopologyGenerator},
                {typeof(JntPositionCtrlFileGenerator), GetJntPositionCtrlFileGenerator},
                {typeof(StiffTabFileGenerator), GetStiffTabFileGenerator},
                {typeof(DampTabFileGenerator), GetDampTabFileGenerator},
            };
            // The dictionary is never changed after construction.
            return factoryFunctions;
        }

        /// <summary>
        /// Methods to create instances.
        /// </summary>
        private MadaFileGenerator GetLdpFileGenerator()
        {
            // Cached generator: the first call builds it, and later calls return the same instance
            // with whatever state it holds.
            if (ldpFileGenerator == null)
            {
                // DeviceController and MadaServices are set in the object initializer, after the
                // constructor has run, so the constructor cannot use them.
                ldpFileGenerator = new LdpFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext)
                {
                    DeviceController = DeviceController,
                    MadaServices = MadaServicesFactory.GetMadaServices(DeviceController),
                };
            }
            // Same cached instance for every later call.
            return ldpFileGenerator;
        }

        /// <summary>
        /// Besides the common arguments, this generator receives a dat model of the RobCor file and
        /// the external file provider.
        /// </summary>
        private MadaFileGenerator GetRobCoreFileGenerator()
        {
            // Cached after the first call, so the RobCor file model is loaded only once.
            if (robCoreFileGenerator == null)
            {
                // The file model is read from the path of the RobCor dat file. The as-cast yields
                // null if the wrapper does not implement IKrlDatModel, and that null is passed on.
                var fileModel = FileModelWrapperProvider.GetFileModel<KrlModuleModelWrapper>(DeviceController, new FilePathProvider().GetPath(ConfigFiles.RobCorDat), false) as IKrlDatModel;
                // Reading ExternalFileProvider here triggers its lazy resolution if no earlier
                // generator needed it.
                robCoreFileGenerator = new RobCorFileGenerator(this, MadaFileModel, ParametersFactory,
                    environmentContext, fileModel, ExternalFileProvider)
                {
                    DeviceController = DeviceController,
                    MadaServices = MadaServicesFactory.GetMadaServices(DeviceController),
                };
            }
            return robCoreFileGenerator;
        }

        /// <summary>
        /// Cached like the other common generators. This one takes only the four common constructor
        /// arguments.
        /// </summary>
        private MadaFileGenerator GetCoreWaggonDriverFileGenerator()
        {
            if (coreWaggonDriverFileGenerator == null)
            {
                // Uses a distinct generator type from EAWaggonDriverFileGenerator. It gets no
                // waggon driver extenders.
                coreWaggonDriverFileGenerator = new CfCoreWaggonDriverFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext)
                {
                    DeviceController = DeviceController,
                    MadaServices = MadaServicesFactory.GetMadaServices(DeviceController),
                };
            }
            return coreWaggonDriverFileGenerator;
        }

        /// <summary>
        /// Cached servo generator, built from the common arguments.
        /// </summary>
        private MadaFileGenerator GetServoFileGenerator()
        {
            if (servoFileGenerator == null)
            {
                servoFileGenerator = new ServoFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext)
                {
                    DeviceController = DeviceController,
                    MadaServices = MadaServicesFactory.GetMadaServices(DeviceController),
                };
            }
            return servoFileGenerator;
        }

        /// <summary>
        /// Cached motor generator, built from the common arguments.
        /// </summary>
        private MadaFileGenerator GetMotorFileGenerator()
        {
            if (motorFileGenerator == null)
            {
                motorFileGenerator = new MotorFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext)
                {
                    DeviceController = DeviceController,
                    MadaServices = MadaServicesFactory.GetMadaServices(DeviceController),
                };
            }
            return motorFileGenerator;
        }

        /// <summary>
        /// Cached drive control generator, built from the common arguments.
        /// </summary>
        private MadaFileGenerator GetDriveCtrlFileGenerator()
        {
            if (driveCtrlFileGenerator == null)
            {
                driveCtrlFileGenerator = new DriveCtrlFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext)
                {
                    DeviceController = DeviceController,
                    MadaServices = MadaServicesFactory.GetMadaServices(DeviceController),
                };
            }
            return driveCtrlFileGenerator;
        }

        /// <summary>
        /// The motiondrv ini generators also need the external file provider, resolved lazily
        /// through its property.
        /// </summary>
        private MadaFileGenerator GetMotiondrvIniFileGenerator()
        {
            if (motiondrvIniFileGenerator == null)
            {
                motiondrvIniFileGenerator = new MotiondrvIniFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext, ExternalFileProvider)
                {
                    DeviceController = DeviceController,
                    MadaServices = MadaServicesFactory.GetMadaServices(DeviceController),
                };
            }
            return motiondrvIniFileGenerator;
        }

        /// <summary>
        /// Cached separately from the plain motiondrv ini generator, so requesting one never
        /// creates the other.
        /// </summary>
        private MadaFileGenerator GetMotiondrvIniComonFileGenerator()
        {
            if (motiondrvIniCommonFileGenerator == null)
            {
                motiondrvIniCommonFileGenerator = new MotiondrvIniCommonFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext, ExternalFileProvider)
                {
                    DeviceController = DeviceController,
                    MadaServices = MadaServicesFactory.GetMadaServices(DeviceController),
                };
            }
            return motiondrvIniCommonFileGenerator;
        }

        /// <summary>
        /// Cached generator, built from the common arguments only.
        /// </summary>
        private MadaFileGenerator GetMdlCtlDataDrvIniFileGenerator()
        {
            if (mdlCtlDataDrvIniFileGenerator == null)
            {
                mdlCtlDataDrvIniFileGenerator = new MdlCtlDataDrvIniFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext)
                {
                    DeviceController = DeviceController,
                    MadaServices = MadaServicesFactory.GetMadaServices(DeviceController),
                };
            }
            return mdlCtlDataDrvIniFileGenerator;
        }

        /// <summary>
        /// Cached generator, built from the common arguments only.
        /// </summary>
        private MadaFileGenerator GetMdrBrakeTestIniFileGenerator()
        {
            if (mdrBrakeTestIniFileGenerator == null)
            {
                mdrBrakeTestIniFileGenerator = new MdrBrakeTestIniFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext)
                {
                    DeviceController = DeviceController,
                    MadaServices = MadaServicesFactory.GetMadaServices(DeviceController),
                };
            }
            return mdrBrakeTestIniFileGenerator;
        }

        /// <summary>
        /// The only factory method that touches the file system before building its generator. The
        /// custom dat file is prepared first, then loaded as a model.
        /// </summary>
        private MadaFileGenerator GetCustomDatFileGenerator()
        {
            if (customDatFileGenerator == null)
            {
                // This path is used both to create the file and to read the model, so both steps
                // work on the same file.
                var path = new FilePathProvider().GetPath(ConfigFiles.CustomDat);

                // if the file does not exist we create one
                var defaultFileSpecific = defaultFileProvider.GetDefaultFile("INTERNAT\\KRCSETUP\\KRC\\ROBOTER\\KRC\\STEU\\Mada\\$custom.dat", DeviceController.ControllerType, DeviceController.FirmwareVersion);
                // The controller-type-specific default is tried first. When it is null, the common
                // default for the same controller type and firmware version is used.
                var defaultFile = defaultFileSpecific ?? defaultFileProvider.GetDefaultFile("INTERNAT\\MADA\\KRC4\\COMMON_FILES\\Steu\\$custom.dat", DeviceController.ControllerType, DeviceController.FirmwareVersion);
                // Runs before the model is loaded, so the file model below reads the file as it
                // stands after this call. DoNotAdd is passed as the addition type.
                ExternalFileProvider.CreateFileWithDefaultContent(DeviceController, path, defaultFile, ExternalFileAdditionType.DoNotAdd);
                
                // Same as-cast as for RobCor: a wrapper that is not an IKrlDatModel gives the
                // generator a null model.
                var fileModel = FileModelWrapperProvider.GetFileModel<KrlModuleModelWrapper>(DeviceController, path, false) as IKrlDatModel;
                customDatFileGenerator = new CustomDatFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext, fileModel)
                {
                    DeviceController = DeviceController,
                    MadaServices = MadaServicesFactory.GetMadaServices(DeviceController),
                };
            }
            // Later calls skip the file preparation and return the cached generator.
            return customDatFileGenerator;
        }

        /// <summary>
        /// Not cached: each call builds a new generator. Reading GenerationContext here builds the
        /// shared context on the first such request.
        /// </summary>
        private MadaFileGenerator GetAxisDataFileGenerator()
        {
            // All machine-config generators get the same three arguments. Only the generator class
            // differs.
            return new AxisDataFileGenerator(GenerationContext, MachineConfigFilesGeneratorService, MadaFileModel);
        }
        /// <summary>
        /// New instance each call, sharing the cached generation context.
        /// </summary>
        private MadaFileGenerator GetChainDataFileGenerator()
        {
            return new ChainDataFileGenerator(GenerationContext, MachineConfigFilesGeneratorService, MadaFileModel);
        }
        /// <summary>
        /// New instance each call, sharing the cached generation context.
        /// </summary>
        private MadaFileGenerator GetEkoDataFileGenerator()
        {
            return new EkoDataFileGenerator(GenerationContext, MachineConfigFilesGeneratorService, MadaFileModel);
        }
        /// <summary>
        /// New instance each call, sharing the cached generation context.
        /// </summary>
        private MadaFileGenerator GetMotionModesFileGenerator()
        {
            return new MotionModesFileGenerator(GenerationContext, MachineConfigFilesGeneratorService, MadaFileModel);
        }
        /// <summary>
        /// New instance each call, sharing the cached generation context.
        /// </summary>
        private MadaFileGenerator GetModelGenerator()
        {
            return new ModelGenerator(GenerationContext, MachineConfigFilesGeneratorService, MadaFileModel);
        }
        /// <summary>
        /// New instance each call, sharing the cached generation context.
        /// </summary>
        private MadaFileGenerator GetSafetyKinematicsGenerator()
        {
            return new SafetyKinematicsGenerator(GenerationContext, MachineConfigFilesGeneratorService, MadaFileModel);
        }
        /// <summary>
        /// New instance each call, sharing the cached generation context.
        /// </summary>
        private MadaFileGenerator GetSafetyBusTopologyGenerator()
        {
            return new SafetyBusTopologyGenerator(GenerationContext, MachineConfigFilesGeneratorService, MadaFileModel);
        }
        /// <summary>
        /// Cached, unlike the plain supply generator, which is rebuilt on every request.
        /// </summary>
        private MadaFileGenerator GetSupplyServoFileGenerator()
        {
            if (supplyServoFileGenerator == null)
            {
                supplyServoFileGenerator = new SupplyServoFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext)
                {
                    DeviceController = DeviceController,
                    MadaServices = MadaServicesFactory.GetMadaServices(DeviceController),
                };
            }
            return supplyServoFileGenerator;
        }

        /// <summary>
        /// Not cached: each request builds a new generator and asks for MadaServices again.
        /// </summary>
        private MadaFileGenerator GetCtrlGainTabBinFileGenerator()
        {
            // The object store is resolved lazily, so it is looked up only when this generator is
            // first requested.
            return new CtrlGainTabBinFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext, ObjectStore) { DeviceController = DeviceController, MadaServices = MadaServicesFactory.GetMadaServices(DeviceController) };
        }

        /// <summary>
        /// Not cached. It receives the whole service provider instead of single services.
        /// </summary>
        private MadaFileGenerator GetNgSharedGenerator()
        {
            return new NgSharedOFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext, serviceProvider) { DeviceController = DeviceController, MadaServices = MadaServicesFactory.GetMadaServices(DeviceController) };
        }

        private MadaFileGenerator GetCabControlGenerator()
        {
            // Gets a PropertyAccess over an empty parameter source array, unlike MachineDat, which
            // builds sources from the controller options. A new default creator is also made per
            // request.
            return new CabControlFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext, new PropertyAccess(new IParameterSource[] { }), serviceProvider, new DefaultCabCtrlCreator(environmentContext)) { DeviceController = DeviceController, MadaServices = MadaServicesFactory.GetMadaServices(DeviceController) };
        }

        /// <summary>
        /// Here we define which file generator we needs to generate the SAppService.xml.
        /// This is defined by the <see cref="environmentContext"/> which contains the CpsArchitecture.
        /// </summary>
        private MadaFileGenerator GetSAppServicesFileGenerator()
        {
            // Built like the CabControl generator: empty parameter sources, the service provider
            // and a new default creator bound to the environment context, with no caching.
            return new SAppServicesFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext, new PropertyAccess(new IParameterSource[] { }), serviceProvider, new DefaultSAppServicesCreator(environmentContext)) { DeviceController = DeviceController, MadaServices = MadaServicesFactory.GetMadaServices(DeviceController) };
        }

        private MadaFileGenerator GetSupplyFileFileGenerator()
        {
            // Not cached: a new supply generator on each request.
            return new SupplyFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext){DeviceController = DeviceController, MadaServices = MadaServicesFactory.GetMadaServices(DeviceController)};
        }

        /// <summary>
        /// Cached. This generator is assembled from several helper objects that are all built the
        /// first time it is requested.
        /// </summary>
        private MadaFileGenerator GetMachineDatFileGenerator()
        {
            if (machineDatFileGenerator == null)
            {
                // Fetched once and used both for the dat model provider and for the generator's
                // MadaServices property.
                var madaServices = MadaServicesFactory.GetMadaServices(DeviceController);
                var axisCouplingCreatorFactory = MadaServicesFactory.GetAxisCouplingCreatorFactory(DeviceController);
                var datModelProvider = new DatModelProvider(serviceProvider, DeviceController, madaServices);
                // One parameter source per controller option. For example, a controller with three
                // options gives three sources, and one with no options gives an empty list.
                var parameterSources = DeviceController.Options
                    .Select(o => new OptionDescriptionParameterSource(o))
                    .Cast<IParameterSource>()
                    .ToList();
                // The element generators read options through this PropertyAccess. A
                // MessageWindowHandler is passed alongside the sources.
                var elementGeneratorFactory = new ElementGeneratorFactory(madaServices, ParametersFactory, environmentContext, new PropertyAccess(parameterSources, new MessageWindowHandler()));
                // The axis coupling creator factory is requested for this controller before the
                // axis generator is built with it.
                var axisGenerator = new AxisGenerator(ParametersFactory, environmentContext, axisCouplingCreatorFactory, DeviceController);
                machineDatFileGenerator = new MachineDatFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext, datModelProvider, axisGenerator, elementGeneratorFactory)
                {
                    DeviceController = DeviceController,
                    MadaServices = madaServices
                };
            }
            // Later calls return the same generator and its helpers.
            return machineDatFileGenerator;
        }

        /// <summary>
        /// Cached generator that also receives the waggon driver extenders from the application
        /// configuration.
        /// </summary>
        private MadaFileGenerator GetEaWaggonDriverFileGenerator()
        {
            if (eAWaggonDriverFileGenerator == null)
            {
                // Reading WaggonDriverExtenders runs LoadExtenders on first use. If that throws,
                // this field stays null, so the next request tries again.
                eAWaggonDriverFileGenerator = new EAWaggonDriverFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext)
                {
                    DeviceController = DeviceController,
                    MadaServices = MadaServicesFactory.GetMadaServices(DeviceController),
                    WaggonDriverExtenders = WaggonDriverExtenders
                };
            }

            // The same instance, holding the same extender list, on every later call.
            return eAWaggonDriverFileGenerator;
        }


        /// <summary>
        /// Cached generator, built from the common arguments.
        /// </summary>
        private MadaFileGenerator GetCfCoreFileGenerator()
        {
            if (cfCoreFileGenerator == null)
            {
                cfCoreFileGenerator = new CfCoreFileGenerator(this, MadaFileModel, ParametersFactory,
                    environmentContext)
                {
                    DeviceController = DeviceController,
                    MadaServices = MadaServicesFactory.GetMadaServices(DeviceController),
                };
            }
            return cfCoreFileGenerator;
        }

        /// <summary>
        /// Cached generator, built from the common arguments.
        /// </summary>
        private MadaFileGenerator GetNgDecoupleFileGenerator()
        {
            if (ngDecoupleFileGenerator == null)
            {
                ngDecoupleFileGenerator = new NgDecoupleFileGenerator(this, MadaFileModel, ParametersFactory,
                    environmentContext)
                {
                    DeviceController = DeviceController,
                    MadaServices = MadaServicesFactory.GetMadaServices(DeviceController),
                };
            }
            return ngDecoupleFileGenerator;
        }

        /// <summary>
        /// Cached generator that also gets a brake test configurator.
        /// </summary>
        private MadaFileGenerator GetKrcAxesFileGenerator()
        {
            if (krcAxesFileGenerator == null)
            {
                // The BrakeTestConfigurator is created once, together with the cached generator.
                krcAxesFileGenerator = new KrcAxesFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext, new BrakeTest.BrakeTestConfigurator()){DeviceController = DeviceController, MadaServices = MadaServicesFactory.GetMadaServices(DeviceController)};
            }
            return krcAxesFileGenerator;
        }

        /// <summary>
        /// Cached generator that gets the external file provider and null as its last constructor
        /// argument.
        /// </summary>
        private MadaFileGenerator GetCtrlAdditionalFunctionFileGeneratorFileGenerator()
        {
            if (ctrlAdditionalFunctionFileGeneratorFileGenerator == null)
            {
                ctrlAdditionalFunctionFileGeneratorFileGenerator = new CtrlAdditionalFunctionFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext, ExternalFileProvider, null)
                {
                    DeviceController = DeviceController,
                    MadaServices = MadaServicesFactory.GetMadaServices(DeviceController),
                };
            }
            return ctrlAdditionalFunctionFileGeneratorFileGenerator;
        }

        /// <summary>
        /// Cached sensor generator, built from the common arguments.
        /// </summary>
        private MadaFileGenerator GetSensorFileGenerator()
        {
            if (sensorFileGenerator == null)
            {
                sensorFileGenerator = new SensorFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext){DeviceController = DeviceController, MadaServices = MadaServicesFactory.GetMadaServices(DeviceController)};
            }
            return sensorFileGenerator;
        }

        /// <summary>
        /// Cached generator, built from the common arguments.
        /// </summary>
        private MadaFileGenerator GetAxisFileFileGenerator()
        {
            if (axisFileFileGenerator == null)
            {
                axisFileFileGenerator = new AxisFileFileGenerator(this, MadaFileModel, ParametersFactory,
                    environmentContext){DeviceController = DeviceController, MadaServices = MadaServicesFactory.GetMadaServices(DeviceController)};
            }
            return axisFileFileGenerator;
        }

        /// <summary>
        /// Cached generator, built from the common arguments.
        /// </summary>
        private MadaFileGenerator GetMmAxisAdapterFileGenerator()
        {
            if (mMAxisAdapterFileGenerator == null)
            {
                mMAxisAdapterFileGenerator = new MMAxisAdapterFileGenerator(this, MadaFileModel, ParametersFactory,
                    environmentContext)
                {
                    DeviceController = DeviceController,
                    MadaServices = MadaServicesFactory.GetMadaServices(DeviceController),
                };
            }
            return mMAxisAdapterFileGenerator;
        }

        /// <summary>
        /// Same caching as the other methods, written with an early return: an existing instance is
        /// returned before anything is created.
        /// </summary>
        private MadaFileGenerator GetNextGenDriveTechFileGenerator()
        {
            if (nextGenDriveTechFileGenerator != null)
            {
                return nextGenDriveTechFileGenerator;
            }
            // The first call creates the instance and stores it for later calls.
            nextGenDriveTechFileGenerator = new NextGenDriveTechFileGenerator(this, MadaFileModel, ParametersFactory, environmentContext){DeviceController = DeviceController, MadaServices = MadaServicesFactory.GetMadaServices(DeviceController)};
            return nextGenDriveTechFileGenerator;
        }

        /// <summary>
        /// New instance each call, sharing the cached generation context.
        /// </summary>
        private MadaFileGenerator GetJntPositionCtrlFileGenerator()
        {
            return new JntPositionCtrlFileGenerator(GenerationContext, MachineConfigFilesGeneratorService, MadaFileModel);
        }
        /// <summary>
        /// New instance each call, sharing the cached generation context.
        /// </summary>
        private MadaFileGenerator GetStiffTabFileGenerator()
        {
            return new StiffTabFileGenerator(GenerationContext, MachineConfigFilesGeneratorService, MadaFileModel);
        }
        /// <summary>
        /// New instance each call, sharing the cached generation context.
        /// </summary>
        private MadaFileGenerator GetDampTabFileGenerator()
        {
            return new DampTabFileGenerator(GenerationContext, MachineConfigFilesGeneratorService, MadaFileModel);
        }

        /// <summary>
        /// Reads the application configuration and creates the <see cref="IWaggonDriverExtender"/>
        /// specified therein.
        /// </summary>
        /// <returns>The list of wagon driver extenders specified in the application configuration.</returns>
        private IList<IWaggonDriverExtender> LoadExtenders()
        {
            // An empty list is a valid result. The EA waggon driver generator then simply has no
            // extenders.
            var result = new List<IWaggonDriverExtender>();
            // When no configuration service is registered, the result is an empty list, not an
            // error.
            var configurationService = serviceProvider.GetService<ISyritiaConfigurationService>();
            if (configurationService == null)
            {
                return result;
            }
            // Both a missing entry and a value of any other type fail this pattern match and give
            // the empty list.
            if (!(configurationService.ReadConfiguration("BelneVel.MadaConfiguration.WaggonDriverExtenders") is WaggonDriverExtenderConfiguration[] extenderConfigurations))
            {
                return result;
            }
            // Each configured extender type is instantiated through this container, which is built
            // on the factory's service provider.
            var container = new Container(serviceProvider);
            // Create the objects and add them to the result list
            foreach (var extenderConfiguration in extenderConfigurations)
            {
                // Get the type, throw an exception if it cannot be constructed
                var extenderType = Type.GetType(extenderConfiguration.Type);
                // Type.GetType returns null when the name cannot be resolved. One unresolvable
                // entry aborts the whole load, and no partial list is cached.
                if (extenderType == null)
                {
                    throw new TypeLoadException("The type " + extenderConfiguration.Type + " for the IWaggonDriverExtender could not be found");
                }
                // Container.Create must return an object implementing IWaggonDriverExtender. Any
                // other result throws, and all extenders already created are discarded.
                if (!(container.Create(extenderType) is IWaggonDriverExtender extender))
                {
                    throw new InvalidOperationException("The type " + extenderConfiguration.Type + " does not implement the IWaggonDriverExtender interface");
                }
                // Extenders are kept in configuration order.
                result.Add(extender);
            }
            return result;
        }

        #region Member variables

        /// <summary>
        /// Built once in the constructor and only read afterwards.
        /// </summary>
        private readonly IDictionary<Type, Func<MadaFileGenerator>> factoryFunctions;
        /// <summary>
        /// Resolved in the constructor; used to find the default content for the custom dat file.
        /// </summary>
        private readonly IDefaultFileProvider defaultFileProvider;
        /// <summary>
        /// Passed unchanged to every common generator and to the helpers of the MachineDat
        /// generator.
        /// </summary>
        private readonly IEnvironmentContext environmentContext;
        /// <summary>
        /// Source of every lazily resolved service, and also passed to the generators and helpers
        /// that need it.
        /// </summary>
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// The generator fields below stay null until their factory method first runs, then hold
        /// that instance for the factory's lifetime.
        /// </summary>
        private AxisFileFileGenerator axisFileFileGenerator;
        private CfCoreFileGenerator cfCoreFileGenerator;
        private CfCoreWaggonDriverFileGenerator coreWaggonDriverFileGenerator;
        private CtrlAdditionalFunctionFileGenerator ctrlAdditionalFunctionFileGeneratorFileGenerator;
        private CustomDatFileGenerator customDatFileGenerator;
        private DriveCtrlFileGenerator driveCtrlFileGenerator;
        private EAWaggonDriverFileGenerator eAWaggonDriverFileGenerator;
        /// <summary>
        /// Lazily filled by its property. It stays null if the service provider returns null.
        /// </summary>
        private IFileModelWrapperProvider fileModelWrapperProvider;
        private KrcAxesFileGenerator krcAxesFileGenerator;
        private LdpFileGenerator ldpFileGenerator;
        private MachineDatFileGenerator machineDatFileGenerator;
        private IMadaServicesFactory madaServicesFactory;
        private MdlCtlDataDrvIniFileGenerator mdlCtlDataDrvIniFileGenerator;
        private MdrBrakeTestIniFileGenerator mdrBrakeTestIniFileGenerator;
        private MMAxisAdapterFileGenerator mMAxisAdapterFileGenerator;
        private MotiondrvIniFileGenerator motiondrvIniFileGenerator;
        private MotorFileGenerator motorFileGenerator;
        private NextGenDriveTechFileGenerator nextGenDriveTechFileGenerator;
        private NgDecoupleFileGenerator ngDecoupleFileGenerator;
        private IObjectStore objectStore;
        private RobCorFileGenerator robCoreFileGenerator;
        private SensorFileGenerator sensorFileGenerator;
        private ServoFileGenerator servoFileGenerator;
        private SupplyServoFileGenerator supplyServoFileGenerator;
        /// <summary>
        /// Null until first read. It then holds the loaded list, which may be empty.
        /// </summary>
        private IList<IWaggonDriverExtender> waggonDriverExtenders;
        private IExternalFileProvider externalFileProvider;
        /// <summary>
        /// Built by the GenerationContext property on first access and shared by all machine-config
        /// generators.
        /// </summary>
        private IControllerGenerationContext controllerGenerationContext;
        /// <summary>
        /// Created on first access with the embedded components catalog, then reused by every
        /// machine-config generator.
        /// </summary>
        private IMachineConfigFilesGeneratorService machineConfigFilesGeneratorService;
        private MotiondrvIniCommonFileGenerator motiondrvIniCommonFileGenerator;

        #endregion
    }
}
