namespace BelneVel.RoboTeam.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// Evaluates the configured network parameters of the controllers of a robots network.
    /// </summary>
    public interface IControllerNetworkConfigurationService
    {
        /// <summary>
        /// Gets the subnets (first two octets, e.g. "192.168.") of the shared memory networks the
        /// controllers use; these are not free for the system bus.
        /// </summary>
        /// <param name="controllerParameters">The configured parameters of the network's controllers.</param>
        /// <returns>The distinct shared memory subnets.</returns>
        string[] GetSharedMemorySubnets(IEnumerable<INetworkControllerParameters> controllerParameters);
    }
}
