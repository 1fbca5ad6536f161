/*
 * Pairs a device controller with its device info and gives a display name, preferring the
 * controller's DisplayName and falling back to DeviceInfo.Name, which must then be non-null.
 */
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.KrcOnline.Deployment
{
    public class DeployedTarget
    {
        public DeployedTarget(IDeviceController controller, FullDeviceInfo deviceInfo)
        {
            Controller = controller;
            DeviceInfo = deviceInfo;
        }

        public IDeviceController Controller { get; set; }

        public FullDeviceInfo DeviceInfo { get; set; }

        public string ControllerName()
        {
            if (this.Controller != null)
            {
                return this.Controller.DisplayName;
            }

            return this.DeviceInfo.Name;
        }
    }
}
