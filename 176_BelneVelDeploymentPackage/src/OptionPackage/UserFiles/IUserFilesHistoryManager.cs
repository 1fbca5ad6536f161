/*
 * Contract for keeping per-option histories of user files: it saves history entries with a
 * version, stores and saves zips, decides whether to restore and then restores files, compensates,
 * and reads the recorded histories. Most calls are keyed by option name and UserFilesHistoryType.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.UserFiles
{
    public interface IUserFilesHistoryManager
    {
        void Compensate(string optionName, UserFilesHistoryType userFilesHistoryType);

        string SaveAsZip(string optionName, string optionVersion, IEnumerable<string> filesToBackup, string targetPath);

        void StoreFromZip(string zipPath, string optionName, UserFilesHistoryType userFilesHistoryType);

        void Restore(string optionName, UserFilesHistoryType userFilesHistoryType, IEnumerable<string> userFilesToIgnoreHistory);

        /// <summary>
        /// optionName is annotated NotNull, and the other arguments carry no such marking.
        /// </summary>
        void SaveHistory([NotNull] string optionName, IList<HistoryFileDescription> filesToWriteHistory, string version, UserFilesHistoryType userFilesHistoryType);

        bool ShouldBeRestored(IEnumerable<string> userFilesToIgnoreHistory, InstallationAction installationAction, string optionName, UserFilesHistoryType userFilesHistoryType);

        FileHistoryBackupMetaData GetHistories(string optionName, UserFilesHistoryType userFilesHistoryType);
    }
}
