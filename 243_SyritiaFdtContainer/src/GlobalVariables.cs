using System;
using BelneVel.Dtms.Common;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The FDT bus categories the frame and the TCI connector tell apart.
    /// </summary>
    public static class GlobalVariables
    {
        /// <summary>
        /// PROFIBUS DP/V0.
        /// </summary>
        public static readonly Guid ProfibusDPV0Id = BusProtocolDescription.ProfibusDpV0;

        /// <summary>
        /// PROFIBUS DP/V1.
        /// </summary>
        public static readonly Guid ProfibusDPV1Id = BusProtocolDescription.ProfibusDpV1;

        /// <summary>
        /// PROFINET IO.
        /// </summary>
        public static readonly Guid ProfinetIOId = BusProtocolDescription.ProfinetIO;

        /// <summary>
        /// INTERBUS PCP.
        /// </summary>
        public static readonly Guid InterbusPCPId = BusProtocolDescription.InterbusPcp;
    }
}
