/*
 * Event data for trigger assignment and call events: the trigger and the relative time of its
 * motion event; ToString shows only the trigger.
 */
using System;

namespace BelneVel.KrlInterpreter.Motion
{
	public class MotionQueueTriggerEventArgs : EventArgs
	{
		public IMotionTrigger MotionTrigger { get; }

		public TimeSpan Time { get; }

		public MotionQueueTriggerEventArgs(IMotionTrigger motionTrigger, TimeSpan time)
		{
			MotionTrigger = motionTrigger;
			Time = time;
		}

		public override string ToString()
		{
			return $"MotionTrigger: {MotionTrigger}";
		}
	}
}
