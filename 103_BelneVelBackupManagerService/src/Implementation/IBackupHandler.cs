/*
 * Two-stage backup of a restore point, Prepare and then Commit, plus restoring from a committed
 * directory.
 */
using BelneVel.BackupManagerService.Implementation;
using BelneVel.Contracts.RestorePoints;
using BelneVel.CoreUtil.IO;

namespace BelneVel.BackupManagerService.Implementation
{
	public interface IBackupHandler
	{
		IDirectoryInfo Commit(IDirectoryInfo restorePointDirectory);
		IDirectoryInfo Prepare();
		void Restore(IDirectoryInfo restorePointDirectory);
	}
}
