/*
 * Carries the memory value whose content changed to handlers of a value-changed notification.
 */
using System;

namespace BelneVel.KrlInterpreter.Memory
{
    public class ScopeMemoryValueChangedEventArgs : EventArgs
    {
        internal ScopeMemoryValueChangedEventArgs(IMemoryValue memoryValue)
        {
            this.MemoryValue = memoryValue;
        }

        public IMemoryValue MemoryValue { get; }
    }
}
