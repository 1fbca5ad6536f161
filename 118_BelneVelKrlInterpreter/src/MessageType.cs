namespace BelneVel.KrlInterpreter
{
	/// <summary>
	/// Severity and kind of an interpreter message.
	/// </summary>
	public enum MessageType
	{
		Notify,
		State,
		Quit,
		Waiting,
		None,

		Info,
		Warning,
		Error
	}
}
