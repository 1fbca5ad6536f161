/*
 * Adds the time reported by the motion execution when a target is reached, and includes it in the
 * text form.
 */
using System;

namespace BelneVel.KrlInterpreter.Motion
{
	public class MotionQueueTargetReachedEventArgs : MotionQueueTargetEventArgs
	{
		public TimeSpan Time { get; }

		public MotionQueueTargetReachedEventArgs(IMotionTarget target, TimeSpan time) : base(target)
		{
			Time = time;
		}

		public override string ToString()
		{
			return $"{Target}, Time: {Time}";
		}
	}
}
