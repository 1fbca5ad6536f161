/*
 * Event data carrying the allocated memory value; the constructor rejects null, and ToString
 * prefixes the value with "Allocated:".
 */
using System;

namespace BelneVel.KrlInterpreter.Memory
{
    public class MemoryAllocatedEventArgs : EventArgs
    {
        public MemoryAllocatedEventArgs(IMemoryValue memoryValue)
        {
            MemoryValue = memoryValue ?? throw new ArgumentNullException("memoryValue");
        }

        public IMemoryValue MemoryValue { get; }

        public override string ToString()
        {
            return $"Allocated: {MemoryValue}";
        }
    }
}
