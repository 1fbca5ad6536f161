/*
 * Event argument types for debugger notifications: one carries the affected debugger, one lets a
 * handler veto with Cancel, and one carries a failure exception plus a Handled flag that handlers
 * can set.
 */
using System;

namespace BelneVel.Debugging
{
    public class DebuggerChangedEventArgs : EventArgs
    {
        public DebuggerChangedEventArgs(IDebugger debugger)
        {
            Debugger = debugger;
        }

        public IDebugger Debugger { get; private set; }
    }

    public class DebuggerCancelEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class DebuggerFailedEventArgs : EventArgs
    {
        public DebuggerFailedEventArgs()
        {
        }

        public DebuggerFailedEventArgs(Exception error)
        {
            Error = error;
        }

        public bool Handled { get; set; }

        public Exception Error { get; set; }
    }
}
