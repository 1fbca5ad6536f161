/*
 * Extends a job event with the id of one action in that job. The base constructor runs first and
 * rejects a blank job id; this constructor then rejects a blank actionId, so ActionId is never
 * null, empty or whitespace.
 */
#region Using Directives

using System;

#endregion

// ReSharper disable once CheckNamespace

namespace BelneVel.Update.Client.Notifications
{
    public class JobActionEventArgs : JobEventArgs
    {
        public JobActionEventArgs(string jobId, string actionId) : base(jobId)
        {
            if (string.IsNullOrWhiteSpace(jobId))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(jobId));
            }

            if (string.IsNullOrWhiteSpace(actionId))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(actionId));
            }

            ActionId = actionId;
        }

        public string ActionId
        {
            get;
        }
    }
}
