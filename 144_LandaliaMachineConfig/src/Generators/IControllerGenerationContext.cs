using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Model;
using System;
using System.Collections.Generic;

namespace Landalia.MachineConfig.Generators
{
    /// <summary>
    /// Provides controller information for generator classes.
    /// </summary>
    public interface IControllerGenerationContext
    {
        /// <summary>
        /// Gets the controller.
        /// </summary>
        Controller Controller { get; }

        /// <summary>
        /// The firmware version of the <see cref="Controller"/>.
        /// </summary>
        Version FirmwareVersion { get; }

        /// <summary>
        /// Gets the robot.
        /// </summary>
        MachineVariant Robot { get; }

        /// <summary>
        /// Gets the external kinematics
        /// </summary>
        IList<MachineVariant> ExternalKinematics { get; }

        /// <summary>
        /// Gets all machines.
        /// </summary>
        IList<MachineVariant> AllMachines { get; }

        /// <summary>
        /// Returns the root machine in the relation of <paramref name="machine"/> and the root machine is also <paramref name="machine"/>.
        /// </summary>
        /// <param name="machine">Machine to start search with</param>
        /// <returns>The root machine.</returns>
        MachineVariant GetRootMachine(MachineVariant machine);

        /// <summary>
        /// Returns all machines between <paramref name="machine"/> and the root machine in the relation of <paramref name="machine"/> and 
        /// <paramref name="machine"/> and the root machine is also returned in the list.
        /// </summary>
        /// <param name="machine">Machine to start search with</param>
        /// <returns>All machines between <paramref name="machine"/> and the root machine in the relation of <paramref name="machine"/>.</returns>
        IList<MachineVariant> GetRootMachinesChain(MachineVariant machine);

        /// <summary>
        /// Returns all machines which are attached to <paramref name="machine"/>.
        /// </summary>
        /// <param name="machine">Machine to return attached machines for</param>
        /// <returns>All machines which are attached to <paramref name="machine"/>.</returns>
        IEnumerable<MachineVariant> GetAttachedMachines(MachineVariant machine);

        /// <summary>
        /// Returns all machines which are coupled to <paramref name="machine"/>.
        /// </summary>
        /// <param name="machine">Machine to return attached machines for</param>
        /// <returns>All machines which are coupled to <paramref name="machine"/>.</returns>
        IEnumerable<MachineVariant> GetCoupledMachines(MachineVariant machine);

        /// <summary>
        /// Gets all controller axes
        /// </summary>
        /// <returns>Controller axes</returns>
        IEnumerable<Axis> GetKrcAxes();

        /// <summary>
        /// Get controller axis number of the specified roobot axis
        /// </summary>
        /// <param name="axis">Machine axis for which to return controller axis number</param>
        /// <returns>Controller axis number for given axis</returns>
        int GetKrcAxisNumber(Axis axis);

        /// <summary>
        /// Gets the kcr axis name.
        /// </summary>
        /// <returns>The kcr axis name.</returns>
        /// <param name="axis">Machine axis for which to return controller axis name</param>
        string GetKrcAxisName(Axis axis);

        /// <summary>
        /// Gets the files catalog for a given machine.
        /// </summary>
        /// <returns>The files catalog.</returns>
        /// <param name="machine">Machine to return files catalog for</param>
        IFilesCatalog GetFilesCatalog(MachineVariant machine);

        /// <summary>
        /// Gets all controller bus connections for the given axis
        /// </summary>
        /// <returns>ControllerBusConnections.</returns>
        /// <param name="machine">Machine containing the axis</param>
        /// <param name="axis">Machine axis</param>
        /// <param name="drive">Axis drive</param>
        IEnumerable<ControllerBusConnection> GetControllerBusConnections(MachineVariant machine, Axis axis, Drive drive);
    }
}
