/*
 * Names the controller setting under which each backup configuration value is stored.
 * BackupSettingsFactory returns an implementation per firmware version, and
 * BackupConfigurationProvider requests all sixteen names in one read. Callers must not assume the
 * names are the same across firmware versions.
 */
namespace BelneVel.BackupManagerService.Configuration
{
	public interface IBackupManagerSettingKeys
	{
		string BackupManagerHistoryCountSettingKey { get; }
		string BackupManagerKopBackupDirectoryPathKey { get; }
		string BackupManagerOnlyLocallyKey { get; }
		string BackupManagerOnlySaveActiveProjectKey { get; }
		string BackupManagerPasswordKey { get; }
		string BackupManagerProjectBackupDirectoryPathKey { get; }
		string BackupManagerSignalInterfaceEnabledKey { get; }
		string BackupManagerSignalInterfaceOutputPulseLengthKey { get; }
		string BackupManagerSignalInterfaceWriteLongText { get; }
		string BackupManagerSuppressHistoryKey { get; }
		string BackupManagerSuppressOptionsKey { get; }
		string BackupManagerSuppressRdcDataKey { get; }
		string BackupManagerUsernameKey { get; }
		string BackupManagerUseSubDirectoryWithRobotNameKey { get; }
		string KopFileDirectoryFlagKey { get; }
		string ProjectDirectoryBackupPathFlagKey { get; }
	}
}
