/*
 * Builds the backup or restore logic for a given configuration.
 */
using BelneVel.BackupManagerService.Configuration;

namespace BelneVel.BackupManagerService.Interfaces
{
	public interface ILogicFactory
	{
		IBackupProjectLogic GetBackupLogic(IBackupConfiguration backupConfiguration);
		IRestoreProjectLogic GetRestoreLogic(IBackupConfiguration backupConfiguration);
	}
}
