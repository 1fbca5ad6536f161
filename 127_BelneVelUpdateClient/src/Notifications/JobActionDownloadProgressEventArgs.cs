/*
 * Event data for the download progress of one action within a job. Both ids must be non-blank,
 * checked by the base constructors and again here; downloadProgress is stored as given, with no
 * null check, so DownloadProgress may be null.
 */
#region Using Directives

using System;

using BelneVel.Update.Core;

#endregion

// ReSharper disable once CheckNamespace

namespace BelneVel.Update.Client.Notifications
{
    public class JobActionDownloadProgressEventArgs : JobActionEventArgs
    {
        public JobActionDownloadProgressEventArgs(string jobId, string actionId, IUpdateDownloadProgress downloadProgress) : base(jobId, actionId)
        {
            if (string.IsNullOrWhiteSpace(jobId))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(jobId));
            }

            if (string.IsNullOrWhiteSpace(actionId))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(actionId));
            }

            DownloadProgress = downloadProgress;
        }

        public IUpdateDownloadProgress DownloadProgress
        {
            get;
        }
    }
}
