using System;

namespace BelneVel.ParallelBackup
{
    /// <summary>
    /// Critical problems. If one of this is returned the ParallelBackup application is not working.
    /// </summary>
    [Flags]
    internal enum ParallelBackupResult
    {
        /// <summary>
        /// Successful execution.
        /// </summary>
        Success = 0,

        /// <summary>
        /// The CSV or the BackupManagerFile was not found.
        /// </summary>
        FileNotFound = 1 << 0,

        /// <summary>
        /// Another instance of ParallelBackup is already running.
        /// </summary>
        AnotherInstanceAlreadyInProgress = 1 << 1,

        AlreadyRunning = AnotherInstanceAlreadyInProgress,

        /// <summary>
        /// The CSV contains invalid data.
        /// </summary>
        InvalidData = 1 << 2,

        /// <summary>
        /// The command line arguments are not valid.
        /// </summary>
        ParameterError = 1 << 3,

        /// <summary>
        /// An unhandled exception occurred (could be a bug).
        /// </summary>
        UnhandledException = 1 << 12,

        /// <summary>
        /// Bit values match BackupExitCodes for UnhandledException and Unknown, so those bits keep
        /// their meaning when the codes are combined.
        /// </summary>
        Unknown = 1 << 28
    }
}
