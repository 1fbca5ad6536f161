/*
 * Event data pairing the wait in effect before a change with the wait that replaces it.
 */
using System;

namespace BelneVel.KrlInterpreter
{
    public class WaitChangedEventArgs : EventArgs
    {
        public WaitChangedEventArgs(IWait oldWait, IWait newWait)
        {
            OldWait = oldWait;
            NewWait = newWait;
        }

        public IWait OldWait { get; }
        public IWait NewWait { get; }
    }
}
