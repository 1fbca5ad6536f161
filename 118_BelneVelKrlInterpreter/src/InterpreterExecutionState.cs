namespace BelneVel.KrlInterpreter
{
	/// <summary>
	/// Lifecycle of an interpreter, starting at Initialized and finishing at End.
	/// </summary>
	public enum InterpreterExecutionState
	{
		Initialized,
		Active,
		ActiveMotionWait,
		Stop,
		End
	}
}
