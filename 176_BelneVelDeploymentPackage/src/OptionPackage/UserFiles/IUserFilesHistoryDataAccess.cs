/*
 * Storage contract for user-file history backups: it resolves a backup directory per history type
 * and option, writes and reads its FileHistoryBackupMetaData (also from a zip), restores mapped
 * files from it and deletes it.
 */
using System.Collections.Generic;

namespace BelneVel.DeploymentPackage.OptionPackage.UserFiles
{
    public interface IUserFilesHistoryDataAccess
    {
        void DeleteBackupFolder(string backupDirectory);

        string GetBackupDirectory(UserFilesHistoryType userFilesHistoryType, string optionName);

        FileHistoryBackupMetaData Read(string backupDirectory);

        FileHistoryBackupMetaData ReadFromZip(string zipFilePath);

        void Restore(string backUpDirectory, IEnumerable<FileHistoryFileMapping> filesToRestore);

        void Write(string backupDirectory, FileHistoryBackupMetaData fileHistoryBackupMetaData);
    }
}
