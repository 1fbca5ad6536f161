namespace BelneVel.RoboTeam.Interfaces
{
    using BelneVel.Atoms.Device;
    using BelneVel.RoboTeam.CodeGeneration;

    /// <summary>
    /// Contract for accessing the Ip-addresses from <see cref="IDeviceController"/>.
    /// </summary>
    /// <remarks>
    /// Only specific config messages filtering the output.
    /// </remarks>
    public interface IRoboTeamIpHandler
    {
        /// <summary>
        /// Gets the ip address of the non realtime viewport.
        /// </summary>
        /// <param name="controller">respective controller.</param>
        /// <returns>non realtime Ip.</returns>
        string GetNonRealTimeIp(IDeviceController controller);

        /// <summary>
        /// Gets the ip address of the realtime viewport.
        /// </summary>
        /// <param name="controller">respective controller.</param>
        /// <returns>realtime Ip.</returns>
        string GetRealTimeIp(IDeviceController controller);
    }
}
