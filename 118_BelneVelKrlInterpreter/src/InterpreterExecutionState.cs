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
		End,

		/// <summary>
		/// Names of the other version: Idle and NotRunning (reset, not started) are Initialized,
		/// Started is Active, Moving is ActiveMotionWait, Waiting is Stop, Finished is End.
		/// </summary>
		Idle = Initialized,
		NotRunning = Initialized,
		Started = Active,
		Moving = ActiveMotionWait,
		Waiting = Stop,
		Finished = End,
		Disposed
	}
}
