/*
 * Event arguments carrying one value of any type, fixed at construction and read through Value.
 */
using System;

namespace BelneVel.Editors.Events
{
    public class DataEventArgs<TData> : EventArgs
    {
        private readonly TData value;

        public DataEventArgs(TData value)
        {
            this.value = value;
        }

        public TData Value => this.value;
    }
}
