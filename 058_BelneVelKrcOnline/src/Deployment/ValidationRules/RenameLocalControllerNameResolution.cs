using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    /// <summary>
    /// A rename local controller name resolution.
    /// </summary>
    /// <seealso cref="DeploymentConflictResolution" />
    internal class RenameLocalControllerNameResolution : DeploymentConflictResolution
    {
        /// <summary>
        /// The device controller.
        /// </summary>
        private readonly IDeviceController deviceController;

        /// <summary>
        /// Information describing the device.
        /// </summary>
        private readonly FullDeviceInfo deviceInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenameLocalControllerNameResolution" /> class.
        /// </summary>
        /// <param name="deviceController">Information describing the device controller.</param>
        /// <param name="deviceInfo">Information describing the device.</param>
        public RenameLocalControllerNameResolution(IDeviceController deviceController, FullDeviceInfo deviceInfo)
            : base(string.Format(Properties.Resources.RenameLocalControllerHeader, deviceInfo.Name), Properties.Resources.RenameLocalControllerDescription)
        {
            this.deviceController = deviceController;
            this.deviceInfo = deviceInfo;
        }

        /// <inheritdoc />
        public override void ResolveOverride()
        {
            // The display name change runs inside an object store transaction, so it is recorded
            // as one "RenameController" update.
            using (var transaction = new OsTrans(deviceController.GetService<Syritia.ObjectStore.IObjectStore>(), "RenameController"))
            {
                // The local controller takes the online device's name.
                deviceController.DisplayName = deviceInfo.Name;
                transaction.EndUpdate();
            }
        }
    }
}
