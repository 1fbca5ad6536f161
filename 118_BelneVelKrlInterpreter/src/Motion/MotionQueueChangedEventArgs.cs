/*
 * Empty event data for the motion queue's Changed event, carrying no fields.
 */
using System;

namespace BelneVel.KrlInterpreter.Motion
{
	public class MotionQueueChangedEventArgs : EventArgs
	{
	}
}
