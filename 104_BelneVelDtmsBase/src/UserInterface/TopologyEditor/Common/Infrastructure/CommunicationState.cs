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
        Online
    }
}
