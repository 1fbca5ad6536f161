using System;

namespace BelneVel.Dtms.Base.Network
{
    /// <summary>
    /// Roles of an online device.
    /// </summary>
    [Flags]
    public enum DeviceRole : byte
    {
        /// <summary>
        /// Zero means no role; roles combine, e.g. IODevice | IOController = 3.
        /// </summary>
        Unknown = 0,
        IODevice = 1,
        IOController = 2,
        IOMultiDevice = 4,
        IOSupervisor = 8
    }
}
