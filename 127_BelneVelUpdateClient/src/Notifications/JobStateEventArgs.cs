/*
 * Pairs a job id with its UpdateJobState, which is not checked; ToString extends the base text,
 * giving for id 7 "JobId: 7, State: <state>".
 */
#region Using Directives

using BelneVel.Update.Core;

#endregion

// ReSharper disable once CheckNamespace

namespace BelneVel.Update.Client.Notifications
{
    public class JobStateEventArgs : JobEventArgs
    {
        public JobStateEventArgs(string jobId, UpdateJobState state) : base(jobId)
        {
            State = state;
        }

        public UpdateJobState State
        {
            get;
        }


        /// <inheritdoc />
        public override string ToString()
        {
            return $"{base.ToString()}, {nameof(State)}: {State}";
        }
    }
}
