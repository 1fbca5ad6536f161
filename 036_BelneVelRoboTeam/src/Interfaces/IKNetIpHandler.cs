namespace BelneVel.RoboTeam.Interfaces
{
    using System.Collections.Generic;

    using BelneVel.Atoms.Device;
    using BelneVel.RoboTeam.CodeGeneration;

    /// <summary>
    /// Interface to der KNet IP-addresses.
    /// </summary>
    public interface IKNetIpHandler
    {
        /// <summary>
        /// Gets the NRT port IP address.
        /// </summary>
        string NrtSubnet { get; }

        /// <summary>
        /// Gets the RT port IP address.
        /// </summary>
        string RtSubnet { get; }

        /// <summary>
        /// Gets or sets the SysNrtDefaultSubnet.
        /// </summary>
        string SysNrtDefaultSubnet { get; set; }

        /// <summary>
        /// Gets or sets the SysRtDefaultSubnet.
        /// </summary>
        string SysRtDefaultSubnet { get; set; }

        /// <summary>
        /// Use this to determine the subnets of all existing controllers before
        ///     adding them to the KNet model.
        /// </summary>
        /// <param name="mh">Message handler for rules violation, can be null.</param>
        /// <param name="robotsNetwork">Current robots-network.</param>
        /// <param name="realTimeIps">Store determined real time addresses into this, can be null.</param>
        /// <param name="nonRealTimeIps">Store determined non-real time addresses into this, can be null.</param>
        /// <param name="sharedMemoryNets">Stores determined shared memory nets into this if there is more than one shm interface.</param>
        void DetermineSubnets(RoboTeamBuildMessageHandler mh, IRobotsNetwork robotsNetwork, Dictionary<IDeviceController, string> realTimeIps, Dictionary<IDeviceController, string> nonRealTimeIps, params string[] sharedMemoryNets);
    }
}
