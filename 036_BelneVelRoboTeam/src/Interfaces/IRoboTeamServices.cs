namespace BelneVel.RoboTeam.Interfaces
{
    using System.Collections.Generic;

    using BelneVel.Atoms.Device;

    /// <summary>
    /// Interface for services concerning the <see cref="IRobotsNetwork"/>.
    /// </summary>
    public interface IRoboTeamServices
    {
        /// <summary>
        /// Determining the Device-Controller node-index.
        /// </summary>
        /// <remarks>
        /// Works even if controller is not yet member of the current network.
        /// </remarks>    
        /// <param name="controller">Controller to determine index for.</param>
        /// <param name="baseIndex">The index to start networkindex from.</param>
        /// <returns>Network-index in respective base.</returns>
        int GetControllerIndexInNetwork(IDeviceController controller, int baseIndex = 0);

        /// <summary>
        /// Get all controllers in given <see cref="IRobotsNetwork"/>.
        ///     Returns an empty list if current network does not contain any controllers.
        /// </summary>
        /// <param name="network">Respective network.</param>
        /// <returns>All controllers in topology.</returns>
        IEnumerable<IDeviceController> GetControllersInNetwork(IRobotsNetwork network);

        /// <summary>
        /// Get all controllers in given <see cref="IRoboTeam"/>.
        ///     Returns an empty list if current team does not contain any controllers.
        /// </summary>
        /// <param name="team">Current RoboTeam.</param>
        /// <returns>All controllers in team.</returns>
        IEnumerable<IDeviceController> GetControllersInTeam(IRoboTeam team);

        /// <summary>
        /// Gets the network of the current robots-network topology <see cref="IRobotsNetwork"/>.
        /// </summary>
        /// <param name="controller">Respective controller.</param>
        /// <returns>Its <see cref="IRobotsNetwork"/> or null if not found.</returns>
        IRobotsNetwork GetNetwork(IDeviceController controller);

        /// <summary>
        /// Get all <see cref="IRobotsNetwork"/>s in this project, including the <see cref="IRobotsNetwork"/> of the local-host.
        /// </summary>
        /// <returns>All networks in this project.</returns>
        IEnumerable<IRobotsNetwork> GetNetworks();

        /// <summary>
        /// Get the <see cref="IRoboTeam"/> from given <see cref="IDeviceController"/>.
        /// </summary>
        /// <param name="controller">Controller to search for team.</param>
        /// <returns>Its <see cref="IRoboTeam"/>.</returns>
        /// <exception cref="KeyNotFoundException">RoboTeam is not found.</exception>
        IRoboTeam GetRoboTeam(IDeviceController controller);

        /// <summary>
        /// Is current controller the Safety-Master of its <see cref="IRoboTeam"/>.
        /// </summary>
        /// <param name="controller">Current controller.</param>
        /// <returns>True if it is safety-master.</returns>
        bool IsSafetyMaster(IDeviceController controller);

        /// <summary>
        /// Is current controller a Safety-Slave of its <see cref="IRoboTeam"/>.
        /// </summary>
        /// <param name="controller">Current controller.</param>
        /// <returns>True if it is safety-slave.</returns>
        bool IsSafetySlave(IDeviceController controller);
    }
}
