/*
 * Controls a task identified by a statement id and statement type: an integer start-up delay, a
 * running flag, Start with a cancellation token, and Stop.
 */
using System;
using System.Threading;

namespace BelneVel.KrlInterpreter.Cyclic
{
	public interface ICyclicTask
	{
		string StatementId { get; }

		bool IsRunning { get; }

		int StartUpDelay { get; }

		Type StatementType { get; }

		void Start(CancellationToken cancelToken);

		void Stop();
	}
}
