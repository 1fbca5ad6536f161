/*
 * Runs one project backup and returns its result.
 */
namespace BelneVel.BackupManagerService.Interfaces
{
	public interface IBackupProjectLogic
	{
		BackupResult BackupProject();
	}
}
