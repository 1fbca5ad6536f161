/*
 * Shared names and limits: the backup activity states, project names, file extensions, history and
 * path defaults, and the signal-interface bounds.
 */
namespace BelneVel.BackupManagerService
{
	public enum BackupActivity
	{
		None,
		Idle,
		Backup,
 		Restore,
		BackupSuccess,
		BackupError,
		RestoreSuccess,
		RestoreError
	}

	public static class Constants
	{
		public const string BaseProject = "BaseProject";
		public const string InitialProject = "InitialProject";
		public const string WorkingProject = "WorkingProject";

		public const string ProjectExtension = ".wvs";

		public const string CompressedProjectExtension = ".asz";
		public const string FileManipulationHistoryExtension = ".zkop";
		public const string LogFileExtension = ".log";
		public const string RdcDataExtension = ".rdc";

		public const string HistoryCountSetting = "HistoryCount";
		/// <summary>
		/// Upper bound for the number of history entries.
		/// </summary>
		public const int HistoryMax = 50;

		/// <summary>
		/// Same path that GetDefaultConfiguration uses for its directory defaults.
		/// </summary>
		public const string ProjectBackupDirectoryPath = "D:\\ProjectBackup";
		public const string KopBackupDirectoryPath = "D:\\ProjectBackup";

        /// <summary>
        /// Default value for a configuration's PreparationPath.
        /// </summary>
        public const string DefaultPreparationPath = "__prepare";

        /// <summary>
        /// No IO defined, IO watching is disabled.
        /// </summary>
        public const int SignalInterfaceInputIndex = 0;

        /// <summary>
        /// Input and output each span two bits starting at index 0; index 0 means IO watching is
        /// off.
        /// </summary>
        public const int SignalInterfaceInputBitLength = 2;

        public const int SignalInterfaceMaxIOs = 4096;

        public const bool SignalInterfaceEnabled = false;

        /// <summary>
        /// Pulse lengths are in milliseconds: the 5000 default sits inside the 100 to 10000 range.
        /// </summary>
        public const int SignalInterfaceDefaultPulseLength = 5000;

        public const int SignalInterfaceMaxPulseLength = 10000; // 10 sec

        public const int SignalInterfaceMinPulseLength = 100;   // 0.1 sec

        public const bool SignalInterfaceWriteLongText = false;

        public const int SignalInterfaceOutputIndex = 0;

        public const int SignalInterfaceOutputBitLength = 2;
    }
}
