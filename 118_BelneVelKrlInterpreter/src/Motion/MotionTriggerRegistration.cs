using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace BelneVel.KrlInterpreter.Motion
{
	/// <summary>
	/// Motion trigger registration to do registration actions.
	/// </summary>
	internal class MotionTriggerRegistration : IMotionTriggerRegistration
	{
		/// <summary>
		/// This object only wraps the trigger, so that callers can set its command without getting
		/// the setter of the concrete type.
		/// </summary>
		private readonly MotionTrigger trigger;

		/// <summary>
		/// Initializes a new <see cref="MotionTriggerRegistration" />.
		/// </summary>
		/// <param name="trigger">Trigger.</param>
		public MotionTriggerRegistration(MotionTrigger trigger)
		{
			this.trigger = trigger;
		}

		/// <summary>
		/// Gets the trigger.
		/// </summary>
		public IMotionTrigger Trigger => trigger;

		/// <summary>
		/// Assigns a motion command to the trigger.
		/// </summary>
		/// <param name="motionCommand">Motion command.</param>
		public void AssignCommand(IMotionCommand motionCommand)
		{
			// A second call overwrites the command that was assigned before.
			trigger.MotionCommand = motionCommand;
		}
	}
}
