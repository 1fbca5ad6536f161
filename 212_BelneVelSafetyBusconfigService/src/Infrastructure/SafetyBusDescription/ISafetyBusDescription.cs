/*
 * Declares read-only views of a safety bus description. A provider exposes a directory, its own
 * controller device and a set of buses. Each bus gives its driver id and name, shared memory name,
 * system and user configuration file names and a user configuration flag. Each bus also lists its
 * devices with vendor, product, safety and type identifiers.
 */
using System;
using System.Collections.Generic;

using BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription.Model;

namespace BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription
{
    public interface ISafetyBusDescriptionBus
    {
        uint BusDriverId { get; }
        string BusDriverName { get; }
        IEnumerable<ISafetyBusDescriptionDevice> Devices { get; }
        string SharedMemoryName { get; }
        string SystemConfigFileName { get; }
        string UserConfigFileName { get; }
        BusInstanceUserConfigFlag UserConfigFlag { get; }
    }

    public interface ISafetyBusDescriptionDevice
    {
        bool AddControllerId { get; }
        string Description { get; }
        Guid DeviceGuid { get; }
        uint DeviceTypeIndex { get; }
        uint ProductId { get; }
        uint SafetyId { get; }
        uint VendorId { get; }
    }

    public interface ISafetyBusDescriptionProvider
    {
        #region Public properties

        IEnumerable<ISafetyBusDescriptionBus> Buses { get; }
        string Directory { get; }
        /// <summary>
        /// The controller itself is exposed as one device, separate from the per-bus device lists.
        /// </summary>
        ISafetyBusDescriptionDevice OwnController { get; }

        #endregion
    }
}
