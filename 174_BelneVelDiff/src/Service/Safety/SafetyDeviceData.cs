/*
 * Pairs a numeric safety ID with a device GUID; the GUID is fixed after construction, the safety
 * ID can be reassigned, and ToString prints both.
 */
using System;

namespace BelneVel.Diff.Service.Safety
{
    class SafetyDeviceData : ISafetyDeviceData
    {
        public SafetyDeviceData(uint safetyId, Guid deviceGuid)
        {
            SafetyId = safetyId;
            DeviceGuid = deviceGuid;
        }

        public uint SafetyId { get; set; }
        public Guid DeviceGuid { get; private set; }

        public override string ToString()
        {
            return string.Format("SafetyId: {0}, DeviceGuid: {1}", SafetyId, DeviceGuid);
        }
    }
}
