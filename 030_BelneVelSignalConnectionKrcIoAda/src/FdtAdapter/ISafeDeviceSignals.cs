/*
 * Describes a device's safety signals: a validity flag, vendor, product and revision numbers, a
 * shared memory name and a list of signal packets.
 */
using System.Collections.Generic;
using BelneVel.SafetyConfig.Common.Descriptions.Model;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter
{
    public interface ISafeDeviceSignals
    {
        bool IsValid { get; }
        uint ProductId { get; }
        uint Revision { get; }
        string SharedMemoryName { get; }
        List<SignalPacket> SignalPackets { get; }
        uint VendorId { get; }
    }
}
