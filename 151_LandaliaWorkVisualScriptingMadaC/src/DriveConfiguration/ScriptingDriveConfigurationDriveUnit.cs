/*
 * Represents one drive unit of the drive configuration as a type plus an ordered list of drive
 * references, created only through factories for conveyor, coupling group and single drive view
 * model nodes. Each factory wraps the kinematic machine, and for groups and drives also the drive,
 * in scripting objects using the container and its domain object service. The unit name comes from
 * those references or, for a conveyor, from the machine. Its own Equals overload compares type and
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration;
using Landalia.WorkVisual.Scripting.Extensions;
using Landalia.WorkVisual.ScriptingComponent.ScriptingObjects;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration
{
    internal sealed class ScriptingDriveConfigurationDriveUnit : ScriptingDriveConfigurationNode,
        IScriptingDriveConfigurationDriveUnit
    {
        private ScriptingDriveConfigurationDriveUnit([NotNull] IContainer container, [NotNull] NodeViewModel originalNode,
            DriveUnitType type, string name, IReadOnlyList<IScriptingDriveConfigurationDriveReference> drives) :
            base(originalNode, name, container)
        {
            Type = type;
            Drives = drives;
        }

        public DriveUnitType Type { get; }

        public IReadOnlyList<IScriptingDriveConfigurationDriveReference> Drives { get; }

        public static IScriptingDriveConfigurationDriveUnit FromConveyor([NotNull] ConveyorViewModel node,
            [NotNull] IContainer container)
        {
            // The conveyor's domain object is cast directly to IKinematicMachine, and its single
            // reference carries no drive.
            var machine = new ScriptingMachine(container, (IKinematicMachine)node.DomainObject,
                container.Resolve<IDomainObjectService>());
            var scriptingDrive = new ScriptingDriveConfigurationDriveReference(machine, null);
            var drives = new[] { scriptingDrive };
            return new ScriptingDriveConfigurationDriveUnit(
                container: container,
                originalNode: node,
                type: DriveUnitType.Conveyor,
                name: machine.DisplayName,
                drives: drives);
        }

        public static IScriptingDriveConfigurationDriveUnit FromCouplingGroup([NotNull] CouplingGroupNodeViewModel node,
            [NotNull] IContainer container)
        {
            var drives = new List<IScriptingDriveConfigurationDriveReference>();
            // One reference is added per child in GroupNodes order; each child's machine is found
            // through its drive's kinematic node, so children may belong to different machines.
            foreach (CouplingNodeViewModel childNode in node.GroupNodes)
            {
                IDrive drive = childNode.Drive;
                IKinematicMachine machine = drive.GetNode().KinematicMachine;
                var scriptingMachine = new ScriptingMachine(container, machine, container.Resolve<IDomainObjectService>());
                var scriptingDrive = new ScriptingDrive(container, drive);
                var couplingReference = new ScriptingDriveConfigurationDriveReference(scriptingMachine, scriptingDrive);
                drives.Add(couplingReference);
            }

            // Reference names are joined in group order, e.g. "Robot.A1" and "Robot.A2" give
            // "{Robot.A1, Robot.A2}", and a group with no children gives "{}".
            string name = "{" + string.Join(", ", drives.Select(d => d.Name)) + "}";
            return new ScriptingDriveConfigurationDriveUnit(
                container: container,
                originalNode: node,
                type: DriveUnitType.CouplingGroup,
                name: name,
                drives: drives);
        }

        public static IScriptingDriveConfigurationDriveUnit FromDrive([NotNull] DriveNodeViewModel node,
            [NotNull] IContainer container)
        {
            // The machine is reached from the drive through its kinematic node, so the unit shares
            // the reference's name, e.g. "Robot.A1".
            IDrive drive = node.Drive;
            IKinematicMachine machine = drive.GetNode().KinematicMachine;
            var scriptingMachine = new ScriptingMachine(container, machine, container.Resolve<IDomainObjectService>());
            var scriptingDrive = new ScriptingDrive(container, drive);
            var reference = new ScriptingDriveConfigurationDriveReference(scriptingMachine, scriptingDrive);
            var drives = new[] { reference };
            return new ScriptingDriveConfigurationDriveUnit(
                container: container,
                originalNode: node,
                type: DriveUnitType.Drive,
                name: reference.Name,
                drives: drives);
        }

        /// <summary>
        /// This overload also compares Type, but only calls with a
        /// ScriptingDriveConfigurationDriveUnit argument reach it; == and Equals(object) go through
        /// the base class, which compares names alone.
        /// </summary>
        public bool Equals(ScriptingDriveConfigurationDriveUnit other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Type == other.Type && string.Equals(Name, other.Name);
        }

        public override string ToString()
        {
            // A single drive unit prints as e.g. "Robot.A1 [Drive]".
            return string.Format("{0} [{1}]", Name, Type);
        }
    }
}
