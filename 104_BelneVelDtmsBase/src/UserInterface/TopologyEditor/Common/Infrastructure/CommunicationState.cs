namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure
{
    /// <summary>
    /// Communication states of the machine.
    /// </summary>
    public enum CommunicationState
    {
        /// <summary>
        /// Not online.
        /// </summary>
        Offline,

        /// <summary>
        /// Network configuration is just scanned. PROFINET device names are set.
        /// No other online information is available yet.
        /// </summary>
        NetworkScanning,

        /// <summary>
        /// Online information is available.
        /// </summary>
        Online,

        /// <summary>
        /// The network was scanned once and the connection to it has been lost since.
        /// </summary>
        ConnectionLost,

        ConnectionPending = NetworkScanning,

        Connected = Online
    }
}
