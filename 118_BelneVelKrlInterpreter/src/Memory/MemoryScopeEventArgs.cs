/*
 * Event data naming the memory scope an event concerns; a null scope is rejected when the object
 * is created.
 */
using System;

namespace BelneVel.KrlInterpreter.Memory
{
    public class MemoryScopeEventArgs : EventArgs
    {
        public MemoryScopeEventArgs(IMemoryScope scope)
        {
            Scope = scope ?? throw new ArgumentNullException(nameof(scope));
        }

        public IMemoryScope Scope { get; }
        
        public override string ToString()
        {
            return $"Scope: {Scope}";
        }
    }
}
