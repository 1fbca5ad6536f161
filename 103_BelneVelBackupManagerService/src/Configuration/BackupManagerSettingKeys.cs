/*
 * Supplies the settings-store key paths under which the service keeps its configuration, one
 * read-only property per setting, each returning a constant path below BackupManager.
 * BackupSettingsFactory returns this key set for firmware 8.3 and newer and
 * BackupManagerSettingKeys82 for older firmware; both implement IBackupManagerSettingKeys, so
 * callers fetch keys through the interface instead of repeating the strings. Most keys sit
 * directly below BackupManager, while the credentials live below Network and the signal interface
 * values below SignalInterface.
 */
namespace BelneVel.BackupManagerService.Configuration {
    public class BackupManagerSettingKeys : IBackupManagerSettingKeys {
        public string BackupManagerHistoryCountSettingKey {
            get {
                // The verbatim literal keeps each backslash as a plain path separator, and every
                // getter returns the same string on each call.
                return @"BackupManager\HistoryCount";
            }
        }

        public string BackupManagerKopBackupDirectoryPathKey {
            get {
                return @"BackupManager\KopBackupDirectoryPath";
            }
        }

        public string BackupManagerOnlyLocallyKey {
            get {
                return @"BackupManager\OnlyLocally";
            }
        }

        public string BackupManagerOnlySaveActiveProjectKey {
            get {
                return @"BackupManager\OnlySaveActiveProject";
            }
        }

        /// <summary>
        /// Identical to the password key of the older key set, so credentials stay at the same
        /// location across firmware versions; the username key matches in the same way.
        /// </summary>
        public string BackupManagerPasswordKey {
            get {
                return @"BackupManager\Network\Password";
            }
        }

        public string BackupManagerProjectBackupDirectoryPathKey {
            get {
                return @"BackupManager\ProjectBackupDirectoryPath";
            }
        }

        public string BackupManagerSignalInterfaceEnabledKey {
            get {
                return @"BackupManager\SignalInterface\Enabled";
            }
        }

        public string BackupManagerSignalInterfaceOutputPulseLengthKey {
            get {
                return @"BackupManager\SignalInterface\OutputPulseLength";
            }
        }

        public string BackupManagerSignalInterfaceWriteLongText {
            get {
                return @"BackupManager\SignalInterface\WriteLongText";
            }
        }

        public string BackupManagerSuppressHistoryKey {
            get {
                return @"BackupManager\SuppressHistory";
            }
        }

        public string BackupManagerSuppressOptionsKey {
            get {
                return @"BackupManager\SuppressOptions";
            }
        }

        public string BackupManagerSuppressRdcDataKey {
            get {
                return @"BackupManager\SuppressRdcData";
            }
        }

        public string BackupManagerUsernameKey {
            get {
                return @"BackupManager\Network\Username";
            }
        }

        public string BackupManagerUseSubDirectoryWithRobotNameKey {
            get {
                return @"BackupManager\UseSubDirectoryWithRobotName";
            }
        }

        public string KopFileDirectoryFlagKey {
            get {
                return @"BackupManager\KopFileDirectoryFlag";
            }
        }

        public string ProjectDirectoryBackupPathFlagKey {
            get {
                return @"BackupManager\ProjectDirectoryBackupPathFlag";
            }

        }
    }
}
