using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Diff.Service.Safety;

namespace BelneVel.Diff.Service.Safety
{
    /// <summary>
    /// The interface for the safety description.
    /// </summary>
    public interface ISafetyDescription
    {
        /// <summary>
        /// Gets the device controller.
        /// </summary>
        /// <value>
        /// The device controller.
        /// </value>
        IDeviceController Owner { get; }
        /// <summary>
        /// Gets the safety device data.
        /// </summary>
        /// <value>
        /// The safety device data.
        /// </value>
        IEnumerable<ISafetyDeviceData> SafetyDeviceData { get; }
        /// <summary>
        /// Updates the safety device data.
        /// </summary>
        /// <param name="newSafetyDevice">The safety device data.</param>
        void UpdateSafetyIdData([NotNull] ISafetyDeviceData newSafetyDevice);
        /// <summary>
        /// Removes the safety device data.
        /// </summary>
        /// <param name="deviceToRemove">The device to remove.</param>
        /// <returns>
        /// If the device removed it will be returned.
        /// </returns>
        ISafetyDeviceData? RemoveSafetyDeviceData([NotNull] ISafetyDeviceData deviceToRemove);
        /// <summary>
        /// Adds the safety identifier data.
        /// </summary>
        /// <param name="newSafetyDevice">The safety device data.</param>
        void AddSafetyIdData([NotNull] ISafetyDeviceData newSafetyDevice);
        /// <summary>
        /// Determines whether this description has the given safety device data.
        /// </summary>
        /// <param name="deviceData">The device data.</param>
        /// <returns><c>true</c> if this description has the given safety device data; otherwise, <c>false</c>.</returns>
        bool HasSafetyDeviceData([NotNull] ISafetyDeviceData deviceData);
    }
}
