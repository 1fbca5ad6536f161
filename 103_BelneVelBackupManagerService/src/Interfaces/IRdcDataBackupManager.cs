/*
 * Downloads RDC data through an archive facade into a backup directory.
 */
using BelneVel.OnlineServicesFacade;

namespace BelneVel.BackupManagerService.Interfaces
{
	public interface IRdcDataBackupManager
	{
		void DownloadRdcData(IArchiveFacade archiveFacade, string projectBackupDirectoryPath);
	}
}
