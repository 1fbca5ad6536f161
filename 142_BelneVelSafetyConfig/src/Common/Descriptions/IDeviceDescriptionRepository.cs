/*
 * Looks up DeviceDescription objects by vendor id and product id. The third key is either the
 * revision or a device CRC.
 */
namespace BelneVel.SafetyConfig.Common.Descriptions
{
    using BelneVel.SafetyConfig.Common.Descriptions.Model;

    /// <summary>
    /// Provides device descriptions.
    /// </summary>
    public interface IDeviceDescriptionRepository
    {
        DeviceDescription GetDevice(uint vendorId, uint productId, uint revision);

        DeviceDescription GetDeviceByCrc(uint vendorId, uint productId, uint deviceCrc);
    }
}
