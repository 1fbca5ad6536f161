/*
 * Exposes only a TimerChanged event carrying TimerEventArgs, with no other members.
 */
using System;

namespace BelneVel.KrlInterpreter
{
	public interface ITimers
	{
		event EventHandler<TimerEventArgs> TimerChanged;
	}
}
