using System;
using System.Collections.Generic;
using System.Linq;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.UniqueNameBuilder;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// This command is used to define a motion relation between two physical objects, i.e. it defines which physical object
    /// is master and which is slave in a motion relation. The command can execute the following scenarios:
    /// - AttachToFlange
    /// - CoupleMathically
    /// </summary>
    public class DefineMotionRelationCommand : CommandBase, IDefineMotionRelationCommand
    {
        /// <summary>
        /// Offset stored by AttachToFlange for the flange binding; stays Frame.Zero when the command is
        /// run through the other entry points.
        /// </summary>
        private Frame _offset = Frame.Zero;

        public DefineMotionRelationCommand(IObjectStore objectStore) : base(objectStore)
        {
        }

        /// <summary>
        /// Sets only the command inputs; nothing is checked or changed until Execute runs.
        /// </summary>
        public DefineMotionRelationCommand(IObjectStore objectStore, MotionRelationType relationType, IKinematicMachine master, IPhysicalObject slave)
            : base(objectStore)
        {
            RelationType = relationType;
            Master = master;
            Slave = slave;
        }

        /// <summary>
        /// Gets or sets the <see cref="MotionRelationType"/>
        /// </summary>
        public MotionRelationType RelationType { get; set; }

        /// <summary>
        /// Gets or sets the master of the relation
        /// </summary>
        public IKinematicMachine Master { get; set; }

        /// <summary>
        /// Gets or sets the the slave of the relation
        /// </summary>
        public IPhysicalObject Slave { get; set; }

        #region ICommand

        /// <summary>
        /// Name of the command
        /// </summary>
        public override string CommandName
        {
            get
            {
                return "BelneVel.DefineMotionRelationCommand";
            }
        }

        #endregion

        #region IDefineMotionRelationCommand

        /// <summary>
        /// Attaches <paramref name="slave"/> to the flange of <paramref name="master" />.
        /// Throws an exception if <paramref name="slave"/> is not attachable to the flange of <paramref name="master"/>.
        /// </summary>
        /// <param name="master"></param>
        /// <param name="slave"></param>
        public void AttachToFlange(IKinematicMachine master, IPhysicalObject slave, Frame offset)
        {
            // The arguments are copied into the public properties so that DoExecute, which reads
            // only the properties, sees them.
            Master = master;
            Slave = slave;
            RelationType = MotionRelationType.AttachedToFlange;
            _offset = offset;
            Execute();
        }

        public void AttachToFlange(IKinematicMachine master, IPhysicalObject slave)
        {
            // Frame.Zero places the slave directly on the flange with no extra offset.
            AttachToFlange(master, slave, Frame.Zero);
        }

        /// <summary>
        /// Determines whether <paramref name="slave"/> is attachable to the flange of <paramref name="master"/>.
        /// </summary>
        /// <param name="master"></param>
        /// <param name="slave"></param>
        /// <returns>TRUE if <paramref name="slave"/> is attachable to the flange of <paramref name="master"/>, otherwise FALSE.</returns>
        public bool CanAttachToFlange(IKinematicMachine master, IPhysicalObject slave)
        {
            // the master/slave relation is identical for robot/tool, ecp/workpiece or smartservos/payload

            // check for the ActiveDevice, used by FrameReference and TcpReference during setting
            if ((master.Controller == null))
                return false;

            // check also for controller ownership  - but only for KinematicMachines in slave
            IKinematicMachine slaveMachine = slave as IKinematicMachine;
            // A slave machine on another controller cannot be driven from the master's controller,
            // so cross-controller attachment is refused.
            if (slaveMachine != null && slaveMachine.Controller != master.Controller)
                return false;

            // Either the master is a robot, or the slave must be a robot machine; two non-robots
            // never form a flange relation.
            if (!IsRobot(master))
            {
                if (slaveMachine == null || !IsRobot(slaveMachine))
                    return false;
            }

            // Equals rather than == so that an implementation's own identity rule decides whether
            // master and slave are the same object.
            if (!Equals(master, slave))
            {
                if (slave.GetParentKinematic() != null)
                {
                    // there's a parent whereas this parent should be removed
                    return false;
                }

                // Attaching the master's own parent would close a loop in the kinematic chain.
                if (master.GetParentKinematic() == slave)
                {
                    // slave is directly attached to master
                    return false;
                }

                // Coupling is checked in both directions, so an existing relation either way
                // blocks a new one.
                if (master.MotionMasters.Contains(slave) ||
                    (slaveMachine != null && slaveMachine.MotionMasters.Contains(master)))
                {
                    // already coupled
                    return false;
                }

                // Multi-trafo kinematics have several end nodes, so there is no single flange to
                // bind to.
                if (master.IsMultiTrafoKinematic() || (slaveMachine != null && slaveMachine.IsMultiTrafoKinematic()))
                {
                    // multitrafo kinematics can't be coupled
                    return false;
                }

                // else - attachable
                return true;
            }

            // slave can't be attached to itself
            return false;
        }

        /// <summary>
        /// Defines the teamwork and mathematical coupling betwen master and slave
        /// </summary>
        /// <param name="master"></param>
        /// <param name="slave"></param>
        public void CoupleMathematically(IKinematicMachine master, IKinematicMachine slave)
        {
            Master = master;
            Slave = slave;
            RelationType = MotionRelationType.CoupledMathematically;
            Execute();
        }

        /// <summary>
        /// Determines whether <paramref name="master"/> and <paramref name="slave"/> can be mathematically coupled.
        /// </summary>
        /// <param name="master"></param>
        /// <param name="slave"></param>
        /// <returns>TRUE if master and slave are mathematically couplable, otherwise FALSE.</returns>
        public bool CanCoupleMathematically(IKinematicMachine master, IKinematicMachine slave)
        {
            // Both arguments are checked for null here, unlike CanAttachToFlange, which
            // dereferences master directly.
            var ma = master;
            var sa = slave;

            if ((ma == null) || sa == null)
                return false;

            // check for the ActiveDevice, used by FrameReference and TcpReference during setting
            if ((ma.Controller == null) || (sa.Controller == null))
                return false;

            // Reference comparison; two distinct objects for the same machine would pass this
            // check.
            if (ma == sa)
            {
                // master slave coupling of one machine is not possible
                return false;
            }

            // Only the slave must be a robot; the master may be any kinematic machine, such as a
            // conveyor or positioner.
            if(!IsRobot(sa))
                return false;

            // Different controllers are allowed only when both belong to the same non-null team.
            if (!Equals(ma.Controller, sa.Controller))
            {
                // if there are no teams, they have to have the same controller
                if (ma.Controller.Team == null || sa.Controller.Team == null || !Equals(ma.Controller.Team, sa.Controller.Team))
                    return false;
            }

            if (sa.MotionMasters.Contains(ma))
            {
                // mathematically coupling is already done
                return false;
            }

            // reverse coupling is not allowed
            if (slave.GetParentKinematic() == master)
                return false;

            // Mirror of the check above: a master hanging under the slave would also create a
            // loop.
            if (master.GetParentKinematic() == slave)
                return false;

            // else - couplable
            return true;
        }
        #endregion

        #region CommandBase

        protected override void DoExecute()
        {
            // Both branches re-run the matching Can... check and throw InvalidOperationException
            // when it fails.
            switch (RelationType)
            {
                case MotionRelationType.AttachedToFlange:
                    ExecuteAttachToFlange(Master, Slave, _offset);
                    break;
                case MotionRelationType.CoupledMathematically:
                    // The cast assumes CoupledMathematically was set together with a
                    // kinematic-machine slave; any other slave throws InvalidCastException.
                    ExecuteMathematicallyCoupling(Master, (IKinematicMachine) Slave);
                    break;
                default:
                    // Reached only if RelationType holds a value outside the two handled cases.
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion

        private static bool IsRobot(IKinematicMachine machine)
        {
            // Note: check if the machine is really appropriate for using it as a robot
            // The case controller exsits but is not set yet can't be checked properly
            bool isRobotKinematic = machine.KinematikType == KinematicTypeEnum.Robot;
            // Without a firmware version either robot indicator is enough; for example a machine
            // with KinematikType Robot but IsRobot false counts as a robot.
            if (machine.Controller.FirmwareVersion == null)
                return isRobotKinematic || machine.IsRobot;

            // From firmware 8.3 on only the IsRobot flag counts, below it only the kinematic type;
            // for example "8.2" uses KinematikType. A non-numeric version string throws here.
            return new Version(machine.Controller.FirmwareVersion) >= new Version(8, 3) ? machine.IsRobot : isRobotKinematic;
        }

        private static void AddToolReferenceToController(IDeviceController controller, IGeometricTcp tcp)
        {
            // References are stored on the first robot the controller drives; with no robot on the
            // controller nothing is added.
            var robot = controller.ActiveDevices.OfType<IKinematicMachine>().FirstOrDefault(m => IsRobot(m));
            if (robot == null)
                return;

            // Only the first geometric state of the default end node receives references.
            var geoState = robot.GetDefaultEndnode().GeometricStates[0];

            // Existing reference to this tcp is kept, so calling this again adds no duplicate.
            if (geoState.TcpReferences.Any(r => r.Tcp == tcp))
                return;

            var name = tcp.IsRefPin() ? GetReferencePinName(tcp) : GetReferenceName(tcp);
            var tcpReference = AddPhysicalObjectToCellCommand.EnsureTcpReference(geoState, tcp, name);

            if (tcpReference != null)
            {
                // The cast assumes every TCP reference returned here is also a frame base
                // reference.
                var baseReference = (IFrameTcpBaseReference) tcpReference;
                // set default mirroring
                if (baseReference.Frame.IsEmpty)
                    baseReference.Frame = tcp.Offset;
            }
        }

        private static void AddFrameReferenceToController(IDeviceController controller, IGeometricFrame frame)
        {
            var robot = controller.ActiveDevices.OfType<IKinematicMachine>().FirstOrDefault(m => IsRobot(m));
            if (robot == null)
                return;

            var geoState = robot.GetDefaultEndnode().GeometricStates[0];

            // Same duplicate guard as for tools, matched by geometric frame.
            if (geoState.FrameReferences.Any(r => r.GeometricFrame == frame))
                return;

            // Frames hidden from the user get no reference.
            if (!frame.IsVisibleToUser())
                return;

            AddPhysicalObjectToCellCommand.EnsureFrameReference(geoState, frame, GetReferenceName(frame));
        }

        private static string GetReferencePinName(IGeometricTcp tcp)
        {
            string basename;
            // Names derive from the owning machine when there is one, otherwise from the physical
            // object itself.
            IKinematicMachine machine = GetParent<IKinematicMachine>(tcp);
            if (machine != null)
                basename = machine.DefaultName();
            else
                basename = tcp.PhysicalObject.DefaultName();

            IEnumerable<string> refPinNames;
            ICell cell = GetParent<ICell>(tcp);
            // Without a cell the base name is the only known name, so uniqueness is checked
            // against itself alone.
            if (cell != null)
                refPinNames = cell.PhysicalObjects.OfType<IKinematicMachine>().Select(m => m.DefaultName());
            else
                refPinNames = new[] { basename };

            // 24 is passed as the length limit for the generated name, the same as in both
            // GetReferenceName overloads.
            return ReferenceNameFinder.GetRefPinName(basename, refPinNames, 24);
        }

        /// <summary>
        /// returns an unique reference name from the proposed name and existing referencenames
        /// </summary>
        /// <param name="frame">the geometric frame to get a reference name</param>
        /// <returns>unique reference name</returns>
        private static string GetReferenceName(IGeometricFrame frame)
        {
            string basename;

            // reference names are created on cell level
            // before machine is added, getting owner machine and cell is impossible
            // tcp reference name is related to machine name, thus get machine name for default name
            IKinematicMachine machine = GetParent<IKinematicMachine>(frame);
            if (machine != null)
                basename = machine.DefaultName();
            else
                basename = frame.PhysicalObject.DefaultName();

            IEnumerable<string> referenceNames;
            ICell cell = GetParent<ICell>(frame);
            if (cell != null)
                referenceNames = cell.PhysicalObjects.OfType<IKinematicMachine>().Select(m => m.DefaultName());
            else
                referenceNames = new[] { basename };

            return ReferenceNameFinder.GetReferenceName(frame.DisplayName, basename, referenceNames,
                24);
        }

        /// <summary>
        /// returns an unique reference name from the proposed name and existing referencenames
        /// </summary>
        /// <param name="tcp">the tcp object to get a reference name</param>
        /// <returns>unique reference name</returns>
        private static string GetReferenceName(IGeometricTcp tcp)
        {
            string basename;
            // reference names are created on cell level
            // before machine is added, getting owner machine and cell is impossible
            // tcp reference name is related to machine name, thus get machine name for default name
            IKinematicMachine machine = GetParent<IKinematicMachine>(tcp);
            if (machine != null)
                basename = machine.DefaultName();
            else
                basename = tcp.PhysicalObject.DefaultName();

            IEnumerable<string> referenceNames;
            var parentCell = GetParent<ICell>(tcp);
            if (parentCell != null)
                referenceNames = parentCell.PhysicalObjects.OfType<IKinematicMachine>().Select(m => m.DefaultName());
            else
                referenceNames = new[] {basename};

            return ReferenceNameFinder.GetReferenceName(tcp.DisplayName, basename, referenceNames,
                24);
        }

        /// <summary>
        /// Returns the nearest ancestor of type T, excluding the child itself, or null when none
        /// exists.
        /// </summary>
        private static T GetParent<T>(IDomainObject child) where T : class, IDomainObject
        {
            var parent = child.Parent;
            while (parent != null)
            {
                if (parent is T)
                    break;
                parent = parent.Parent;
            }

            return parent as T;
        }

        private void ExecuteAttachToFlange(IKinematicMachine master, IPhysicalObject slave, Frame offset)
        {
            if (!CanAttachToFlange(master, slave))
                throw new InvalidOperationException("Slave is not attachable to master flange!");

            // The slave's first geometric state is re-parented; the list must not be empty.
            var slaveGeoState = slave.GeometricStates[0];

            var endnode = master.GetDefaultEndnode();
            // The slave hangs under the first frame reference of the master's default end node, so
            // that node must already have one.
            slaveGeoState.ParentFrame = endnode.GeometricStates[0].FrameReferences[0];

            slaveGeoState.Offset = offset;

            // If slave an instance of IKinematicMachine the default node will be bound...
            var machine = slave as IKinematicMachine;
            // A slave machine contributes the TCPs of its default end node, a plain object its own
            // TCPs.
            var connector = machine != null ? machine.GetDefaultEndnode().ToolsTcp : slave.ToolsTcp;

            // Tool references are only created for robot masters, since only they get references
            // on their controller.
            if (IsRobot(master))
            {
                foreach (var tcp in connector)
                {
                    // REF_PIN and Meas_Pin flags are copied to slave, we don't need them anymore
                    if (tcp.IsMeasurementPin() || tcp.IsRefPin())
                        continue;

                    AddToolReferenceToController(master.Controller, tcp);
                }
            }
        }

        private void ExecuteMathematicallyCoupling(IKinematicMachine master, IKinematicMachine slave)
        {
            if (!CanCoupleMathematically(master, slave))
                throw new InvalidOperationException("Master and slave could not be coupled mathematically!");

            // Without a team on both sides, or with a conveyor master, the coupling is done
            // through frame references alone; otherwise the robot team path is used.
            if (master.Controller.Team == null || slave.Controller.Team == null || IsConveyor(master))
            {
                ExecuteDefaultMathematicallyCoupling(master, slave);
            }
            else
            {
                ExecuteRoboTeamMathematicallyCoupling(master, slave);
            }

            var refs = slave.MotionMasters;
            if (refs != null && !refs.Contains(slave) && !Equals(slave, master))
            {
                // The master is recorded after the coupling work, so a failure above leaves
                // MotionMasters unchanged.
                refs.Add(master);
            }
            return;
        }

        private static void ExecuteDefaultMathematicallyCoupling(IKinematicMachine master, IKinematicMachine slave)
        {
            IList<IKinematicNode> endNodes;

            // A multi-trafo master exposes all its end nodes; otherwise only the default one is
            // used.
            if (!master.IsMultiTrafoKinematic())
                endNodes = new List<IKinematicNode> {master.GetDefaultEndnode()};
            else
                endNodes = master.GetEndNodes();

            var endpoints = endNodes.SelectMany(n => n.GeometricFrames);

            foreach (var tcp in endpoints)
            {
                // Every frame of these end nodes becomes a frame reference on the slave's
                // controller.
                AddFrameReferenceToController(slave.Controller, tcp);
            }
        }

        private void ExecuteRoboTeamMathematicallyCoupling(IKinematicMachine master, IKinematicMachine slave)
        {
            // if the robots have no (virtual) teach pendant they can be coupled in the teach pendant
            // so here the robots always have (virtual) teach pendants
            var command = new AddLkBaseCommand(ObjectStore)
            {
                MotionMaster = master,
                MotionSlave = slave
            };

            // Runs as a nested command on the same object store before any reference pins are
            // added.
            command.Execute();

            //  Referenced TCP deletion/change to changing only for config < ? 8.5
            if (IsReferencePinRequired(master.Controller) || IsReferencePinRequired(slave.Controller))
            {
                // add "pins" to the two machines with zero position
                // the pins are created to avoid the name bug (assume a robot change)
                var masterPinTcp = AddRefPinToMachine(master);
                // Each pin gets a tool reference on its own controller only when its machine is a
                // robot.
                if (IsRobot(master))
                {
                    AddToolReferenceToController(master.Controller, masterPinTcp);
                }

                var slavePinTcp = AddRefPinToMachine(slave);
                if (IsRobot(slave))
                {
                    AddToolReferenceToController(slave.Controller, slavePinTcp);
                }

                // The slave's controller also gets a reference to the master's pin so it can
                // relate to the master's position.
                AddToolReferenceToController(slave.Controller, masterPinTcp);
            }

            if (!Equals(master.Controller, slave.Controller))
            {
                // Robots on different controllers in one team need the shared pendant enabled.
                master.Controller.Team.IsSharedPendantDisabled = false;
            }
        }

        private static bool IsReferencePinRequired(IDeviceController controller)
        {
            // Missing firmware is treated like old firmware, so the pin path is taken.
            if (String.IsNullOrWhiteSpace(controller.FirmwareVersion))
            {
                // if robot has no controller, we must fall back to the pin solution!
                return true;
            }

            Version firmwareVersion;
            if (!Version.TryParse(controller.FirmwareVersion, out firmwareVersion))
            {
                // if robot has no valid version string, no controller must fall back to the pin solution!
                return true;
            }

            // For example "8.4.2" requires pins while "8.5" does not.
            return firmwareVersion < new Version(8, 5);
        }

        private IGeometricTcp AddRefPinToMachine(IKinematicMachine machine)
        {
            var tcpList = machine.GetDefaultEndnode().ToolsTcp;
            // An existing REF_PIN is reused, so repeated coupling never adds a second pin.
            var refPinTcp = tcpList.FirstOrDefault(t => t.IsRefPin());

            if (refPinTcp != null)
                return refPinTcp;

            refPinTcp = AtomModelExtensions.CreateDomainObject<IGeometricTcp>(ObjectStore, "REF_PIN");
            refPinTcp.SetDefaultName("REF_PIN");

            // Robots keep the pin at zero position on the default end node.
            var offset = Frame.Zero;

            // machines that are no robots take the offset of their measurement pin
            if (!IsRobot(machine))
            {
                var measurementPin = tcpList.FirstOrDefault(t => t.IsMeasurementPin());
                if (measurementPin != null)
                {
                    offset = measurementPin.Offset;
                }
            }

            refPinTcp.Offset = offset;
            // The list's Add return value is used, and the flag is set on that returned instance.
            refPinTcp = tcpList.Add(refPinTcp);
            refPinTcp.SetRefPinFlag(true);
            return refPinTcp;
        }

        private static bool IsConveyor(IKinematicMachine conveyorCandidate)
        {
            // A machine counts as a conveyor only by having a "Conveyor" node in its properties.
            return conveyorCandidate.PropertiesRoot.ContainsNode("Conveyor");
        }
    }
}
