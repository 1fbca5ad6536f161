/*
 * Contract for a notification channel from the update service, opened with Connect and closed with
 * Disconnect, whose state ConnectionStateChanged reports. Job changes arrive as events: started,
 * finished, deleted, state, activity, execution, added messages, and cancellation and forced-start
 * requests. Job actions report their state, download progress and executing progress.
 */
using System;

using BelneVel.Update.Client.Notifications;

namespace BelneVel.Update.Client
{
    public interface IUpdateNotificationClient : IDisposable
    {
        event EventHandler ConnectionStateChanged;

        event EventHandler<JobActionDownloadProgressEventArgs> JobActionDownloadProgressChanged;

        /// <summary>
        /// Executing progress is reported with JobActionUpdateProgressEventArgs, not with a type
        /// named after executing.
        /// </summary>
        event EventHandler<JobActionUpdateProgressEventArgs> JobActionExecutingProgressChanged;

        event EventHandler<JobActionStateEventArgs> JobActionStateChanged;

        event EventHandler<JobEventArgs> JobCancellationRequested;

        event EventHandler<JobEventArgs> JobFinished;

        event EventHandler<JobEventArgs> JobForcedStartRequested;

        event EventHandler<JobEventArgs> JobIsActiveChanged;

        event EventHandler<JobExecutingEventArgs> JobIsExecutingChanged;

        event EventHandler<JobMessageEventArgs> JobMessageAdded;

        event EventHandler<JobEventArgs> JobStarted;
        event EventHandler<JobEventArgs> JobDeleted;

        event EventHandler<JobStateEventArgs> JobStateChanged;

        ConnectionState ConnectionState { get; }

        void Connect();

        void Disconnect();
    }
}
