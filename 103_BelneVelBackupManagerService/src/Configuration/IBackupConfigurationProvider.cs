/*
 * Contract for loading, defaulting and saving the backup configuration of a controller, plus the
 * event that fires after a successful save.
 */
using BelneVel.BackupManagerService.Configuration;
using BelneVel.BackupManagerService.Interfaces;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.BackupManagerService.Configuration
{
	public interface IBackupConfigurationProvider
	{
		event BackupConfigurationChangedEventHandler BackupConfigurationChanged;

		BackupConfiguration GetConfiguration(FullDeviceInfo device, IFacadeFactory facadeFactory);
		BackupConfiguration GetDefaultConfiguration();
		void SetConfiguration(IBackupConfiguration backupConfiguration, IFacadeFactory facadeFactory, ICredentialProvider credentialProvider);
	}
}
