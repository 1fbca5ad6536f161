/*
 * Unsigned safety ID value with inherited Min and Max, tied to a device's Guid and name.
 */
using System;

namespace BelneVel.Interfaces.Safety
{
    public interface ISafetyIdValueData : IUIntValueData
    {
        uint ActiveSafetyId { get; set; }
        Guid DeviceGuid { get; }
        string DeviceName { get; }
    }
}
