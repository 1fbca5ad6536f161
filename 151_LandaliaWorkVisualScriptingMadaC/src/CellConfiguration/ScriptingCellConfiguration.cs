using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.CoreUtil.DependencyInjection;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.Scripting.Extensions;
using Landalia.WorkVisual.Scripting.MadaConfiguration.CellConfiguration;
using Landalia.WorkVisual.ScriptingComponent.ScriptingObjects;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration.CellConfiguration
{
    /// <summary>
    /// Scripting facade over the cell's motion relations. Every relation it returns carries the
    /// remove command, so a script can undo a relation without reaching the command services
    /// itself.
    /// </summary>
    internal class ScriptingCellConfiguration : IScriptingCellConfiguration
    {
        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<ScriptingCellConfiguration>();

        /// <summary>
        /// The cell services
        /// </summary>
        private readonly ICellServices cellServices;

        /// <summary>
        /// The create command
        /// </summary>
        private readonly IDefineMotionRelationCommand createCommand;

        /// <summary>
        /// The domain object service
        /// </summary>
        private readonly IDomainObjectService domainObjectService;

        /// <summary>
        /// The remove command
        /// </summary>
        private readonly IRemoveMotionRelationCommand removeCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptingCellConfiguration" /> class.
        /// </summary>
        /// <param name="cellServices">The cell services.</param>
        /// <param name="domainObjectService">The domain object service.</param>
        /// <param name="createCommand">The create command.</param>
        /// <param name="removeCommand">The remove command.</param>
        /// <exception cref="ArgumentNullException">
        /// cellServices
        /// or
        /// domainObjectService
        /// or
        /// createCommand
        /// or
        /// removeCommand
        /// </exception>
        public ScriptingCellConfiguration([NotNull] ICellServices cellServices, [NotNull] IDomainObjectService domainObjectService, [NotNull] IDefineMotionRelationCommand createCommand, [NotNull] IRemoveMotionRelationCommand removeCommand)
        {
            if (cellServices == null)
            {
                throw new ArgumentNullException(nameof(cellServices));
            }

            if (domainObjectService == null)
            {
                throw new ArgumentNullException(nameof(domainObjectService));
            }

            if (createCommand == null)
            {
                throw new ArgumentNullException(nameof(createCommand));
            }

            if (removeCommand == null)
            {
                throw new ArgumentNullException(nameof(removeCommand));
            }

            // Fields are assigned only after all four null checks pass, so an instance never
            // exists with a missing dependency.
            this.cellServices = cellServices;
            this.domainObjectService = domainObjectService;
            this.createCommand = createCommand;
            this.removeCommand = removeCommand;
        }

        /// <summary>
        /// Creates the motion relation between two devices.
        /// </summary>
        /// <param name="master">The master.</param>
        /// <param name="slave">The slave.</param>
        /// <param name="relationType">Type of the relation.</param>
        /// <returns>The resulting motion relation</returns>
        /// <exception cref="System.ArgumentNullException">
        /// master
        /// or
        /// slave
        /// </exception>
        /// <exception cref="ScriptException">Couple mathematically is only supported for machines, but specified slave device is no machine.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">relationType</exception>
        public IScriptingMotionRelation CreateMotionRelation([NotNull] IScriptingMachine master, [NotNull] IScriptingDevice slave, ScriptingMotionRelationType relationType)
        {
            if (master == null)
            {
                throw new ArgumentNullException("master");
            }

            if (slave == null)
            {
                throw new ArgumentNullException("slave");
            }

            // Only the two defined relation types are accepted; any other enum value, including
            // one cast from an integer, ends in ArgumentOutOfRangeException.
            switch (relationType)
            {
                case ScriptingMotionRelationType.AttachToFlange:
                    return this.AttachToFlange(master, slave);
                case ScriptingMotionRelationType.CoupledMathemtically:
                    // The parameter is typed as a device so one entry point serves both types, but
                    // mathematical coupling takes only machines, so a device that is not a machine
                    // is rejected here instead of further down.
                    var slaveIsMachine = slave as IScriptingMachine;
                    if (slaveIsMachine == null)
                    {
                        throw new ScriptException("Couple mathematically is only supported for machines, but specified slave device is no machine.");
                    }

                    return this.CoupleMathematically(master, slaveIsMachine);
                default:
                    throw new ArgumentOutOfRangeException("relationType");
            }
        }

        /// <summary>
        /// Attaches the slave to flange of master.
        /// </summary>
        /// <param name="master">The master.</param>
        /// <param name="slave">The slave.</param>
        /// <returns>The created motion relation</returns>
        /// <exception cref="System.ArgumentNullException">
        /// master
        /// or
        /// slave
        /// </exception>
        /// <exception cref="ScriptException">
        /// </exception>
        public IScriptingMotionRelation AttachToFlange([NotNull] IScriptingMachine master, [NotNull] IScriptingDevice slave)
        {
            if (master == null)
            {
                throw new ArgumentNullException("master");
            }

            if (slave == null)
            {
                throw new ArgumentNullException("slave");
            }

            // Both wrappers are unwrapped to kinematic machines, even though the slave is only
            // declared as a device.
            var masterDevice = master.GetOriginalObject<IKinematicMachine>();
            var slaveDevice = slave.GetOriginalObject<IKinematicMachine>();

            // The command is asked first so a refused attachment becomes a script-level error
            // naming both sides, and the cell is left unchanged.
            if (!this.createCommand.CanAttachToFlange(masterDevice, slaveDevice))
            {
                throw new ScriptException("Motion relation between " + masterDevice.DisplayName + " (master) and " + slaveDevice.DisplayName + " (slave) not acceptable.");
            }

            this.createCommand.AttachToFlange(masterDevice, slaveDevice);
            // The arguments pair the master name with the master controller and the slave name
            // with the slave controller. The controller may be null, in which case the log shows
            // an empty value.
            Logger.Debug("Attached {0} ({1}) to flange of {2} ({3})", masterDevice.DisplayName, masterDevice.Controller?.DisplayName, slaveDevice.DisplayName, slaveDevice.Controller?.DisplayName);

            // The returned relation wraps the caller's own script objects, not new wrappers.
            return new ScriptingMotionRelation(master, slave, ScriptingMotionRelationType.AttachToFlange, this.removeCommand);
        }

        /// <summary>
        /// Gets the motion relation between master and slave.
        /// </summary>
        /// <param name="master">The master.</param>
        /// <param name="slave">The slave.</param>
        /// <returns>A motion relation or null if no relation exists between specified machines</returns>
        /// <exception cref="System.ArgumentNullException">
        /// master
        /// or
        /// slave
        /// </exception>
        public IScriptingMotionRelation GetMotionRelation([NotNull] IScriptingMachine master, [NotNull] IScriptingDevice slave)
        {
            if (master == null)
            {
                throw new ArgumentNullException("master");
            }

            if (slave == null)
            {
                throw new ArgumentNullException("slave");
            }

            var masterKinematicMachine = master.GetOriginalObject<IKinematicMachine>();
            var slaveKinematicMachine = slave.GetOriginalObject<IKinematicMachine>();

            // Test if slave is attached to master
            if (slaveKinematicMachine.GetParentKinematic() == masterKinematicMachine)
            {
                // A slave whose parent kinematic is the master counts as attached to the flange.
                // This check runs before the coupling lookup, so a slave that matches both is
                // reported as attached.
                return new ScriptingMotionRelation(master, slave, ScriptingMotionRelationType.AttachToFlange, this.removeCommand);
            }

            // Test if slave is coupled with master
            var motionSlave = this.cellServices.GetMotionSlaves(masterKinematicMachine).SingleOrDefault(ms => ms == slaveKinematicMachine);
            // SingleOrDefault throws if the same slave is listed more than once among the motion
            // slaves; if it is not listed at all, the result is null.
            if (motionSlave != null)
            {
                return new ScriptingMotionRelation(master, slave, ScriptingMotionRelationType.CoupledMathemtically, this.removeCommand);
            }

            // no motion relation found
            return null;
        }

        /// <summary>
        /// Gets all motion relations between specified machine and others.
        /// </summary>
        /// <param name="machine">The machine.</param>
        /// <returns>All motion relations of specified machine</returns>
        /// <exception cref="System.ArgumentNullException">machine</exception>
        public IEnumerable<IScriptingMotionRelation> GetMotionRelations([NotNull] IScriptingMachine machine)
        {
            if (machine == null)
            {
                throw new ArgumentNullException("machine");
            }

            // This body is an iterator, so the null check above runs only when enumeration starts,
            // not when the method is called.
            var masterMachine = machine.GetOriginalObject<IKinematicMachine>();

            // Flange attachments are yielded first, and then every motion slave. A machine that is
            // both attached and coupled can therefore show up twice.
            foreach (var relation in this.GetAttached(machine))
            {
                yield return relation;
            }

            var allSlaves = this.cellServices.GetMotionSlaves(masterMachine);
            foreach (var slave in allSlaves)
            {
                // The type is decided per slave from its parent kinematic, so a motion slave that
                // is also parented to this machine is reported as attached to the flange.
                var realtionType = GetRelationType(masterMachine, slave);

                // Every motion slave is wrapped as a plain machine here, even if it is a robot,
                // unlike the attached objects, which go through GetScriptingObject.
                var scriptingMachine = new ScriptingMachine(machine.GetContainer(), slave, this.domainObjectService);

                Logger.Debug("Found mathematically coupling between {0} (Master) and {1} (Slave)", machine.DisplayName, scriptingMachine.DisplayName);
                yield return new ScriptingMotionRelation(machine, scriptingMachine, realtionType, this.removeCommand);
            }
        }

        /// <summary>
        /// Couple two machines mathematically.
        /// </summary>
        /// <param name="master">The master.</param>
        /// <param name="slave">The slave.</param>
        /// <returns>
        /// The created motion relation
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// master
        /// or
        /// slave
        /// </exception>
        /// <exception cref="ScriptException">
        /// </exception>
        public IScriptingMotionRelation CoupleMathematically([NotNull] IScriptingMachine master, [NotNull] IScriptingMachine slave)
        {
            if (master == null)
            {
                throw new ArgumentNullException("master");
            }

            if (slave == null)
            {
                throw new ArgumentNullException("slave");
            }

            var motionMaster = master.GetOriginalObject<IKinematicMachine>();
            var motionSlave = slave.GetOriginalObject<IKinematicMachine>();

            // A refused coupling is turned into a script-level error before anything in the cell
            // changes.
            if (!this.createCommand.CanCoupleMathematically(motionMaster, motionSlave))
            {
                throw new ScriptException("Motion relation between " + motionMaster.DisplayName + " (master) and " + motionSlave.DisplayName + " (slave) not acceptable.");
            }

            this.createCommand.CoupleMathematically(motionMaster, motionSlave);
            // The message is worded as "master follows slave", but the first name is the master
            // and the second is the slave.
            Logger.Debug("{0} ({1}) follows {2} ({3})", motionMaster.DisplayName, motionMaster.Controller?.DisplayName, motionSlave.DisplayName, motionSlave.Controller?.DisplayName);

            return new ScriptingMotionRelation(master, slave, ScriptingMotionRelationType.CoupledMathemtically, this.removeCommand);
        }

        /// <summary>
        /// Gets the type of the relation.
        /// </summary>
        /// <param name="master">The master.</param>
        /// <param name="slave">The slave.</param>
        /// <returns>Relation type</returns>
        private static ScriptingMotionRelationType GetRelationType(IKinematicMachine master, IKinematicMachine slave)
        {
            // Any slave whose parent kinematic is not the master counts as coupled mathematically.
            if (slave.GetParentKinematic() != master)
            {
                return ScriptingMotionRelationType.CoupledMathemtically;
            }

            return ScriptingMotionRelationType.AttachToFlange;
        }

        /// <summary>
        /// Gets all objects attached to machine.
        /// </summary>
        /// <param name="machine">The machine.</param>
        /// <returns>All attached machines</returns>
        private IEnumerable<IScriptingMotionRelation> GetAttached(IScriptingMachine machine)
        {
            // The machine is unwrapped as an active device, because its controller is used to list
            // candidate children.
            var motionMaster = machine.GetOriginalObject<IActiveDevice>();
            // The list is built with ToList before the loop, so yielding does not keep the
            // controller's query open while the caller runs. Only kinematic machines on the
            // master's own controller are checked.
            if (motionMaster.Controller == null)
            {
                yield break;
            }

            var motionSlaves = motionMaster.Controller.GetKinematicMachines().Where(m => m.GetParentKinematic() == motionMaster).ToList();
            foreach (var motionSlave in motionSlaves)
            {
                // The attached object is wrapped as a robot or as a machine depending on its kind.
                var machineChild = this.GetScriptingObject(motionSlave, machine.GetContainer());
                Logger.Debug("Found {0} (Slave) is attached to {1} (Master)", machineChild.DisplayName, machine.DisplayName);

                yield return new ScriptingMotionRelation(machine, machineChild, ScriptingMotionRelationType.AttachToFlange, this.removeCommand);
            }
        }

        /// <summary>
        /// Gets the scripting object based on original object.
        /// </summary>
        /// <param name="attachedObject">The attached object.</param>
        /// <param name="container">The container.</param>
        /// <returns>Scripting Object</returns>
        private IScriptingDevice GetScriptingObject(IPhysicalObject attachedObject, IContainer container)
        {
            // The robot check comes before the plain machine case, so robots get the more specific
            // wrapper.
            var machine = attachedObject as IKinematicMachine;

            if (machine != null)
            {
                if (machine.IsRobot)
                {
                    return new ScriptingRobot(container, machine, this.domainObjectService);
                }

                // Not a robot -> is a machine
                return new ScriptingMachine(container, machine, this.domainObjectService);
            }

            // Objects that are not kinematic machines fall back to plain active devices.
            var device = attachedObject as IActiveDevice;

            if (device != null)
            {
                // Not a machine -> is a device
                return new ScriptingDevice(container, device);
            }

            // Object is no device
            return null;
        }
    }
}
