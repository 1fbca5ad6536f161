using System;

namespace BelneVel.Common.Misc
{
    /// <summary>
    /// A value changed from <see cref="Previous"/> to <see cref="Current"/>.
    /// </summary>
    public class ChangedEventArgs<T> : EventArgs
    {
        public ChangedEventArgs(T previous, T current)
        {
            this.Previous = previous;
            this.Current = current;
        }

        public T Previous { get; }

        public T Current { get; }
    }
}
