/*
 * Write side of the cyclic task manager. It registers flags with their expression and function
 * stack, and starts and stops tasks addressed by a statement type and an id. It also queues pulses
 * that hold a bool state on a memory value for a TimeSpan. It can reset, or wait for pulses to
 * complete under a cancellation token.
 */
using System;
using System.Threading;

using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Cyclic
{
	public interface IMutableCyclicTaskManager : ICyclicTaskManager
	{
		void RegisterCyclicFlag(int index, IMemoryValue memoryValue, IKrlExpression expression, IFunctionStack functionStack);

		void RunCyclicTask(Type statementType, string id, Action action, CancellationToken cancelToken);

		/// <summary>
		/// Same as the overload above but with an explicit int delay, matching
		/// ICyclicTask.StartUpDelay.
		/// </summary>
		void RunCyclicTask(Type statementType, string id, Action action, int delay, CancellationToken cancelToken);

		void StopCyclicTask(Type statementType, string id, Action finalAction);

		void RegisterPulse(IMemoryValue signal, bool state, TimeSpan timeSpan);

		void Reset();

		void WaitForCompletedPulses(CancellationToken cancellationToken);
	}
}
