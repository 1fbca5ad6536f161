/*
 * Extends WrappedEnumValue by subscribing to the wrapped memory value's Changed event and
 * recording the enum string after each change, so a sequence of updates can be checked afterwards.
 * Dispose unsubscribes; ResetChanges clears the record but keeps listening.
 */
using System;
using System.Collections.Generic;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Motion.FunctionGenerators
{
    /// <summary>
    /// Tracks changes of the value to test the update strategy.
    /// </summary>
    internal sealed class TrackedWrappedEnumValue : WrappedEnumValue, IDisposable
    {
        private readonly List<string> changes;
        private bool disposed;

        public TrackedWrappedEnumValue(IMemoryValue memoryValue) : base(memoryValue)
        {
            changes = new List<string>();
            MemoryValue.Changed += OnMemoryValueChanged;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public IReadOnlyList<string> Changes => changes;

        public void ResetChanges()
        {
            changes.Clear();
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    MemoryValue.Changed -= OnMemoryValueChanged;
                }
            }
            disposed = true;
        }

        private void OnMemoryValueChanged(object sender, EventArgs e)
        {
            // Reads Value through the base getter when the event fires, so it records the string
            // the memory holds at that moment.
            changes.Add(Value);
        }
    }
}
