namespace BelneVel.KrcEventLog
{
	/// <summary>
	/// Kind of an entry of the controller's event log.
	/// </summary>
	public enum LogType
	{
		Info = 1,
		Warning = 2,
		Error = 4,
		Imessage = 8,
	}
}
