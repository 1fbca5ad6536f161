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
        IOSupervisor = 8,

        /// <summary>
        /// The controller the DTM itself configures, as found on the network.
        /// </summary>
        PreparedIoController = 16,

        None = Unknown,
        None_Undefined = Unknown,
        IoDevice = IODevice,
        IoController = IOController,
        IoSupervisor = IOSupervisor,
        IO_Device = IODevice,
        IO_Controller = IOController,
        IO_MultiDevice = IOMultiDevice,
        IO_Supervisor = IOSupervisor,
        PnDevice = IODevice,
        PnController = IOController,
        PnIoSupervisor = IOSupervisor,

        /// <summary>
        /// A device that is IO device and IO supervisor at once.
        /// </summary>
        PnDeviceSupervisor = IODevice | IOSupervisor
    }
}
