/*
 * Event data reporting the UpdateJobActionState of one action in a job. A blank job or action id
 * throws ArgumentException before the state is stored, so an instance always carries usable ids
 * next to its state value.
 */
#region Using Directives

using System;

using BelneVel.Update.Core;

#endregion

// ReSharper disable once CheckNamespace

namespace BelneVel.Update.Client.Notifications
{
    public class JobActionStateEventArgs : JobActionEventArgs
    {
        public JobActionStateEventArgs(string jobId, string actionId, UpdateJobActionState actionState) : base(jobId, actionId)
        {
            if (string.IsNullOrWhiteSpace(jobId))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(jobId));
            }

            if (string.IsNullOrWhiteSpace(actionId))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(actionId));
            }

            ActionState = actionState;
        }

        public UpdateJobActionState ActionState
        {
            get;
        }
    }
}
