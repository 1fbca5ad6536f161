using System;

namespace BelneVel.Dtms.Base.Ethernet.WinPcap
{
    /// <summary>
    /// Open specification flags
    /// </summary>
    [Flags]
    // ReSharper disable once InconsistentNaming
    public enum PcapOpenFlags
    {
        /// <summary>
        /// Set promiscuous mode
        /// </summary>
        Promiscuous = 1,

        /// <summary>
        /// Transmit packets via udp
        /// </summary>
        DataTxUdp = 2,

        /// <summary>
        /// Drop packets from remote adapters
        /// </summary>
        NoCaptureRpCap = 4,

        /// <summary>
        /// Drop packets from local adapters
        /// </summary>
        NoCaptureLocal = 8,

        /// <summary>
        /// Configure application for maximum responsiveness
        /// </summary>
        MaxResponsiveNess = 0x10
    }
}
