namespace BelneVel.KrcEventLog
{
	/// <summary>
	/// Level from which on an entry is written; <see cref="Off"/> writes nothing.
	/// </summary>
	public enum ELogLevel
	{
		Off = 0,
		See = 10,
		Advanced = 20,
		Debug = 30,
	}
}
