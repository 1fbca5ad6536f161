using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Discovery;

namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    /// <summary>
    /// A rename remote robot name resolution.
    /// </summary>
    /// <seealso cref="DeploymentConflictResolution" />
    internal class RenameRemoteRobotNameResolution : DeploymentConflictResolution
    {
        /// <summary>
        /// Information describing the device.
        /// </summary>
        private readonly FullDeviceInfo deviceInfo;

        /// <summary>
        /// The device watcher.
        /// </summary>
        private readonly IDeviceWatcher deviceWatcher;

        /// <summary>
        /// Name of the local controller.
        /// </summary>
        private readonly string localControllerName;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenameRemoteRobotNameResolution" /> class.
        /// </summary>
        /// <param name="deviceInfo">         Information describing the device.</param>
        /// <param name="localControllerName">Name of the local controller.</param>
        /// <param name="deviceWatcher">      The device watcher.</param>
        public RenameRemoteRobotNameResolution(FullDeviceInfo deviceInfo, string localControllerName, IDeviceWatcher deviceWatcher)
            : base(string.Format(Properties.Resources.RenameControllerHeader, localControllerName), Properties.Resources.RenameControllerDescription)
        {
            this.deviceInfo = deviceInfo;
            this.localControllerName = localControllerName;
            this.deviceWatcher = deviceWatcher;
        }

        /// <inheritdoc />
        public override void ResolveOverride()
        {
            // The latest known state from the watcher is preferred, so that renaming does not
            // write back a stale snapshot. The stored info is the fallback when the watcher no
            // longer knows the device.
            var deviceInfo = deviceWatcher.GetDevice(this.deviceInfo.Id) ?? this.deviceInfo;
            // The remote controller is renamed to match the local project, which is the opposite
            // direction of the local rename.
            deviceInfo.Name = localControllerName;
            deviceWatcher.SetDeviceInfo(deviceInfo);
        }
    }
}
