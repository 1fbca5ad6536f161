/*
 * Compares each matched controller's local firmware version with the device's; both are parsed
 * with Version.ExtendedParse. Equal major and minor with a different build yields a conflict whose
 * default resolution upgrades to the remote version. A different major or minor yields a conflict
 * with no resolution. Only major, minor and build are compared, so a revision difference alone
 * reports nothing. The result is an empty list when nothing differs.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.KrcOnline.Properties;
using Version = BelneVel.Contracts.Version;
namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    public class DifferentVersionsValidationRule : IValidationRule
    {
        public IList<DeploymentConflict> Validate(List<KeyValuePair<IDeviceController, FullDeviceInfo>> matchedController)
        {
            var conflictList = new List<DeploymentConflict>();
            
            foreach (var device in matchedController)
            {
                // A missing local firmware version adds a conflict that has no resolutions.
                if (string.IsNullOrEmpty(device.Key.FirmwareVersion))
                {
                    conflictList.Add(BuildConflictAndResolutions(device));
                }

                var localVersion = Version.ExtendedParse(device.Key.FirmwareVersion, out _);
                var remoteVersion = Version.ExtendedParse(device.Value.FirmwareVersion, out _);

                if (localVersion.Major.Equals(remoteVersion.Major))
                {
                    if(localVersion.Minor.Equals(remoteVersion.Minor))
                    {
                        if (!localVersion.Build.Equals(remoteVersion.Build))
                        {
                            conflictList.Add(BuildConflictAndUpgradeResolutions(device.Key,
                                remoteVersion.ToString(3)));
                        }
                        // Skips the plain conflict below, so equal major and minor produce either
                        // an upgrade conflict or none.
                        continue;
                    }
                }

                conflictList.Add(BuildConflictAndResolutions(device));
            }

            return conflictList;
        }

        private DeploymentConflict BuildConflictAndResolutions(KeyValuePair<IDeviceController, FullDeviceInfo> matchedController)
        {
            var deploymentConflict = new DeploymentConflict(
				Resources.DifferentVersionsTitle,
				string.Format(
				Resources.DifferentVersionsDescription,
				matchedController.Key.DefaultName(), matchedController.Key.FirmwareVersion, matchedController.Value.FirmwareVersion),
				30,
                ConflictType.ControllerVersionMismatch);

            return deploymentConflict;
        }

        private DeploymentConflict BuildConflictAndUpgradeResolutions(IDeviceController controller,
				string versionString)
		{
			// The message shows the controller's default name, its local firmware string, and the
			// remote version text that the upgrade targets.
			var deploymentConflict = new DeploymentConflict(
				Resources.DifferentVersionsTitle,
				string.Format(
				Resources.DifferentVersionsDescription,
				controller.DefaultName(), controller.FirmwareVersion, versionString),
				30,
				ConflictType.ControllerVersionMismatch);

			// The upgrade target is the remote version text built in Validate, and it is the only
			// resolution, so it is the default.
			var resolution = new UpgradeVersionResolution(controller, versionString) {IsDefault = true};
			deploymentConflict.AddResolution(resolution);
			return deploymentConflict;
		}
    }
}
