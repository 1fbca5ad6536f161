/*
 * Identifies which kind of client started an operation.
 */
namespace BelneVel.BackupManagerService.Enums
{
	public enum Caller
	{
		SmartHMI,
		CommandLine,
		ExternalSps
	}
}
