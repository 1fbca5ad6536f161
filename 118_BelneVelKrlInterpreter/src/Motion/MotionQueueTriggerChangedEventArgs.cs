/*
 * Empty event data signalling that the queue's trigger list has changed.
 */
using System;

namespace BelneVel.KrlInterpreter.Motion
{
	public class MotionQueueTriggerChangedEventArgs : EventArgs
	{
	}
}
