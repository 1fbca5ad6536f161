/*
 * Immutable event data pairing the userkey bar that was current before a change with the one that
 * is current after it. Both are fixed at construction and exposed read-only.
 */
using System;

namespace BelneVel.Common.ApplicationServices.UserkeyBar
{
    public class CurrentUserkeyBarChangedEventArgs : EventArgs
    {
        private IUserkeyBar previous;
        private IUserkeyBar current;

        public CurrentUserkeyBarChangedEventArgs(IUserkeyBar previous, IUserkeyBar current)
        {
            this.previous = previous;
            this.current = current;
        }

        public IUserkeyBar Previous
        {
            get { return previous; }
        }

        public IUserkeyBar Current
        {
            get { return current; }
        }
    }
}
