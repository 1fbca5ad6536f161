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
		ConditionalDigitalOutput,

		TransformationPending,
		Timeout,

		/// <summary>
		/// Names of the other version: Wait is WaitFor, Time is WaitSec, a workspace that is not free
		/// (its semaphore taken) is WorkSpace.
		/// </summary>
		Wait = WaitFor,
		Time = WaitSec,
		WorkspaceNotFree = WorkSpace,
		WorkspaceSemaphore = WorkSpace,

		/// <summary>
		/// Waits of the motion simulation (183) that show their own wait message: an external tool
		/// actor, an external start, and a wait without a name.
		/// </summary>
		ExternalToolActor = 10,
		ExtStart = 11,
		Unnamed = 12
	}
}
