/*
 * Receives progress as a percentage plus details.
 */
namespace BelneVel.BackupManagerService.Interfaces
{
	public interface IProgressSink
	{
		void OnProgressChanged(int progressPercentage, ProgressInfo info);
	}
}
