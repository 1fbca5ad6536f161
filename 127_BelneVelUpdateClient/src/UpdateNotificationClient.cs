/*
 * Connects to the update service's SignalR hub and turns each pushed hub message into a typed
 * event, converting the transported models for job state, action state, progress and messages into
 * client types on the way. The constructor wires all handlers before any connection exists, so
 * nothing can arrive unhandled once Connect starts it. ConnectionState follows the SignalR
 * connection and raises ConnectionStateChanged only on a real change; Disconnect and Dispose stop
 * and release the one HubConnection.
 */
using System;
using BelneVel.Update.Client.Certificates;
using BelneVel.Update.Client.Model;
using BelneVel.Update.Client.Model.Converter;
using BelneVel.Update.Client.Notifications;
using Microsoft.AspNet.SignalR.Client;
using SignalRState = Microsoft.AspNet.SignalR.Client.ConnectionState;

namespace BelneVel.Update.Client
{
    /// <summary>
    /// Receives the job notifications the update service pushes over its SignalR hub
    /// ({service url}/signalr, hub "UpdateJobHub"). Connect starts the connection in the
    /// background; the connection state follows the SignalR connection.
    /// </summary>
    internal sealed class UpdateNotificationClient : IUpdateNotificationClient
    {
        private const string HubName = "UpdateJobHub";
        private readonly HubConnection connection;
        /// <summary>
        /// Stays Unknown until the first SignalR state change or failed start, so a consumer can
        /// tell a connection that was never tried from one that was lost.
        /// </summary>
        private ConnectionState connectionState = ConnectionState.Unknown;

        public UpdateNotificationClient(Uri url)
        {
            if (url == null) throw new ArgumentNullException(nameof(url));
            connection = new HubConnection(url.AbsoluteUri.TrimEnd('/') + "/signalr", useDefaultUrl: false);
            // Any SignalR state other than Connected, including Connecting and Reconnecting, is
            // reported as NoConnection.
            connection.StateChanged += change => ConnectionState = change.NewState == SignalRState.Connected
                ? ConnectionState.Connected
                : ConnectionState.NoConnection;

            var hub = connection.CreateHubProxy(HubName);
            // Each registration binds a hub method name and its argument types, which must match
            // what the service sends.
            hub.On<string, JobStateEnum>("JobStateChanged", (job, s) => JobStateChanged?.Invoke(this, new JobStateEventArgs(job, s.ToUpdateJobState())));
            hub.On<string, string, ActionStateEnum>("JobActionStateChanged", (job, action, s) =>
                JobActionStateChanged?.Invoke(this, new JobActionStateEventArgs(job, action, s.ToUpdateJobActionState())));
            hub.On<string, string, UpdateJobActionDownloadProgressModel>("JobActionDownloadProgressChanged", (job, action, p) =>
                JobActionDownloadProgressChanged?.Invoke(this, new JobActionDownloadProgressEventArgs(job, action, p.ToUpdateDownloadProgress())));
            hub.On<string, string, UpdateProgressModel>("JobActionExecutingProgressChanged", (job, action, p) =>
                JobActionExecutingProgressChanged?.Invoke(this, new JobActionUpdateProgressEventArgs(job, action, p.ToUpdateProgress())));
            hub.On<string, UpdateMessageModel>("JobMessageAdded", (job, m) => JobMessageAdded?.Invoke(this, new JobMessageEventArgs(job, m.ToUpdateMessage())));
            // Only the executing flag travels with its event; cancellation, forced start and
            // active changes carry nothing but the job id.
            hub.On<string, bool>("JobIsExecutingChanged", (job, e) => JobIsExecutingChanged?.Invoke(this, new JobExecutingEventArgs(job, e)));
            hub.On<string>("JobCancellationRequested", job => JobCancellationRequested?.Invoke(this, new JobEventArgs(job)));
            hub.On<string>("JobForcedStartRequested", job => JobForcedStartRequested?.Invoke(this, new JobEventArgs(job)));
            hub.On<string>("JobIsActiveChanged", job => JobIsActiveChanged?.Invoke(this, new JobEventArgs(job)));
            hub.On<string>("JobStarted", job => JobStarted?.Invoke(this, new JobEventArgs(job)));
            hub.On<string>("JobFinished", job => JobFinished?.Invoke(this, new JobEventArgs(job)));
            hub.On<string>("JobDeleted", job => JobDeleted?.Invoke(this, new JobEventArgs(job)));
        }

        public event EventHandler ConnectionStateChanged;
        public event EventHandler<JobActionDownloadProgressEventArgs> JobActionDownloadProgressChanged;
        public event EventHandler<JobActionUpdateProgressEventArgs> JobActionExecutingProgressChanged;
        public event EventHandler<JobActionStateEventArgs> JobActionStateChanged;
        public event EventHandler<JobEventArgs> JobCancellationRequested;
        public event EventHandler<JobEventArgs> JobFinished;
        public event EventHandler<JobEventArgs> JobForcedStartRequested;
        public event EventHandler<JobEventArgs> JobIsActiveChanged;
        public event EventHandler<JobExecutingEventArgs> JobIsExecutingChanged;
        public event EventHandler<JobMessageEventArgs> JobMessageAdded;
        public event EventHandler<JobEventArgs> JobStarted;
        public event EventHandler<JobEventArgs> JobDeleted;
        public event EventHandler<JobStateEventArgs> JobStateChanged;

        public ConnectionState ConnectionState
        {
            get { return connectionState; }
            private set
            {
                // Raises ConnectionStateChanged only when the value differs, so Connecting
                // followed by Reconnecting yields a single NoConnection event.
                if (connectionState == value) return;
                connectionState = value;
                ConnectionStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Connect()
        {
            // Only a disconnected connection is started, so a second Connect while connecting or
            // connected does nothing.
            if (connection.State != SignalRState.Disconnected) return;
            // Start is not awaited: Connect returns at once, and a failed start is only logged and
            // reported as NoConnection; a successful start is reported through the StateChanged
            // handler.
            connection.Start(new CustomHttpClient()).ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    RestUpdateService.Logger.Debug("Could not connect to the update notifications.", task.Exception);
                    ConnectionState = ConnectionState.NoConnection;
                }
            });
        }

        public void Disconnect()
        {
            if (connection.State != SignalRState.Disconnected) connection.Stop();
        }

        public void Dispose()
        {
            // Dispose does not call Disconnect first; it disposes the HubConnection directly.
            connection.Dispose();
        }
    }
}
