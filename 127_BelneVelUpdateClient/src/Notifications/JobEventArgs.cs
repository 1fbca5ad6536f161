/*
 * Root of the job notification arguments: holds a JobId that must not be null, empty or
 * whitespace, and ToString renders it as "JobId: <id>", which derived types extend.
 */
#region Using Directives

using System;

#endregion

// ReSharper disable once CheckNamespace

namespace BelneVel.Update.Client.Notifications
{
    public class JobEventArgs : EventArgs
    {
        public JobEventArgs(string jobId)
        {
            if (string.IsNullOrWhiteSpace(jobId))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(jobId));
            }

            JobId = jobId;
        }

        public string JobId
        {
            get;
        }


        /// <inheritdoc />
        public override string ToString()
        {
            return $"{nameof(JobId)}: {JobId}";
        }
    }
}
