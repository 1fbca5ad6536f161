using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Defines the interface to activate a project on a device.
    /// </summary>
    public interface IProjectActivator
    {
        /// <summary>
        /// Activates the project on the device.
        /// </summary>
        /// <param name="projectInfo">The project.</param>
        /// <param name="deviceInfo">The device info.</param>
        void ActivateProject(ProjectInfo projectInfo, FullDeviceInfo deviceInfo);
    }
}
