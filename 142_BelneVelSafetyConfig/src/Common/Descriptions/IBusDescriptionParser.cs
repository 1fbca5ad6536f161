namespace BelneVel.SafetyConfig.Common.Descriptions
{
    using System;

    /// <summary>
    /// Looks up safety devices in the bus descriptions.
    /// </summary>
    public interface IBusDescriptionParser
    {
        SafetyDevice GetSafetyDevice(Guid deviceId);

        /// <summary>
        /// The returned Guid is the key that GetSafetyDevice takes.
        /// </summary>
        Guid GetSafetyDeviceGuid(uint vendorId, uint productId, uint deviceTypeIndex);
    }
}
