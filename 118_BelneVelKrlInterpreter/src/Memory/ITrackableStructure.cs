/*
 * Structure that keeps a read-only list of tracked changes, each with a full name and a new value,
 * plus ResetChanges to reset them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.Memory
{
	public interface ITrackableStructure : IStructure, 
		IEnumerable<KeyValuePair<string, object>>, IEnumerable, IFreezable, ICloneable
	{
		IReadOnlyList<ITrackedStructureChange> Changes { get; }

		void ResetChanges();
	}
}
