/*
 * Describes a pending array change through its current value, new value and indices, and defers
 * the work to a delegate. Execute runs that delegate on the array passed in and returns the
 * ChangeInfo it produces. Indices and the delegate must not be null.
 */
using System;

namespace BelneVel.KrlInterpreter.Memory
{
    public class ChangeDescription : IChangeDescription
    {
        private readonly Func<Array, ChangeInfo> action;

        public ChangeDescription(object currentValue, object newValue, int[] indices, Func<Array, ChangeInfo> action)
        {
            CurrentValue = currentValue;
            NewValue = newValue;
            Indices = indices ?? throw new ArgumentNullException(nameof(indices));
            this.action = action ?? throw new ArgumentNullException(nameof(action));
        }

        public object CurrentValue { get; }

        public int[] Indices { get; }

        public object NewValue { get; }

        public ChangeInfo Execute(Array array)
        {
            return action(array);
        }
    }
}
