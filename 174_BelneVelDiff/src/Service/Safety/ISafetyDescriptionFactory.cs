using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;

namespace BelneVel.Diff.Service.Safety
{
    /// <summary>
    /// The interface for a safety device description.
    /// </summary>
    public interface ISafetyDescriptionFactory
    {
        /// <summary>
        /// Create the description for safety information for the given device controller.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="initialDevices">Devices that are connected to safety.</param>
        /// <returns>The safety description.</returns>
        ISafetyDescription CreateSafetyDescription(
            [NotNull] IDeviceController deviceController, IEnumerable<ISafetyDeviceData>? initialDevices);
    }
}
