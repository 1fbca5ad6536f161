/*
 * Read-only pulse data: a bool state, a TimeSpan and a name.
 */
using System;

namespace BelneVel.KrlInterpreter.Cyclic
{
	public interface IPulse
	{
		bool State { get; }

		TimeSpan TimeSpan { get; }

		string Name { get; }
	}
}
