/*
 * Picks the folder that Program hands to LogHelper.CloseLog. Without device info it returns null.
 * A non-blank LogPath takes priority and is formatted as a pattern with the device info. Otherwise
 * ProjectBackupDirectory is formatted on success, or on any other result its RootPath plus
 * ErrorLogs is used. With neither set, it returns null.
 */
using System.IO;
using BelneVel.BackupManager.Configuration;
using BelneVel.BackupManagerService.Configuration;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.BackupManager.Implementation
{
    internal static class LogFileHelper
    {
		internal static string CalculateCustomLogPath(FullDeviceInfo deviceInfo,
			BackupManagerConfiguration commandLineConfig, CommandLineResult backupManagerResult) {
			string customLogPath = null;

			if (null == deviceInfo) {
				// we have no IP, so we cannot connect to robot => we cannot figure robots name and add it to log file name => error
				return null;
			}

			if (!string.IsNullOrWhiteSpace(commandLineConfig.LogPath)) {
				customLogPath = new SubFolderPatternFormatter(commandLineConfig.LogPath).Format(deviceInfo);
			} else if (!string.IsNullOrWhiteSpace(commandLineConfig.ProjectBackupDirectory)) {
				if (backupManagerResult == CommandLineResult.Success) {
					if (!string.IsNullOrWhiteSpace(commandLineConfig.ProjectBackupDirectory)) {
						customLogPath = new SubFolderPatternFormatter(commandLineConfig.ProjectBackupDirectory).Format(deviceInfo);
					}
				} else {
					// Failed runs skip device formatting and collect their logs in an ErrorLogs
					// folder under the pattern's root path.
					customLogPath = Path.Combine(new SubFolderPatternFormatter(commandLineConfig.ProjectBackupDirectory).RootPath, "ErrorLogs");
				}
			}
			return customLogPath;
		}
    }
}
