/*
 * Lists, prepares, commits, restores and deletes restore points; prepared and committed points can
 * be queried separately.
 */
using BelneVel.Contracts.RestorePoints;

namespace BelneVel.BackupManagerService.Interfaces
{
	public interface IRestorePointRepository
	{
		void DeleteRestorePoint(RestorePoint restorePoint);
		RestorePoint[] GetRestorePoints(bool includeCommitted, bool includePrepared);
		RestorePoint CommitRestorePoint(RestorePoint restorePoint);
		RestorePoint PrepareRestorePoint();
		void RestoreRestorePoint(RestorePoint restorePoint);
	}
}
