/*
 * Runs one project restore and returns its result.
 */
namespace BelneVel.BackupManagerService.Interfaces
{
	public interface IRestoreProjectLogic
	{
		RestoreResult RestoreProject();
	}
}
