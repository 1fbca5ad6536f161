/*
 * Declares the settings a backup or restore run reads, together with the BackupType flags that
 * choose which stages of a backup run. Auto is the union of all three stages.
 */
using System;

namespace BelneVel.BackupManagerService.Configuration
{
	[Flags]
	public enum BackupType
	{
		None = 0x0000,
		Prepare = 0x0001,
		Commit = 0x0002,
		Cleanup = 0x0004,
		/// <summary>
		/// 0x0007 = Prepare | Commit | Cleanup, so testing Auto for any single stage flag succeeds.
		/// </summary>
		Auto = 0x0007
	}

	/// <summary>
	/// BackupConfigurationProvider persists the stored subset of these properties. IpAddress,
	/// PreparationPath, Silent, BackupMode, CreateDateTimeDirectory and DoActivation are not among
	/// the stored keys.
	/// </summary>
	public interface IBackupConfiguration
	{
		int HistoryCount { get; set; }
		string IpAddress { get; set; }
		string KopBackupDirectoryPath { get; set; }
		string KopFileDirectoryFlag { get; set; }
		string PreparationPath { get; set; }
		bool OnlyLocally { get; set; }
		bool OnlySaveActiveProject { get; set; }
		string Password { get; set; }
		string ProjectBackupDirectoryPath { get; set; }
		string ProjectDirectoryBackupPathFlag { get; set; }

		bool SignalInterfaceEnabled { get; set; }
		int SignalInterfaceOutputPulseLength { get; set; }
		bool SignalInterfaceWriteLongText { get; set; }

		bool SuppressHistory { get; set; }
		bool SuppressOptions { get; set; }
		bool SuppressRdcData { get; set; }

		[Obsolete("Please use SubFolderPattern instead.")]
		bool UseSubDirectoryWithRobotName { get; set; }

		string Username { get; set; }
		bool Silent { get; set; }
		BackupType BackupMode { get; set; }
		bool CreateDateTimeDirectory { get; set; }
		bool DoActivation { get; set; }
	}
}
