/*
 * Answers configuration questions about a controller model and imports machine data back into it.
 * Queries walk the controller's active devices, kinematic machines, nodes, drives and controller
 * components. Components are classified by looking up their field-bus descriptions in a device
 * database that is read lazily, with an XML file beside the application taking precedence over an
 * embedded resource. Machine and node services are created on first request and cached per object
 * for the instance's lifetime, while both database caches are dropped when the controller's
 * firmware version or type changes. The two import methods load machine-data files per machine,
 * hand them to an atomizer and commit each import step in its own transaction.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Algorithms.Topology;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Common.Configuration;
using BelneVel.MadaConfiguration.AccessRightImporter;
using BelneVel.MadaConfiguration.Atomizers;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.Database;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.MachinesCatalog.Convert;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Parsing;
using BelneVel.MadaConfiguration.Tracing;

namespace BelneVel.MadaConfiguration.Model
{
    /// <summary>
    /// One instance is bound to one controller, held in deviceController. BackToModel,
    /// ImportDollarMachineDatMames, GetCouplingGroup and GetPositionTrackerId read that field
    /// instead of taking a controller, so they need the first constructor with a non-null
    /// controller.
    /// </summary>
    public class MadaServices : IMadaServices
    {
        /// <summary>
        /// Used as a substring, not a full name: GetControllerBus accepts any master bus node whose
        /// name contains it.
        /// </summary>
        private const string LandaliaControllerBusName = "#LANDALIA Controller Bus (KCB)";
        /// <summary>
        /// Property path on the controller that IsFastMeasuringEnabled reads as a boolean when no
        /// machine has a FastMeasuring connection.
        /// </summary>
        private const string MeasurementChannelsRootPath = "MeasurementChannelsRoot";
        /// <summary>
        /// Fallback returned by GetSupplyVoltage, GetIntermediateCircuitVoltage and the obsolete
        /// GetControllersSupplyVoltage when no stored voltage is found.
        /// </summary>
        private const int DefaultVoltage = 400;

        /// <summary>
        /// Null when built through the second constructor; otherwise its PropertyChanged event
        /// drives the database cache reset in OnDeviceControllerChanged.
        /// </summary>
        private readonly IDeviceController deviceController;
        private readonly IEnvironmentContext environmentContext;
        private readonly IKinematicMachineServicesFactory kinematicMachineServicesFactory;
        private readonly IParametersFactory parametersFactory;
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Built lazily from the assembly's embedded XML resource and cleared again by
        /// OnDeviceControllerChanged.
        /// </summary>
        private IMadaDataBase embeddedMadaDataBase;
        /// <summary>
        /// Paired with the flag below: once the installation-directory file has been probed, a
        /// missing file leaves this null and later reads return null without probing again, until
        /// OnDeviceControllerChanged resets both.
        /// </summary>
        private IMadaDataBase installationDirectoryMadaDataBase;
        private bool installationDirectoryMadaDataBaseRead;
        private IMadaLogger logger;
        /// <summary>
        /// Filled on the first read of the ObjectStore property; BackToModel reads this field
        /// directly, but only after that property has been read.
        /// </summary>
        private IObjectStore objectStore;
        /// <summary>
        /// Set by the second constructor or lazily by the TransactionService property.
        /// GetKinematicNodeService tests this field itself, so its choice of constructor depends on
        /// whether either has happened yet.
        /// </summary>
        private ITransactionService transactionService;

        /// <summary>
        /// Per-machine service cache that is never cleared. Reuse is decided by the machine object,
        /// and the environment info passed on the first request stays with the cached services.
        /// </summary>
        private readonly ConcurrentDictionary<IKinematicMachine, IKinematicMachineServices>
            kinematicMachineServiceRepository = new ConcurrentDictionary<IKinematicMachine, IKinematicMachineServices>();

        /// <summary>
        /// Per-node service cache, filled by GetKinematicNodeService and never cleared.
        /// </summary>
        private readonly ConcurrentDictionary<IKinematicNode, IKinematicNodeService>
            kinematicNodeServiceRepository = new ConcurrentDictionary<IKinematicNode, IKinematicNodeService>();

        /// <summary>
        /// The controller is optional. When one is given, this instance listens to its
        /// PropertyChanged so the device databases are rebuilt for a new firmware version or
        /// controller type.
        /// </summary>
        public MadaServices(
            IParametersFactory parametersFactory,
            IEnvironmentContext environmentContext,
            IServiceProvider serviceProvider,
            IKinematicMachineServicesFactory kinematicMachineServicesFactory, IDeviceController controller = null)
        {
            this.parametersFactory = parametersFactory;
            this.environmentContext = environmentContext;
            this.serviceProvider = serviceProvider;
            this.kinematicMachineServicesFactory = kinematicMachineServicesFactory;

            deviceController = controller;
            if (deviceController != null)
            {
                deviceController.PropertyChanged += OnDeviceControllerChanged;
            }
        }

        /// <summary>
        /// Builds an instance without service provider, machine-services factory or controller.
        /// GetKinematicMachineServices then returns null, and both databases are built without
        /// controller data. The given transaction service is stored so TransactionService and
        /// GetKinematicNodeService use it.
        /// </summary>
        public MadaServices(
            IParametersFactory parametersFactory,
            IEnvironmentContext environmentContext,
            ITransactionService transactionService)
            : this(parametersFactory, environmentContext, null, null, null)
        {
            this.transactionService = transactionService;
        }

        /// <summary>
        /// Detaches the change handler if a controller was attached.
        /// </summary>
        ~MadaServices()
        {
            if (deviceController != null)
            {
                deviceController.PropertyChanged -= OnDeviceControllerChanged;
            }
        }

        public IParametersFactory ParametersFactory
        {
            get
            {
                return parametersFactory;
            }
        }

        /// <summary>
        /// A MadaDatabase.xml in the application startup folder wins; the embedded resource is used
        /// only when that file is absent.
        /// </summary>
        public IMadaDataBase DataBase
        {
            get
            {
                return InstallationDirectoryMadaDataBase ?? EmbeddedMadaDataBase;
            }
        }

        public IEnvironmentContext EnvironmentContext
        {
            get
            {
                return environmentContext;
            }
        }

        /// <summary>
        /// True as soon as one kinematic machine on the controller needs the dynamic model; a
        /// controller without machines gives false.
        /// </summary>
        public bool MustUseDynamicModel(IDeviceController controller)
        {
            foreach (IKinematicMachine machine in GetKinematicMachines(controller))
            {
                if (MustUseDynamicModel(machine))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Two conditions must both hold: the machine parameter UseDynamicModel must exist and be
        /// true, and at least one node must carry DynamicModelData. A machine with the flag set but
        /// no node data returns false.
        /// </summary>
        public bool MustUseDynamicModel(IKinematicMachine machine)
        {
            var kinematicMachineParameters = ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(
                machine, EnvironmentContext);
            // A missing flag is treated like false, so the node loop is skipped entirely.
            if (!kinematicMachineParameters.UseDynamicModel.Exists || !kinematicMachineParameters.UseDynamicModel.Value)
            {
                return false;
            }

            foreach (IKinematicNode kinematicNode in machine.KinematicNodes)
            {
                var nodeParameters = ParametersFactory.GetParameters<IKinematicNodeParametersKrc>(
                    kinematicNode, EnvironmentContext);
                if (nodeParameters.DynamicModelData.Exists)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Rebuilds model data from the controller's machine-data files. For each machine in
        /// robots-first order it collects 1-based axis indices, picks a loader and parsing context
        /// by installation type, and builds an atomizer and an access-right importer. It then runs
        /// the data import and afterwards the access-rights import, each in its own committed
        /// transaction.
        /// </summary>
        public void BackToModel()
        {
            // Reading the ObjectStore property here also fills the objectStore field that is used
            // directly further down.
            ObjectStoreConnector connector = new ObjectStoreConnector(ObjectStore);

            foreach (IKinematicMachine machine in GetKinematicMachineSequence(deviceController))
            {
                IKinematicMachineServices kinematicMachineService = GetKinematicMachineServices(machine);

                // Indices are counted across the whole controller from 1. A second machine after a
                // six-node robot therefore gets 7 for its first axis.
                List<int> axisIndices =
                    kinematicMachineService.GetAxisSequence()
                        .Select(node => GetAxisIndex(deviceController, node, 1))
                        .ToList();

                // The machine kind also goes into the parsing context as a string, and into the
                // import context below.
                KinematicTypeEnum kinematicType = machine.IsRobot ? KinematicTypeEnum.Robot : KinematicTypeEnum.ExternalAxis;
                IEnvironmentContext contextToUse;
                IMadaFileLoader loader;
                using (Logger.CreateBracket("LoadMadaFiles"))
                {
                    // One branch reads from the archive folder in the object store with
                    // EnvironmentInfo.WoVBackToModel; the other reads from a fixed local directory
                    // with EnvironmentInfo.KrcBackToModel. Both parse the controller's firmware
                    // version with Version, which throws on a malformed string.
                    if (ApplicationEnvironment.Current.InstallationType == KRCInstallationType.Wov)
                    {
                        IArchiveFolder machineDataFolder = ExternalFilesUtilities.GetExternalFilesRepository(ObjectStore, deviceController);
                        contextToUse = new ParsingEnvironmentContext(
                            deviceController.ControllerType,
                            new Version(deviceController.FirmwareVersion),
                            EnvironmentInfo.WoVBackToModel,
                            kinematicType.ToString());

                        loader = ObjectStoreFileLoader.Load(machineDataFolder, contextToUse, MadaLogger.GetInstance());
                    }
                    else
                    {
                        contextToUse = new ParsingEnvironmentContext(
                            deviceController.ControllerType,
                            new Version(deviceController.FirmwareVersion),
                            EnvironmentInfo.KrcBackToModel,
                            kinematicType.ToString());

                        loader = MadaFileLoader.Load("C:\\KRC\\Roboter", contextToUse, MadaLogger.GetInstance());
                    }
                }

                MadaAtomizerFactory atomizerFactory = new MadaAtomizerFactory(
                    contextToUse,
                    loader,
                    parametersFactory,
                    connector,
                    null,
                    serviceProvider,
                    null);

                // Reads the objectStore field directly; it was filled by the ObjectStore read at
                // the start of the method.
                var accessRightManager = objectStore.GetService<IAccessRightsManager>();
                var propertiesFactory = PropertiesAccessorFactory.GetInstance(objectStore);
                AccessRightImporterFactory accessRightImporterFactory =
                    new AccessRightImporterFactory(contextToUse, parametersFactory, accessRightManager, propertiesFactory);

                IMadaAtomizer atomizer;
                using (Logger.CreateBracket("CreateMachineAtomizer"))
                {
                    atomizer = atomizerFactory.GetAtomizer(machine);
                }

                IAccessRightImporter accessRightImporter;
                using (Logger.CreateBracket("CreateAccessRightsImporter"))
                {
                    accessRightImporter = accessRightImporterFactory.GetImporter(machine);
                }

                // The machine number goes into the context together with kind and axis indices;
                // ImportDollarMachineDatMames passes no such number.
                int kinematicNumber = kinematicMachineService.GetMachineNumber();
                ContextInfo context = new ContextInfo {
                    { "KinematicType", kinematicType },
                    { "KinematicNumber", kinematicNumber },
                    { "AxisIndices", axisIndices }
                };

                // Data import and access-rights import use separate transactions. A failure in the
                // second leaves the first already committed.
                using (Logger.CreateBracket("MachineAtomizer.ImportMada"))
                {
                    using (ILandaliaTransaction transaction = TransactionService.GetTransaction())
                    {
                        atomizer.ImportMada(context);
                        transaction.Commit();
                    }
                }

                using (Logger.CreateBracket("MachineAtomizer.ImportAccessRights"))
                {
                    using (ILandaliaTransaction transaction = TransactionService.GetTransaction())
                    {
                        accessRightImporter.ImportAccessRights();
                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Lazy iterator: nothing is checked until enumeration. Each field-bus description of each
        /// component is looked up in the database, and descriptions unknown to it are skipped. A
        /// result is yielded once per description when any of its channel types offers the
        /// interface id.
        /// </summary>
        public IEnumerable<FullFieldBusDeviceInfo> FindDevicesByInterface(IDeviceController theDeviceController, string interfaceId)
        {
            foreach (IControllerComponent component in theDeviceController.ControllerComponents)
            {
                foreach (var theDescription in component.FieldBusDescriptions)
                {
                    // The same lookup-and-skip pattern is used by every classification method
                    // below.
                    IFieldBusDeviceInfo deviceInfo = DataBase.GetFieldBusDeviceInfo(theDescription);
                    if (deviceInfo == null)
                    {
                        continue;
                    }

                    if (!deviceInfo.Channels.Any(c => c.Type.Interfaces.Any(i => i.InterfaceId == interfaceId)))
                    {
                        continue;
                    }

                    yield return new FullFieldBusDeviceInfo(component, theDescription, deviceInfo);
                }
            }
        }

        /// <summary>
        /// Picks the motor expressions usable at a given intermediate-circuit voltage. A single
        /// expression is taken directly if it has no voltage or a matching one. Otherwise a
        /// special-case key on the drive keeps only expressions with that key, compared ignoring
        /// case; without a key, only expressions without a key are kept. Both of those branches
        /// also filter by voltage.
        /// </summary>
        public IList<IMotorExpression> GetAvailableMotorExpressions(IDrive drive, int intermediateCircuitVoltage)
        {
            IMotorParameters parameters = parametersFactory.GetParameters<IMotorParameters>(drive.Motor, environmentContext);
            var driveParams = parametersFactory.GetParameters<IDriveParametersKrc>(
                drive, environmentContext);

            var result = new List<IMotorExpression>(parameters.Expressions.Count);
            // Example: one expression stored for voltage 480 with 400 requested gives null here.
            // The loops below then also reject it by voltage, so the result is empty.
            var onlyItem = parameters.Expressions.Count == 1 ? parameters.Expressions.FirstOrDefault(e => !e.Voltage.Exists || e.Voltage.Value == intermediateCircuitVoltage) : null;
            if (onlyItem != null)
            {
                result.Add(onlyItem);
            }
            else if (!string.IsNullOrEmpty(driveParams.MotorSpecialCaseKey.Value))
            {
                foreach (IMotorExpression motorExpression in parameters.Expressions)
                {
                    if (driveParams.MotorSpecialCaseKey.Value.Equals(motorExpression.SpecialCaseKey.Value, StringComparison.OrdinalIgnoreCase)
                        && motorExpression.Voltage.Value == intermediateCircuitVoltage)
                    {
                        result.Add(motorExpression);
                    }
                }
            }
            else
            {
                // Expressions with a null or empty key are the default set when the drive names no
                // special case.
                foreach (IMotorExpression motorExpression in parameters.Expressions)
                {
                    if (string.IsNullOrEmpty(motorExpression.SpecialCaseKey.Value)
                        && motorExpression.Voltage.Value == intermediateCircuitVoltage)
                    {
                        result.Add(motorExpression);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same selection as the voltage overload but without any voltage test: a single expression
        /// is always returned, whatever its key.
        /// </summary>
        public IList<IMotorExpression> GetAvailableMotorExpressions(IDrive drive)
        {
            IMotorParameters parameters = parametersFactory.GetParameters<IMotorParameters>(drive.Motor, environmentContext);
            var driveParams = parametersFactory.GetParameters<IDriveParametersKrc>(
                drive, environmentContext);

            var result = new List<IMotorExpression>(parameters.Expressions.Count);
            var onlyItem = parameters.Expressions.Count == 1 ? parameters.Expressions.First() : null;
            if (onlyItem != null)
            {
                result.Add(onlyItem);
            }
            else if (!string.IsNullOrEmpty(driveParams.MotorSpecialCaseKey.Value))
            {
                foreach (IMotorExpression motorExpression in parameters.Expressions)
                {
                    if (driveParams.MotorSpecialCaseKey.Value.Equals(motorExpression.SpecialCaseKey.Value, StringComparison.OrdinalIgnoreCase))
                    {
                        result.Add(motorExpression);
                    }
                }
            }
            else
            {
                foreach (IMotorExpression motorExpression in parameters.Expressions)
                {
                    if (string.IsNullOrEmpty(motorExpression.SpecialCaseKey.Value))
                    {
                        result.Add(motorExpression);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Mirrors the motor-expression selection for the servo. The supply voltage is compared,
        /// and the drive's MotorSpecialCaseKey is used as the filter key.
        /// </summary>
        public IList<IServoExpression> GetAvailableServoExpressions(IDrive drive, int supplyVoltage)
        {
            IServoParameters parameters = parametersFactory.GetParameters<IServoParameters>(drive.Servo, environmentContext);
            var driveParams = parametersFactory.GetParameters<IDriveParametersKrc>(
                drive, environmentContext);

            var result = new List<IServoExpression>(parameters.Expressions.Count);
            var onlyItem = parameters.Expressions.Count == 1 ? parameters.Expressions.FirstOrDefault(e => !e.Voltage.Exists || e.Voltage.Value == supplyVoltage) : null;
            if (onlyItem != null)
            {
                result.Add(onlyItem);
            }
            else if (!string.IsNullOrEmpty(driveParams.MotorSpecialCaseKey.Value))
            {
                foreach (IServoExpression relation in parameters.Expressions)
                {
                    if (driveParams.MotorSpecialCaseKey.Value.Equals(relation.SpecialCaseKey.Value, StringComparison.OrdinalIgnoreCase)
                        && relation.Voltage.Value == supplyVoltage)
                    {
                        result.Add(relation);
                    }
                }
            }
            else
            {
                foreach (IServoExpression relation in parameters.Expressions)
                {
                    if (string.IsNullOrEmpty(relation.SpecialCaseKey.Value)
                        && relation.Voltage.Value == supplyVoltage)
                    {
                        result.Add(relation);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Servo counterpart of the motor overload without voltage.
        /// </summary>
        public IList<IServoExpression> GetAvailableServoExpressions(IDrive drive)
        {
            IServoParameters parameters = parametersFactory.GetParameters<IServoParameters>(drive.Servo, environmentContext);
            var driveParams = parametersFactory.GetParameters<IDriveParametersKrc>(
                drive, environmentContext);

            var result = new List<IServoExpression>(parameters.Expressions.Count);
            var onlyItem = parameters.Expressions.Count == 1 ? parameters.Expressions.First() : null;
            if (onlyItem != null)
            {
                result.Add(onlyItem);
            }
            else if (!string.IsNullOrEmpty(driveParams.MotorSpecialCaseKey.Value))
            {
                foreach (IServoExpression expression in parameters.Expressions)
                {
                    if (driveParams.MotorSpecialCaseKey.Value.Equals(expression.SpecialCaseKey.Value, StringComparison.OrdinalIgnoreCase))
                    {
                        result.Add(expression);
                    }
                }
            }
            else
            {
                foreach (IServoExpression relation in parameters.Expressions)
                {
                    if (string.IsNullOrEmpty(relation.SpecialCaseKey.Value))
                    {
                        result.Add(relation);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null both for a missing node and for a node that cannot be decoupled, so callers
        /// cannot tell the two apart.
        /// </summary>
        public string GetCouplingGroupId(IKinematicNode node)
        {
            if (node == null)
            {
                return null;
            }

            if (!node.DecouplingPossible)
            {
                return null;
            }

            return node.CouplingGroupId;
        }

        /// <summary>
        /// Collects every decouplable node on this instance's own controller that shares the node's
        /// group id, in robots-first machine order. The given node is included when it belongs to
        /// that controller.
        /// </summary>
        public CouplingGroup GetCouplingGroup(IKinematicNode node)
        {
            if (node == null)
            {
                return null;
            }

            if (!node.DecouplingPossible)
            {
                return null;
            }

            string couplingId = node.CouplingGroupId;
            List<IKinematicNode> nodes = new List<IKinematicNode>();
            foreach (IKinematicNode isolatedNode in GetKinematicNodeSequence(deviceController))
            {
                if (!isolatedNode.DecouplingPossible)
                {
                    continue;
                }

                if (isolatedNode.CouplingGroupId.Equals(couplingId))
                {
                    nodes.Add(isolatedNode);
                }
            }

            return new CouplingGroup(couplingId, nodes);
        }

        /// <summary>
        /// A node counts as simulated for any of three reasons: it has no master drive; it has a
        /// Mada/Interpolator property whose value is not "KRC"; or its master drive's
        /// Mada/MotionDriverSimulation parses, ignoring case, to DriveSimulationMode.Disabled.
        /// Values that do not parse fall through to false.
        /// </summary>
        public bool IsSimulatedNode(IKinematicNode node)
        {
            if (node.MasterDrive == null)
            {
                return true;
            }

            IPropertiesNode propertiesNodeNode = node.PropertiesRoot;

            if (propertiesNodeNode.Nodes.Contains("Mada") &&
                propertiesNodeNode.Nodes["Mada"].Properties.Contains("Interpolator") &&
                propertiesNodeNode.GetValue<string>("Mada/Interpolator") != "KRC")
            {
                return true;
            }

            if (node.MasterDrive.PropertiesRoot.Nodes["Mada"].Properties.Contains("MotionDriverSimulation"))
            {
                if (Enum.TryParse(
                        node.MasterDrive.PropertiesRoot.GetValue<string>("Mada/MotionDriverSimulation"),
                        true,
                        out DriveSimulationMode simulationMode))
                {
                    if (simulationMode == DriveSimulationMode.Disabled)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Coupling nodes are exactly those with DecouplingPossible set; a null node is not one.
        /// </summary>
        public bool IsCouplingNode(IKinematicNode node)
        {
            if (node == null)
            {
                return false;
            }

            return node.DecouplingPossible;
        }

        /// <summary>
        /// Flattens the connectors of every component on the controller and keeps those with the
        /// given interface id and role; GetComponentConnectors defines what a component offers.
        /// </summary>
        public IList<ConnectionDescriptor> GetConnectableObjects(IDeviceController controller,
            string interfaceId, ConnectionRole connectionRole)
        {
            List<ConnectionDescriptor> result = new List<ConnectionDescriptor>();
            foreach (IControllerComponent component in controller.ControllerComponents)
            {
                result.AddRange(GetComponentConnectors(component)
                                                .Where(
                                                    c =>
                                                    c.ConnectionId == interfaceId && c.ConnectionRole == connectionRole));
            }

            return result;
        }

        public ConnectionDescriptor GetConnectableObject(IControllerComponent component,
            string interfaceId, ConnectionRole connectionRole)
        {
            return GetComponentConnectors(component)
                .FirstOrDefault(c => c.ConnectionId == interfaceId && c.ConnectionRole == connectionRole);
        }

        /// <summary>
        /// A component qualifies when, for each required connection, it offers a connector with the
        /// same interface id in a different role. For example, a required ServoLink sink is matched
        /// by a ServoLink source. With an empty requirement list every component qualifies.
        /// </summary>
        public IList<IControllerComponent> GetConnectableComponents(
            IDeviceController controller,
            ICollection<ConnectionDescriptor> requiredConnections)
        {
            List<IControllerComponent> matches = new List<IControllerComponent>(5);

            foreach (IControllerComponent component in controller.ControllerComponents)
            {
                IList<ConnectionDescriptor> allowedConnections = GetComponentConnectors(component);

                bool matched = true;
                foreach (var connection in requiredConnections)
                {
                    if (!allowedConnections.Any(c => c.ConnectionId == connection.ConnectionId && c.ConnectionRole != connection.ConnectionRole))
                    {
                        matched = false;
                        break;
                    }
                }

                if (matched)
                {
                    matches.Add(component);
                }
            }

            return matches;
        }

        /// <summary>
        /// Returns the tracker's 1-based position among the PositionTracker components of this
        /// instance's controller, compared by reference; the third tracker gives 3. A tracker not
        /// on that controller throws InvalidOperationException.
        /// </summary>
        public int GetPositionTrackerId(IControllerComponent positionTrackerComponent)
        {
            if (positionTrackerComponent == null)
            {
                throw new ArgumentNullException("positionTrackerComponent");
            }

            int index = 1;
            foreach (IControllerComponent component in
                deviceController.ControllerComponents.Where(x => x.ComponentType == "PositionTracker"))
            {
                if (component == positionTrackerComponent)
                {
                    return index;
                }

                index++;
            }

            throw new InvalidOperationException("PositionTracker not found!");
        }

        /// <summary>
        /// Returns the first master node whose name contains the bus-name constant, or null when
        /// none does.
        /// </summary>
        public IFieldBusNode GetControllerBus(IDeviceController theDeviceController)
        {
            return theDeviceController.FieldBusNodes.FirstOrDefault(
                x => x.FieldBusDescription.NodeType == FieldBusNodeType.Master && x.Name.Contains(LandaliaControllerBusName));
        }

        /// <summary>
        /// Reads SupplyVoltage from the controller's properties. When the property is missing,
        /// GeneratorExceptions is asked to report it; if that call returns, the default of 400 is
        /// returned.
        /// </summary>
        [Obsolete("GetSupplyVotage(controllerComponent)", false)]
        public int GetControllersSupplyVoltage(IDeviceController theDeviceController)
        {
            int voltage = DefaultVoltage;
            if (!theDeviceController.PropertiesRoot.ContainsProperty("SupplyVoltage"))
            {
                GeneratorExceptions.ThrowControllerSupplyVoltageNotFound(theDeviceController);
            }
            else
            {
                voltage = theDeviceController.PropertiesRoot.GetValue<int>("SupplyVoltage");
            }

            return voltage;
        }

        /// <summary>
        /// Robots come first, then the other machines, each group in ActiveDevices order.
        /// </summary>
        public IList<IKinematicMachine> GetKinematicMachineSequence(IDeviceController theDeviceController)
        {
            return GetKinematicMachineSequence(theDeviceController, true);
        }

        /// <summary>
        /// Robot status comes from the machine services' IsRobot(), not from the machine's own
        /// flag. Example: active devices E1, R1, E2, R2 give R1, R2, E1, E2, or E1, E2 when robots
        /// are excluded.
        /// </summary>
        public IList<IKinematicMachine> GetKinematicMachineSequence(IDeviceController theDeviceController, bool includeRobots)
        {
            var machines = new List<IKinematicMachine>(GetKinematicMachines(theDeviceController));
            var robots = new List<IKinematicMachine>(GetRobots(machines));
            var result = new List<IKinematicMachine>(theDeviceController.ActiveDevices.Count);
            if (includeRobots)
            {
                result.AddRange(robots);
            }

            result.AddRange(
                machines.Where(machine => machine != null && !robots.Contains(machine)));

            return result;
        }

        /// <summary>
        /// When the drive fixes a non-zero CurrentToUse, that value is returned only if some
        /// available expression has exactly that current, else null. Otherwise the smallest
        /// expression current wins. Example: currents 8, 12, 16 give 8; CurrentToUse 12 gives 12;
        /// CurrentToUse 10 gives null. No available expressions also give null.
        /// </summary>
        public int? GetMinimumRequiredCurrent(IDrive drive, int intermediateCircuitVoltage)
        {
            var relations = GetAvailableMotorExpressions(drive, intermediateCircuitVoltage);
            if (relations.Count == 0)
            {
                return null;
            }

            var driveParams = parametersFactory.GetParameters<IDriveParametersKrc>(drive, environmentContext);
            if (driveParams.CurrentToUse.Exists && driveParams.CurrentToUse.Value != 0)
            {
                bool containsCurrent = relations.Any(m => m.Current.Value == driveParams.CurrentToUse.Value);
                if (!containsCurrent)
                {
                    return null;
                }

                return driveParams.CurrentToUse.Value;
            }

            var result = int.MaxValue;

            foreach (IMotorExpression motorExpression in relations)
            {
                result = Math.Min(result, motorExpression.Current.Value);
            }

            return result;
        }

        /// <summary>
        /// Same rule applied to the expressions chosen without a voltage filter.
        /// </summary>
        public int? GetMinimumRequiredCurrent(IDrive drive)
        {
            var relations = GetAvailableMotorExpressions(drive);
            if (relations.Count == 0)
            {
                return null;
            }

            var driveParams = parametersFactory.GetParameters<IDriveParametersKrc>(drive, environmentContext);
            if (driveParams.CurrentToUse.Exists && driveParams.CurrentToUse.Value != 0)
            {
                bool containsCurrent = relations.Any(m => m.Current.Value == driveParams.CurrentToUse.Value);
                if (!containsCurrent)
                {
                    return null;
                }

                return driveParams.CurrentToUse.Value;
            }

            var result = int.MaxValue;

            foreach (IMotorExpression motorExpression in relations)
            {
                result = Math.Min(result, motorExpression.Current.Value);
            }

            return result;
        }

        /// <summary>
        /// Lists master drives in robots-first machine order and node order, then every slave drive
        /// found under them. Example: node A with master MA and slave SA, then node B with master
        /// MB, gives MA, MB, SA. Nodes without a master drive contribute nothing.
        /// </summary>
        public IEnumerable<IDrive> GetAllDrives(IDeviceController theDeviceController)
        {
            var result = new List<IDrive>();
            var slaveDrives = new List<IDrive>();
            foreach (IKinematicMachine machine in GetKinematicMachineSequence(theDeviceController))
            {
                foreach (IKinematicNode node in machine.KinematicNodes)
                {
                    if (node.MasterDrive == null)
                    {
                        continue;
                    }

                    var allDrives = GetAllDrives(node.MasterDrive);
                    foreach (IDrive drive in allDrives)
                    {
                        if (drive == node.MasterDrive)
                        {
                            result.Add(drive);
                        }
                        else
                        {
                            slaveDrives.Add(drive);
                        }
                    }
                }
            }

            result.AddRange(slaveDrives);
            return result;
        }

        /// <summary>
        /// Returns the 1-based position of the drive among its node's drives, or -1 when the drive
        /// has no node. A drive missing from that list gives 0, since IndexOf returns -1.
        /// </summary>
        public int GetDriveNumber(IDrive drive)
        {
            IKinematicNode node = drive.GetNode();
            return node == null ? -1 : node.GetDrives().ToList().IndexOf(drive) + 1;
        }

        /// <summary>
        /// Controller scope counts positions in GetAllDrives order from 1 and returns 0 when the
        /// drive is absent; kinematic scope reuses the per-node number.
        /// </summary>
        public uint GetDriveNumber(IDrive drive, IndexScope scope)
        {
            switch (scope)
            {
                case IndexScope.Controller:
                    uint cIndex = 0;
                    foreach (var driveToCompare in GetAllDrives(drive.GetNode().KinematicMachine.Controller))
                    {
                        cIndex++;
                        if (driveToCompare.Equals(drive))
                        {
                            return cIndex;
                        }
                    }

                    return 0;
                case IndexScope.Kinematic:
                    return (uint)GetDriveNumber(drive);
                default:
                    throw new NotSupportedException("Unsupported scope of drive number retrieval.");
            }
        }

        /// <summary>
        /// Numbers the node across the controller: machines in robots-first order, nodes in each
        /// machine's order, starting at baseIndex. Example with baseIndex 1: a robot with six nodes
        /// followed by a machine with two gives 8 for that machine's second node. A node whose
        /// machine is not in the sequence throws before any counting.
        /// </summary>
        public int GetAxisIndex(IDeviceController controller, IKinematicNode kinematicNode, int baseIndex = 0)
        {
            IList<IKinematicMachine> kinematicMachineSequence = GetKinematicMachineSequence(controller);
            if (!kinematicMachineSequence.Contains(kinematicNode.KinematicMachine))
            {
                throw new InvalidOperationException("KinematicMachine of kinematicNode is no child of the specified DeviceController");
            }

            int index = baseIndex;
            foreach (IKinematicMachine machine in kinematicMachineSequence)
            {
                foreach (IKinematicNode node in machine.KinematicNodes)
                {
                    if (node == kinematicNode)
                    {
                        return index;
                    }

                    index++;
                }
            }

            throw new InvalidOperationException("KinematicNode not found");
        }

        /// <summary>
        /// Lazy filter on the component type; no database lookup is involved.
        /// </summary>
        public IEnumerable<IControllerComponent> GetBallastResistors(IDeviceController controller)
        {
            return controller.ControllerComponents
                .Where(c => c.ComponentType == "BallastResistorPack");
        }

        /// <summary>
        /// Returns null when the Capacity property is absent.
        /// </summary>
        public double? GetCapacity(IControllerComponent component)
        {
            if (component.PropertiesRoot.ContainsProperty("Capacity"))
            {
                return component.PropertiesRoot.GetValue<double>("Capacity");
            }

            return null;
        }

        /// <summary>
        /// Builds the connectors a domain object may take part in, chosen by its runtime type. A
        /// drive or node on a decouplable node contributes the connectors of its whole coupling
        /// group. Conveyors get two fixed connectors, the controller gets one, and a controller
        /// component gets its own connectors. Objects matching none of these give an empty list.
        /// </summary>
        public IEnumerable<ConnectionDescriptor> GetCompatibleConnections(INamedDomainObject rootObject)
        {
            IDrive drive = rootObject as IDrive;
            IKinematicMachine machine = rootObject as IKinematicMachine;

            List<ConnectionDescriptor> interfaces = new List<ConnectionDescriptor>();

            if (drive != null)
            {
                var node = drive.GetNode();
                if (node != null && node.DecouplingPossible)
                {
                    // The first First throws if no coupling group over the controller's machines
                    // contains the node. The inner First throws if no drive set in the group
                    // contains this drive. Every drive of the matching set then adds its
                    // connectors.
                    var couplingGroup =
                        GetCouplingGroups(GetKinematicMachineSequence(node.KinematicMachine.Controller))
                            .First(cg => cg.Nodes.Contains(node));

                    foreach (IDrive indexedDrive in
                        couplingGroup.Drives.First(g => g.Drives.Contains(drive)).Drives)
                    {
                        AddDriveConnections(indexedDrive, interfaces);
                    }
                }
                else
                {
                    AddDriveConnections(drive, interfaces);
                }
            }
            else if (machine != null && IsConveyor(machine))
            {
                // A conveyor machine offers a ResolverMotorLink source and a FastMeasuring sink.
                interfaces.Add(new ConnectionDescriptor(machine, "ResolverMotorLink", 1, 1, ConnectionRole.Source));
                interfaces.Add(new ConnectionDescriptor(machine, "FastMeasuring", 0, 1, ConnectionRole.Sink));
            }
            else if (rootObject is IDeviceController)
            {
                // The controller itself offers a FastMeasuring sink, with the arguments 0 and 8
                // where a conveyor passes 0 and 1.
                interfaces.Add(new ConnectionDescriptor(rootObject, "FastMeasuring", 0, 8, ConnectionRole.Sink));
            }
            else
            {
                // A node without a master drive adds nothing. The component test below runs
                // independently of the node test.
                IKinematicNode node = rootObject as IKinematicNode;
                if (node != null && node.MasterDrive != null)
                {
                    if (node.DecouplingPossible)
                    {
                        var couplingGroup =
                            GetCouplingGroups(GetKinematicMachineSequence(node.KinematicMachine.Controller))
                                .First(cg => cg.Nodes.Contains(node));

                        foreach (var indexedNode in couplingGroup.Nodes)
                        {
                            AddNodeConnections(indexedNode, interfaces);
                        }
                    }
                    else
                    {
                        AddNodeConnections(node, interfaces);
                    }
                }

                IControllerComponent component = rootObject as IControllerComponent;
                if (component != null)
                {
                    interfaces.AddRange(GetComponentConnectors(component));
                }
            }

            return interfaces;
        }

        /// <summary>
        /// A machine is a conveyor when its properties contain the known conveyor node; null is not
        /// one.
        /// </summary>
        public bool IsConveyor(IKinematicMachine conveyorCandidate)
        {
            if (conveyorCandidate == null)
            {
                return false;
            }
            return conveyorCandidate.PropertiesRoot.ContainsNode(
                KrcTypes.KnownPropertiesNodes.Conveyor);
        }

        /// <summary>
        /// A missing dimensions value counts as "1D", so only a conveyor whose value is "6D", in
        /// any case, returns true.
        /// </summary>
        public bool IsConveyor6D(IKinematicMachine conveyorCandidate)
        {
            if (conveyorCandidate == null)
            {
                return false;
            }
            return IsConveyor(conveyorCandidate) && conveyorCandidate.PropertiesRoot.GetValue(
                KrcTypes.KnownPropertiesNodes.ConveyorDimensions, "1D").Equals("6D", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Lists every channel of every field-bus description known to the database. An
        /// ExternalResolver whose ActualPosition connection has a sink is handled separately. It
        /// yields one entry pairing the resolver with the sink's first field-bus description and
        /// the first channel of a fixed database device entry, and returns straight away.
        /// </summary>
        public IEnumerable<FullDeviceChannelInfo> GetComponentChannels([NotNull] IControllerComponent controllerComponent)
        {
            if (controllerComponent == null)
            {
                throw new ArgumentNullException("controllerComponent");
            }

            List<FullDeviceChannelInfo> result = new List<FullDeviceChannelInfo>();

            if (controllerComponent.ComponentType == "ExternalResolver")
            {
                // First throws when the database holds no device with this vendor id and product
                // code.
                IFieldBusDeviceInfo kcp2ExternalResolverDeviceInfo =
                    DataBase.DeviceInfos.First(
                        d => d.VendorId == 123456u && d.ProductCode == 123456u);

                IInterfaceConnection actualPositionConnection = controllerComponent.GetConnections<IInterfaceConnection>("ActualPosition").FirstOrDefault();
                if (actualPositionConnection != null && actualPositionConnection.Sink != null)
                {
                    // The cast throws if the sink is some other kind of object. A resolver without
                    // such a connection falls through to the normal listing below.
                    IControllerComponent positionTracked = (IControllerComponent)actualPositionConnection.Sink;
                    result.Add(
                        new FullDeviceChannelInfo(
                            controllerComponent,
                            positionTracked.FieldBusDescriptions.FirstOrDefault(),
                            kcp2ExternalResolverDeviceInfo,
                            kcp2ExternalResolverDeviceInfo.Channels.First()));

                    return result;
                }
            }

            foreach (var fieldBusDescription in controllerComponent.FieldBusDescriptions)
            {
                IFieldBusDeviceInfo deviceInfo = DataBase.GetFieldBusDeviceInfo(fieldBusDescription);
                if (deviceInfo == null)
                {
                    continue;
                }

                // AddRange enumerates the Select at once, so each entry is built while this
                // description and device info are current.
                IFieldBusDescription description = fieldBusDescription;
                var infos = deviceInfo.Channels.Select(c => new FullDeviceChannelInfo(controllerComponent, description, deviceInfo, c));
                result.AddRange(infos);
            }

            return result;
        }

        /// <summary>
        /// Convenience overload with no device-family resolver.
        /// </summary>
        public IEtherCatTopology GetControllerBusTopology(IDeviceController theDeviceController)
        {
            return GetControllerBusTopology(theDeviceController, null);
        }

        public IEtherCatTopology GetControllerBusTopology(
            IDeviceController theDeviceController, ResolveDeviceFamilyEventHandler deviceFamilyResolver)
        {
            // Builds the topology from the controller bus node, then calculates occurrences on the
            // finished topology before returning it.
            EtherCatTopology etherCatTopology = new EtherCatTopology(GetControllerBus(theDeviceController), deviceFamilyResolver);
            etherCatTopology.CreateTopology();
            etherCatTopology.CalculateOccurrence();
            return etherCatTopology;
        }

        /// <summary>
        /// Indexes into the component's Currents array. Example: currents {10, 20} give 20 for
        /// channel 1 and null for channel 2. A negative channel or a missing property also gives
        /// null; the negative check comes first, so the component is not read in that case.
        /// </summary>
        public int? GetCurrent(IControllerComponent component, int channel)
        {
            if (channel < 0)
            {
                return null;
            }

            int[] currents = GetCurrents(component);
            if (currents == null)
            {
                return null;
            }

            if (channel < currents.Length)
            {
                return currents[channel];
            }

            return null;
        }

        public int[] GetCurrents(IControllerComponent component)
        {
            if (!component.PropertiesRoot.ContainsProperty("Currents"))
            {
                return null;
            }

            return component.PropertiesRoot.GetValue<int[]>("Currents");
        }

        /// <summary>
        /// Null-safe wrapper around the drive's own node lookup.
        /// </summary>
        public IKinematicNode GetNode(IDrive drive)
        {
            if (drive == null)
            {
                return null;
            }

            return drive.GetNode();
        }

        /// <summary>
        /// Chooses the drive controller id in priority order: tension slave, then torque slave
        /// (QS), then model control after ControllerTypeCorrector has adjusted the machine's
        /// control parameter. Next comes force control, with or without a connected force sensor,
        /// and the standard controller otherwise. A drive without a node throws
        /// InvalidDataException before any of these checks.
        /// </summary>
        public string GetDriveControlId(IDrive drive)
        {
            if (drive == null)
            {
                throw new ArgumentNullException("drive");
            }

            var driveParams = parametersFactory.GetParameters<IDriveParametersKrc>(drive, environmentContext);

            var node = drive.GetNode();
            if (node == null)
            {
                throw new InvalidDataException(string.Format("Could not find the node for the drive {0}", drive.DisplayName));
            }

            var machineParameters = parametersFactory.GetParameters<IKinematicMachineParametersKrc>(node.KinematicMachine, environmentContext);

            if (driveParams.SlaveType.Value == SlaveType.Tension)
            {
                return "CtrlTensionSlave";
            }

            if (driveParams.SlaveType.Value == SlaveType.QS)
            {
                return "CtrlTorqueSlave";
            }

            ControlParameterEnumKrc controlParameter = machineParameters.ControlParameter.Value;
            IKinematicMachine kinematicMachine = drive.GetMachine();
            // The corrector receives controlParameter by ref, so the MODEL test sees the corrected
            // value rather than the stored parameter.
            new ControllerTypeCorrector().Correct(kinematicMachine, ref controlParameter);

            if (controlParameter == ControlParameterEnumKrc.MODEL)
            {
                return "CtrlMatlabSync";
            }

            IKinematicNode kinematicNode = drive.GetNode();
            if (ForceSensorHelper.IsForceControlled(kinematicNode))
            {
                bool isForceSensorConnected;
                // On a coupling node the Force connection is looked for on the node, otherwise on
                // the drive. This matches where AddNodeConnections and AddDriveConnections place
                // the Force connector.
                if (IsCouplingNode(kinematicNode))
                {
                    isForceSensorConnected = kinematicNode.GetConnectionOpposites<IControllerComponent, IInterfaceConnection>("Force").Any();
                }
                else
                {
                    isForceSensorConnected = drive.GetConnectionOpposites<IControllerComponent, IInterfaceConnection>("Force").Any();
                }

                if (!isForceSensorConnected)
                {
                    return "CtrlForceSensorless";
                }
                else
                {
                    return "CtrlForce";
                }
            }

            return "CtrlLandaliaStd";
        }


        /// <summary>
        /// Groups the decouplable axes of the given machines by CouplingGroupId, in axis-sequence
        /// order. The dictionary is filled at call time, but the Select is deferred, so each
        /// enumeration of the result creates new CouplingGroup objects.
        /// </summary>
        public IEnumerable<CouplingGroup> GetCouplingGroups(IEnumerable<IKinematicMachine> machines)
        {
            Dictionary<string, IList<IKinematicNode>> couplingGroups = new Dictionary<string, IList<IKinematicNode>>();

            foreach (IKinematicMachine machine in machines)
            {
                foreach (IKinematicNode node in GetKinematicMachineServices(machine).GetAxisSequence())
                {
                    if (!node.DecouplingPossible)
                    {
                        continue;
                    }
                    string couplingGroupId = node.CouplingGroupId;
                    if (!couplingGroups.ContainsKey(couplingGroupId))
                    {
                        couplingGroups[couplingGroupId] = new List<IKinematicNode>();
                    }

                    couplingGroups[couplingGroupId].Add(node);
                }
            }

            return couplingGroups.Select(g => new CouplingGroup(g.Key, g.Value));
        }

        /// <summary>
        /// Collects the axes of machines whose own IsRobot flag is false, using the machine
        /// services' axis sequence. GetKinematicMachineSequence instead asks the services'
        /// IsRobot().
        /// </summary>
        public IEnumerable<IKinematicNode> GetExternalAxes([NotNull] IDeviceController theDeviceController)
        {
            if (theDeviceController == null)
            {
                throw new ArgumentNullException("theDeviceController");
            }

            List<IKinematicNode> externalAxisNodes = new List<IKinematicNode>();
            foreach (IActiveDevice device in theDeviceController.ActiveDevices)
            {
                IKinematicMachine machine = device as IKinematicMachine;
                if (machine != null)
                {
                    var services = GetKinematicMachineServices(machine);
                    if (!machine.IsRobot)
                    {
                        externalAxisNodes.AddRange(services.GetAxisSequence());
                    }
                }
            }

            return externalAxisNodes;
        }

        /// <summary>
        /// Uses the environment info of this instance's context; it only matters if the machine has
        /// no cached services yet.
        /// </summary>
        public IKinematicMachineServices GetKinematicMachineServices(IKinematicMachine machine)
        {
            return GetKinematicMachineServices(machine, environmentContext.EnvironmentInfo);
        }

        public IKinematicMachineServices GetKinematicMachineServices(
            IKinematicMachine machine, EnvironmentInfo environmentInfo)
        {
            // A cached entry is returned regardless of environmentInfo.
            if (kinematicMachineServiceRepository.TryGetValue(machine, out IKinematicMachineServices service))
            {
                return service;
            }

            // Without a factory, as after the second constructor, nothing is created or cached and
            // null is returned.
            if (kinematicMachineServicesFactory == null)
            {
                return null;
            }

            service = kinematicMachineServicesFactory.GetKinematicMachineServices(
                this,
                machine,
                environmentInfo);
            // If another thread stored services first, TryAdd fails and this call still returns
            // the instance it created, uncached.
            kinematicMachineServiceRepository.TryAdd(machine, service);

            return service;
        }

        /// <summary>
        /// Lazy: the controller's active devices are read at enumeration, keeping only kinematic
        /// machines in their stored order.
        /// </summary>
        public IEnumerable<IKinematicMachine> GetKinematicMachines(IDeviceController controller)
        {
            foreach (IActiveDevice device in controller.ActiveDevices)
            {
                if (device is IKinematicMachine)
                {
                    yield return device as IKinematicMachine;
                }
            }
        }

        /// <summary>
        /// Lazily flattens all nodes machine by machine in robots-first order, the same order
        /// GetAxisIndex counts along.
        /// </summary>
        public IEnumerable<IKinematicNode> GetKinematicNodeSequence(IDeviceController theDeviceController)
        {
            foreach (IKinematicMachine machine in GetKinematicMachineSequence(theDeviceController))
            {
                foreach (IKinematicNode kinematicNode in machine.KinematicNodes)
                {
                    yield return kinematicNode;
                }
            }
        }

        /// <summary>
        /// Creates and caches one service per node. The transactionService field, not the lazy
        /// property, picks the constructor. The field is set by the second constructor or once
        /// TransactionService has been read; otherwise the service provider is passed.
        /// </summary>
        public IKinematicNodeService GetKinematicNodeService(IKinematicNode node)
        {
            if (kinematicNodeServiceRepository.TryGetValue(node, out IKinematicNodeService service))
            {
                return service;
            }

            service = transactionService != null
                ? new KinematicNodeService(node, this, transactionService)
                : new KinematicNodeService(node, this, serviceProvider);
            // As in GetKinematicMachineServices, losing a race returns the newly built service
            // without caching it.
            kinematicNodeServiceRepository.TryAdd(node, service);

            return service;
        }

        /// <summary>
        /// Tries the external-resolver path first and keeps its result when the found position
        /// connection's source is not a controller component or is an ExternalResolver. In every
        /// other case, including no connection at all, it repeats the lookup without the resolver
        /// and returns that result.
        /// </summary>
        public IControllerComponent GetPositionSensor([NotNull] IDrive drive, out IInterfaceConnection positionConnection)
        {
            IControllerComponent component = GetPositionSensor(drive, true, out positionConnection);
            if (positionConnection != null)
            {
                var source = positionConnection.Source as IControllerComponent;
                if (source == null || source.ComponentType == "ExternalResolver")
                {
                    return component;
                }
            }

            return GetPositionSensor(drive, false, out positionConnection);
        }

        /// <summary>
        /// Discards the connection returned by the full overload.
        /// </summary>
        public IControllerComponent GetPositionSensor(IDrive drive, bool considerExternalResolver)
        {
            IInterfaceConnection positionConnection;
            return GetPositionSensor(drive, considerExternalResolver, out positionConnection);
        }

        /// <summary>
        /// Finds the component reporting the drive's actual position. With
        /// considerExternalResolver, a ResolverMotorLink to a resolver is followed to the
        /// resolver's outgoing ActualPosition connection, and that connection's sink is returned.
        /// Otherwise, or if that path fails, the component on the ActualPosition connection is
        /// returned. On coupling nodes the master drive's connections are looked up on the node,
        /// and a slave drive's on the drive itself.
        /// </summary>
        public IControllerComponent GetPositionSensor(
            [NotNull] IDrive drive, bool considerExternalResolver, out IInterfaceConnection positionConnection)
        {
            if (drive == null)
            {
                throw new ArgumentNullException("drive");
            }

            IKinematicNode node = drive.GetNode();

            // A null node is not a coupling node, so a drive without a node uses its own
            // connections.
            if (!IsCouplingNode(node))
            {
                if (considerExternalResolver)
                {
                    IControllerComponent externalResolver = GetConnectedComponent(
                        drive, "ResolverMotorLink", out positionConnection);
                    if (externalResolver != null)
                    {
                        positionConnection = externalResolver.GetConnections<IInterfaceConnection>("ActualPosition")
                                .FirstOrDefault(c => Equals(c.Source, externalResolver));
                        // If the resolver has no such outgoing connection, positionConnection is
                        // overwritten by the plain ActualPosition lookup below.
                        if (positionConnection != null)
                        {
                            return (IControllerComponent)positionConnection.Sink;
                        }
                    }
                }

                return GetConnectedComponent(drive, "ActualPosition", out positionConnection);
            }

            if (considerExternalResolver)
            {
                IControllerComponent externalResolver;
                if (node.MasterDrive == drive)
                {
                    externalResolver = GetConnectedComponent(
                        node, "ResolverMotorLink", out positionConnection);
                }
                else
                {
                    externalResolver = GetConnectedComponent(
                        drive, "ResolverMotorLink", out positionConnection);
                }

                if (externalResolver != null)
                {
                    positionConnection = externalResolver.GetConnections<IInterfaceConnection>("ActualPosition")
                            .FirstOrDefault(c => c.Source == externalResolver);
                    if (positionConnection != null)
                    {
                        return (IControllerComponent)positionConnection.Sink;
                    }
                }
            }

            if (node.MasterDrive == drive)
            {
                return GetConnectedComponent(node, "ActualPosition", out positionConnection);
            }

            return GetConnectedComponent(drive, "ActualPosition", out positionConnection);
        }


        public int GetRobotCount(IDeviceController controller)
        {
            // Copies the lazy robot sequence into a list only to count it.
            List<IKinematicMachine> robots = new List<IKinematicMachine>(GetRobotsFromDeviceController(controller));
            return robots.Count;
        }

        public IEnumerable<IKinematicMachine> GetRobotsFromDeviceController(IDeviceController controller)
        {
            // A null controller falls back to this instance's controller.
            IDeviceController controllerToUse = controller ?? deviceController;
            return GetRobots(GetKinematicMachines(controllerToUse));
        }

        public IControllerComponent GetServo([NotNull] IDrive drive)
        {
            if (drive == null)
            {
                throw new ArgumentNullException("drive");
            }

            IInterfaceConnection servoConnection;
            return GetServo(drive, out servoConnection);
        }

        /// <summary>
        /// channelIndex stays -1 when no servo is connected. Otherwise it is the channel index on
        /// the servo's side of the connection: the source index when the servo is the source, the
        /// sink index otherwise.
        /// </summary>
        public IControllerComponent GetServo(IDrive drive, out int channelIndex)
        {
            channelIndex = -1;
            IInterfaceConnection servoConnection;

            var servo = GetServo(drive, out servoConnection);
            if (servo == null)
            {
                return null;
            }

            channelIndex = servoConnection.Source == servo ? servoConnection.SourceChannelIndex : servoConnection.SinkChannelIndex;

            return servo;
        }

        /// <summary>
        /// For coupling nodes the master drive's ServoLink sits on the node; slave drives and
        /// ordinary drives use their own ServoLink.
        /// </summary>
        public IControllerComponent GetServo([NotNull] IDrive drive, out IInterfaceConnection servoConnection)
        {
            if (drive == null)
            {
                throw new ArgumentNullException("drive");
            }

            IKinematicNode node = drive.GetNode();

            if (!IsCouplingNode(node))
            {
                return GetConnectedComponent(drive, "ServoLink", out servoConnection);
            }

            if (node.MasterDrive == drive)
            {
                return GetConnectedComponent(node, "ServoLink", out servoConnection);
            }

            return GetConnectedComponent(drive, "ServoLink", out servoConnection);
        }

        /// <summary>
        /// The argument is checked at once, but the filter is lazy and repeats the database check
        /// of IsServo on each enumeration.
        /// </summary>
        public IEnumerable<IControllerComponent> GetServos([NotNull] IDeviceController controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }

            return controller.ControllerComponents.Where(IsServo);
        }

        /// <summary>
        /// Iterator method: the null check runs only when enumeration starts, not at the call.
        /// </summary>
        public IEnumerable<IControllerComponent> GetSupplies([NotNull] IDeviceController controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }

            foreach (IControllerComponent component in controller.ControllerComponents)
            {
                if (IsSupply(component))
                {
                    yield return component;
                }
            }
        }

        /// <summary>
        /// SingleOrDefault throws when the drive has more than one ServoLink opposite component.
        /// The component found is then walked up to the one that is itself a supply.
        /// </summary>
        public IControllerComponent GetSupply([NotNull] IDrive drive)
        {
            if (drive == null)
            {
                throw new ArgumentNullException("drive");
            }

            var supplier = drive.GetConnectionOpposites<IControllerComponent, IInterfaceConnection>("ServoLink").SingleOrDefault();
            if (supplier == null)
            {
                return null;
            }

            return GetSupplyRoot(supplier);
        }

        /// <summary>
        /// Same walk, starting from the node's ServoLink.
        /// </summary>
        public IControllerComponent GetSupply([NotNull] IKinematicNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            var supplier = node.GetConnectionOpposites<IControllerComponent, IInterfaceConnection>("ServoLink").SingleOrDefault();
            if (supplier == null)
            {
                return null;
            }

            return GetSupplyRoot(supplier);
        }

        /// <summary>
        /// Keeps channels whose interfaces name "Supply" as master interface, the same test
        /// IsSupply uses.
        /// </summary>
        public IEnumerable<FullDeviceChannelInfo> GetSupplyChannels(IControllerComponent supply)
        {
            return GetComponentChannels(supply).Where(ci => ci.Channel.Type.Interfaces.Any(i => i.MasterInterface == "Supply"));
        }

        /// <summary>
        /// The database lookup is keyed by GetSupplyType. That key is null for a component with no
        /// SupplyType property and no "KPP" in its name.
        /// </summary>
        public SupplyCurrent GetSupplyCurrent(
            IControllerComponent component, int ballastResistorPackPower, int voltage, string clockingVoltage)
        {
            if (component == null)
            {
                throw new ArgumentNullException("component");
            }

            return DataBase.GetSupplyCurrent(GetSupplyType(component), ballastResistorPackPower, voltage, clockingVoltage);
        }

        /// <summary>
        /// Reads the voltage from the root supply reached over SupplyLink sources. It falls back to
        /// 400 when that root has no SupplyVoltage parameter.
        /// </summary>
        public int GetSupplyVoltage(IControllerComponent component)
        {
            var root = GetSupplyRoot(component);
            var parameters = parametersFactory.GetParameters<IControllerComponentParameters>(root, EnvironmentContext);
            if(!parameters.SupplyVoltage.Exists)
            {
                return DefaultVoltage;
            }
            return parameters.SupplyVoltage.Value;
        }

        /// <summary>
        /// Uses the same key as GetSupplyCurrent and copies the database rows into a list.
        /// </summary>
        public IList<SupplyServoParameter> GetSupplyServoParameters(
            [NotNull] IControllerComponent supply, int ballastResistorPackPower, int voltage, string clockingVoltage)
        {
            if (supply == null)
            {
                throw new ArgumentNullException("supply");
            }

            return DataBase.GetSupplyServoParameters(GetSupplyType(supply), ballastResistorPackPower, voltage, clockingVoltage).ToList();
        }

        /// <summary>
        /// An explicit SupplyType property wins. Otherwise the component name decides: "KPP" when
        /// it contains that text, null otherwise.
        /// </summary>
        public string GetSupplyType(IControllerComponent supply)
        {
            if (supply.PropertiesRoot.ContainsProperty("SupplyType"))
            {
                return supply.PropertiesRoot.GetValue<string>("SupplyType");
            }

            return supply.Name.Contains("KPP") ? "KPP" : null;
        }

        public bool IsBallastResistor(IControllerComponent component)
        {
            return component.ComponentType == "BallastResistorPack";
        }

        /// <summary>
        /// Three sources can require vector move: a true UseVectorMove on the controller, a
        /// controller type starting with "VKRC", or a true UseVectorMove on any option. The type
        /// check sits inside the PropertiesRoot test, so it is skipped when the controller has no
        /// property root.
        /// </summary>
        public bool IsVectorMoveRequired(IDeviceController controller)
        {
            IDomainObjectList<IOptionDescription> options;
            if (controller.PropertiesRoot != null)
            {
                var rootProperties = controller.PropertiesRoot.Properties;
                if (rootProperties != null && rootProperties.Contains("UseVectorMove"))
                {
                    if ((bool)rootProperties["UseVectorMove"].Value) 
                    {
                        return true;
                    }
                }

                if (controller.ControllerType != null && controller.ControllerType.StartsWith("VKRC"))
                {
                    return true;
                }
            }

            options = controller.Options;
            if (options != null)
            {
                foreach (var option in options)
                {
                    if (option.PropertiesRoot != null)
                    {
                        var properties = option.PropertiesRoot.Properties;
                        if (properties != null && properties.Contains("UseVectorMove"))
                        {
                            if ((bool)properties["UseVectorMove"].Value)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A component counts as a position sensor when the channels of one field-bus description
        /// together provide ActualCommutation, ActualPosition and ActualVelocity. The flags restart
        /// for each description, so interfaces spread over two descriptions do not count.
        /// </summary>
        public bool IsPositionSensor(IControllerComponent component)
        {
            IMadaDataBase dataBase = DataBase;
            foreach (IFieldBusDescription descr in component.FieldBusDescriptions)
            {
                IFieldBusDeviceInfo deviceInfo = dataBase.GetFieldBusDeviceInfo(descr);
                if (deviceInfo == null)
                {
                    continue;
                }

                bool actualCommutation = false;
                bool actualPosition = false;
                bool actualVelocity = false;

                foreach (IChannel channel in deviceInfo.Channels)
                {
                    foreach (InterfaceDescription interfaceDescription in channel.Type.Interfaces)
                    {
                        switch (interfaceDescription.InterfaceId)
                        {
                            case "ActualCommutation":
                                actualCommutation = true;
                                break;
                            case "ActualPosition":
                                actualPosition = true;
                                break;
                            case "ActualVelocity":
                                actualVelocity = true;
                                break;
                        }

                        // Checked after every interface, so the scan stops as soon as the last of
                        // the three is seen.
                        if (actualCommutation & actualPosition & actualVelocity)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same pattern with two interfaces, IFrc and OFrcResetSensor, which must appear within one
        /// description.
        /// </summary>
        public bool IsForceSensor(IControllerComponent component)
        {
            foreach (IFieldBusDescription descr in component.FieldBusDescriptions)
            {
                IFieldBusDeviceInfo deviceInfo = DataBase.GetFieldBusDeviceInfo(descr);
                if (deviceInfo == null)
                {
                    continue;
                }

                bool iFrc = false;
                bool oFrc = false;

                foreach (IChannel channel in deviceInfo.Channels)
                {
                    foreach (InterfaceDescription interfaceDescription in channel.Type.Interfaces)
                    {
                        switch (interfaceDescription.InterfaceId)
                        {
                            case "IFrc":
                                iFrc = true;
                                break;
                            case "OFrcResetSensor":
                                oFrc = true;
                                break;
                        }

                        if (iFrc & oFrc)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the flag that SetVectorMoveUsed writes; an absent or false value gives false.
        /// </summary>
        public bool WasVectorMoveUsed(IDeviceController controller)
        {
            if (controller.PropertiesRoot != null)
            {
                var rootProperties = controller.PropertiesRoot.Properties;
                if (rootProperties != null && rootProperties.Contains("VectorMoveEnabledByCodeGen"))
                {
                    if ((bool)rootProperties["VectorMoveEnabledByCodeGen"].Value)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The stored parameter is a base64 string holding a protobuf message, which is decoded,
        /// parsed and converted. Non-robots throw; a robot without the parameter gives null.
        /// </summary>
        public DenavitHartenbergParameters? GetDhParameters([NotNull] IKinematicMachine machine)
        {
            if (machine == null)
            {
                throw new ArgumentNullException("machine");
            }

            if (!machine.IsRobot)
            {
                throw new ArgumentOutOfRangeException("machine", machine.IsRobot, "Machine must be a Robot");
            }

            var kinematicMachineParametersKrc = ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(machine, EnvironmentContext);

            var dhParameters = kinematicMachineParametersKrc.DenavitHartenbergParameters;
            if (dhParameters.Exists)
            {
                Landalia.MachineConfig.Model.DenavitHartenbergParameters protoDhParameters =
                    Landalia.MachineConfig.Model.DenavitHartenbergParameters.Parser.ParseFrom(
                        Google.Protobuf.ByteString.FromBase64(dhParameters.Value));

                return protoDhParameters.ToDenavitHartenbergParameters();
            }

            return null;
        }

        /// <summary>
        /// Works machine by machine like BackToModel, with three differences. The object-store
        /// branch uses ObjectStoreMachineDatLoader, the context carries
        /// ImportOnlyDollarMachineDatMames set to true and no kinematic number, and no access
        /// rights are imported.
        /// </summary>
        public void ImportDollarMachineDatMames()
        {
            ObjectStoreConnector connector = new ObjectStoreConnector(ObjectStore);

            foreach (IKinematicMachine machine in GetKinematicMachineSequence(deviceController))
            {
                // Same 1-based, controller-wide axis numbering as BackToModel.
                List<int> axisIndices =
                    GetKinematicMachineServices(machine).GetAxisSequence()
                        .Select(node => GetAxisIndex(deviceController, node, 1))
                        .ToList();

                KinematicTypeEnum kinematicType = machine.IsRobot ? KinematicTypeEnum.Robot : KinematicTypeEnum.ExternalAxis;
                IEnvironmentContext contextToUse;
                IMadaFileLoader loader;
                using (Logger.CreateBracket("LoadMadaFiles"))
                {
                    if (ApplicationEnvironment.Current.InstallationType == KRCInstallationType.Wov)
                    {
                        IArchiveFolder machineDataFolder = ExternalFilesUtilities.GetExternalFilesRepository(ObjectStore, deviceController);
                        contextToUse = new ParsingEnvironmentContext(
                            deviceController.ControllerType,
                            new Version(deviceController.FirmwareVersion),
                            EnvironmentInfo.WoVBackToModel,
                            kinematicType.ToString());

                        loader = ObjectStoreMachineDatLoader.Load(machineDataFolder, contextToUse, MadaLogger.GetInstance());
                    }
                    else
                    {
                        contextToUse = new ParsingEnvironmentContext(
                            deviceController.ControllerType,
                            new Version(deviceController.FirmwareVersion),
                            EnvironmentInfo.KrcBackToModel,
                            kinematicType.ToString());

                        loader = MadaFileLoader.Load("C:\\KRC\\Roboter", contextToUse, MadaLogger.GetInstance());
                    }
                }

                MadaAtomizerFactory atomizerFactory = new MadaAtomizerFactory(
                    contextToUse,
                    loader,
                    parametersFactory,
                    connector,
                    null,
                    serviceProvider,
                    null);

                IMadaAtomizer atomizer;
                using (Logger.CreateBracket("CreateMachineAtomizer"))
                {
                    atomizer = atomizerFactory.GetAtomizer(machine);
                }

                ContextInfo context = new ContextInfo {
                    { "KinematicType", kinematicType },
                    { "AxisIndices", axisIndices },
                    { ContextInfo.ImportOnlyDollarMachineDatMames, true },
                };

                using (Logger.CreateBracket("MachineAtomizer.ImportMada"))
                {
                    using (ILandaliaTransaction transaction = TransactionService.GetTransaction())
                    {
                        atomizer.ImportMada(context);
                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// A component is a servo when any channel of any known field-bus description offers
        /// ServoLink; unknown descriptions are skipped.
        /// </summary>
        public bool IsServo(IControllerComponent component)
        {
            IMadaDataBase dataBase = DataBase;
            foreach (IFieldBusDescription fieldBusDescription in component.FieldBusDescriptions)
            {
                IFieldBusDeviceInfo descr = dataBase.GetFieldBusDeviceInfo(fieldBusDescription);
                if (descr == null)
                {
                    continue;
                }

                bool hasServoLink = descr.Channels.Any(c => c.Type.Interfaces.Any(i => i.InterfaceId == "ServoLink"));
                if (hasServoLink)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns early when the stored flag already equals value, so no transaction is opened.
        /// Otherwise the flag is written and committed in a named transaction. Both the read and
        /// the write go to this instance's controller.
        /// </summary>
        public void SetVectorMoveUsed(IDeviceController controller, bool value)
        {
            var currentFlagValue = WasVectorMoveUsed(deviceController);
            if (value == currentFlagValue)
            {
                return;
            }

            using (var transaction = TransactionService.GetTransaction("SetVectorMoveUsed"))
            {
                deviceController.PropertiesRoot.SetValue("VectorMoveEnabledByCodeGen", value);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Tries three sources in turn: the machine's RequiredIntermediateCircuitVoltage property,
        /// the machine's own supply voltage, then the controller's. It falls back to 400 when the
        /// machine has no controller or the controller gives no value.
        /// </summary>
        public int GetIntermediateCircuitVoltage(IKinematicMachine machine)
        {
            if (machine.PropertiesRoot.ContainsProperty("Mada/Krc/RequiredIntermediateCircuitVoltage"))
            {
                return machine.PropertiesRoot.GetValue<int>(
                    "Mada/Krc/RequiredIntermediateCircuitVoltage");
            }

            int? voltage = machine.GetSupplyVoltage();
            if (voltage.HasValue)
            {
                return voltage.Value;
            }

            return machine.Controller?.GetSupplyVoltage() ?? DefaultVoltage;
        }

        /// <summary>
        /// Returns the empty string, not null, when no clocking voltage is stored.
        /// </summary>
        public string GetClockingVoltage(IKinematicMachine machine)
        {
            if (machine.PropertiesRoot.ContainsProperty("Mada/Krc/ClockingVoltage"))
            {
                return machine.PropertiesRoot.GetValue<string>(
                    "Mada/Krc/ClockingVoltage");
            }

            return string.Empty;
        }

        /// <summary>
        /// Collects the drives fed by a supply. The supply and every servo chained to it over
        /// SupplyLink are asked for ServoLink sinks: drive sinks first, then the master drives of
        /// node sinks. Nothing is de-duplicated; GetMachinesConnectedToSupply removes duplicate
        /// machines.
        /// </summary>
        public IEnumerable<IDrive> GetDrivesConnectedToSupply(IControllerComponent supply)
        {
            var allComponents = new List<IControllerComponent> { supply };
            allComponents.AddRange(GetConnectedServos(supply));
            var drives = new List<IDrive>();
            foreach (var component in allComponents)
            {
                drives.AddRange(component.GetConnectionSinks<IDrive, IInterfaceConnection>("ServoLink"));
            }
            foreach (var component in allComponents)
            {
                foreach (IKinematicNode node in
                        component.GetConnectionSinks<IKinematicNode, IInterfaceConnection>("ServoLink"))
                {
                    drives.Add(node.MasterDrive);
                }
            }

            return drives;
        }

        /// <summary>
        /// Distinct uses default equality, so a machine with several connected drives appears once.
        /// </summary>
        public IEnumerable<IKinematicMachine> GetMachinesConnectedToSupply(IControllerComponent supply)
        {
            var drives = GetDrivesConnectedToSupply(supply);
            var machines = new List<IKinematicMachine>();
            foreach (var drive in drives)
            {
                machines.Add(drive.GetNode().KinematicMachine);
            }
            return machines.Distinct();
        }

        /// <summary>
        /// Matches on the channel type id, not on an interface id as the other classifiers do.
        /// </summary>
        public bool IsFastMeasuringDevice(IControllerComponent component)
        {
            foreach (var fieldBusDescription in component.FieldBusDescriptions)
            {
                var deviceInfo = DataBase.GetFieldBusDeviceInfo(fieldBusDescription);
                if (deviceInfo == null)
                {
                    continue;
                }

                if (deviceInfo.Channels.Any(c => c.Type.Id.Equals("FastMeasuring")))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Any machine with a FastMeasuring connection enables it. Otherwise the boolean at
        /// MeasurementChannelsRootPath decides, defaulting to false. A null controller gives false.
        /// </summary>
        public bool IsFastMeasuringEnabled(IDeviceController controller)
        {
            if (controller == null)
            {
                return false;
            }

            foreach (IKinematicMachine machine in controller.ActiveDevices.OfType<IKinematicMachine>())
            {
                if (machine.GetConnections<IInterfaceConnection>("FastMeasuring").Any())
                {
                    return true;
                }
            }

            return controller.PropertiesRoot.GetValue<bool>(MeasurementChannelsRootPath, false);
        }

        /// <summary>
        /// Supply components are recognized by a channel interface whose master interface is
        /// "Supply".
        /// </summary>
        public bool IsSupply(IControllerComponent component)
        {
            IMadaDataBase dataBase = DataBase;
            foreach (IFieldBusDescription fieldBusDescription in component.FieldBusDescriptions)
            {
                IFieldBusDeviceInfo descr = dataBase.GetFieldBusDeviceInfo(fieldBusDescription);
                if (descr == null)
                {
                    continue;
                }

                bool hasSupplyLink = descr.Channels.Any(c => c.Type.Interfaces.Any(i => i.MasterInterface == "Supply"));
                if (hasSupplyLink)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only input channels count: an output channel offering SupplyLink does not make the link
        /// required.
        /// </summary>
        public bool IsSupplyLinkRequired(IControllerComponent component)
        {
            IMadaDataBase dataBase = DataBase;
            foreach (IFieldBusDescription fieldBusDescription in component.FieldBusDescriptions)
            {
                IFieldBusDeviceInfo descr = dataBase.GetFieldBusDeviceInfo(fieldBusDescription);
                if (descr == null)
                {
                    continue;
                }

                bool hasSupplyLink = descr.Channels.Any(
                    channel => channel.IoType == ChannelIoType.Input && channel.Type.Interfaces.Any(i => i.InterfaceId == "SupplyLink"));
                if (hasSupplyLink)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Takes the voltage of the drive's machine, the motor expressions usable at that voltage
        /// and the drive's current from GetDriveCurrent. It returns the max speed of the first
        /// expression with exactly that current. No match throws, including when the current falls
        /// back to 0.
        /// </summary>
        public double GetMaxMotorSpeed(IDrive drive)
        {
            int intermediateCircuitVoltage = GetIntermediateCircuitVoltage(drive.GetNode().KinematicMachine);
            var availableMotorExpressions = GetAvailableMotorExpressions(drive, intermediateCircuitVoltage);
            if (availableMotorExpressions.Any())
            {
                var expression =
                    availableMotorExpressions.FirstOrDefault(e => e.Current.Value == GetDriveCurrent(drive));
                if (expression != null)
                {
                    return expression.MaxSpeed.Value;
                }
            }

            throw new InvalidOperationException("No expression found...");
        }

        /// <summary>
        /// Looks for the correction content first in a controller external file whose path ends
        /// with $robcor.dat, in any case, and then in the RobCorContent parameter. It throws if
        /// neither exists, and otherwise the private overload extracts the weight from the text.
        /// </summary>
        public float GetBaseFrameWeight([NotNull] IKinematicMachine robot)
        {
            if (robot == null)
            {
                throw new ArgumentNullException("robot");
            }

            if (!robot.IsRobot)
            {
                throw new ArgumentException("machine must be a robot");
            }
            string robotCorContent = null;
            // ExternalFiles is reached through ?., so a robot without a controller skips the file
            // and goes straight to the parameter.
            var optionalCorFile = robot.Controller?.ExternalFiles.FirstOrDefault(x => x.ArchiveFolderPath.EndsWith("$robcor.dat", StringComparison.InvariantCultureIgnoreCase));
            if (optionalCorFile != null)
            {
                // The whole file is read into memory before parsing.
                using (StreamReader reader = new StreamReader(optionalCorFile.GetArchiveFile().OpenRead()))
                {
                    robotCorContent = reader.ReadToEnd();
                }
            }
            // fallback if no external file is present or accessible
            if (robotCorContent == null)
            {
                var robcorParameters = ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(robot, EnvironmentContext);
                if (robcorParameters.RobCorContent.Exists)
                {
                    robotCorContent = robcorParameters.RobCorContent.Value;
                }
            }
            if (robotCorContent == null)
            {
                throw new InvalidOperationException("Base frame weight could not be computed");
            }

            return GetBaseFrameWeight(robotCorContent);
        }

        /// <summary>
        /// Walks from the machine's default end node to the first robot whose geometric state uses
        /// one of that node's frames; returns null when there is none.
        /// </summary>
        public IKinematicMachine GetConnectedKinematicMachine(IKinematicMachine machine)
        {
            if (machine == null)
            {
                throw new ArgumentNullException("machine");
            }

            return FirstRobot(machine.GetDefaultEndnode());
        }

        /// <summary>
        /// True only for a machine with exactly one node that has axis type CircularAxis and a
        /// master drive, and whose first geometric state has a frame compatible with RobRoot.
        /// </summary>
        public bool IsLinearUnit(IKinematicMachine machine)
        {
            if (machine == null)
            {
                throw new ArgumentNullException("machine");
            }

            if (machine.KinematicNodes.Count != 1)
            {
                return false;
            }

            IKinematicNode node = machine.KinematicNodes[0];

            var parameters = ParametersFactory.GetParameters<IKinematicNodeParametersKrc>(node, EnvironmentContext);
            return parameters.AxisType.Value == AxisTypeEnum.CircularAxis
                   && node.MasterDrive != null
                   && IsCompatibleRobRootKinematic(node);
        }

        /// <summary>
        /// Falls back to the shared MadaLogger instance on first read. Setting null makes the next
        /// read fetch it again.
        /// </summary>
        public IMadaLogger Logger
        {
            get
            {
                return logger ?? (logger = MadaLogger.GetInstance());
            }

            set
            {
                logger = value;
            }
        }

        /// <summary>
        /// Built once from the embedded resource, passing controller type, firmware version and
        /// default-file provider when a controller exists. The stream is disposed right after
        /// construction.
        /// </summary>
        private IMadaDataBase EmbeddedMadaDataBase
        {
            get
            {
                if (embeddedMadaDataBase == null)
                {
                    if (deviceController == null)
                    {
                        using (Stream stream = GetDataBaseStream())
                        {
                            embeddedMadaDataBase = new MadaDatabase(stream);
                        }
                    }
                    else
                    {
                        var controllerType = deviceController.ControllerType;
                        var firmwareVersion = deviceController.FirmwareVersion;
                        using (Stream stream = GetDataBaseStream())
                        {
                            embeddedMadaDataBase = new MadaDatabase(
                                stream,
                                new ControllerData(controllerType, firmwareVersion, deviceController.GetService<IDefaultFileProvider>()));
                        }
                    }
                }

                return embeddedMadaDataBase;
            }
        }

        private IMadaDataBase InstallationDirectoryMadaDataBase
        {
            get
            {
                if (installationDirectoryMadaDataBaseRead || installationDirectoryMadaDataBase != null)
                {
                    return installationDirectoryMadaDataBase;
                }

                // The flag is set before the file check so the disk is probed only once.
                // OnDeviceControllerChanged clears the cached database and this flag, so the
                // file is probed again after a controller change.
                installationDirectoryMadaDataBaseRead = true;

                string installationFolder = TheApplication.ApplicationStartupPath;
                string dataBasePath = Path.Combine(installationFolder, @"MadaDatabase.xml");
                // A missing file yields null here, so DataBase falls back to the embedded
                // resource.
                if (!File.Exists(dataBasePath))
                {
                    return null;
                }

                if (deviceController == null)
                {
                    using (FileStream stream = new FileStream(dataBasePath, FileMode.Open, FileAccess.Read))
                    {
                        installationDirectoryMadaDataBase = new MadaDatabase(stream);
                    }
                }
                else
                {
                    var controllerType = deviceController.ControllerType;
                    var firmwareVersion = deviceController.FirmwareVersion;
                    using (FileStream stream = new FileStream(dataBasePath, FileMode.Open, FileAccess.Read))
                    {
                        installationDirectoryMadaDataBase = new MadaDatabase(stream, new ControllerData(controllerType, firmwareVersion, deviceController.GetService<IDefaultFileProvider>()));
                    }
                }

                return installationDirectoryMadaDataBase;
            }
        }

        /// <summary>
        /// Resolved from the service provider on first read, then cached.
        /// </summary>
        private IObjectStore ObjectStore
        {
            get
            {
                return objectStore ?? (objectStore = (IObjectStore)serviceProvider.GetService(typeof(IObjectStore)));
            }
        }

        /// <summary>
        /// Prefers the transaction service given to the second constructor; otherwise it is
        /// resolved from the service provider and cached.
        /// </summary>
        private ITransactionService TransactionService
        {
            get
            {
                return transactionService ?? (transactionService = serviceProvider.GetService<ITransactionService>());
            }
        }

        /// <summary>
        /// Depth-first traversal: each SupplyLink sink is yielded before the servos chained behind
        /// it. A chain supply→A→B→C yields A, B, C.
        /// </summary>
        internal static IEnumerable<IControllerComponent> GetConnectedServos(IControllerComponent component)
        {
            IEnumerable<IControllerComponent> servos =
                    component.GetConnectionSinks<IControllerComponent, IInterfaceConnection>("SupplyLink");
            foreach (IControllerComponent servo in servos)
            {
                yield return servo;
                foreach (IControllerComponent connectedServo in GetConnectedServos(servo))
                {
                    yield return connectedServo;
                }
            }
        }

        /// <summary>
        /// Scans only the first geometric state of the end node; the first robot found among the
        /// geometric states that reference its frames wins.
        /// </summary>
        private static IKinematicMachine FirstRobot(IKinematicNode endNode)
        {
            foreach (var frame in endNode.GeometricStates[0].FrameReferences)
            {
                foreach (var geometricState in frame.GetCustomers().OfType<IGeometricState>())
                {
                    var machine = geometricState.PhysicalObject as IKinematicMachine;
                    if (machine != null && machine.IsRobot)
                    {
                        return machine;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Only the frames of the first geometric state are checked for a compatible type
        /// identifier equal to "RobRoot".
        /// </summary>
        private static bool IsCompatibleRobRootKinematic(IKinematicNode node)
        {
            if (node == null || !node.GeometricStates.Any())
            {
                return false;
            }

            foreach (var frame in node.GeometricStates[0].FrameReferences)
            {
                foreach (var compatibleInformation in frame.CompatibleTypes)
                {
                    if (compatibleInformation.Identifier.Equals("RobRoot"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the drive's connectors, derived from the drive controller info for its control id.
        /// ActualPosition also brings a ResolverMotorLink source. ActualVelocity, ServoLink and
        /// BrakeLink are added when the info offers them, ActualCommutation is always added, and a
        /// Force sink is added for force-controlled nodes.
        /// </summary>
        private void AddDriveConnections(IDrive drive, List<ConnectionDescriptor> interfaces)
        {
            IDriveControllerInfo controllerInfo = DataBase.GetDriveControllerInfo(GetDriveControlId(drive));

            List<InterfaceDescription> driveInterfaces = new List<InterfaceDescription>(
                controllerInfo.Channels.SelectMany(ct => ct.Interfaces));

            if (driveInterfaces.Any(i => i.InterfaceId == "ActualPosition"))
            {
                interfaces.Add(new ConnectionDescriptor(drive, "ActualPosition", 1, 1, ConnectionRole.Source));
                interfaces.Add(new ConnectionDescriptor(drive, "ResolverMotorLink", 0, 1, ConnectionRole.Source));
            }

            if (driveInterfaces.Any(i => i.InterfaceId == "ActualVelocity"))
            {
                interfaces.Add(new ConnectionDescriptor(drive, "ActualVelocity", 1, 1, ConnectionRole.Source));
            }

            interfaces.Add(new ConnectionDescriptor(drive, "ActualCommutation", 0, 1, ConnectionRole.Source));

            if (driveInterfaces.Any(i => i.InterfaceId == "ServoLink"))
            {
                interfaces.Add(new ConnectionDescriptor(drive, "ServoLink", 1, 1, ConnectionRole.Sink));
            }

            if (driveInterfaces.Any(i => i.InterfaceId == "BrakeLink"))
            {
                interfaces.Add(new ConnectionDescriptor(drive, "BrakeLink", 1, 1, ConnectionRole.Sink));
            }

            if (drive.KinematicNode != null && ForceSensorHelper.IsForceControlled(drive.KinematicNode))
            {
                // The Force connector's first numeric argument is 0 without a preferred force
                // sensor and 1 with one.
                if (string.IsNullOrEmpty(ForceSensorHelper.GetPreferredForceSensor(drive.KinematicNode)))
                {
                    interfaces.Add(new ConnectionDescriptor(drive, "Force", 0, 1, ConnectionRole.Sink));
                }
                else
                {
                    interfaces.Add(new ConnectionDescriptor(drive, "Force", 1, 1, ConnectionRole.Sink));
                }
            }
        }

        /// <summary>
        /// Node counterpart of AddDriveConnections, keyed by the master drive's control id; both
        /// callers check that the master drive is set.
        /// </summary>
        private void AddNodeConnections(IKinematicNode node, List<ConnectionDescriptor> interfaces)
        {
            IDriveControllerInfo controllerInfo = DataBase.GetDriveControllerInfo(GetDriveControlId(node.MasterDrive));

            List<InterfaceDescription> driveInterfaces = new List<InterfaceDescription>(
                controllerInfo.Channels.SelectMany(ct => ct.Interfaces));

            if (driveInterfaces.Any(i => i.InterfaceId == "ActualPosition"))
            {
                interfaces.Add(new ConnectionDescriptor(node, "ActualPosition", 1, 1, ConnectionRole.Source));
                interfaces.Add(new ConnectionDescriptor(node, "ResolverMotorLink", 0, 1, ConnectionRole.Source));
            }

            if (driveInterfaces.Any(i => i.InterfaceId == "ActualVelocity"))
            {
                interfaces.Add(new ConnectionDescriptor(node, "ActualVelocity", 1, 1, ConnectionRole.Source));
            }

            interfaces.Add(new ConnectionDescriptor(node, "ActualCommutation", 0, 1, ConnectionRole.Source));

            if (driveInterfaces.Any(i => i.InterfaceId == "ServoLink"))
            {
                interfaces.Add(new ConnectionDescriptor(node, "ServoLink", 1, 1, ConnectionRole.Sink));
            }

            if (driveInterfaces.Any(i => i.InterfaceId == "BrakeLink"))
            {
                interfaces.Add(new ConnectionDescriptor(node, "BrakeLink", 1, 1, ConnectionRole.Sink));
            }

            if (ForceSensorHelper.IsForceControlled(node))
            {
                if (string.IsNullOrEmpty(ForceSensorHelper.GetPreferredForceSensor(node)))
                {
                    interfaces.Add(new ConnectionDescriptor(node, "Force", 0, 1, ConnectionRole.Sink));
                }
                else
                {
                    interfaces.Add(new ConnectionDescriptor(node, "Force", 1, 1, ConnectionRole.Sink));
                }
            }
        }

        /// <summary>
        /// Preorder over the slave tree: the drive itself, then each slave followed by that slave's
        /// own slaves.
        /// </summary>
        private IEnumerable<IDrive> GetAllDrives(IDrive drive)
        {
            List<IDrive> drives = new List<IDrive>();
            drives.Add(drive);

            foreach (IDrive slaveDrive in drive.SlaveDrives)
            {
                drives.AddRange(GetAllDrives(slaveDrive));
            }

            return drives;
        }

        /// <summary>
        /// Takes the number assigned to $DYN_DAT[106], allowing spaces and any case. Example:
        /// "$DYN_DAT[ 106 ] = 42.5" gives 42.5. Parsing uses the invariant culture, and a text
        /// without such an assignment throws.
        /// </summary>
        private float GetBaseFrameWeight(string robcorContent)
        {
            Regex regex = new Regex(@"\s*\$DYN_DAT\s*\[\s*106\s*\]\s*=\s*(?<Value>\d+(.\d+)?)\s*", RegexOptions.IgnoreCase);
            Match match = regex.Match(robcorContent);
            float baseFrameWeight;
            if (match.Success
                && float.TryParse(match.Groups["Value"].Value, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out baseFrameWeight))
            {
                return baseFrameWeight;
            }

            throw new InvalidOperationException("Base frame could not be computed");
        }

        /// <summary>
        /// Fixed connectors chosen by component type come first. Then every database channel
        /// interface without a master interface becomes one connector: a sink for input channels
        /// and a source otherwise. Each such connector passes the channel's variable count as its
        /// last numeric argument and carries the channel and description.
        /// </summary>
        private IList<ConnectionDescriptor> GetComponentConnectors(IControllerComponent component)
        {
            List<ConnectionDescriptor> connectors = new List<ConnectionDescriptor>();
            if (component.ComponentType == "BallastResistorPack")
            {
                connectors.Add(new ConnectionDescriptor(component, "BallastResistorLink", 0, 1, ConnectionRole.Sink));
            }

            if (component.ComponentType == "ExternalResolver")
            {
                connectors.Add(new ConnectionDescriptor(component, "ResolverMotorLink", 0, 1, ConnectionRole.Sink));
                connectors.Add(new ConnectionDescriptor(component, "ActualPosition", 1, 1, ConnectionRole.Source));
            }

            if (component.ComponentType == "PositionTracker")
            {
                connectors.Add(new ConnectionDescriptor(component, "ResolverMotorLink", 1, 1, ConnectionRole.Sink));
                connectors.Add(new ConnectionDescriptor(component, "ActualPosition", 1, 1, ConnectionRole.Source));
            }

            if (component.ComponentType == "EL5021")
            {
                connectors.Add(new ConnectionDescriptor(component, "ActualPosition", 1, 1, ConnectionRole.Sink));
            }

            foreach (IFieldBusDescription descr in component.FieldBusDescriptions)
            {
                IFieldBusDeviceInfo deviceInfo = DataBase.GetFieldBusDeviceInfo(descr);
                if (deviceInfo == null)
                {
                    continue;
                }

                foreach (IChannel channel in deviceInfo.Channels)
                {
                    foreach (InterfaceDescription interfaceDescription in channel.Type.Interfaces)
                    {
                        // Interfaces with a master interface, such as the Supply ones, are left
                        // out here.
                        if (!string.IsNullOrEmpty(interfaceDescription.MasterInterface))
                        {
                            continue;
                        }

                        ConnectionRole role = channel.IoType == ChannelIoType.Input ? ConnectionRole.Sink : ConnectionRole.Source;
                        connectors.Add(new ConnectionDescriptor(
                            component,
                            interfaceDescription.InterfaceId,
                            0,
                            channel.ChannelVariables.Count,
                            role,
                            channel,
                            descr));
                    }
                }
            }

            return connectors;
        }

        /// <summary>
        /// Returns the controller component at the other end of the single connection on
        /// interfaceId that touches a component, preferring the source. SingleOrDefault throws when
        /// two such connections exist. The final cast cannot fail, because the filter guarantees
        /// that one end is a component.
        /// </summary>
        private IControllerComponent GetConnectedComponent(
            INamedDomainObject connectedObject, string interfaceId, out IInterfaceConnection interfaceConnection)
        {
            interfaceConnection = connectedObject.GetConnections<IInterfaceConnection>(interfaceId).SingleOrDefault(
                c => c.Source is IControllerComponent || c.Sink is IControllerComponent);
            if (interfaceConnection == null)
            {
                return null;
            }

            var componentSource = interfaceConnection.Source as IControllerComponent;
            if (componentSource != null)
            {
                return componentSource;
            }

            return (IControllerComponent)interfaceConnection.Sink;
        }

        /// <summary>
        /// Manifest resource lookup; the name must match the namespace and file name under which
        /// the resource is embedded.
        /// </summary>
        private Stream GetDataBaseStream()
        {
            return GetType().Assembly.GetManifestResourceStream(
                "BelneVel.MadaConfiguration.Database.MadaDatabase.xml");
        }

        /// <summary>
        /// A static current from the drive or its master drive wins; otherwise the servo channel
        /// current is used. Without a servo the channel index stays -1, so GetCurrent returns null
        /// before reading the component and the result is 0.
        /// </summary>
        private int GetDriveCurrent(IDrive drive)
        {
            int currentToUse;
            if (TryGetStaticCurrent(drive, out currentToUse))
            {
                return currentToUse;
            }

            int channelIndex;
            IControllerComponent servo = GetServo(drive, out channelIndex);
            return GetCurrent(servo, channelIndex) ?? 0;
        }

        /// <summary>
        /// Lazy filter that asks each machine's cached services.
        /// </summary>
        private IEnumerable<IKinematicMachine> GetRobots(IEnumerable<IKinematicMachine> machines)
        {
            foreach (IKinematicMachine machine in machines)
            {
                if (GetKinematicMachineServices(machine).IsRobot())
                {
                    yield return machine;
                }
            }
        }

        /// <summary>
        /// Recursively climbs SupplyLink sources until a supply is reached. Single throws when a
        /// non-supply has no source or several.
        /// </summary>
        private IControllerComponent GetSupplyRoot(IControllerComponent supplier)
        {
            if (IsSupply(supplier))
            {
                return supplier;
            }

            return GetSupplyRoot(supplier.GetConnectionSources<IControllerComponent, IInterfaceConnection>("SupplyLink").Single());
        }

        /// <summary>
        /// Only the two properties that feed ControllerData reset the caches. Both databases are
        /// rebuilt on next access, and the installation file is probed again.
        /// </summary>
        private void OnDeviceControllerChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "FirmwareVersion" && e.PropertyName != "ControllerType")
            {
                return;
            }

            embeddedMadaDataBase = null;
            installationDirectoryMadaDataBase = null;
            installationDirectoryMadaDataBaseRead = false;
        }

        /// <summary>
        /// A CurrentToUse of 0 counts as unset. The drive's own value is tried first, then the
        /// master drive's when the drive is a slave; currentToUse stays -1 when neither gives one.
        /// </summary>
        private bool TryGetStaticCurrent(IDrive drive, out int currentToUse)
        {
            currentToUse = -1;

            var driveParams = ParametersFactory.GetParameters<IDriveParametersKrc>(drive, EnvironmentContext);
            if (driveParams.CurrentToUse.Exists && driveParams.CurrentToUse.Value != 0)
            {
                currentToUse = driveParams.CurrentToUse.Value;
                return true;
            }

            IDrive masterDrive = drive.GetNode().MasterDrive;
            if (!ReferenceEquals(masterDrive, drive))
            {
                driveParams = ParametersFactory.GetParameters<IDriveParametersKrc>(masterDrive, EnvironmentContext);
                if (driveParams.CurrentToUse.Exists && driveParams.CurrentToUse.Value != 0)
                {
                    currentToUse = driveParams.CurrentToUse.Value;
                    return true;
                }
            }

            return false;
        }
    }
}
