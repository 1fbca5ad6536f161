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
		Error,

		/// <summary>
		/// Kinds the motion simulation (183) reports: a statement protocol line, a success note;
		/// Wait is the other version's name of Waiting.
		/// </summary>
		Statement,
		Success,
		Wait = Waiting
	}
}
