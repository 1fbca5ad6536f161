using BelneVel.Atoms.Device;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.KrcOnline.Deployment.ActivationBlacklist
{
    /// <summary>
    /// Represents a service managing a blacklist of robot controllers for project activation.
    /// </summary>
    public interface IProjectActivationBlacklistService
    {
        /// <summary>
        /// Adds the specified controller and project to the blacklist.
        /// </summary>
        /// <param name="deviceInfo">The device info of the controller that should be blacklisted.</param>
        /// <param name="projectToActivate">The project that should be blacklisted for the specified controller.</param>
        /// <remarks>
        ///     Once a controller is blacklisted for activation of a certain project, it should not be
        ///     selected for the activation of that project in the activation wizard anymore.
        /// </remarks>
        void AddToBlackList(FullDeviceInfo deviceInfo, ProjectInfo projectToActivate);

        /// <summary>
        /// Indicates whether the specified controller is blacklisted.
        /// </summary>
        /// <param name="deviceController">The device controller to check.</param>
        /// <param name="deviceInfo">The device info of the controller to check.</param>
        /// <returns>true if the controller is blacklisted; otherwise false.</returns>
        bool IsBlacklisted(IDeviceController deviceController, FullDeviceInfo deviceInfo);

        /// <summary>
        /// Resets the content of the blacklist.
        /// </summary>
        void Reset();
    }
}
