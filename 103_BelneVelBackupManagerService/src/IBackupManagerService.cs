/*
 * Service contract: run a backup or restore from a configuration, load or save that configuration,
 * and report progress through ProgressChanged.
 */
using System.ComponentModel;
using BelneVel.BackupManagerService.Configuration;
using BelneVel.BackupManagerService.Interfaces;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.BackupManagerService
{
	public interface IBackupManagerService
	{
		event ProgressChangedEventHandler ProgressChanged;

		BackupResult Backup(IBackupConfiguration configuration);
		BackupConfiguration LoadConfiguration(DeviceInfo device, IFacadeFactory facadeFactory);
		BackupConfiguration LoadConfiguration(FullDeviceInfo device, IFacadeFactory facadeFactory);
		BackupConfiguration LoadConfiguration();
		RestoreResult Restore(IBackupConfiguration configuration);
		void SaveConfiguration(IBackupConfiguration configuration);
	}
}
