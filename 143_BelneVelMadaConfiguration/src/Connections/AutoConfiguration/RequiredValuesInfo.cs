/*
 * Works out the hardware a set of kinematic machines needs: drive channel currents, ballast
 * resistor power, position and force sensor channel counts, preferred force sensors and, for
 * robots, RDC types. CalculateRequired builds one instance by walking each machine's position
 * trackers and each node's drives, reading parameters through the factory and services passed in.
 * It then walks the coupling groups, which stand in for their coupled nodes' per-drive entries.
 * The properties have private setters and are filled there; the combined current views are lazily
 * built, cached concatenations of the live lists. ToString formats the main totals.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;

namespace BelneVel.MadaConfiguration.Connections.AutoConfiguration
{
    internal class RequiredValuesInfo
    {
        /// <summary>
        /// Private, so instances come only from CalculateRequired; the capacities are initial
        /// sizes, and the lists grow past them.
        /// </summary>
        private RequiredValuesInfo()
        {
            RobotWristAxesCurrent = new List<int>(3);
            RobotMainAxesCurrent = new List<int>(3);
            RequiredPositionSensorChannelsCount = 0;
            RequiredForceSensorChannelsCount = 0;
            RequiredBallastResistorPower = new List<int>(16);
            RequiredDriveChannelCurrents = new List<int>(16);
            PreferredForceSensors = new List<string>(2);
            RobotPositionSensors = new List<RdcType>(2);
            RequiredExternalDriveChannelCurrents = new List<int>(6);
        }

        public IList<int> RequiredDriveChannelCurrents { get; private set; }
        public IList<int> RequiredBallastResistorPower { get; private set; }
        public int RequiredPositionSensorChannelsCount { get; private set; }
        public int RequiredForceSensorChannelsCount { get; private set; }
        public IList<int> RobotMainAxesCurrent { get; private set; }
        public IList<int> RobotWristAxesCurrent { get; private set; }
        public IList<int> RequiredExternalDriveChannelCurrents { get; private set; }

        /// <summary>
        /// Cached lazy view of the main, wrist and external currents in that order; it reflects
        /// later additions to those lists.
        /// </summary>
        private IEnumerable<int> allRequiredDriveChannelCurrents;
        public IEnumerable<int> AllRequiredDriveChannelCurrents
        {
            get
            {
                return allRequiredDriveChannelCurrents ?? (allRequiredDriveChannelCurrents = RobotMainAxesCurrent
                    .Concat(RobotWristAxesCurrent)
                    .Concat(RequiredExternalDriveChannelCurrents));
            }
        }

        /// <summary>
        /// Caches a lazy Concat over the live lists, so later additions still show up when it is
        /// enumerated; the per-machine RDC count depends on that.
        /// </summary>
        private IEnumerable<int> allRequiredRobotChannelCurrents;
        public IEnumerable<int> AllRequiredRobotChannelCurrents
        {
            get
            {
                return allRequiredRobotChannelCurrents ?? (allRequiredRobotChannelCurrents = RobotMainAxesCurrent.Concat(RobotWristAxesCurrent));
            }
        }

        /// <summary>
        /// Counts the position tracker channels of machines that are not conveyors; it is set in
        /// SetPositionTrackerChannels.
        /// </summary>
        public int PreferredExternalPositionSensorsChannelCount { get; private set; }
        public IList<string> PreferredForceSensors { get; private set; }
        public IList<RdcType> RobotPositionSensors { get; private set; }

        /// <summary>
        /// For each machine: position trackers, then each node's force sensor and drives, then RDCs
        /// if it is a robot. Coupling groups are handled after all machines. Each adds one position
        /// sensor channel, one ballast entry and at most one current and one force sensor.
        /// </summary>
        public static RequiredValuesInfo CalculateRequired(ICollection<IKinematicMachine> kinematicMachines, IMadaServicesFactory madaFactory, IMadaServices madaServices)
        {
            var required = new RequiredValuesInfo();

            foreach (var kinematicMachine in kinematicMachines)
            {
                // Decides below whether currents go to the main and wrist lists or to the external
                // list.
                var isRobot = madaServices.GetKinematicMachineServices(kinematicMachine).IsRobot();

                // Special handling for position sensors (PTRs).
                // These don't have an own drive, hence they will not be iterated over below.
                SetPositionTrackerChannels(required, kinematicMachine, madaServices);

                var kinematicMachineParametersKrc = madaFactory.GetParameters<IKinematicMachineParametersKrc>(kinematicMachine, madaServices.EnvironmentContext);


                // Iterates across kinematic nodes, assuming 6 axes per KinematicMachine in this order:
                // A1, A2, A3, A4, A5, A6 with A1-A3 being main axes, everything else wrist axes
                var robotChannelCurrentsBefore = required.AllRequiredRobotChannelCurrents.Count();
                int curNodeIdx = 0;
                foreach (var kinematicNode in kinematicMachine.KinematicNodes)
                {
                    // Incremented before use, so the first node is 1; every drive of nodes 1 to 3
                    // goes to the main list, and drives of later nodes go to the wrist list.
                    curNodeIdx++;

                    // Coupled nodes add no per-drive position sensor, drive channel or ballast
                    // entries; their coupling group adds these once in the loop after the
                    // machines.
                    var isCoupled = madaServices.IsCouplingNode(kinematicNode);

                    // forces only for non-coupling nodes
                    if (!isCoupled && ForceSensorHelper.IsForceControlled(kinematicNode))
                    {
                        var requiredForceSensor = ForceSensorHelper.GetPreferredForceSensor(kinematicNode);
                        if (!string.IsNullOrEmpty(requiredForceSensor))
                        {
                            required.RequiredForceSensorChannelsCount++;
                            required.PreferredForceSensors.Add(requiredForceSensor);
                        }
                    }

                    foreach (var drive in kinematicNode.GetDrives().ToList())
                    {
                        // Simulated drives add nothing at all.
                        if (IsDriveSimulated(madaServices, drive))
                            continue;

                        if (!isCoupled)
                        {
                            required.RequiredPositionSensorChannelsCount++;
                        }

                        // A drive without a minimum current still counts its position sensor
                        // channel but adds no current or ballast entry.
                        var drivePower = madaServices.GetMinimumRequiredCurrent(drive);
                        if (drivePower.HasValue)
                        {
                            if (!isCoupled)
                            {
                                // Drive currents and ballast entries are added in pairs here, one
                                // pair per non-coupled drive.
                                required.RequiredDriveChannelCurrents.Add(drivePower.Value);
                                // A missing ballast pack counts as 0, as in the
                                // coupling-group loop below.
                                required.RequiredBallastResistorPower.Add(kinematicMachineParametersKrc.RequiredBallastResistorPack?.Value ?? 0);
                                if (!isRobot)
                                {
                                    required.RequiredExternalDriveChannelCurrents.Add(drivePower.Value);
                                }
                            }
                            // Robot currents are recorded even for coupled nodes, so coupled robot
                            // axes still count toward the RDCs.
                            if (isRobot)
                            {
                                if (curNodeIdx <= 3)
                                {
                                    required.RobotMainAxesCurrent.Add(drivePower.Value);
                                }
                                else
                                {
                                    required.RobotWristAxesCurrent.Add(drivePower.Value);
                                }
                            }
                        }

                        // is there an external position sensor?
                        if (!isCoupled)
                        {
                            // Only the first sink on the ResolverMotorLink connection is checked.
                            var resolverController = drive.GetConnectionSinks<IControllerComponent, IInterfaceConnection>("ResolverMotorLink")
                                .FirstOrDefault();
                            if (resolverController != null && resolverController.ComponentType == "ExternalResolver")
                            {
                                required.RequiredPositionSensorChannelsCount++;
                            }
                        }                        
                    }
                }    

                // Position sensors for robots depend on the TW/RDC type
                if (isRobot)
                {
                    // RobotPositionSensors
                    var positionSensorsNeeded = required.AllRequiredRobotChannelCurrents.Count() - robotChannelCurrentsBefore;
                    // Adds RDCs until their channels cover the robot axis count. Example: 6 robot
                    // currents and 8 channels per RDC gives one RDC. A zero channel count would
                    // never end this loop. Only this robot's axis currents are counted.
                    var preferredRdc = kinematicMachine.GetPreferredRdc();
                    while (positionSensorsNeeded > 0)
                    {
                        required.RobotPositionSensors.Add(preferredRdc);
                        positionSensorsNeeded -= preferredRdc.PositionSensorChannelCount();
                    }
                }            
            }

            // coupling groups
            foreach (var couplingGroup in madaServices.GetCouplingGroups(kinematicMachines))
            {
                // position sensor
                required.RequiredPositionSensorChannelsCount++;

                // Max over nullable ints skips nulls: currents 20, null and 35 give 35. It is null
                // only when no node has a value or the group is empty.
                var drivePower = couplingGroup.Nodes
                     .Select(x => madaServices.GetMinimumRequiredCurrent(x.MasterDrive)).Max();
                if (drivePower.HasValue)
                {
                    required.RequiredDriveChannelCurrents.Add(drivePower.Value);
                    // A group containing any node of a robot machine is not counted as external.
                    if (!IsCouplingGroupWithRobotAxis(couplingGroup))
                    {
                        required.RequiredExternalDriveChannelCurrents.Add(drivePower.Value);
                    }
                }

                // Takes the largest pack over the group's machines, or 0 when none has one; e.g.
                // packs 2 and 5 give 5. It is added even when drivePower is null, so this list can
                // grow longer than RequiredDriveChannelCurrents.
                var ballastPowerLevel = 0;
                foreach (var kinematicNode  in couplingGroup.Nodes)
                {
                    var kinematicMachineParametersKrc = madaFactory.GetParameters<IKinematicMachineParametersKrc>(kinematicNode.KinematicMachine, madaServices.EnvironmentContext);
                    if (kinematicMachineParametersKrc.RequiredBallastResistorPack != null)
                    {
                        ballastPowerLevel = System.Math.Max(ballastPowerLevel, kinematicMachineParametersKrc.RequiredBallastResistorPack.Value);
                    }
                }

                required.RequiredBallastResistorPower.Add(ballastPowerLevel);

                // forces
                if (couplingGroup.Nodes.Any(ForceSensorHelper.IsForceControlled))
                {
                    var requiredForceSensor = couplingGroup.Nodes
                        .Select(ForceSensorHelper.GetPreferredForceSensor).FirstOrDefault(fs => !string.IsNullOrEmpty(fs));
                    if (!string.IsNullOrEmpty(requiredForceSensor))
                    {
                        required.RequiredForceSensorChannelsCount++;
                        required.PreferredForceSensors.Add(requiredForceSensor);
                    }
                }
            }

            return required;
        }

        /// <summary>
        /// A drive counts as real when there is no parameters factory or its simulation mode is
        /// Off. Otherwise it is simulated only if no ServoBrake or Resolver group connection is
        /// user-defined.
        /// </summary>
        private static bool IsDriveSimulated(IMadaServices madaServices, IDrive drive)
        {
            if (madaServices.ParametersFactory == null)
            {
                return false;
            }
            var driveParameters = madaServices.ParametersFactory.GetParameters<IDriveParameters>(drive, madaServices.EnvironmentContext);
            if (driveParameters.MotionDriverSimulation.Value == DriveSimulationMode.Off)
                return false;

            return !ConnectionHelper.GetConnectionIdsForGroupId("ServoBrake")
                        .Any(conn => drive.GetConnections<IInterfaceConnection>(conn).Any(i => i.IsUserDefined))
                   &&
                   !ConnectionHelper.GetConnectionIdsForGroupId("Resolver")
                       .Any(conn => drive.GetConnections<IInterfaceConnection>(conn).Any(i => i.IsUserDefined));
        }

        /// <summary>
        /// Joins items with ", ": [3, 5] gives "3, 5", and an empty list gives an empty string.
        /// </summary>
        private static string ToReadable(System.Collections.IEnumerable list)
        {
            var sb = new StringBuilder();
            foreach (var curItem in list) 
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(curItem);
            }
            return sb.ToString();
        }

        private static void SetPositionTrackerChannels(RequiredValuesInfo required, IKinematicMachine kinematicMachine,
            IMadaServices madaServices)
        {
            var ptrCount = PositionSensorHelper.GetPositionTrackerCount(kinematicMachine, madaServices);
            if (ptrCount == 0)
                return;

            // All trackers add to the channel total; only non-conveyor ones add to the preferred
            // external count.
            required.RequiredPositionSensorChannelsCount += ptrCount;
            if (!madaServices.IsConveyor(kinematicMachine))
            {
                required.PreferredExternalPositionSensorsChannelCount += ptrCount;
            }
        }

        private static bool IsCouplingGroupWithRobotAxis(CouplingGroup couplingGroup)
        {
            // Nodes without a machine are skipped; this uses the machine's own IsRobot property
            // rather than the services' IsRobot() used per machine.
            return couplingGroup.Nodes.Where(n => n.KinematicMachine != null)
                    .Any(kinematicNode => kinematicNode.KinematicMachine.IsRobot);
        }

        public override string ToString()
        {
            // Leaves out the force sensor, external current and preferred external channel values.
            return $"RequiredPositionSensorChannels: {RequiredPositionSensorChannelsCount}, RobotPositionSensors: [{ToReadable(RobotPositionSensors)}], RequiredDriveChannelCurrents: [{ToReadable(RequiredDriveChannelCurrents)}], RobotMainAxesCurrent: [{ToReadable(RobotMainAxesCurrent)}], RobotWristAxesCurrent: [{ToReadable(RobotWristAxesCurrent)}], RequiredBallastResistorPower: [{ToReadable(RequiredBallastResistorPower)}]";
        }
    }
}
