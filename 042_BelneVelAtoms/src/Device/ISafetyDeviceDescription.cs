/*
 * Persisted domain object that ties a device, identified by its Guid, to an integer safety ID.
 */
using System;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Device
{
    public interface ISafetyDeviceDescription : IDomainObject
    {
        [Persistent()]
        Guid DeviceGuid { get; set; }

        [Persistent()]
        int SafetyId { get; set; }
    }
}
