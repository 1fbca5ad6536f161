/*
 * Event data carrying an IUpdateProgress for one action in a job. A blank id throws
 * ArgumentException; the progress object itself is not checked and is stored as passed, so
 * Progress may be null.
 */
#region Using Directives

using System;

using BelneVel.Update.Core;

#endregion

// ReSharper disable once CheckNamespace

namespace BelneVel.Update.Client.Notifications
{
    public class JobActionUpdateProgressEventArgs : JobActionEventArgs
    {
        public JobActionUpdateProgressEventArgs(string jobId, string actionId, IUpdateProgress progress) : base(jobId, actionId)
        {
            if (string.IsNullOrWhiteSpace(jobId))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(jobId));
            }

            if (string.IsNullOrWhiteSpace(actionId))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(actionId));
            }

            Progress = progress;
        }

        public IUpdateProgress Progress
        {
            get;
        }
    }
}
