using System;
using BelneVel.ParallelBackup.Implementation;

namespace BelneVel.ParallelBackup
{
    /// <summary>
    /// Error Codes as result of the ParallelBackup execution which indicate if something went wrong during execution.
    /// Just one exit code or a combination of multiple exit codes are returned.
    /// </summary>
    [Flags]
    internal enum BackupExitCodes
    {
        /// <summary>
        /// Indicates a successful execution without any error.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Indicates that the command line arguments were no valid. View the tool documentation for valid command line arguments.
        /// </summary>
        InvalidCommandLineArguments = 1 << 0,

        /// <summary>
        /// Indicates that something went wrong during backup or restore.
        /// </summary>
        BackupRestoreError = 1 << 1,

        /// <summary>
        /// Indicates that something went wrong during the OnlineRequest.
        /// </summary>
        OnlineError = 1 << 2,

        /// <summary>
        /// Indicates that the initial project could not be restored after a connection failure. The robot controller may still has a different project active than at the beginning.
        /// </summary>
        InitialProjectWarning = 1 << 3,

        /// <summary>
        /// Indicates that the base project could not be selected after a restore. The robot controller is using the initial project.
        /// </summary>
        BaseProjectWarning = 1 << 4,
        /// <summary>
        /// These two bits carry no description; bits 6 and 7 stay unused between them.
        /// </summary>
        ProcessForIpAlreadyInProgress = 1 << 5,
        /// <summary>
        /// These two bits carry no description; bits 6 and 7 stay unused between them.
        /// </summary>
        ServiceNotFound = 1 << 8,

        /// <summary>
        /// Indicates an execution was something went wrong during execution was occurred. Please send us a support request and mention the tool documentation with the bug.
        /// </summary>
        UnhandledException = 1 << 12,

        /// <summary>
        /// Indicates an unknown error.
        /// </summary>
        Unknown = 1 << 28
    }
}
