namespace BelneVel.KrcEventLog
{
	/// <summary>
	/// Category of an entry of the controller's event log.
	/// </summary>
	public enum LogCategory
	{
		Unknown = 0,
		Boot = 256,
		UserAction = 512,
		System = 1024,
		Process = 2048,
		Installation = 4096,
		Setup = 8192,
	}
}
