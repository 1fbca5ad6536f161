/*
 * Supplies the key paths for firmware older than 8.3, the case where BackupSettingsFactory picks
 * this class over BackupManagerSettingKeys. It implements the same IBackupManagerSettingKeys
 * properties, so the rest of the service reads settings the same way whichever set it gets; only
 * the returned strings differ. Here most general settings sit below BackupManager\Network, while
 * the credential, signal interface, SuppressOptions and SuppressRdcData keys match the newer set
 * exactly.
 */
namespace BelneVel.BackupManagerService.Configuration {
    public class BackupManagerSettingKeys82 : IBackupManagerSettingKeys {
        public string BackupManagerHistoryCountSettingKey {
            get {
                // The history count differs in its leaf name, ArchiveHistoryCount, and not only in
                // its folder, so a value stored under one key set is not found through the other.
                return @"BackupManager\Network\ArchiveHistoryCount";
            }
        }

        public string BackupManagerKopBackupDirectoryPathKey {
            get {
                return @"BackupManager\Network\KopBackupDirectoryPath";
            }
        }

        public string BackupManagerOnlyLocallyKey {
            get {
                return @"BackupManager\Network\OnlyLocally";
            }
        }

        public string BackupManagerOnlySaveActiveProjectKey {
            get {
                return @"BackupManager\Network\OnlySaveActiveProject";
            }
        }

        public string BackupManagerPasswordKey {
            get {
                return @"BackupManager\Network\Password";
            }
        }

        public string BackupManagerProjectBackupDirectoryPathKey {
            get {
                return @"BackupManager\Network\ProjectBackupDirectoryPath";
            }
        }

        /// <summary>
        /// The three signal interface keys are the same strings as in the newer key set.
        /// </summary>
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
                return @"BackupManager\Network\SuppressHistory";
            }
        }

        /// <summary>
        /// Unlike SuppressHistory above, this key and the SuppressRdcData key stay directly below
        /// BackupManager rather than below Network.
        /// </summary>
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
                return @"BackupManager\Network\UseSubDirectoryWithRobotName";
            }
        }

        public string KopFileDirectoryFlagKey {
            get {
                return @"BackupManager\Network\KopFileDirectoryFlag";
            }
        }

        public string ProjectDirectoryBackupPathFlagKey {
            get {
                return @"BackupManager\Network\ProjectDirectoryBackupPathFlag";
            }

        }
    }

}
