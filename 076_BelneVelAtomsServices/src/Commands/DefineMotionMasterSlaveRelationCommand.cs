using System;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Atoms.Product;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.UniqueNameBuilder;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Links two kinematic machines as motion master and slave. Both need a controller, and
    /// machines on different controllers must share one team.
    /// </summary>
    public class DefineMotionMasterSlaveRelationCommand : CommandBase, IDefineMotionMasterSlaveRelationCommand
    {
        #region Public Constants

        public const string IsRefPin = "IsRefPin";
        public const string MeasurementToolName = "REF_PIN";

        #endregion Public Constants

        #region Constructor

        public DefineMotionMasterSlaveRelationCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        public DefineMotionMasterSlaveRelationCommand(IObjectStore objectStore
                                                , IKinematicMachine motionMaster
                                                , IKinematicMachine motionSlave)
            : base(objectStore)
        {
            MotionMaster = motionMaster;
            MotionSlave = motionSlave;
        }

        #endregion Constructor

        #region ICommand Interface Implementation

        public override string CommandName => "BelneVel.DefineMotionMasterSlaveRelationCommand";

        #endregion ICommand Interface Implementation

        #region IDefineMotionMasterSlaveRelationCommand Interface Implementation

        /// <summary>
        /// Gets/sets kinematic machine to be used as motion master
        /// </summary>
        public IKinematicMachine MotionMaster { get; set; }

        /// <summary>
        /// Gets/sets kinematic machine to be used as motion slave
        /// </summary>
        public IKinematicMachine MotionSlave { get; set; }

        /// <summary>
        /// Sets the MotionMaster and MotionSlave properties and executes the command afterwards.
        /// </summary>
        /// <param name="motionMaster">the motion master.</param>
        /// <param name="motionSlave">the motion slave.</param>
        public void Execute(IKinematicMachine motionMaster, IKinematicMachine motionSlave)
        {
            MotionMaster = motionMaster;
            MotionSlave = motionSlave;
            Execute();
        }

        #endregion IDefineMotionMasterSlaveRelationCommand Interface Implementation

        #region CommandBase Overrides

        /// <summary>
        ///   Defines a dependency/movement link relation between two Kinematic Machines (or <see cref="KinematicMachine" />
        ///   ) in
        ///   such way that the MotionMaster Kinematic Machine (or <see cref="KinematicMachine" />) builds a
        ///   Ref-Pin consisting of the Endnode-Position and the passed Tool offset the master machine
        ///   is carrying.
        ///   Is the master Machine not carrying a tool - the machine
        ///   then receives the Endnode-Position of the pasted Tool.
        ///   The MotionSlave Kinematic Machine will be connected to this added Ref-Pin as Attribute.
        ///   If this slave machine carries a tool the tool position value overwrites the entered value
        ///   of the Ref-Pin attribute by setting it to ("0,0,0,0,0,0").
        ///   One Kinematic Machine can act as master to more than one slave Kinematic Machine. In case
        ///   different slave machines are define in this command, they also receive the Ref-Pin the master
        ///   machine carries.
        ///   Each Kinematic Machine can have only ONE master.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// Thrown if one of the Kinematic Machine parameters is NULL, when
        /// the execute function is invoked.
        /// </exception>
        protected override void DoExecute()
        {
            if (MotionMaster == null)
            {
                throw new ArgumentNullException("MotionMaster", "Provide a valid IKinematicMachine reference.");
            }

            if (MotionSlave == null)
            {
                throw new ArgumentNullException("MotionSlave", "Provide a valid IKinematicMachine reference.");
            }

            if (MotionMaster.Controller == null)
            {
                throw new ArgumentOutOfRangeException("MotionMaster", "The provided MotionMaster does not have a controller attached.");
            }

            if (MotionSlave.Controller == null)
            {
                throw new ArgumentOutOfRangeException("MotionSlave", "The provided MotionSlave does not have a controller assigned.");
            }

            if (MotionMaster.Controller != MotionSlave.Controller)
            {
                if (MotionMaster.Controller.Team == null)
                {
                    throw new ArgumentOutOfRangeException("MotionMaster", "The provided MotionMaster does not belong to a team.");
                }

                if (MotionSlave.Controller.Team == null)
                {
                    throw new ArgumentOutOfRangeException("MotionSlave", "The provided MotionSlave does not belong to a team.");
                }

                if (MotionMaster.Controller.Team != MotionSlave.Controller.Team)
                {
                    throw new ArgumentOutOfRangeException("MotionMaster", MotionMaster.Controller.Team, "The provided MotionMaster belongs to a different team.");
                }
            }

            // Only reached with both teams set when controllers differ; with a shared controller
            // and no team, the LkBase and ref pin steps are skipped entirely.
            if (MotionMaster.Controller.Team != null && MotionSlave.Controller.Team != null)
            {
                // Calculate LkBase and assign it to Motion master and slave
                AddLkBaseCommand cmd = new AddLkBaseCommand(this.ObjectStore) { MotionMaster = this.MotionMaster, MotionSlave = this.MotionSlave };

                // The LkBase command runs before any ref pin is added, so it sees the machines
                // without the new REF_PIN tools.
                cmd.Execute();

                // Only the master's pin is returned and connected to the slave; the slave still
                // gets its own pin, so each machine ends up carrying one.
                IGeometricTcp endTcp = AddRefPinToMachine(MotionMaster);
                AddRefPinToMachine(MotionSlave);

                ConnectRefPin(endTcp);
            }

            // Tool connection needs the same controller and a robot master, independent of the
            // team branch above, so both steps can run in one call.
            if (MotionMaster.Controller.Equals(MotionSlave.Controller) && IsRobot())
            {
                ConnectTool();
            }

            IDomainObjectList<IKinematicMachine> masterFromSlave = MotionSlave.MotionMasters;
            // The master is added only once and a machine never becomes its own master. Existing
            // masters are not removed, so this does not by itself limit a slave to one master.
            if (MotionMaster != null && !masterFromSlave.Contains(MotionMaster))
            {
                if (!MotionSlave.Equals(MotionMaster))
                {
                    masterFromSlave.Add(MotionMaster);
                }
            }
        }

        /// <summary>
        /// Decides whether the master counts as a robot. With firmware 8.3 or later only the
        /// IsRobot flag decides; below that only the kinematic type; with no firmware version
        /// either one suffices.
        /// </summary>
        private bool IsRobot()
        {
            var justRobot = MotionMaster.KinematikType == KinematicTypeEnum.Robot;

            if (MotionMaster.Controller.FirmwareVersion != null)
            {
                // Version parsing throws if FirmwareVersion is not a dotted numeric string such as
                // "8.3.1", and that exception aborts the command.
                if (new Version(MotionMaster.Controller.FirmwareVersion) >= new Version(8, 3))
                {
                    return MotionMaster.IsRobot;
                }

                return justRobot;
            }

            return justRobot || MotionMaster.IsRobot;
        }

        #endregion CommandBase Overrides

        #region private methods

        /// <summary>
        /// Adds a REF_PIN to the given machine
        /// </summary>
        /// <param name="machine">the machine to add the ref pin to</param>
        /// <returns>the added tcp</returns>
        private IGeometricTcp AddRefPinToMachine(IKinematicMachine machine)
        {
            // At first add an Tcp called REF_PIN to the end node of the processing machine.
            var node = machine.GetDefaultEndnode();
            // Only the first geometric state of the default end node receives the TCP reference;
            // this throws if the list is empty.
            var geo = node.GeometricStates[0];
            var existingTools = node.ToolsTcp;

            // Check if the machine already has a ref pin
            foreach (var tcp in existingTools)
            {
                // Reuses an existing ref pin, so repeated runs on the same machine never add a
                // second REF_PIN.
                if (tcp.IsRefPin())
                    return tcp;
            }

            // The object is created first and only its Add result is kept, because the list may
            // return a different instance that carries the relative offset.
            var newTcp = ObjectStore.CreateDomainObject<IGeometricTcp>(MeasurementToolName);

            string refPinName = ComputeValidName();
            newTcp.SetDefaultName(refPinName);
            // A zero offset puts the pin exactly at the end node position.
            newTcp.Offset = Frame.Zero;

            // Add a new object in order to be able to add a relative offset.
            newTcp = existingTools.Add(newTcp);
            // The flag is set on the instance returned by Add, which is the one later found by
            // IsRefPin.
            newTcp.SetRefPinFlag(true);

            // set tcp reference
            AddPhysicalObjectToCellCommand.EnsureTcpReference(geo, newTcp, GetReferencePinName(newTcp));

            return newTcp;
        }

        /// <summary>
        /// Adds a reference to the file pin to the slave by adding a tcp reference to the geometric state
        /// </summary>
        /// <param name="machine">the machine to add the reference to</param>
        /// <param name="tcp">teh tcp to add the reference to</param>
        private void AddToolReferenceToMachine(IKinematicMachine machine, IGeometricTcp tcp)
        {
            var geo = machine.GetDefaultEndnode().GeometricStates[0];
            foreach (var tcpReference in geo.TcpReferences)
            {
                // Compares by reference, so the same tcp is never referenced twice from this
                // geometric state.
                if (tcpReference.Tcp == tcp)
                {
                    return;
                }
            }

            // set tcp reference
            AddPhysicalObjectToCellCommand.EnsureTcpReference(geo, tcp, GetReferencePinName(tcp));
        }

        /// <summary>
        /// Gets a valid reference pin name for the given tcp in the current context.
        /// </summary>
        /// <param name="tcp">the tcp to get the refpin for</param>
        /// <returns>a valid ref pin name</returns>
        private string GetReferencePinName(IGeometricTcp tcp)
        {
            var machine = GetParent<IKinematicMachine>(tcp);
            var cell = GetParent<ICell>(tcp);
            // Falls back to the owning physical object's name when the tcp sits outside any
            // kinematic machine.
            string basePinName = machine != null ? machine.DefaultName() : tcp.PhysicalObject.DefaultName();
            // Without a cell the base name is its only conflict; otherwise every kinematic machine
            // name in the cell counts as taken.
            var conflictingNames = cell == null ? new[] { basePinName } : cell.PhysicalObjects.OfType<IKinematicMachine>().Select(m => m.DefaultName());
            // The name is limited to 24 characters.
            return ReferenceNameFinder.GetRefPinName(basePinName, conflictingNames, 24);
        }

        /// <summary>
        /// Gets the parent of the given type
        /// </summary>
        /// <typeparam name="T">the type of the parent to find</typeparam>
        /// <param name="child">the child object to find the parent for</param>
        /// <returns>the found parent, or null if none could be found</returns>
        private static T GetParent<T>(INamedDomainObject child) where T : class, INamedDomainObject
        {
            var parent = child.Parent;

            // Walks up parents until one of type T is found or the root is passed; the child
            // itself is never checked.
            while (parent != null && !(parent is T))
                parent = parent.Parent;

            return parent as T;
        }

        /// <summary>
        /// Always yields the fixed REF_PIN name; uniqueness comes from the reference name, not from
        /// the tcp name.
        /// </summary>
        private string ComputeValidName()
        {
            return MeasurementToolName;
        }

        private void ConnectRefPin(IGeometricTcp refPinMaster)
        {
            AddToolReferenceToMachine(MotionSlave, refPinMaster);
        }

        /// <summary>
        /// Adds a reference to the master end-node tool to the slave node
        /// </summary>
        private void ConnectTool()
        {
            // Only the first tool of the first slave end node that has any tools is referenced on
            // the master; the remaining tools are ignored.
            var endnodesSlave = MotionSlave.GetEndNodes();
            if (endnodesSlave.Count <= 0)
            {
                return;
            }

            foreach (var endnode in endnodesSlave)
            {
                if (endnode.ToolsTcp.Count > 0)
                {
                    AddToolReferenceToMachine(MotionMaster, endnode.ToolsTcp[0]);
                    break;
                }
            }
        }

        #endregion private methods
    }
}
