/*
 * Turns the mappings supplied by an input reader into a flat list of ActionDescription objects.
 * GetActionList checks its inputs and passes the mappings to the IList<Mapping> overload of
 * CreateDescriptions. That overload splits them by kind through MappingFilter and appends actions
 * in this order: topology, communication DTM, element, safety-interface and safety-parameter
 * actions. It then adds either a controller completion action or wagon driver files with fixed EMD
 * and RDC components, and ends with property-setting actions. The topology pass sets
 * IsActionGenerated on device mappings and the element pass skips mappings with that flag set, so
 * topology must run first. The generator environment and external file helper are fetched lazily
 * from the service provider and cached in fields.
 */
namespace BelneVel.ProjectGenerator.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using JetBrains.Annotations;

    using BelneVel.AtomsServices;
    using BelneVel.CoreUtil;
    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.ProjectGenerator.Action;
    using BelneVel.ProjectGenerator.Mappings;
    using BelneVel.SafetyConfig.Common;

    using IServiceProvider = global::System.IServiceProvider;

    /// <summary>
    /// Create a list of Actions to be perforemd
    /// </summary>
    internal class ActionListGenerator : LightWeightService, IActionListGenerator
    {
        /// <summary>
        /// Cache behind the Environment property; it stays null until that property is first read.
        /// </summary>
        private IGeneratorEnvironment environment;

        /// <summary>
        /// Cache behind the ExternalFileHelper property; it is filled on the first read.
        /// </summary>
        private IExternalFileHelper externalFileHelper;

        /// <summary>
        /// initialize a new instance of the <see cref="ActionListGenerator"/> class.
        /// </summary>
        /// <param name="serviceProvider">The service provider</param>
        public ActionListGenerator(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        /// <summary>
        /// Entry point. It fails before reading any mapping if no generator environment can be
        /// resolved. Reading Environment here also fills the environment field, which the
        /// IList&lt;Mapping&gt; CreateDescriptions overload later reads directly.
        /// </summary>
        public IList<ActionDescription> GetActionList(IInputReader inputReader)
        {
            if (Environment == null)
            {
                throw new InvalidOperationException("environment");
            }

            if (inputReader == null)
            {
                throw new ArgumentNullException("inputReader");
            }

            IList<Mapping> mappings = inputReader.GetMappings();

            // ToList yields a List<Mapping>, which binds to the IList<Mapping> overload rather
            // than to the typed DTM or element overloads.
            var actions = CreateDescriptions(mappings.ToList());

            // ToList builds a new list, so callers can change the result without touching the
            // internal list.
            return actions.ToList();
        }

        private IGeneratorEnvironment Environment
        {
            // Resolves the service on first use and keeps it. A null result is not cached, so the
            // lookup is repeated on the next read.
            get { return this.environment ?? (environment = ServiceProvider.GetService<IGeneratorEnvironment>()); }
        }

        private IExternalFileHelper ExternalFileHelper
        {
            // Same lazy lookup as Environment: resolved once and cached, unless the service
            // provider returns null.
            get { return this.externalFileHelper ?? (externalFileHelper = ServiceProvider.GetService<IExternalFileHelper>()); }
        }


        /// <summary>
        /// Create an action which adds external files to the project
        /// </summary>
        /// <param name="actionName">The name of the action</param>
        /// <param name="fileNames">The list of file names to be added</param>
        /// <param name="filePath">The path which contains external files</param>
        /// <param name="executionOrder">The execution order of the action</param>
        /// <returns>An action desccription</returns>
        public ActionDescription CreateExternalFilesAction(string actionName, IDictionary<string, string> fileNames, string filePath, ActionExecutionOrder executionOrder)
        {
            // Shared by AddAllMadaFiles and the wagon driver branch. Every external-file action is
            // created for the "Controller" target with the given name, file dictionary, source
            // folder and execution order.
            return new AddExternalFileAction(fileNames, actionName, "Controller", filePath, executionOrder);
        }

        /// <summary>
        /// Create actions from DTM mappings
        /// </summary>
        /// <param name="mappings">The list of DTM mappings.
        /// This method expects a valid list of <see cref="DtmMapping"/>
        /// </param>
        /// <returns>A list of action descriptions</returns>
        internal static IEnumerable<ActionDescription> CreateDescriptions(
            IEnumerable<DtmMapping> mappings)
        {
            var actionDataList = new List<ActionDescription>();

            foreach (var drivingMapping in mappings)
            {
                // Only ComDTM mappings produce an action here. Any other type is logged as a
                // warning with code 369 and skipped, so it never reaches the project.
                if (drivingMapping.MappingType == MappingType.ComDTM)
                {
                    actionDataList.Add(new AddComDTMAction(drivingMapping, "Controller"));
                }
                else
                {
                    LogHelper.WriteWarning(
                        "The dtm mapping  {0}: {1} is not supported!",
                        369,
                        new object[] { drivingMapping.BusName, drivingMapping.BusType });
                }
            }

            return actionDataList;
        }

        /// <summary>
        /// Create actions from Ethercat Topology mappings
        /// </summary>
        /// <param name="mappings">The list of Ethercat Topology mappings.
        /// This method expects a valid list of <see cref="TopologyMapping"/>
        /// </param>
        /// <returns>A list of action descriptions</returns>
        internal static IEnumerable<ActionDescription> CreateDescriptions(
            IEnumerable<TopologyMapping> mappings)
        {
            var actionDataList = new List<ActionDescription>();

            var busDescriptions = new Dictionary<string, AddEthercatComDTMAction>();

            foreach (var topologyMapping in mappings)
            {
                // Every topology mapping must be EtherCAT, compared ignoring case under the
                // current culture. A single other bus type throws and aborts the whole action
                // list.
                if (!"EtherCAT".Equals(topologyMapping.BusType, StringComparison.CurrentCultureIgnoreCase))
                {
                    throw MessageHelper.CreateException(
                        ExceptionSource.AtomProjectGenerator,
                        ProjectGeneratorErrorCode.ActionGeneratorUnexpectedMappingParameter, 
                        new[] { "BusType", topologyMapping.BusType }); 
                }

                AddEthercatComDTMAction addBusDescription;
                // One bus action per BusName. The first mapping for a name creates it and later
                // mappings with that name reuse it. For example, two mappings on bus "ecat1" emit
                // one AddEthercatComDTMAction, and the devices of both hang under it.
                if (!busDescriptions.TryGetValue(topologyMapping.BusName, out addBusDescription))
                {
                    addBusDescription = new AddEthercatComDTMAction(topologyMapping, "Controller");
                    actionDataList.Add(addBusDescription);

                    busDescriptions[topologyMapping.BusName] = addBusDescription;
                }

                // The root element gets no device action, and elements without a mapping are
                // ignored.
                var devices =
                    topologyMapping.Topologie.Where(
                        item => !item.IsRootElement() && item.Mapping != null);

                foreach (var topologyDevice in devices)
                {
                    // Each device yields two actions: one adds it beneath its bus action, and one
                    // sets its parameters at the SetEthercatDTMParameters stage.
                    actionDataList.Add(new AddEthercatDeviceDTMAction(addBusDescription, topologyDevice, "Controller"));
                    actionDataList.Add(new SetEthercatDTMParametersAction(topologyDevice, ActionExecutionOrder.SetEthercatDTMParameters));

                    // Marks the device mapping; the element-mapping pass skips mappings with
                    // IsActionGenerated set.
                    topologyDevice.Mapping.IsActionGenerated = true;
                }
            }

            return actionDataList;
        }

        /// <summary>
        /// Create actions from the mapping lis (needed for safety Interface)
        /// </summary>
        /// <param name="fullMappingList">The list of all mappings</param>
        /// <returns>An enumeration of action descriptions</returns>
        internal static IEnumerable<ActionDescription> CreateSafetyInterfaceAction([NotNull] IList<Mapping> fullMappingList)
        {
            if (fullMappingList == null)
            {
                throw new ArgumentNullException("fullMappingList");
            }
            
            var actions = new List<ActionDescription>();

            // Without a safety mapping, nothing is produced and the result is an empty list.
            var safetyMapping = MappingFilter.ReturnSafetyMapping(fullMappingList);

            if (safetyMapping != null)
            {
                // Only Ethernet/IP and Profinet communication DTM mappings are handled; others get
                // no action. Each handled mapping is changed in place before its action is created
                // from it.
                foreach (var dtmMapping in MappingFilter.ReturnBaseDtmMappings(fullMappingList))
                {
                    if (dtmMapping is EIpComDtmMapping)
                    {
                        var dtm = dtmMapping as EIpComDtmMapping;

                        // True only for the exact, case-sensitive option
                        // "CIPSafetyCustomerInterface"; any other option sets it to false.
                        dtm.ActivateLocalSafetySlave =
                            safetyMapping.CustomerInterface.Option == "CIPSafetyCustomerInterface";

                        actions.Add(new SetEthernetIpComDtmParametersAction(dtm, ActionExecutionOrder.SetComDTMParameters));
                    }

                    if (dtmMapping is PNetComDtmMapping)
                    {
                        var dtm = dtmMapping as PNetComDtmMapping;                      

                        // Likewise true only for the exact option "ProfiSafeCustomerInterface" and
                        // false otherwise.
                        dtm.ActivateDeviceStack = safetyMapping.CustomerInterface.Option == "ProfiSafeCustomerInterface";

                        actions.Add(new SetProfinetComDtmParametersAction(dtm, ActionExecutionOrder.SetComDTMParameters));
                    }
                }

                // The FSoE parameter action is added only when a primary topology element is found
                // among the mappings.
                var topologyElement = MappingFilter.GetKrc4PrimaryTopologyElement(fullMappingList);

                if (topologyElement != null)
                {
                    // The user data size stays 0 unless the option is "FsoeCustomerInterface".
                    // That comparison ignores case, unlike the two above, and then the size takes
                    // SafetyConfigConstants.FsoeUserDataSize.
                    uint safetyFieldbusUserDefinedDataSize = 0;
                    if (safetyMapping.CustomerInterface.Option.Equals("FsoeCustomerInterface", StringComparison.InvariantCultureIgnoreCase))
                    {
                        safetyFieldbusUserDefinedDataSize = SafetyConfigConstants.FsoeUserDataSize; 
                    }
                    actions.Add(new SetFsoeSafetyParametersAction(topologyElement, safetyFieldbusUserDefinedDataSize, ActionExecutionOrder.SetEthercatDTMParameters));
                }
            }

            return actions;
        }

        /// <summary>
        /// Used when the robot is not added as a catalog element, so its machine data goes in as
        /// plain external files. Returns two actions: KRC setup files found for the system software
        /// release, and machine data files found for the robot, release and transformation
        /// mappings.
        /// </summary>
        internal IList<ActionDescription> AddAllMadaFiles(ElementMapping robotMapping, ElementMapping systemSoftwareReleaseMapping, ElementMapping trafoMapping)
        {
            var actionDescriptions = new List<ActionDescription>();

            // The machine data action name carries the robot's TrafoPath parameter.
            string description = string.Format("Mada Files {0}", robotMapping.Parameters["TrafoPath"]);

            string mainPath;
            var madaFileNames = this.ExternalFileHelper.FindMadaFiles(robotMapping, systemSoftwareReleaseMapping, trafoMapping, out mainPath);

            string furtherFilePath;
            var furtherFileNames = this.ExternalFileHelper.FindFurtherFiles(systemSoftwareReleaseMapping, out furtherFilePath);

            // Names present in both sets are removed from the setup-file dictionary, so each file
            // is added only once, through the machine data action. For example, machine data {a,
            // b} and setup files {a, c} leave the setup action with {c}.
            foreach (var madaFileInDeviceDirectory in madaFileNames.Keys)
            {
                furtherFileNames.Remove(madaFileInDeviceDirectory);
            }

            actionDescriptions.Add(CreateExternalFilesAction("KRC Setup Files", furtherFileNames, furtherFilePath, ActionExecutionOrder.AddKrcSetupFiles));
            actionDescriptions.Add(CreateExternalFilesAction(description, madaFileNames, mainPath, ActionExecutionOrder.AddMadaFiles));

            return actionDescriptions;
        }

        /// <summary>
        /// Create a list of action description from the mappings
        /// </summary>
        /// <param name="mappings">The filled mappings</param>
        /// <returns>An enumeration with acion descriptions</returns>
        internal IEnumerable<ActionDescription> CreateDescriptions(IList<Mapping> mappings)
        {
            if (mappings == null)
            {
                throw new ArgumentNullException("mappings");
            }

            // The capacity is only a size hint: roughly one action per mapping plus a few fixed
            // ones.
            var actionDescriptions = new List<ActionDescription>(mappings.Count + 5);

            // Topology must come before the element pass, because it sets IsActionGenerated, which
            // the element pass uses to skip mappings.
            actionDescriptions.AddRange(CreateDescriptions(MappingFilter.ReturnTopologyMappings(mappings)));
            actionDescriptions.AddRange(CreateDescriptions(MappingFilter.ReturnBaseDtmMappings(mappings)));
            actionDescriptions.AddRange(CreateDescriptions(MappingFilter.ReturnElementMappings(mappings)));

            // Safety-interface actions are added whatever SuppressSafetyConfig says; only the
            // SetSafetyParameters action below depends on it.
            actionDescriptions.AddRange(CreateSafetyInterfaceAction(mappings));

            // Reads the environment field directly, so Environment must already have been
            // resolved, as GetActionList does before calling this method.
            if (!this.environment.SuppressSafetyConfig)
            {
                var safetyActions = CreateDescriptions(MappingFilter.ReturnSafetyMapping(mappings));

                actionDescriptions.AddRange(safetyActions);
            }

            // With the robot as a catalog element, a CompleteProjectAction for a new controller
            // component mapping is added. Otherwise, wagon driver files and the fixed EMD and RDC
            // components are added instead.
            if (environment.AddRobotAsCatalogelement)
            {
                // Create a new cabinet here for the robotController
                ElementMapping mapping = new ElementMapping()
                                             {
                                                 MappingType = MappingType.ControllerComponent,
                                                 VendorName = "BelneVel GmbH",
                                                 CatalogName = "LandaliaControllers"
                                             };
                actionDescriptions.Add(new CompleteProjectAction(mapping, "Controller", ActionExecutionOrder.CompleteProject));
            }
            else
            {
                string waggonFilePath;
                var waggonFileNames = this.ExternalFileHelper.FindWagonDriver(MappingFilter.ReturnWaggonDriverMappings(mappings), out waggonFilePath);

                actionDescriptions.Add(CreateExternalFilesAction("Waggondriver", waggonFileNames, waggonFilePath, ActionExecutionOrder.AddWaggonFiles));
                AddActionDescriptionForEmdAndRdc(actionDescriptions);
            }

            // handle PropertySettings for all mappings EXCEPT Transformer
            var propertyGeneratingMappings = mappings.Where(m => m.PropertySettings != null && (m.MappingType != MappingType.Transformer));
            // Every property setting of a mapping becomes one action. Transformer mappings use the
            // DeviceControllerProperties order and all others use SetElementParameters. For
            // example, a robot mapping with two settings and a transformer with one give three
            // actions, while mappings with null PropertySettings give none.
            var transformerOnlyMappings = mappings.Where(m => m.PropertySettings != null && (m.MappingType == MappingType.Transformer));
            actionDescriptions.AddRange(propertyGeneratingMappings.SelectMany(m => m.PropertySettings.Select(propertySetting => new SetNamedDomainObjectPropertyAction(m, propertySetting.Uri, propertySetting.Value, ActionExecutionOrder.SetElementParameters))));
            actionDescriptions.AddRange(transformerOnlyMappings.SelectMany(m => m.PropertySettings.Select(propertySetting => new SetNamedDomainObjectPropertyAction(m, propertySetting.Uri, propertySetting.Value, ActionExecutionOrder.DeviceControllerProperties))));

            return actionDescriptions;
        }

        /// <summary>
        /// Handles element mappings not already marked by the topology pass. Every remaining
        /// mapping is validated for its required parameters before its type picks the action. So a
        /// SystemSoftwareRelease mapping is checked even though it produces no action of its own.
        /// </summary>
        internal IList<ActionDescription> CreateDescriptions(IEnumerable<ElementMapping> mappings)
        {
            var actionDescriptions = new List<ActionDescription>();
            var mappingList = mappings.ToList();

            // add all other rootelements
            foreach (var mapping in mappingList.Where(em => !em.IsActionGenerated))
            {
                ValidateMapping(mapping);

                switch (mapping.MappingType)
                {
                    case MappingType.Cabinet:
                        // The cabinet action also receives the system software release mapping
                        // found in the same list.
                        actionDescriptions.Add(GenerateDeviceControllerAction(mapping, MappingFilter.ReturnSystemSoftwareReleaseMapping(mappingList)));
                        break;
                    case MappingType.Robot:
                        if (Environment.AddRobotAsCatalogelement)
                        {
                            actionDescriptions.Add(new AddKinematicMachineAction(mapping, "Controller", ActionExecutionOrder.KinematicMachine));
                        }
                        else
                        {
                            LogHelper.WriteInfo("Robot {0} will not be included as Catalog element in project. MadaFiles will be added as external Files in project", 154, new object[] { mapping.CatalogElement });

                            // The robot's machine data is looked up together with the release and
                            // transformer mappings from the same list.
                            var mfActionDescriptions = this.AddAllMadaFiles(mapping, MappingFilter.ReturnSystemSoftwareReleaseMapping(mappingList), MappingFilter.ReturnTrafoMapping(mappingList));

                            actionDescriptions.AddRange(mfActionDescriptions);
                        }

                        break;
                    case MappingType.Option:
                        actionDescriptions.Add(new RegisterOptionAction(mapping, "Controller", ActionExecutionOrder.AddOption));                        
                        break;
                    // DTM mappings that reach this point were not marked by any topology, so they
                    // are only reported as a warning with code 200.
                    case MappingType.ComDTM:
                    case MappingType.GatewayDTM:
                    case MappingType.DeviceDTM:
                        LogHelper.WriteWarning("--- DTM '{0}, {1}' not used in any topology!", 200, new object[] { mapping.CatalogElement, mapping.Description }); 
                        break;
                    case MappingType.ControllerComponent:
                        actionDescriptions.Add(new AddControllerComponentAction(mapping, "Controller", ActionExecutionOrder.AddControllerComponent));
                        break;
                    // These types produce no action here; transformer mappings are handled through
                    // their property settings in the IList<Mapping> overload.
                    case MappingType.None:
                    case MappingType.CabinetParameters:
                    case MappingType.SystemSoftwareRelease:
                    case MappingType.Transformer:
                        break;
                    default:
                        // Any MappingType not listed above throws, so a new type needs its own
                        // case here.
                        throw new ArgumentOutOfRangeException("MappingType");
                }
            }

            return actionDescriptions;
        }

        /// <summary>
        /// Adds two fixed controller components, EMD and RDC, from the LandaliaControllers catalog,
        /// both at the AddControllerComponent stage.
        /// </summary>
        private static void AddActionDescriptionForEmdAndRdc(List<ActionDescription> actionDescriptions)
        {
            ElementMapping mapping = new ElementMapping()
                                         {
                                             Description = "EMD",
                                             Id = "EMD",
                                             CatalogElement = "ControllerComponents#EMD",
                                             CatalogName = "LandaliaControllers",
                                             MappingType = MappingType.ControllerComponent
                                         };

            actionDescriptions.Add(new AddControllerComponentAction(mapping, "Controller", ActionExecutionOrder.AddControllerComponent));

            mapping = new ElementMapping()
                          {
                              Description = "RDC",
                              Id = "RDC",
                              CatalogElement = "ControllerComponents#RDC",
                              CatalogName = "LandaliaControllers",
                              MappingType = MappingType.ControllerComponent
                          };

            actionDescriptions.Add(new AddControllerComponentAction(mapping, "Controller", ActionExecutionOrder.AddControllerComponent));
        }

        /// <summary>
        /// Throws MappingParameterNotFound with the mapping's description when it has no parameters
        /// at all. Otherwise it throws with the name of the first expected key that is missing;
        /// extra keys are allowed.
        /// </summary>
        private static void ValidateExpectedMappingParameters(Mapping mapping, IEnumerable<string> expectedParameters)
        {
            if (mapping.Parameters == null)
            {
                throw MessageHelper.CreateException(
                    ExceptionSource.AtomProjectGenerator,
                    ProjectGeneratorErrorCode.MappingParameterNotFound, 
                    mapping.Description); 
            }

            foreach (var expectedParameter in expectedParameters)
            {
                if (!mapping.Parameters.ContainsKey(expectedParameter))
                {
                    throw MessageHelper.CreateException(
                        ExceptionSource.AtomProjectGenerator,
                        ProjectGeneratorErrorCode.MappingParameterNotFound,
                        expectedParameter); 
                }
            }
        }

        private static void ValidateMapping(Mapping mapping)
        {
            if (mapping == null)
            {
                throw new ArgumentNullException("mapping");
            }

            // Types without a case below keep this empty list and pass unchecked, even with null
            // Parameters.
            var expectedParameters = new string[] { };

            switch (mapping.MappingType)
            {
                case MappingType.Cabinet:
                    expectedParameters = new[] { "CabinetType" };
                    break;

                case MappingType.SystemSoftwareRelease:
                    expectedParameters = new[] { "FirmwareVersion", "FirmwareType" };
                    break;

                case MappingType.GatewayDTM:
                case MappingType.DeviceDTM:
                    expectedParameters = new[] { "vendorId", "productCode", "revisionNo" };
                    break;

                case MappingType.Option:
                    expectedParameters = new[] { "RegistryKey", "Version" };
                    break;
            }

            if (expectedParameters.Any())
            {
                ValidateExpectedMappingParameters(mapping, expectedParameters);
            }
        }

        /// <summary>
        /// Returns no action for a null safety mapping and exactly one SetSafetyParametersAction
        /// otherwise.
        /// </summary>
        private IEnumerable<ActionDescription> CreateDescriptions(Mapping safetyMapping)
        {
            if (safetyMapping == null)
            {
                return new List<ActionDescription>();
            }

            return new List<ActionDescription> { new SetSafetyParametersAction(safetyMapping, ActionExecutionOrder.SetSafetyParameters) };
        }

        private ActionDescription GenerateDeviceControllerAction(
            ElementMapping controllerMapping,
            ElementMapping kssMapping)
        {
            // The firmware version comes from the environment's "FirmwareVersion" parameter, not
            // from the release mapping that is also passed in.
            return new AddDeviceControllerAction(controllerMapping, kssMapping, ActionExecutionOrder.DeviceController)
            {
                FirmwareVersion = Environment.GetParameter("FirmwareVersion")
            };
        }

    }
}
