namespace BelneVel.RoboTeam.Interfaces
{
    /// <summary>
    /// Interface to get and set the configured network parameters.
    /// </summary>
    public interface INetworkControllerParameters
    {
        /// <summary>
        /// Gets or sets the SharedMemoryAddressVxWin.
        /// </summary>
        string SharedMemoryAddressVxWin { get; set; }

        /// <summary>
        /// Gets or sets the SharedMemoryAddressWindows.
        /// </summary>
        string SharedMemoryAddressWindows { get; set; }

        /// <summary>
        /// Gets or sets the sys bus non real time address.
        /// </summary>
        string SysBusNonRealTimeAddress { get; set; }

        /// <summary>
        /// Gets or sets the sys bus real time address.
        /// </summary>
        string SysBusRealTimeAddress { get; set; }
    }
}
