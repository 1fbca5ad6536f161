/*
 * Turns the external offset drivers found on a device controller into an
 * ExternalOffsetDriverModel. BuildModel asks DriverSelector for the drivers and passes each to
 * Transform. Transform copies the driver's settings into an ExternalOffsetDriverInstance and then
 * calls AddConnectedBases to attach the connected bases. By default the drivers come from
 * GetDrivers, which collects them from every kinematic node of each active non-robot kinematic
 * machine. Tests or callers inside the assembly can swap that source through the internal
 * DriverSelector setter.
 */
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using System.Collections.Generic;
using BelneVel.Atoms.PhysicalObject;
using System.Linq;

namespace BelneVel.ToolBaseManagement.ExternalOffsetDriver
{


    /// <summary>
    /// Übersetzt in ExternalOffsetDriverModel für Madaonfiguration weg
    /// </summary>
    public class ExternalOffsetDriverModelBuilder
    {
        /// <summary>
        /// Returns the injected selector when one is set, otherwise GetDrivers, so assigning null
        /// restores the default source.
        /// </summary>
        internal System.Func<IDeviceController, IEnumerable<IExternalOffsetDriver>> DriverSelector
        {
            get
            {
                return driverFactory ?? GetDrivers;
            }
            set
            {
                driverFactory = value;
            }
        }

        private System.Func<IDeviceController, IEnumerable<IExternalOffsetDriver>> driverFactory;

        public ExternalOffsetDriverModel BuildModel(IDeviceController deviceController)
        {
            var result = new ExternalOffsetDriverModel();

            // The selector's sequence is deferred LINQ in the default case, so the device and node
            // traversal actually runs here, once per BuildModel call.
            foreach (var cell in DriverSelector(deviceController))
            {
                // Each driver yields exactly one instance, so the model keeps the selector's order
                // and count.
                var models = Transform(cell);
                result.Drivers.Add(models);
            }

            return result;
        }

        internal void AddConnectedBases(ExternalOffsetDriverInstance driverInstance, IExternalOffsetDriver driver)
        {
            var base_connections = driver.GetConnections<IExternalOffsetDriverConnection>();

            foreach (var driverConnection in base_connections)
            {
                // Only connections whose Source is an IFrameReference become bases; any other
                // source is skipped silently.
                var frameTcpBaseReference = driverConnection.Source as IFrameReference;

                if (frameTcpBaseReference != null)
                {
                    // The frame reference's Index becomes the base number and the offset is taken
                    // from the connection itself.
                    var offsetBase = new ExternalOffsetBase
                                         {
                                             Index = frameTcpBaseReference.Index,
                                             Offset = driverConnection.Offset
                                         };
                    driverInstance.Bases.Add(offsetBase);
                }
                
            }
        }

        internal ExternalOffsetDriverInstance Transform(
            IExternalOffsetDriver driver)
        {
            var driverInstance = new ExternalOffsetDriverInstance(driver.DisplayName) {
                DebugLevel = driver.Debug,
                Axis = driver.Axis,
                PointOfInterest = driver.PointOfInterest,
                SideStepDirection = driver.Sidestep,
                SideStepDistance = driver.SidestepDistance,
                SoftwareEndBarrier = driver.SoftwareEndBarrier,
                IsStatic = driver.IsStatic
            };

            // The object initializer has already copied DisplayName, so static drivers end up with
            // an empty instance name while IsStatic stays true.
            if (driver.IsStatic == true)
                driverInstance.InstanceName = string.Empty;

            AddConnectedBases(driverInstance, driver);

            return driverInstance;
        }

        private IEnumerable<IExternalOffsetDriver> GetDrivers(IDeviceController deviceController)
        {
            var result = from machine in GetNodeSequence(deviceController)
                  from driver in machine.ExternalOffsetDrivers
                  select driver;

            return result;
        }

        private IEnumerable<IKinematicNode> GetNodeSequence(IDeviceController controller)
        {
            var machines = controller.ActiveDevices.OfType<IKinematicMachine>();

            // Machines flagged IsRobot are excluded, so their nodes and drivers never reach the
            // model.
            var noneCoopMachines = machines.Where(m => !m.IsRobot);

            var nodes = from machine in noneCoopMachines
                        from node in machine.KinematicNodes
                        select node;

            return nodes;
        }
    }
}
