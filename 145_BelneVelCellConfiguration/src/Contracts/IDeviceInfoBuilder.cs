/*
 * Builds DeviceInfo for a controller; the single-controller update aborts when this returns null.
 */
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.CellConfiguration.Contracts
{
  public interface IDeviceInfoBuilder
  {
    DeviceInfo BuildDeviceInfo( IDeviceController controller );
  }
}
