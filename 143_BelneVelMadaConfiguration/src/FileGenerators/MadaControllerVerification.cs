/*
 * Checks a device controller's robots, external kinematics, drives, supplies and coupling groups
 * against controller rules, and reports findings as booleans with out lists, or as comma-joined
 * name strings for messages. The kinematic lists are fetched from madaServices on first access and
 * cached in fields that are never reset, so later changes to the controller are not seen by the
 * same instance. The position checks share one rule: KRC-controlled kinematics or nodes past the
 * sixth position are invalid, and the reorder checks search orderings of the external kinematics
 * for one that passes. Version-dependent checks compare against the firmware version parsed once
 * in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using Landalia.MachineConfig;
using Landalia.MachineConfig.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.Collections.Combinatorics;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.MachinesCatalog.Convert;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parsing;
using BelneVel.MadaConfiguration.Properties;
using BelneVel.MadaConfiguration.ViewModel;
using SupplyVoltage = BelneVel.MadaConfiguration.KrcTypes.SupplyVoltage;

namespace BelneVel.MadaConfiguration.FileGenerators {
    public class MadaControllerVerification : IMadaControllerVerification {
        /// <summary>
        /// Property key used by GetControllerSupplyVoltage for both the existence check and the
        /// read.
        /// </summary>
        const string SupplyVoltagePath = "SupplyVoltage";
        readonly IDeviceController controller;
        /// <summary>
        /// Parsed once. A null or empty firmware string becomes 0.0, which compares lower than any
        /// real version. A non-empty string that Version cannot parse makes the constructor throw.
        /// </summary>
        readonly Version krcVersion;
        readonly IMadaServices madaServices;
        /// <summary>
        /// Lazily filled caches. Null means the value is not computed yet; each one is filled by
        /// its property on first read.
        /// </summary>
        IList<IKinematicMachine> externalKinematics;
        IList<IKinematicMachine> invalidPositionedKrcKinematics;
        IList<IKinematicNode> invalidPositionedKrcNodes;
        IList<IKinematicMachine> krcControlledKinematics;
        IList<IKinematicMachine> notKrcControlledKinematics;
        IList<IKinematicMachine> robots;

        public MadaControllerVerification([NotNull] IMadaServices madaServices,
            [NotNull] IDeviceController controller) {
            if (madaServices == null) {
                throw new ArgumentNullException("madaServices");
            }
            if (controller == null) {
                throw new ArgumentNullException("controller");
            }
            this.madaServices = madaServices;
            this.controller = controller;
            this.krcVersion = string.IsNullOrEmpty(controller.FirmwareVersion)
                ? new Version(0, 0)
                : new Version(controller.FirmwareVersion);
        }

        public IDeviceController Controller {
            get { return controller; }
        }

        public IList<IKinematicMachine> ExternalKinematics {
            // The order of this sequence matters, because the position rules count kinematics and
            // nodes from its start.
            get { return externalKinematics ?? (externalKinematics = madaServices.GetKinematicMachineSequence(controller, false)); }
        }

        public IList<IKinematicMachine> InvalidPositionedKrcKinematics {
            get {
                if (invalidPositionedKrcKinematics == null) {
                    // The first six external kinematics are always allowed. Only KRC-controlled
                    // ones from the seventh onward are collected; with eight kinematics, only
                    // indexes 6 and 7 can appear here.
                    invalidPositionedKrcKinematics = new List<IKinematicMachine>(ExternalKinematics.Count);
                    foreach (IKinematicMachine kinematic in ExternalKinematics.Skip(6)) {
                        if (IsKrcControlledKinematic(kinematic)) {
                            invalidPositionedKrcKinematics.Add(kinematic);
                        }
                    }
                }
                return invalidPositionedKrcKinematics;
            }
        }

        public IList<IKinematicNode> InvalidPositionedKrcNodes {
            get {
                // Materialized with ToList because GetInvalidPositionedKrcNodes is a lazy iterator
                // that would otherwise rerun on every enumeration.
                return invalidPositionedKrcNodes
                       ?? (invalidPositionedKrcNodes = GetInvalidPositionedKrcNodes(ExternalKinematics).ToList());
            }
        }

        public bool IsKrc83OrHigher {
            // True for 8.3 and everything above it, such as 8.3.0 or 8.7. False for 8.2.9 and for
            // the 0.0 used when no firmware is set.
            get { return krcVersion >= new Version(8, 3); }
        }

        public IList<IKinematicMachine> KrcControlledKinematics {
            get {
                // Together with NotKrcControlledKinematics, this splits ExternalKinematics into
                // two lists that share no items and that keep the sequence order.
                return krcControlledKinematics ??
                       (krcControlledKinematics = ExternalKinematics.Where(IsKrcControlledKinematic).ToList());
            }
        }

        public IList<IKinematicMachine> NotKrcControlledKinematics {
            get {
                return notKrcControlledKinematics
                       ?? (notKrcControlledKinematics = ExternalKinematics.Where(k => !IsKrcControlledKinematic(k)).ToList());
            }
        }

        public IList<IKinematicMachine> Robots {
            get { return robots ?? (robots = madaServices.GetRobotsFromDeviceController(controller).ToList()); }
        }

        public string BuildNameString(IEnumerable<IKinematicMachine> machines) {
            // The explicit type arguments make Select return IEnumerable<INamedDomainObject>, so
            // the call goes to that overload. Without them it would resolve back to this same
            // method and recurse.
            return BuildNameString(machines.Select<IKinematicMachine, INamedDomainObject>(m => m));
        }

        public string BuildNameStringWithCircuitVoltage(IList<IKinematicMachine> machines) {
            // Each entry reads like "Name (600 V)", using the machine's intermediate circuit
            // voltage.
            return BuildNameString(
                machines.Select(m => string.Format("{0} ({1} V)", m.DisplayName, madaServices.GetIntermediateCircuitVoltage(m))));
        }

        public string BuildNameString(IEnumerable<INamedDomainObject> namedDomainObjects) {
            IEnumerable<string> names = namedDomainObjects.Select(m => m.DefaultName());
            return BuildNameString(names);
        }

        public string BuildNameString(IEnumerable<string> names) {
            // Every name is followed by ", " and the last two characters are then cut off, so
            // ["A","B"] gives "A, B". Callers must pass at least one name, since Remove needs two
            // characters to strip.
            var builder = new StringBuilder();
            foreach (string name in names) {
                builder.Append(name);
                builder.Append(", ");
            }
            return builder.Remove(builder.Length - 2, 2).ToString();
        }

        public int GetControllerSupplyVoltage() {
            // Falls back to 400 when there is no property root or the supply voltage property is
            // absent.
            if (Controller.PropertiesRoot == null || !Controller.PropertiesRoot.ContainsProperty(SupplyVoltagePath)) {
                return 400;
            }
            return Controller.PropertiesRoot.GetValue<int>(SupplyVoltagePath);
        }

        public int GetCompatibleControllerSupplyVoltage() {
            // A Type3 energy supply is reported as 380 whatever the stored property says. All
            // other types use the stored or default voltage.
            if (Controller.GetEnergySupplyType() == EnergySupplyType.Type3) {
                return 380;
            }
            return GetControllerSupplyVoltage();
        }

        /// <summary>
        /// A robot is listed once as soon as one of its nodes has no drives, because of the break.
        /// The length guard lets an empty result return "" instead of failing the trim.
        /// </summary>
        public string GetKmcsWithNoDrives() {
            var builder = new StringBuilder();
            foreach (IKinematicMachine robot in Robots) {
                foreach (IKinematicNode node in robot.KinematicNodes) {
                    if (!node.GetDrives().Any()) {
                        builder.AppendFormat("{0}, ", robot.DisplayName);
                        break;
                    }
                }
            }
            if (builder.Length > 0) {
                builder = builder.Remove(builder.Length - 2, 2);
            }
            return builder.ToString();
        }

        public void GetNamesOfTheMismatchingDrives(IList<IDrive> mismatchingDrives,
            out string errorKey, out string driveNames, out string intermediateCircuitVoltages) {
            // Drives are deduplicated by display name, keeping the first one. The voltage list and
            // the name list are therefore built from the same items in the same order.
            List<IDrive> distinctMismatchingDrives =
                mismatchingDrives.GroupBy(d => d.DisplayName).Select(g => g.First()).ToList();

            IEnumerable<string> voltages =
                distinctMismatchingDrives.Select(d => madaServices.GetIntermediateCircuitVoltage(d.GetNode().KinematicMachine) + " V");

            // The singular or plural resource key is chosen from the count before deduplication.
            // Two entries with the same display name still choose the plural key.
            errorKey = mismatchingDrives.Count == 1
                ? "DriveDoesNotSupportTheIntermediateCircuitVoltage"
                : "DrivesDoNotSupportTheIntermediateCircuitVoltages";
            driveNames = BuildNameString(distinctMismatchingDrives.Cast<INamedDomainObject>());
            intermediateCircuitVoltages = BuildNameString(voltages);
        }

        public IList<IKinematicMachine> GetValidKrcNodeKinematicMachineOrder() {
            using (new ScopeWatch("GetValidKrcNodeKinematicMachineOrder")) {
                // Each ordering produced by Variations over all external kinematics is tested with
                // the node position rule. FirstOrDefault stops at the first passing ordering and
                // returns null when none passes. The number of orderings grows factorially with
                // the kinematic count.
                var variation = new Variations<IKinematicMachine>(ExternalKinematics, ExternalKinematics.Count, false);
                return variation.FirstOrDefault(v => !GetInvalidPositionedKrcNodes(v).Any());
            }
        }

        public bool HasCouplingGroupsWithMixedInterpolatorNodes() {
            // Only the first node's interpolator value is ever stored in the list, so every later
            // node in the group is compared against that first value. Values "A","A","B" set the
            // flag.
            bool communicationErrorDetected = false;
            IEnumerable<CouplingGroup> couplingGroups =
                madaServices.GetCouplingGroups(Controller.ActiveDevices.OfType<IKinematicMachine>());

            foreach (CouplingGroup couplingGroup in couplingGroups) {
                var c5InterpolatorValues = new List<string>();
                foreach (
                    IKinematicNodeParameters kinematicNodeParameters in
                    couplingGroup.Nodes.Select(
                        node => madaServices.ParametersFactory.GetParameters<IKinematicNodeParameters>(node,
                            madaServices.EnvironmentContext))) {
                    String kinematicNodeInterpolatorValue = kinematicNodeParameters.Interpolator.Value;

                    if (c5InterpolatorValues.Count == 0) {
                        c5InterpolatorValues.Add(kinematicNodeInterpolatorValue);
                    } else {
                        if (!c5InterpolatorValues.Contains(kinematicNodeInterpolatorValue)) {
                            communicationErrorDetected = true;
                        }
                    }
                }
            }

            return communicationErrorDetected;
        }

        public bool HasCouplingGroupsWithMoreThanSixteenNodes() {
            IEnumerable<CouplingGroup> couplingGroups =
                madaServices.GetCouplingGroups(Controller.ActiveDevices.OfType<IKinematicMachine>());
            // Any single group with 17 or more nodes makes this true.
            return couplingGroups.Any(g => g.Nodes.Count() > 16);
        }

        public bool HasCouplingGroupOnSharedReferenceSinusGroup(out IInterfaceConnection couplingGroupConnection,
            out IList<IInterfaceConnection> connectionsOnSameSinusGroup) {
            // Both out values stay null whenever the method returns false.
            couplingGroupConnection = null;
            connectionsOnSameSinusGroup = null;

            List<IInterfaceConnection> positionConnections =
                Controller.Connections.OfType<IInterfaceConnection>()
                    .Where(c => c.ConnectionId == "ActualPosition").ToList();
            foreach (IInterfaceConnection connection in positionConnections) {
                // Only connections whose source is a coupling node can trigger a finding. The
                // other connections found on the same group can come from any source.
                var couplingGroup = connection.Source as IKinematicNode;
                if (couplingGroup == null || !madaServices.IsCouplingNode(couplingGroup)) {
                    continue;
                }
                // The sink is cast directly, so every actual-position connection from a coupling
                // node must have an IControllerComponent sink.
                IControllerComponent resolver = (IControllerComponent) connection.Sink;
                if (!ControllerComponentTypes.IsRdcOrMicroRdc(resolver)) {
                    continue;
                }
                // Resolver channels 0–2 and 3–5 form two separate groups. A coupling node on
                // channel 4 and another connection on channel 3 of the same resolver give a hit,
                // while a connection on channel 1 does not. Channels outside 0–5 are skipped.
                if (connection.SinkChannelIndex >= 0 && connection.SinkChannelIndex <= 2) {
                    connectionsOnSameSinusGroup = positionConnections.Where(c => Equals(c.Sink, resolver)
                        && c.SinkChannelIndex != connection.SinkChannelIndex
                        && new[] { 0, 1, 2 }.Contains(c.SinkChannelIndex)).ToList();
                } else if (connection.SinkChannelIndex >= 3 && connection.SinkChannelIndex <= 5) {
                    connectionsOnSameSinusGroup = positionConnections.Where(c => Equals(c.Sink, resolver)
                        && c.SinkChannelIndex != connection.SinkChannelIndex
                        && new[] { 3, 4, 5 }.Contains(c.SinkChannelIndex)).ToList();
                } else {
                    continue;
                }
                // Returns on the first coupling connection that shares its group, so at most one
                // finding is reported.
                if (connectionsOnSameSinusGroup.Count > 0) {
                    couplingGroupConnection = connection;
                    return true;
                }
            }
            return false;
        }

        public bool HasCouplingGroupsWithSimulatedNodes() {
            bool communicationErrorDetected = false;
            IEnumerable<CouplingGroup> couplingGroups =
                madaServices.GetCouplingGroups(Controller.ActiveDevices.OfType<IKinematicMachine>());

            foreach (CouplingGroup couplingGroup in couplingGroups) {
                // A node counts as simulated only when the simulation parameter exists and is not
                // Off.
                int numberOfSimulatedNodesInCouplingGroup = 0;
                foreach (IKinematicNode node in couplingGroup.Nodes) {
                    IDriveParametersKrc driveParameters =
                        madaServices.ParametersFactory.GetParameters<IDriveParametersKrc>(node.MasterDrive,
                            madaServices.EnvironmentContext);
                    if ((driveParameters.MotionDriverSimulation.Exists
                         && (driveParameters.MotionDriverSimulation.Value != BelneVel.Atoms.KinematicMachine.DriveSimulationMode.Off))) {
                        ++numberOfSimulatedNodesInCouplingGroup;
                    }
                }
                // A group is flagged only when it mixes simulated and real nodes: with three
                // nodes, one or two simulated is flagged, while zero or three is not. The search
                // stops at the first flagged group.
                if (numberOfSimulatedNodesInCouplingGroup > 0
                    && numberOfSimulatedNodesInCouplingGroup < couplingGroup.Nodes.Count()) {
                    communicationErrorDetected = true;
                    break;
                }
            }

            return communicationErrorDetected;
        }

        public bool HasDrivesWithUnsupportedIntermediateCircuitVoltage(
            out IList<IDrive> mismatchingDrives) {
            // Same check as the overload below, without building a message.
            return ControllerHasDrivesWithUnsupportedIntermediateCircuitVoltage(out mismatchingDrives);
        }

        public bool HasDrivesWithUnsupportedIntermediateCircuitVoltage(
            out IList<IDrive> mismatchingDrives, out String errorMessage) {
            errorMessage = string.Empty;
            bool mismatch = ControllerHasDrivesWithUnsupportedIntermediateCircuitVoltage(out mismatchingDrives);
            if (mismatch) {
                string errorKey, driveNames, intermediateCircuitVoltages;
                GetNamesOfTheMismatchingDrives(mismatchingDrives, out errorKey, out driveNames, out intermediateCircuitVoltages);
                // The resource string is expected to take the drive names as {0} and the voltages
                // as {1}.
                string error = Resources.ResourceManager.GetString(errorKey);
                errorMessage = string.Format(error, driveNames, intermediateCircuitVoltages);
            }
            return mismatch;
        }

        public bool HasKrcKinematicsOnInvalidPosition() {
            // Reading the property triggers the lazy computation on first use.
            return InvalidPositionedKrcKinematics.Count > 0;
        }

        public bool HasKrcNodeOnInvalidPosition() {
            return InvalidPositionedKrcNodes.Count > 0;
        }

        public bool HasMachinesWithDifferentSupplyVoltage() {
            // Conveyors are excluded from this check.
            IEnumerable<IKinematicMachine> safetyKinematicMachines =
                Controller.ActiveDevices.OfType<IKinematicMachine>().Where(m => !madaServices.IsConveyor(m));

            IList<SupplyVoltage> supplyVoltages =
                safetyKinematicMachines.Select(m => madaServices.ParametersFactory
                    .GetParameters<IKinematicMachineParametersKrc>(m, madaServices.EnvironmentContext))
                    .Select(mp => mp.SupplyVoltage.Value)
                    .ToList();

            // Distinct supply voltages are grouped and Undefined is ignored. Two different defined
            // values among the machines give true.
            if (supplyVoltages.GroupBy(u => u).Count(u => u.Key != SupplyVoltage.Undefined) > 1) {
                return true;
            }

            return false;
        }

        public bool HasMachinesWithSupplyVoltageNotMatchingTheControllerSupplyVoltage(
            out IList<IKinematicMachine> mismatchingMachines) {
            // Compared against the compatible voltage, so under a Type3 supply every machine must
            // match 380.
            int controllerSupplyVoltage = GetCompatibleControllerSupplyVoltage();
            mismatchingMachines = new List<IKinematicMachine>();
            foreach (IKinematicMachine machine in Controller.ActiveDevices.OfType<IKinematicMachine>().Where(m => !madaServices.IsConveyor(m)).ToList()) {
                IKinematicMachineParametersKrc kmcParameters =
                    madaServices.ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(machine, madaServices.EnvironmentContext);
                // A missing parameter counts as 400. Otherwise the enum's underlying integer is
                // used as an offset from 400 by GetIntegerValue.
                int kmcVoltage = kmcParameters.SupplyVoltage.Exists ? GetIntegerValue(kmcParameters.SupplyVoltage.Value) : 400;
                // A machine whose supply voltage is Undefined never counts as mismatching.
                if (controllerSupplyVoltage != kmcVoltage && kmcParameters.SupplyVoltage.Value != SupplyVoltage.Undefined) {
                    mismatchingMachines.Add(machine);
                }
            }
            return mismatchingMachines.Any();
        }

        public bool HasIncompatibleMachines(out IList<IKinematicMachine> incompatibleMachines) {
            incompatibleMachines=new List<IKinematicMachine>();
            foreach (var kmc in Controller.ActiveDevices.OfType<IKinematicMachine>().Where(m => !madaServices.IsConveyor(m)).ToList()) {
                // This checks every active non-conveyor machine. GetIncompatibleMachines checks
                // only the robots and the KRC-controlled external kinematics.
                if (!IsMachineDataCompatible(kmc, Controller)) {
                    incompatibleMachines.Add(kmc);
                }
            }
            return incompatibleMachines.Any();
        }

        public bool HasMachinesWithDifferentCircuitVoltagesOnSameSupply(out IControllerComponent mismatchingSupply,
            out IList<IKinematicMachine> mismatchingMachines) {
            // Both out values stay null when every supply is consistent.
            mismatchingSupply = null;
            mismatchingMachines = null;

            IEnumerable<IControllerComponent> supplies = madaServices.GetSupplies(controller);
            foreach (IControllerComponent supply in supplies) {
                List<IKinematicMachine> machines = madaServices.GetMachinesConnectedToSupply(supply).ToList();
                // -1 marks that no reference voltage exists yet. The first machine on a supply
                // sets the reference, and any machine with a different voltage marks the supply.
                int circuitVoltage = -1;
                foreach (IKinematicMachine machine in machines) {
                    int machineCircuitVoltage = madaServices.GetIntermediateCircuitVoltage(machine);
                    if (circuitVoltage == -1) {
                        circuitVoltage = machineCircuitVoltage;
                    } else if (circuitVoltage != machineCircuitVoltage) {
                        mismatchingSupply = supply;
                    }
                }

                if (mismatchingSupply != null) {
                    // All machines on the first mismatching supply are returned, not only the ones
                    // that differ, and later supplies are not checked.
                    mismatchingMachines = machines;
                    break;
                }
            }

            return mismatchingSupply != null;
        }

        public bool HasMoreThanOneRobot() {
            return Robots.Count > 1;
        }

        public bool HasNoRobotButAnExternalKinematic() {
            return Robots.Count == 0 && ExternalKinematics.Count > 0;
        }

        public bool HasRobotWithNoDrives() {
            // Drives are summed over all nodes of a robot, so only a robot with no drives at all
            // triggers this. GetKmcsWithNoDrives instead flags a robot as soon as one node lacks
            // drives.
            bool noDrives = false;
            foreach (IKinematicMachine robot in Robots) {
                var numberOfDrives = 0;
                foreach (IKinematicNode node in robot.KinematicNodes) {
                    numberOfDrives += node.GetDrives().Count();
                }
                if (numberOfDrives < 1) {
                    noDrives = true;
                    break;
                }
            }
            return noDrives;
        }

        public bool IsBrakeEnergySufficient(out IList<IDriveMotorEnergyPair> overloadedEnergyDriveMotorPairs) {
            overloadedEnergyDriveMotorPairs = null;
            if (ExternalKinematics == null) {
                return true;
            }

            var driveMotorParameterPairs = new List<IDriveMotorEnergyPair>();
            bool doesBrakeEnergySatisfyLimits = true;
            // The method group is wrapped in a Func and handed to every pair, so each pair parses
            // its motor file content on its own.
            Func<string, IMotorFileContent> motorFileContentByMotorName = MotorFile.ParseContentFromXmlString;
            foreach (IKinematicMachine kinematicMachine in ExternalKinematics) {
                foreach (IKinematicNode kinematicNode in kinematicMachine.KinematicNodes) {
                    // Nodes without a master drive are skipped and never validated.
                    if (kinematicNode.MasterDrive != null) {
                        driveMotorParameterPairs.Add(
                            new DriveMotorEnergyPair(madaServices, kinematicNode, motorFileContentByMotorName));
                    }
                }
            }

            // Only pairs failing Validate are kept. The out list is set only when some fail and
            // stays null otherwise.
            driveMotorParameterPairs = driveMotorParameterPairs.Where(x => !x.Validate()).ToList();
            if (driveMotorParameterPairs.Any()) {
                overloadedEnergyDriveMotorPairs = driveMotorParameterPairs;
                doesBrakeEnergySatisfyLimits = false;
            }
            return doesBrakeEnergySatisfyLimits;
        }

        public bool IsReorderInvalidKrcKinematicsPossible() {
            // External count minus non-KRC count is the number of KRC-controlled kinematics.
            // Reordering works only when they all fit into the first six positions: nine external
            // with four non-KRC leaves five, so the result is true.
            return ExternalKinematics.Count - NotKrcControlledKinematics.Count <= 6;
        }

        public bool IsReorderInvalidKrcNodesPossible() {
            // Runs the full ordering search on every call; its result is not cached.
            return GetValidKrcNodeKinematicMachineOrder() != null;
        }

        public Version GetNearestMultiTransformationSupportedKssVersion() {
            // The ForceMultiTransformationKinematicSupport app setting makes the current version
            // count as supported.
            if (ForceMultiTransformationKinematicSupport()) {
                return krcVersion;
            }

            // Below 8.7 the minimum is 8.6.10; from 8.7 on it is 8.7.4. So 8.6.5 returns 8.6.10,
            // 8.7.2 returns 8.7.4, 8.7.5 returns itself, and 0.0 returns 8.6.10.
            if (krcVersion < new Version(8, 7)) {
                return krcVersion >= new Version(8, 6, 10) ? krcVersion : new Version(8, 6, 10);
            }
            return krcVersion >= new Version(8, 7, 4) ? krcVersion : new Version(8, 7, 4);
        }

        public bool IsMultiTransformationKinematicSupported() {
            // Supported exactly when the nearest supported version is the controller's own
            // version.
            return GetNearestMultiTransformationSupportedKssVersion() == krcVersion;
        }

        public bool HasMachinesWithNotSupportedMultiTransformationKinematics(
            out IList<IKinematicMachine> notSupportedMachines, out Version nearestSupportedVersion) {
            nearestSupportedVersion = GetNearestMultiTransformationSupportedKssVersion();
            if (krcVersion == nearestSupportedVersion) {
                // An empty list, not null, is returned when the version is supported.
                notSupportedMachines=new List<IKinematicMachine>();
                return false;
            }
            // Collects every active machine that is a multi-transformation kinematic, conveyors
            // included.
            notSupportedMachines = Controller.ActiveDevices.OfType<IKinematicMachine>().Where(m => m.IsMultiTrafoKinematic()).ToList();
            return notSupportedMachines.Count > 0;
        }

        bool ControllerHasDrivesWithUnsupportedIntermediateCircuitVoltage(out IList<IDrive> mismatchingDrives) {
            mismatchingDrives = new List<IDrive>();
            // Unlike the supply voltage checks, conveyors are included here.
            foreach (IKinematicMachine machine in Controller.ActiveDevices.OfType<IKinematicMachine>()) {
                int intermediateCircuitVoltage = madaServices.GetIntermediateCircuitVoltage(machine);
                foreach (IKinematicNode node in machine.KinematicNodes) {
                    if (node.MasterDrive != null) {
                        IList<IMotorExpression> motorExpressions =
                            madaServices.GetAvailableMotorExpressions(node.MasterDrive, intermediateCircuitVoltage);
                        // A drive mismatches when no motor expression is available at its
                        // machine's intermediate circuit voltage. A drive that is master of
                        // several nodes can be added more than once;
                        // GetNamesOfTheMismatchingDrives later deduplicates by display name.
                        if (motorExpressions == null || motorExpressions.Count == 0) {
                            mismatchingDrives.Add(node.MasterDrive);
                        }
                    }
                }
            }
            return mismatchingDrives.Any();
        }

        int GetIntegerValue(SupplyVoltage supplyVoltage) {
            // The underlying enum integer is treated as an offset from 400 volts.
            return (int) supplyVoltage + 400;
        }

        IEnumerable<IKinematicNode> GetInvalidPositionedKrcNodes(IEnumerable<IKinematicMachine> machines) {
            // The counter runs across machine boundaries, so the first six nodes overall are
            // allowed wherever they sit. With machines of four nodes each, only the last two nodes
            // of the second machine are checked.
            var cnt = 0;
            foreach (IKinematicMachine kinematic in machines) {
                foreach (IKinematicNode kinematicNode in kinematic.KinematicNodes) {
                    if (++cnt <= 6) {
                        continue;
                    }
                    if (IsKrcControlledNode(kinematicNode)) {
                        yield return kinematicNode;
                    }
                }
            }
        }

        bool IsKrcControlledKinematic(IKinematicMachine kinematic) {
            return madaServices.GetKinematicMachineServices(kinematic).ContainsKrcInterpolatorAxes();
        }

        bool IsKrcControlledNode(IKinematicNode node) {
            return madaServices.GetKinematicNodeService(node).IsKrcInterpolatorAxis();
        }

        bool ForceMultiTransformationKinematicSupport() {
            // A missing, blank or unparsable setting means false. Boolean.TryParse accepts "true"
            // in any letter case.
            string setting = ConfigurationManager.AppSettings.Get("ForceMultiTransformationKinematicSupport");
            if (string.IsNullOrWhiteSpace(setting)) {
                return false;
            }
            bool forceSupport;
            return Boolean.TryParse(setting, out forceSupport) && forceSupport;
        }

        public IEnumerable<IKinematicMachine> GetIncompatibleMachines() {
            // Lazily yielded, so the check reruns on each enumeration. Only the robots and the
            // KRC-controlled external kinematics are checked.
            IEnumerable<IKinematicMachine> machines =
                Robots.Concat(ExternalKinematics.Where(IsKrcControlledKinematic));
            foreach (IKinematicMachine machine in machines) {
                if (!IsMachineDataCompatible(machine, Controller)) {
                    yield return machine;
                }
            }
        }

        public static bool IsMachineDataCompatible(IKinematicMachine kinematicMachine, IDeviceController controller) {
            // Controller-independent machine data is accepted at once.
            if (ElementVersionCheck.IsControllerIndependent(kinematicMachine)) {
                return true;
            }
            
            TargetIdentifier targetIdentifier = TargetIdentifier.For(controller.GetControllerGenerationType().ToControllerGeneration(),
                controller.GetControllerFirmwareType().ToFirmwareType(),
                controller.FirmwareVersion,
                controller.GetVoltage().ToModelSupplyVoltage());

            // Matching variant information for the controller's generation, firmware type,
            // firmware version and voltage is accepted without further checks.
            if (VariantSelector.IsCompatibleWith(kinematicMachine.GetVariantInformation(), targetIdentifier)) {
                return true;
            }

            // The legacy fallback applies only to machine data older than 8.5 on non-Sunrise
            // controllers. Firmware 8.7 or newer uses the C5 check, 8.3 up to 8.7 uses the 8.3
            // check, and older firmware needs machine data below 8.3. For example, machine data
            // 8.2 on firmware 8.1 passes, but 8.4 on 8.1 fails.
            if (kinematicMachine.Version < new Version(8, 5) && !controller.IsSunriseController()) {
                Version fwVersion = controller.GetFirmwareVersion();
                if (fwVersion >= new Version(8, 7)) {
                    return ElementVersionCheck.IsValidForC5Controllers(kinematicMachine);
                }

                if ((fwVersion >= new Version(8, 3) && fwVersion < new Version(8, 7))) {
                    return ElementVersionCheck.IsValidFor83Controllers(kinematicMachine);
                }

                return kinematicMachine.Version < new Version(8, 3);
            }
            // Newer machine data, or any data on a Sunrise controller, that failed the variant
            // match is incompatible.
            return false;
        }
    }
}
