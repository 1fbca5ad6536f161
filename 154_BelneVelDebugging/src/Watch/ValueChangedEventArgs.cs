using System;

namespace BelneVel.Debugging.Watch
{
    /// <summary>
    /// Carries the new and the previous value of a watched variable.
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(object currentValue, object oldValue)
        {
            this.CurrentValue = currentValue;
            this.OldValue = oldValue;
        }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        public object CurrentValue { get; private set; }

        /// <summary>
        /// Gets the value before the change.
        /// </summary>
        public object OldValue { get; private set; }
    }
}
