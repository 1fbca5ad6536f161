/*
 * Flags each matched controller whose local display name differs from the name the device reports.
 * The check applies only when the controller's firmware string carries a version of 8.5.0 or
 * later. Each conflict offers to rename the local controller or to rename the remote robot through
 * the device watcher. Which one is the default depends on whether the remote name is "0". Validate
 * returns null, not an empty list, when no controller conflicts.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.Discovery;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.KrcOnline.Properties;
using Version = System.Version;
namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    public class ControllerNameIsRobotNameValidationRule : IValidationRule
    {
        private readonly IDeviceWatcher deviceWatcher;

        public ControllerNameIsRobotNameValidationRule([NotNull] IDeviceWatcher deviceWatcher)
        {
            // A null watcher is rejected here, so the rename-remote resolutions built later always
            // receive one.
            this.deviceWatcher = deviceWatcher ?? throw new ArgumentNullException("deviceWatcher");
        }

        public IList<DeploymentConflict> Validate(List<KeyValuePair<IDeviceController, FullDeviceInfo>>
            matchedController)
        {
            var conflictList = new List<DeploymentConflict>();

            foreach (var deviceController in matchedController)
            {
                if (IsNameConflicted(deviceController.Key, deviceController.Value))
                {
                    conflictList.Add(BuildConflictAndResolution(deviceController.Key, deviceController.Value));
                }
            }

            // For example, two matched controllers with equal names give null rather than an empty
            // list.
            return conflictList.Count == 0 ? null : conflictList;
        }


        private DeploymentConflict BuildConflictAndResolution(IDeviceController deviceController,
            FullDeviceInfo deviceInfo)
        {
            var deploymentConflict = new DeploymentConflict(
                string.Format(Resources.ControllerNameConflictHeader, deviceController.DisplayName),
                Resources.ControllerNameConflictDescription, 20, ConflictType.ControllerNameMismatch);

            // A remote name of exactly "0" counts as not in service, so renaming the remote robot
            // becomes the default. Any other name makes renaming the local controller the default.
            var isInService = !deviceInfo.Name.Equals("0");

            deploymentConflict.AddResolution(
                new RenameLocalControllerNameResolution(deviceController, deviceInfo) {IsDefault = isInService});

            deploymentConflict.AddResolution(
                new RenameRemoteRobotNameResolution(deviceInfo, deviceController.DisplayName, deviceWatcher)
                    {IsDefault = !isInService});

            return deploymentConflict;
        }

        /// <summary>
        /// Name conflicts are reported only for firmware 8.5.0 and later. The version number is taken
        /// from the firmware string; a string without one reports no conflict.
        /// </summary>
        private bool IsControllerVersionEnableForConflict(IDeviceController deviceController)
        {
            // Comparison uses System.Version, where an unset build is -1. For example, "8.5"
            // parses to 8.5 with build -1, which is less than 8.5.0, so it reports no conflict.
            var minVersion = new Version(8, 5, 0);
            // The first dotted number in the string is taken. For example, "V8.6.3 SP1" yields
            // 8.6.3 and passes. "V8" has no dot, fails to match, and so returns false.
            // FirmwareVersion must not be null here, since Regex.Match throws on null input.
            var match = Regex.Match(deviceController.FirmwareVersion, @"\d+(\.\d+){1,3}");
            Version thisVersion;
            if (!match.Success || !Version.TryParse(match.Value, out thisVersion))
            {
                return false;
            }
            return thisVersion >= minVersion;
        }

        private bool IsNameConflicted(IDeviceController deviceController, FullDeviceInfo deviceInfo)
        {
            // The version gate runs first, so names on older firmware are never compared.
            if (!IsControllerVersionEnableForConflict(deviceController))
            {
                return false;
            }

            var localName = deviceController.DisplayName;
            var remoteName = deviceInfo.Name;
            return !localName.Equals(remoteName);
        }
    }
}
