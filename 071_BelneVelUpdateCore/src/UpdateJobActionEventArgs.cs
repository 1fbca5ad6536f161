/*
 * Event data that hands one update job action to the handlers; the action is set once by the
 * constructor.
 */
using System;

namespace BelneVel.Update.Core
{
    public class UpdateJobActionEventArgs : EventArgs
    {
        public UpdateJobActionEventArgs(IUpdateJobAction action)
        {
            Action = action;
        }

        public IUpdateJobAction Action { get; }
    }
}
