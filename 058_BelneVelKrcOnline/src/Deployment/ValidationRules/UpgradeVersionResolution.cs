using System;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;

namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    /// <summary>
    /// An upgrade version resolution.
    /// </summary>
    /// <seealso cref="DeploymentConflictResolution" />
    public class UpgradeVersionResolution : DeploymentConflictResolution
    {
        /// <summary>
        /// The controller to update.
        /// </summary>
        private readonly IDeviceController controllerToUpdate;

        /// <summary>
        /// The new project firmware version.
        /// </summary>
        private readonly string newFirmwareVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpgradeVersionResolution" /> class.
        /// </summary>
        /// <param name="controllerToUpdate">The controller to update.</param>
        /// <param name="newFirmwareVersion">The new project firmware version.</param>
        public UpgradeVersionResolution([NotNull]IDeviceController controllerToUpdate, [NotNull]string newFirmwareVersion)
            : base(Properties.Resources.UpgradeLocalFirmwareVersionTitle, string.Format(Properties.Resources.UpgradeLocalFirmwareVersionDescription, newFirmwareVersion))
        {
            // These checks run after the base constructor has already formatted the description
            // with the version.
            if (controllerToUpdate == null)
            {
                throw new ArgumentNullException(nameof(controllerToUpdate));
            }

            if (newFirmwareVersion == null)
            {
                throw new ArgumentNullException(nameof(newFirmwareVersion));
            }

            this.controllerToUpdate = controllerToUpdate;
            this.newFirmwareVersion = newFirmwareVersion;
        }

        /// <inheritdoc />
        public override void ResolveOverride()
        {
            // Only the project's firmware version string changes. Nothing is sent to the
            // controller here.
            this.controllerToUpdate.FirmwareVersion = this.newFirmwareVersion;
        }
    }
}
