/*
 * Carries the list of completed element changes for an array-changed notification, built from an
 * existing list, any sequence or a single change. Changes cannot be replaced once set, so
 * AddChange returns a new instance instead of altering this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.KrlInterpreter.Memory
{
    public class ArrayChangedEventArgs : EventArgs
    {
        public ArrayChangedEventArgs(IReadOnlyList<ChangeInfo> changes)
        {
            // The list is stored as passed, while the sequence overload below takes a snapshot
            // with ToArray.
            Changes = changes ?? throw new ArgumentNullException(nameof(changes));
        }

        public ArrayChangedEventArgs(IEnumerable<ChangeInfo> changes)
        {
            if (changes == null) throw new ArgumentNullException(nameof(changes));
            Changes = changes.ToArray();
        }

        public ArrayChangedEventArgs(ChangeInfo change)
        {
            if (change == null) throw new ArgumentNullException(nameof(change));
            Changes = new[] { change };
        }

        public IReadOnlyList<ChangeInfo> Changes { get; }

        public static ArrayChangedEventArgs CreateEmpty()
        {
            return new ArrayChangedEventArgs(Array.Empty<ChangeInfo>());
        }

        internal ArrayChangedEventArgs AddChange(ChangeInfo change)
        {
            // Union drops entries equal to ones already present. ChangeInfo defines no Equals of
            // its own, so they are compared by reference, and passing an instance already in
            // Changes leaves the list as it was.
            return new ArrayChangedEventArgs(Changes.Union(new[] {change}));
        }
    }
}
