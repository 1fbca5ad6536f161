using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Generators
{
    /// <summary>
    /// Represents a typed <see cref="IControllerGenerationContext"/>.
    /// </summary>
    public class ControllerGenerationContext : IControllerGenerationContext
    {
        /// <summary>
        /// Order of the steps matters: the firmware version is validated first, ids must be unique
        /// before the reverse map is built, and CheckRelations runs last because it reads both
        /// dictionaries. Any failed check throws MadaGenerationDataValidationException and no
        /// context is created.
        /// </summary>
        private ControllerGenerationContext(Controller controller)
        {
            Controller = controller;
            FirmwareVersion = CheckVersion(controller.FirmwareVersion);
            MachinesById = InitMachines();
            // Reverse lookup used by the relation queries; ToDictionary throws ArgumentException
            // if the same variant is listed under two ids.
            IdsByMachine = MachinesById.ToDictionary(p => p.Value, p => p.Key);
            Robot = CheckForSingleRobot();
            // Keeps the order of Controller.Machines, which fixes the E-axis numbering and the
            // chain numbers of dynamic data machines.
            ExternalKinematics = Controller.Machines.Select(r => r.Variant).Where(m => !m.IsRobot()).ToList();
            // The robot is always the first entry, followed by the external kinematics.
            AllMachines = new List<MachineVariant> { Robot };
            AllMachines.AddRange(ExternalKinematics);
            CheckRelations();
        }

        /// <summary>
        /// Gets the controller configuration.
        /// </summary>
        public Controller Controller { get; }

        /// <summary>
        /// Gets the controller firmware version.
        /// </summary>
        public Version FirmwareVersion { get; }

        /// <summary>
        /// Gets the robot.
        /// </summary>
        public MachineVariant Robot { get; }

        /// <summary>
        /// Gets the list of external kinematics.
        /// </summary>
        public IList<MachineVariant> ExternalKinematics { get; }

        /// <summary>
        /// Gets the list of all machines.
        /// </summary>
        public IList<MachineVariant> AllMachines { get; }

        /// <summary>
        /// Gets the root machine of the given machine.
        /// </summary>
        /// <param name="machine">The machine.</param>
        /// <returns></returns>
        public MachineVariant GetRootMachine(MachineVariant machine)
        {
            // CheckRelations guarantees at most one flange root per machine, so SingleOrDefault
            // does not throw here; null means the machine sits on no other machine.
            return GetRootMachines(machine).SingleOrDefault();
        }

        /// <summary>
        /// Gets the chain of root machines of the given machine.
        /// </summary>
        /// <param name="machine">The machine.</param>
        /// <returns>A list containing the chain of root machines of the given machine. The root machine of the given machine is returned as first element of the list, followed by the root machine of the root machine and so on.</returns>
        public IList<MachineVariant> GetRootMachinesChain(MachineVariant machine)
        {
            var result = new List<MachineVariant>();
            // Walks outward until a machine has no root. Example: a tool on a robot on a linear
            // unit gives [robot, linear unit] for the tool.
            for (var current = GetRootMachine(machine); current != null; current = GetRootMachine(current))
            {
                result.Add(current);
            }
            return result;
        }

        /// <summary>
        /// Gets all machines attached flange wise to the given machine.
        /// </summary>
        /// <param name="machine">The machine.</param>
        /// <returns></returns>
        public IEnumerable<MachineVariant> GetAttachedMachines(MachineVariant machine)
        {
            // In a flange relation the parent is mounted on the child, so this returns the parents
            // whose child is the given machine. Throws KeyNotFoundException for a machine that is
            // not part of the controller.
            return Controller.Relations
                .Where(r => r.Type == MachineRelationType.AttachedToFlange)
                .Where(r => r.ChildVariantId.Equals(IdsByMachine[machine]))
                .Select(r => MachinesById[r.ParentVariantId]);
        }

        /// <summary>
        /// Gets all machines coupled attached via bus to the given machine.
        /// </summary>
        /// <param name="machine">The machine.</param>
        /// <returns></returns>
        public IEnumerable<MachineVariant> GetCoupledMachines(MachineVariant machine)
        {
            // Bus coupling is read the other way round: the given machine is the parent and the
            // coupled machines are its children.
            return Controller.Relations
                .Where(r => r.Type == MachineRelationType.CoupledViaBus)
                .Where(r => r.ParentVariantId.Equals(IdsByMachine[machine]))
                .Select(r => MachinesById[r.ChildVariantId]);
        }

        /// <summary>
        /// Gets all axes of all machines in the order of their krc axis numbering.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Axis> GetKrcAxes()
        {
            // Robot axes come first, then external axes in ExternalKinematics order;
            // GetKrcAxisNumber and GetKrcAxisName depend on this order.
            foreach (var axis in Robot.Axes)
            {
                yield return axis;
            }

            foreach (var machine in ExternalKinematics)
            {
                foreach (var axis in machine.Axes)
                {
                    yield return axis;
                }
            }
        }

        /// <summary>
        /// Gets the KRC axis number of the given axis.
        /// </summary>
        /// <param name="axis">The axis.</param>
        /// <returns></returns>
        public int GetKrcAxisNumber(Axis axis)
        {
            // One-based position in GetKrcAxes, or -1 if the axis belongs to no machine. Example:
            // with a six-axis robot, the second axis of the first external machine is 8.
            var axisIndex = 0;
            foreach (var a in GetKrcAxes())
            {
                if (a == axis)
                {
                    return axisIndex + 1;
                }

                axisIndex++;
            }

            return -1;
        }

        /// <summary>
        /// Gets the KRC axis name of the given axis.
        /// </summary>
        /// <param name="axis">The axis.</param>
        /// <returns></returns>
        public string GetKrcAxisName(Axis axis)
        {
            // Robot axes are named A1, A2 and so on; external axes are E1, E2 and so on, counted
            // across all external machines, so two one-axis external machines give E1 and E2. Null
            // if the axis is not found.
            var axisIndex = 0;
            foreach (var a in Robot.Axes)
            {
                if (a == axis) return "A" + (axisIndex + 1);
                axisIndex++;
            }

            axisIndex = 0;
            foreach (var machine in ExternalKinematics)
            {
                foreach (var a in machine.Axes)
                {
                    if (a == axis) return "E" + (axisIndex + 1);
                    axisIndex++;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the files catalog of the given machine if exists, otherwise null.
        /// </summary>
        /// <param name="machine">The machine.</param>
        /// <returns></returns>
        public IFilesCatalog GetFilesCatalog(MachineVariant machine)
        {
            return machine.Resources?.GetFilesCatalog();
        }

        /// <summary>
        /// Gets all controller bus connections containing the given machine drive.
        /// </summary>
        /// <param name="machine">The machine.</param>
        /// <param name="axis">The axis.</param>
        /// <param name="drive">The drive.</param>
        /// <returns></returns>
        public IEnumerable<ControllerBusConnection> GetControllerBusConnections(MachineVariant machine, Axis axis, Drive drive)
        {
            // The reference holds positions within the machine and within the axis; IndexOf yields
            // -1 when the axis or drive is absent.
            var variantId = IdsByMachine[machine];
            var axisIndex = GetAxisIndex(machine, axis);
            var driveIndex = GetDriveIndex(axis, drive);
            var reference = new DriveReference { VariantId = variantId, AxisIndex = axisIndex, DriveIndex = driveIndex };
            // Connections where the drive is the source are yielded before those where it is the
            // target; a connection whose source and target both equal the reference is yielded
            // twice.
            foreach (var busConnection in Controller.ControllerBusConnections)
            {
                if (busConnection.SourceDrive != null && busConnection.SourceDrive.Equals(reference))
                {
                    yield return busConnection;
                }
            }

            foreach (var busConnection in Controller.ControllerBusConnections)
            {
                if (busConnection.TargetDrive != null && busConnection.TargetDrive.Equals(reference))
                {
                    yield return busConnection;
                }
            }
        }

        /// <summary>
        /// Gets a dictionary containing the database ids of all machine variants.
        /// </summary>
        public IDictionary<MachineVariant, string> IdsByMachine { get; }

        /// <summary>
        /// Gets a dictionary containing all machine variants.
        /// </summary>
        public IDictionary<string, MachineVariant> MachinesById { get; }

        /// <summary>
        /// Creates a new instance of <see cref="ControllerGenerationContext"/>.
        /// </summary>
        /// <param name="controller">The controller configuration.</param>
        /// <returns></returns>
        public static ControllerGenerationContext Create(Controller controller)
        {
            return new ControllerGenerationContext(controller);
        }

        private static int GetDriveIndex(Axis axis, Drive drive)
        {
            return axis.GetAllDrives().ToList().IndexOf(drive);
        }

        private static int GetAxisIndex(MachineVariant machine, Axis axis)
        {
            return machine.Axes.IndexOf(axis);
        }

        private static Version CheckVersion(string controllerFirmwareVersion)
        {
            if (string.IsNullOrWhiteSpace(controllerFirmwareVersion))
            {
                throw new MadaGenerationDataValidationException("Controller version is not set.", DataValidationError.UnsetControllerVersion);
            }

            // Version.TryParse needs two to four numeric parts, so "8" is rejected while "8.5" or
            // "8.5.3" are accepted.
            if (!Version.TryParse(controllerFirmwareVersion, out var result))
            {
                throw new MadaGenerationDataValidationException("Invalid controller version.", DataValidationError.InvalidControllerVersion);
            }

            return result;
        }

        private IDictionary<string, MachineVariant> InitMachines()
        {
            var result = new Dictionary<string, MachineVariant>();
            foreach (var machine in Controller.Machines)
            {
                // Only null or empty ids are rejected; ids are compared case-sensitively, so "a"
                // and "A" count as different.
                if (string.IsNullOrEmpty(machine.Id))
                {
                    throw new MadaGenerationDataValidationException("Id not set for machine " + machine.Variant.VariantDisplayName + ".", DataValidationError.UnsetMachineId);
                }

                if (result.ContainsKey(machine.Id))
                {
                    throw new MadaGenerationDataValidationException("Id " + machine.Id + " is used for more machines.", DataValidationError.ConflictingMachineIds);
                }

                result.Add(machine.Id, machine.Variant);
            }

            return result;
        }

        private MachineVariant CheckForSingleRobot()
        {
            var robots = Controller.Machines.Select(r => r.Variant).Where(r => r.IsRobot()).ToList();
            // Exactly one robot is required; every other machine is treated as external
            // kinematics.
            if (robots.Count > 1)
            {
                throw new MadaGenerationDataValidationException("Mutliple robots are not supported.", DataValidationError.MultipleRobotsDefined);
            }

            if (robots.Count == 0)
            {
                throw new MadaGenerationDataValidationException("No robot defined.", DataValidationError.NoRobotDefined);
            }

            return robots[0];
        }

        private void CheckRelations()
        {
            // Ensures every relation id resolves, so the MachinesById lookups in the relation
            // queries cannot fail afterwards.
            foreach (var relation in Controller.Relations)
            {
                if (!MachinesById.ContainsKey(relation.ParentVariantId))
                {
                    throw new MadaGenerationDataValidationException("Variant id " + relation.ParentVariantId + " in relation is not found in the machines list.", DataValidationError.MachineIdNotFound);
                }

                if (!MachinesById.ContainsKey(relation.ChildVariantId))
                {
                    throw new MadaGenerationDataValidationException("Variant id " + relation.ChildVariantId + " in relation is not found in the machines list.", DataValidationError.MachineIdNotFound);
                }
            }

            foreach (var machine in Controller.Machines)
            {
                // A machine may sit on at most one flange; GetRootMachine relies on this.
                if (GetRootMachines(machine.Variant).Count() > 1)
                {
                    throw new MadaGenerationDataValidationException("Machine with id " + machine.Variant.VariantDisplayName + " is attached to multiple flanges.", DataValidationError.NotSupportedMachineRelation);
                }
            }
        }

        private IEnumerable<MachineVariant> GetRootMachines(MachineVariant machine)
        {
            return Controller.Relations
                .Where(r => r.Type == MachineRelationType.AttachedToFlange)
                .Where(r => r.ParentVariantId.Equals(IdsByMachine[machine]))
                .Select(r => MachinesById[r.ChildVariantId]);
        }
    }
}
