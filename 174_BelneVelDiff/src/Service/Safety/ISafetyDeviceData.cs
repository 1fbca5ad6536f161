using System;

namespace BelneVel.Diff.Service.Safety
{
    /// <summary>
    /// The interface for a safety deviceData.
    /// </summary>
    public interface ISafetyDeviceData
    {
        /// <summary>
        /// Gets the device guid.
        /// </summary>
        /// <value>
        /// The device guid.
        /// </value>
        Guid DeviceGuid { get; }
        /// <summary>
        /// Gets or sets the safety identifier.
        /// </summary>
        /// <value>
        /// The safety identifier.
        /// </value>
        uint SafetyId { get; set; }
    }
}
