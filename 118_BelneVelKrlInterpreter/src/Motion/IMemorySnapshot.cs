/*
 * Mutable dictionary of values by string name, as held by IMotionBlock.MemorySnapshot.
 */
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.Motion
{
	public interface IMemorySnapshot
	{
		IDictionary<string, object> Values { get; }
	}
}
