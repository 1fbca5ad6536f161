using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Discovery;

namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    /// <summary>
    /// A rename online cell resolution.
    /// </summary>
    /// <seealso cref="DeploymentConflictResolution" />
    internal class RenameOnlineCellResolution : DeploymentConflictResolution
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
        /// Name of the local cell.
        /// </summary>
        private readonly string localCellName;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenameOnlineCellResolution" /> class.
        /// </summary>
        /// <param name="deviceInfo">     Information describing the device.</param>
        /// <param name="localCellName">  Name of the local cell.</param>
        /// <param name="deviceWatcher">  The device watcher.</param>
        public RenameOnlineCellResolution(FullDeviceInfo deviceInfo, string localCellName, IDeviceWatcher deviceWatcher)
            : base(string.Format(Properties.Resources.RenameOnlineCellHeader, localCellName), Properties.Resources.RenameOnlineCellDescription)
        {
            this.deviceInfo = deviceInfo;
            this.localCellName = localCellName;
            this.deviceWatcher = deviceWatcher;
        }

        /// <inheritdoc />
        public override void ResolveOverride()
        {
            // The current device info is fetched again for the same reason as the remote
            // controller rename, and the snapshot is the fallback.
            var deviceInfo = deviceWatcher.GetDevice(this.deviceInfo.Id) ?? this.deviceInfo;
            // The online cell is renamed to the local cell name, which is the opposite direction
            // of the local cell rename.
            deviceInfo.CellName = localCellName;
            deviceWatcher.SetDeviceInfo(deviceInfo);
        }
    }
}
