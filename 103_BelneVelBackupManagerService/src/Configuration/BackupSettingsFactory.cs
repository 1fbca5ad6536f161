/*
 * Picks the settings key set that matches a controller firmware version string.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Contracts;
using Version = BelneVel.Contracts.Version;

namespace BelneVel.BackupManagerService.Configuration {
    public class BackupSettingsFactory {
        public IBackupManagerSettingKeys CreateSettings([NotNull] string firmwareVersion) {
            if (firmwareVersion == null) {
                throw new ArgumentNullException("firmwareVersion");
            }

            string extendedVersion;
            Version target = Version.ExtendedParse(firmwareVersion, out extendedVersion);

            // Compares as System.Version values: a firmware parsing to 8.2 is below 8.3 and gets
            // the older keys, while exactly 8.3 or later gets BackupManagerSettingKeys.
            if (target.ToSystemVersion() < new Version("8.3").ToSystemVersion()) {
                return new BackupManagerSettingKeys82();
            }

            return new BackupManagerSettingKeys();
        }
    }
}
