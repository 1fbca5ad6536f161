using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace BelneVel.KrlInterpreter.Motion
{
	/// <summary>
	/// Motion stop when registration to do registration actions.
	/// </summary>
	internal class MotionStopWhenRegistration : IMotionStopWhenRegistration
	{
		/// <summary>
		/// This object only wraps the condition, so that callers can set its command without
		/// getting the setter of the concrete type.
		/// </summary>
		private readonly MotionStopWhen stopWhen;

		/// <summary>
		/// Initializes a new <see cref="MotionStopWhenRegistration" />.
		/// </summary>
		/// <param name="stopWhen">Stop when.</param>
		public MotionStopWhenRegistration(MotionStopWhen stopWhen)
		{
			// The wrapper does not check for null, so a null condition fails only when a member is
			// used.
			this.stopWhen = stopWhen;
		}

		/// <summary>
		/// Gets the stop when.
		/// </summary>
		public IMotionStopWhen StopWhen => stopWhen;

		/// <summary>
		/// Assigns a motion command to the stop when.
		/// </summary>
		/// <param name="motionCommand">Motion command.</param>
		public void AssignCommand(IMotionCommand motionCommand)
		{
			// A second call overwrites the command that was assigned before.
			stopWhen.MotionCommand = motionCommand;
		}
	}
}
