using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace BelneVel.KrlInterpreter.Motion
{
	/// <summary>
	/// Motion target registration to do registration actions.
	/// </summary>
	internal class MotionTargetRegistration : IMotionTargetRegistration
	{
		private readonly MotionTarget target;

		/// <summary>
		/// Initializes a new <see cref="MotionTargetRegistration" />.
		/// </summary>
		/// <param name="target">Target.</param>
		public MotionTargetRegistration(MotionTarget target)
		{
			// This wrapper lets callers assign the command later without getting the setter of the
			// concrete target.
			this.target = target;
		}

		/// <summary>
		/// Gets the target.
		/// </summary>
		public IMotionTarget Target => target;

		/// <summary>
		/// Assigns a motion command to the target.
		/// </summary>
		/// <param name="motionCommand">Motion command.</param>
		public void AssignCommand(IMotionCommand motionCommand)
		{
			// A second call overwrites the command that was assigned before.
			target.MotionCommand = motionCommand;
		}
	}
}
