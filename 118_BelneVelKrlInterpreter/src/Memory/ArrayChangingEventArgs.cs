/*
 * Carries the pending change descriptions for an array-changing notification, and deriving from
 * CancelEventArgs lets a handler set Cancel to veto them. A sequence is copied into an array,
 * while a read-only list is kept as passed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BelneVel.KrlInterpreter.Memory
{
    public class ArrayChangingEventArgs : CancelEventArgs
    {
        public ArrayChangingEventArgs(IEnumerable<IChangeDescription> changes)
        {
            if (changes == null) throw new ArgumentNullException(nameof(changes));
            Changes = changes.ToArray();
        }

        public ArrayChangingEventArgs(IReadOnlyList<IChangeDescription> changes)
        {
            Changes = changes ?? throw new ArgumentNullException(nameof(changes));
        }

        public IReadOnlyList<IChangeDescription> Changes { get; }
    }
}
