/*
 * Mirrors one job of the update service on the client: its flags and its action list are written
 * from inside the assembly through internal setters and Set methods, and each real change raises
 * the matching event. Commands such as Execute send a patch through the job client and pass the
 * answer to RestUpdateService.RefreshUpdateJob before returning. Queries and package uploads go
 * straight to the job client, and no answer from them is kept here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BelneVel.Update.Client.Model;
using BelneVel.Update.Core;
using BelneVel.Update.Core.Messages;
using BelneVel.Update.Core.ResultFiles;

namespace BelneVel.Update.Client
{
    /// <summary>
    /// Client side view of a job on the update service. The properties are updated by the
    /// <see cref="RestUpdateService" /> (refresh or notification); each change raises its event.
    /// Commands and queries go to the service through the job client.
    /// </summary>
    public class UpdateJob : IUpdateJob
    {
        /// <summary>
        /// Every command, query and upload goes through this client; the constructor rejects null.
        /// </summary>
        private readonly IUpdateJobClient client;
        private readonly List<UpdateJobAction> actions;
        private UpdateJobState state;
        private bool isActive;
        private bool isExecuting;
        private bool isCancellationRequested;
        private bool isForcedStartRequested;

        internal UpdateJob(string id, IReadOnlyList<UpdateJobAction> actions, IUpdateJobClient client)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            // A null action list gives a job with no actions; ToList copies the list, so later
            // changes to the caller's list do not reach this job, and no code here adds or removes
            // actions afterwards.
            this.actions = actions?.ToList() ?? new List<UpdateJobAction>();
            this.client = client ?? throw new ArgumentNullException(nameof(client));
        }

        public event EventHandler<UpdateJobActionEventArgs> ActionStateChanged;
        public event EventHandler<UpdateJobActionEventArgs> ActionDownloadProgressChanged;
        public event EventHandler<UpdateJobActionEventArgs> ActionExecutingProgressChanged;
        public event EventHandler CancellationRequested;
        public event EventHandler ForcedStartRequested;
        public event EventHandler IsActiveChanged;
        public event EventHandler IsExecutingChanged;
        public event EventHandler<UpdateMessageEventArgs> MessageAdded;
        public event EventHandler StateChanged;

        public IReadOnlyList<IUpdateJobAction> Actions => actions;

        public DateTime? CloseDate { get; internal set; }

        public DateTime CreationDate { get; internal set; }

        public string Id { get; }

        public IUpdateInstructionSet InstructionSet { get; internal set; }

        public UpdateJobType UpdateType { get; internal set; }

        public UpdateJobState State
        {
            get { return state; }
            // Change uses the default equality comparer, so assigning the current state again
            // raises nothing.
            internal set { if (Change(ref state, value)) StateChanged?.Invoke(this, EventArgs.Empty); }
        }

        public bool IsActive
        {
            get { return isActive; }
            internal set { if (Change(ref isActive, value)) IsActiveChanged?.Invoke(this, EventArgs.Empty); }
        }

        public bool IsExecuting
        {
            get { return isExecuting; }
            internal set { if (Change(ref isExecuting, value)) IsExecutingChanged?.Invoke(this, EventArgs.Empty); }
        }

        public bool IsCancellationRequested
        {
            get { return isCancellationRequested; }
            // Only a change from false to true raises CancellationRequested; resetting the flag to
            // false is stored silently, and the forced-start flag works the same way.
            internal set { if (Change(ref isCancellationRequested, value) && value) CancellationRequested?.Invoke(this, EventArgs.Empty); }
        }

        public bool IsForcedStartRequested
        {
            get { return isForcedStartRequested; }
            internal set { if (Change(ref isForcedStartRequested, value) && value) ForcedStartRequested?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Each command builds a patch for this job id; Patch waits for the service's answer and
        /// then refreshes this instance.
        /// </summary>
        public void Execute() => Patch(PatchUpdateJob.RequestExecute(Id));

        public void RequestCancel() => Patch(PatchUpdateJob.RequestCancel(Id));

        public void RequestForcedStart() => Patch(PatchUpdateJob.RequestForcedStart(Id));

        public void Suspend() => Patch(PatchUpdateJob.RequestSuspend(Id));

        /// <summary>
        /// Every call asks the service again; nothing is cached on the job.
        /// </summary>
        public IList<IUpdateMessage> GetMessages(CultureInfo culture) => client.GetJobMessages(Id, culture);

        public IResultFile GetResultFile(string name, string actionId) => client.GetJobFile(Id, actionId, name);

        public IList<IResultFile> GetResultFiles() => client.GetJobFiles(Id);

        /// <summary>
        /// The upload methods pass their arguments to the client unchanged and do not use the job
        /// id.
        /// </summary>
        public IPackageUploadSession StartPackageUploadSession(string packageName, string packageVersion, string packageType,
            string packageFormat, long? packageSize) =>
            client.StartPackageUploadSession(packageName, packageVersion, packageType, packageFormat, packageSize);

        public IPackageUploadSession GetPackageUploadSession(string uploadSessionId) => client.GetPackageUploadSession(uploadSessionId);

        public void UploadPackage(string packageName, string packageVersion, string packageType, string packageFormat, Stream packageStream) =>
            client.UploadPackage(packageName, packageVersion, packageType, packageFormat, packageStream);

        internal void SetActionState(string actionId, UpdateJobActionState actionState)
        {
            var action = FindAction(actionId);
            // An unknown action id or an unchanged state is ignored, so ActionStateChanged fires
            // only for a real change of a known action.
            if (action == null || action.State == actionState) return;
            action.State = actionState;
            ActionStateChanged?.Invoke(this, new UpdateJobActionEventArgs(action));
        }

        internal void SetActionDownloadProgress(string actionId, IUpdateDownloadProgress progress)
        {
            var action = FindAction(actionId);
            // Progress is stored and announced on every call, even when it equals the previous
            // value; only an unknown action id is skipped.
            if (action == null) return;
            action.DownloadProgress = progress;
            ActionDownloadProgressChanged?.Invoke(this, new UpdateJobActionEventArgs(action));
        }

        internal void SetActionExecutingProgress(string actionId, IUpdateProgress progress)
        {
            var action = FindAction(actionId);
            if (action == null) return;
            action.ExecutingProgress = progress;
            ActionExecutingProgressChanged?.Invoke(this, new UpdateJobActionEventArgs(action));
        }

        internal void FireMessageAdded(IUpdateMessage message)
        {
            // Messages are not stored on the job; the event is their only trace here, and
            // GetMessages asks the service again.
            MessageAdded?.Invoke(this, new UpdateMessageEventArgs(message));
        }

        public override string ToString()
        {
            return $"Job {Id}: {State}";
        }

        /// <summary>
        /// The service answers a patch with the changed job, which is copied into this instance.
        /// </summary>
        private void Patch(PatchUpdateJob patch)
        {
            // The patch call runs first; if it throws, this instance stays as it was and no
            // refresh happens.
            RestUpdateService.RefreshUpdateJob(this, client.PatchUpdateJob(patch));
        }

        private UpdateJobAction FindAction(string actionId)
        {
            // Ids match ignoring case, so "A1" finds action "a1"; with duplicate ids the first one
            // in the list wins.
            return actions.FirstOrDefault(a => string.Equals(a.Id, actionId, StringComparison.OrdinalIgnoreCase));
        }

        private static bool Change<T>(ref T field, T value)
        {
            // Stores the value and returns true only when it differs; callers raise their event on
            // true, so IsActive going from false to true fires IsActiveChanged, while true to true
            // fires nothing.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            return true;
        }
    }
}
