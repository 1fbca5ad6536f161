namespace BelneVel.KrlInterpreter
{
	/// <summary>
	/// Reason a wait is blocking execution.
	/// </summary>
	public enum WaitType
	{
		WaitFor,
		WaitSec,
		ProgSync,
		MotionSync,
		WorkSpace,
		ConditionalMove,
		ConditionalAxisPosition,
		ConditionalDigitalOutput
	}
}
