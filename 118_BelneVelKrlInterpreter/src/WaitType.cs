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
		WorkspaceSemaphore = WorkSpace
	}
}
