/*
 * Read-only view of the active cyclic tasks and of the cyclic flags, keyed by int.
 */
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.Cyclic
{
	public interface ICyclicTaskManager
	{
		IReadOnlyList<ICyclicTask> ActiveTasks { get; }

		IReadOnlyDictionary<int, ICyclicFlag> CyclicFlags { get; }
	}
}
