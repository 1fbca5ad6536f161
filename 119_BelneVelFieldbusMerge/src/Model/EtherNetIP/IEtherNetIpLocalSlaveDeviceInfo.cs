namespace BelneVel.FieldbusMerge.Model.EtherNetIP
{
    using System.Collections.Generic;

    /// <summary>
    /// Provides information about a local slave etherNetIp device
    /// </summary>
    public interface IEtherNetIpLocalSlaveDeviceInfo
    {
        /// <summary>
        /// Gets the device index
        /// </summary>
        uint DeviceIndex { get; }

        /// <summary>
        /// Gets the device parameter ids (number) and the description text collection.
        /// </summary>
        Dictionary<uint, string> DeviceParams { get; }

        /// <summary>
        /// Indicating whether the device  is active.
        /// </summary>
        bool IsActive { get; }
    }
}
