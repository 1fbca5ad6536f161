/*
 * Event data naming one motion target, raised when targets are added to or discarded from the
 * queue.
 */
using System;

namespace BelneVel.KrlInterpreter.Motion
{
	public class MotionQueueTargetEventArgs : EventArgs
	{
		public IMotionTarget Target { get; }

		public MotionQueueTargetEventArgs(IMotionTarget target)
		{
			Target = target;
		}

		public override string ToString()
		{
			return $"{Target}";
		}
	}
}
