/*
 * Name-to-value store for variables captured with a motion block; keys ignore case.
 */
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.Motion
{
    internal class MemorySnapshot : IMemorySnapshot
    {
        public MemorySnapshot()
        {
            Values = new Dictionary<string, object>(5, System.StringComparer.InvariantCultureIgnoreCase);
        }

        public IDictionary<string, object> Values { get; }
    }
}
