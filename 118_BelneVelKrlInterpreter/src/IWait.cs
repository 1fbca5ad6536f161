/*
 * Describes a wait: its KRL statement, its WaitType, a settable message, a wait time, a completion
 * flag and a Simulate call.
 */
using System;

using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter
{
	public interface IWait
	{
		IKrlStatement WaitStatement { get; }

		WaitType WaitType { get; }

		string WaitMessage { get; set; }

		TimeSpan WaitTime { get; }

		bool IsAlreadyCompleted { get; }

		void Simulate();
	}
}
