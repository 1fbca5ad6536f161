using System;
using System.Collections.Generic;
using BelneVel.Vrp.Base;

namespace BelneVel.Vrp.Interfaces
{
    /// <summary>
    /// Devices has a setter, so the whole collection can be replaced, not only read.
    /// </summary>
    internal interface IDeviceRepository
    {
        // Property accesses the device entry collection.
        IEnumerable<DeviceEntryBase> Devices { get; set; }

        // Property accesses the members minimal release version.
        Version MinimalReleaseVersion { get; }

        // Property accesses the members maximal number of device groups.
        int MaxDeviceGroups { get; }
    }
}
