/*
 * Event data that carries the update job an event is about, fixed once constructed.
 */
using System;

namespace BelneVel.Update.Core
{
    public class UpdateJobEventArgs : EventArgs
    {
        public UpdateJobEventArgs(IUpdateJob job)
        {
            Job = job;
        }

        public IUpdateJob Job { get; }
    }
}
