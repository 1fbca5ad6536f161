/*
 * Exposes the kinematic machines of one device controller to scripts. Each machine is wrapped as a
 * ScriptingMachine, or as a ScriptingRobot when it reports IsRobot. Nothing is cached: every
 * enumeration, indexer call and the Robot property rereads the controller's active devices through
 * KinematicMachines and builds new wrappers. As a result, results reflect the current device list
 * and two reads yield distinct wrapper objects. Machines are added through the domain object
 * service, which creates them on the controller from a catalog, and removed through each wrapper's
 * own Remove.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.Scripting.Extensions;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
    public class ScriptingMachinesCollection : ScriptingObject, IScriptingMachinesCollection
    {
        private readonly IDomainObjectService domainObjectService;

        private readonly ILogger logger = LoggerFactory.GetLogger<ScriptingMachinesCollection>();

        public ScriptingMachinesCollection([NotNull] IContainer container, [NotNull] IDeviceController deviceController, [NotNull] IDomainObjectService domainObjectService)
            : base(container, deviceController)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            if (domainObjectService == null)
            {
                throw new ArgumentNullException(nameof(domainObjectService));
            }

            this.domainObjectService = domainObjectService;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<IScriptingMachine> GetEnumerator()
        {
            // KinematicMachines is read once when this method runs, and Select is lazy, so each
            // wrapper is created only as the caller advances the enumerator.
            return KinematicMachines.Select(CreateScriptingMachine).GetEnumerator();
        }

        public IScriptingMachine this[int index]
        {
            get
            {
                var machines = KinematicMachines;
                // Only an index at or past the end becomes a ScriptException; e.g. with 2
                // machines, index 2 throws here while index 1 returns the second machine.
                if (machines.Count <= index)
                {
                    throw new ScriptException($"A machine with index {index} does not exist");
                }

                return CreateScriptingMachine(machines[index]);
            }
        }

        public IScriptingMachine this[string name]
        {
            get
            {
                // Either the display name or the internal name may match; if several machines
                // share a name, the first in device order wins.
                var machine = KinematicMachines.FirstOrDefault(x => x.DisplayName == name || x.Name == name);
                if (machine == null)
                {
                    throw new ScriptException("A machine with name " + name + " does not exist");
                }

                return CreateScriptingMachine(machine);
            }
        }

        public IScriptingRobot AddRobot(string name)
        {
            // Robots default to the robot catalog while AddMachine defaults to the external
            // kinematics catalog; both end in the same service call.
            return AddRobot(name, KnownCatalogs.LandaliaRobotsCatalogName);
        }

        public IScriptingRobot AddRobot(string name, string catalogName)
        {
            // The returned wrapper is a ScriptingRobot regardless of which catalog was used.
            var machine = domainObjectService.AddKinematicMachine(DeviceController, name, catalogName);
            logger.Debug("Added robot " + name + " to controller " + DeviceController.DisplayName);
            return new ScriptingRobot(Container, machine, domainObjectService);
        }

        public void Clear()
        {
            // ToArray builds every wrapper before the first Remove runs, so the loop works over a
            // fixed set while the controller's devices change.
            foreach (var machine in this.ToArray())
            {
                machine.Remove();
            }
        }

        public IScriptingMachine AddMachine(string name)
        {
            return AddMachine(name, KnownCatalogs.LandaliaExternalKinematicsCatalogName);
        }

        public IScriptingMachine AddMachine(string name, string catalogName)
        {
            var machine = domainObjectService.AddKinematicMachine(DeviceController, name, catalogName);
            logger.Debug("Added machine " + name + " to controller " + DeviceController.DisplayName);
            return new ScriptingMachine(Container, machine, domainObjectService);
        }

        public IScriptingRobot Robot
        {
            get
            {
                // Returns the first robot in device order, or null when the controller holds none,
                // instead of throwing as the indexers do.
                var robot = KinematicMachines.FirstOrDefault(x => x.IsRobot);
                return robot == null ? null : new ScriptingRobot(Container, robot, domainObjectService);
            }
        }

        /// <summary>
        /// OriginalObject is the controller handed to the base constructor; every member reaches
        /// ActiveDevices through this cast.
        /// </summary>
        public IDeviceController DeviceController => (IDeviceController)OriginalObject;

        /// <summary>
        /// Filters the active devices down to kinematic machines and copies them into a new array
        /// on each access, so indexes count only kinematic machines and skip any other device type.
        /// </summary>
        protected IList<IKinematicMachine> KinematicMachines => DeviceController.ActiveDevices.OfType<IKinematicMachine>().ToArray();

        private ScriptingMachine CreateScriptingMachine(IKinematicMachine machine)
        {
            // The IsRobot flag chooses the wrapper type, the same test the Robot property uses.
            if (!machine.IsRobot)
            {
                return new ScriptingMachine(Container, machine, domainObjectService);
            }

            return new ScriptingRobot(Container, machine, domainObjectService);
        }
    }
}
