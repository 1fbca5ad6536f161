/*
 * Exposes only a device's current state, and only for reading.
 */
namespace Syritia.Online.Services
{
    public interface IPlcInfoService
    {
        DeviceState DeviceState { get; }
    }
}
