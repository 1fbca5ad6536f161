/*
 * Device-info builder that ignores the controller it is given and returns a new default DeviceInfo
 * on every call.
 */
using BelneVel.Atoms.Device;
using BelneVel.CellConfiguration.Contracts;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.CellConfiguration.Commands
{
    public class DummyInfoBuilder : IDeviceInfoBuilder
    {
        #region IDeviceInfoBuilder Members

        public DeviceInfo BuildDeviceInfo(IDeviceController controller)
        {
            return new DeviceInfo();
        }

        #endregion
    }
}
