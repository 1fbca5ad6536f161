/*
 * Implements the user-file history contract without side effects, so option handling can run with
 * history turned off. Save, store, restore and compensate do nothing. Queries report no work:
 * ShouldBeRestored is always false, and GetHistories returns metadata with an empty mapping list
 * and null name and version.
 */
using System.Collections.Generic;

namespace BelneVel.DeploymentPackage.OptionPackage.UserFiles
{
    public class NullableUserFileHistoryManager : IUserFilesHistoryManager
    {
        public void Compensate(string optionName, UserFilesHistoryType userFilesHistoryType)
        {
        }

        public string SaveAsZip(string optionName, string optionVersion, IEnumerable<string> filesToBackup, string targetPath)
        {
            // An empty string rather than a path, since no archive is written.
            return string.Empty;
        }

        public void StoreFromZip(string zipPath, string optionName, UserFilesHistoryType userFilesHistoryType)
        {
        }

        public void Restore(string optionName, UserFilesHistoryType userFilesHistoryType, IEnumerable<string> userFilesToIgnoreHistory)
        {
        }

        public void SaveHistory(string optionName, IList<HistoryFileDescription> filesToWriteHistory, string version, UserFilesHistoryType userFilesHistoryType)
        {
        }

        public bool ShouldBeRestored(IEnumerable<string> userFilesToIgnoreHistory, InstallationAction installationAction, string optionName, UserFilesHistoryType userFilesHistoryType)
        {
            return false;
        }

        public FileHistoryBackupMetaData GetHistories(string optionName, UserFilesHistoryType userFilesHistoryType)
        {
            // A new empty instance rather than null, so callers that test
            // FileHistoryFileMappings.Any() get false without a null check.
            return new FileHistoryBackupMetaData();
        }
    }
}
