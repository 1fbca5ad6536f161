/*
 * Result codes for a run, each a separate bit so several can be combined with OR;
 * InitializationError is another name for Restart and has the same bit.
 */
using System;

namespace BelneVel.BackupManager
{
    [Flags]
    internal enum CommandLineResult
    {
        Success = 0,
        InvalidCommandLineArguments = 1,
        BackupRestoreError = 1 << 1,
        OnlineError = 1 << 2,
        InitialProjectWarning = 1 << 3,
        BaseProjectWarning = 1 << 4,
        ProcessForIpAlreadyInProgress = 1 << 5,

        Restart = 1 << 6,
        InitializationError = Restart,
        ServiceNotFound = 1 << 8,
        UnhandledException = 1 << 12
    }
}
