/*
 * Contract that takes a controller's DeviceInfo and returns a DeviceInfo in its place.
 */
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.CellConfiguration.Contracts
{
  public interface IDeviceInfoValidator
  {
    DeviceInfo Validate( DeviceInfo deviceInfo, IDeviceController controller );
  }
}
