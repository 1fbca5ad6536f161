/*
 * Bit flags combining an action with the path involved: ActionBackup | PathKop = 0x021.
 */
using System;

namespace BelneVel.BackupManagerService.ErrorHandling
{
	[Flags]
	public enum Context
	{
		None          = 0x000,
		ActionBackup  = 0x001,
		ActionRestore = 0x002,
		ActionRestoreRdc		= 0x004,
		PathProject   = 0x010,
		PathKop       = 0x020
	}

    /// <summary>
    /// Codes attached to informational messages.
    /// </summary>
    public enum MessageCode
    {
        Unknown = 0x000,
        ItemAdded = 0x001
    }
}
