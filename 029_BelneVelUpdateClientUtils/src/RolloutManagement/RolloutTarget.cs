using System;
using System.Collections.Generic;
using Landalia.Logging;
using BelneVel.Update.Client;
using BelneVel.Update.Core;
using System.Linq;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    ///     Class that wraps the update client object to determine and provide the most current information about a
    ///     <see cref="IUpdateJob" />
    /// </summary>
    internal class RolloutTarget : IInternalRolloutTarget, IRolloutTarget
    {
        /// <summary>
        /// Each target writes through its own logger, so log lines can be filtered by this type.
        /// </summary>
        private readonly ILogger logger = LoggerFactory.GetLogger(typeof(RolloutTarget));
        private ErrorState errorState;
        /// <summary>
        /// Null until a job is attached. Null also stands for "no job state" in the change events.
        /// </summary>
        private UpdateJobState? lastJobState;

        /// <summary>
        /// Only used while no update client is attached. Once a client is set, the client's mode
        /// wins.
        /// </summary>
        private RefreshMode refreshMode = RefreshMode.Continuous;
        private ScheduleState scheduleState;
        private IUpdateJob updateJob;

        /// <summary>
        ///     Initializes a new instance of the <see cref="RolloutTarget" /> class. All job ids are reset to null.
        /// </summary>
        /// <param name="connectionInfo"> The connection information to the landalia box target.</param>
        public RolloutTarget(TargetConnectionInfo connectionInfo)
            : this(connectionInfo, new List<string>())
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="RolloutTarget" /> class.
        /// </summary>
        ///  <param name="connectionInfo"> The connection information to the landalia box target.</param>
        /// <param name="jobId"> The update job id.</param>
        public RolloutTarget(TargetConnectionInfo connectionInfo, string jobId)
            : this(connectionInfo, new List<string> { jobId })
        {
        }

        /// <summary>
        /// Maps job id to job. A null value means the id is known but no job object has been
        /// fetched yet.
        /// </summary>
        public IDictionary<string, IUpdateJob> Jobs { get; } = new Dictionary<string, IUpdateJob>();

        /// <summary>
        /// Initializes a new instance of the <see cref="RolloutTarget" /> class.
        /// </summary>
        ///  <param name="connectionInfo"> The connection information to the landalia box target.</param>
        /// <param name="jobIds"> Provided update job instances</param>
        public RolloutTarget(TargetConnectionInfo connectionInfo, IEnumerable<string> jobIds)
        {
            // The connection info is the only mandatory input. Display name and address are read
            // from it later.
            ConnectionInfo = connectionInfo ?? throw new ArgumentNullException(nameof(connectionInfo));

            // Keys keep insertion order in practice, and Refresh relies on the last entry being
            // the newest job.
            Jobs = new Dictionary<string, IUpdateJob>();
            foreach (var jobId in jobIds)
            {
                // A duplicate job id makes Dictionary.Add throw, so callers must pass distinct
                // ids.
                Jobs.Add(jobId, null);
            }
        }
        /// <summary>
        ///     Occurs when the possible <see cref="IRollout" /> <see cref="ErrorState" /> has changed.
        /// </summary>
        public event EventHandler<ErrorStateChangedEventArgs> ErrorStateChanged;

        /// <summary>
        ///     Occurs when the possible <see cref="IRollout" /> <see cref="ScheduleState" /> has changed.
        /// </summary>
        public event EventHandler<ScheduleStateChangedEventArgs> ScheduleStateChanged;

        /// <summary>
        ///     Occurs when the <see cref="UpdateJobState" /> has changed.
        /// </summary>
        public event EventHandler<UpdateJobStateChangedEventArgs> LastJobStateChanged;

        /// <summary>
        ///     Occurs when the <see cref="UpdateJob" /> property changes.
        /// </summary>
        public event EventHandler<UpdateJobChangedEventArgs> UpdateJobChanged;

        /// <summary>
        ///     Sets a new <see cref="ErrorState" />.
        /// </summary>
        /// <param name="state"> The error state.</param>
        public void SetErrorState(ErrorState state)
        {
            ErrorState = state;
        }

        /// <summary>
        ///     Sets a new <see cref="ScheduleState" />.
        /// </summary>
        /// <param name="state"> The schedule state.</param>
        public void SetScheduleState(ScheduleState state)
        {
            ScheduleState = state;
        }

        /// <summary>
        ///     Sets an update job.
        /// </summary>
        /// <param name="updateJob"> The update job.</param>
        public void SetUpdateJob(IUpdateJob updateJob)
        {
            this.UpdateJob = updateJob;
        }

        /// <summary>
        ///     Sets an <see cref="IUpdateClient" />.
        /// </summary>
        /// <param name="client">The update client.</param>
        public void SetUpdateClient(IUpdateClient client)
        {
            this.UpdateClient = client;
        }

        /// <summary>
        ///     Gets the most current <see cref="IUpdateJob" />.
        /// </summary>
        public IUpdateJob UpdateJob
        {
            get { return this.updateJob; }
            private set
            {
                // Reference comparison. Assigning the same instance raises no event and keeps the
                // subscription untouched.
                if (this.updateJob == value)
                {
                    return;
                }

                var oldJob = this.updateJob;
                // The event handler is moved from the old job to the new one before listeners are
                // notified, so a listener never sees a job that is not yet wired.
                ExchangeInstance(value);
                UpdateJobChanged?.Invoke(this, new UpdateJobChangedEventArgs(oldJob, updateJob));

                // Runs after the event so the id map and the cached state follow the new job. A
                // null job sets LastJobState to null.
                UpdateJobIdFromJob();
                UpdateJobStateFromJob();
            }
        }

        /// <summary>
        ///     Returns whether <see cref="Refresh" /> is required.
        /// </summary>
        public bool IsRefreshRequired()
        {
            // Job ids are known but no job object is attached yet, so a refresh is needed to fetch
            // them.
            if (Jobs.Any() && UpdateJob == null)
            {
                // Logic for simulated mode
                return true;
            }

            // Relies on the enum order: states at or past Unknown are treated as final and stop
            // further polling.
            if (UpdateJob != null && UpdateJob.State >= UpdateJobState.Cancelled)
            {
                return false;
            }

            // Without a client there is nothing to compare against, so the target keeps asking to
            // be refreshed. Refresh itself returns early in that case.
            if ((UpdateClient == null) || (UpdateClient.RefreshMode == RefreshMode.Continuous))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        ///     Refreshes all content of the rollout target.
        /// </summary>
        public void Refresh()
        {
            try
            {
                if (UpdateClient == null)
                {
                    return;
                }

                // While any id still lacks a job, jobs are fetched one by one instead of
                // refreshing the client.
                if (Jobs.Any(j => j.Value == null))
                {
                    // This case contains the simulated fallback case.
                    // Means we could not determine any job on the client side 
                    // e.g. because it was removed before or to late attached to an client
                    var jobIds = new List<string>(Jobs.Keys);
                    foreach (var id in jobIds)
                    {
                        if (Jobs[id] == null)
                        {
                            Jobs[id] = this.UpdateClient.GetUpdateJob(id);
                        }
                    }

                    // Last added job will be always the app one or a simulation
                    UpdateJob = Jobs.Last().Value;
                }
                else
                {
                    UpdateClient.Refresh();
                }
            }
            catch (Exception ex)
            {
                // These exceptions mean the box or the job cannot be reached. They are swallowed
                // quietly; every other exception is logged and also swallowed, so one failing
                // target never stops the refresher.
                if (ex is ServerNotFoundException || ex is ResourceNotFoundException ||
                    ex is UpdateJobNotFoundException)
                {
                    // no need to log the connection issue, because the status of the landalia box is already displayed
                    return;
                }

                logger.Error($"{ConnectionInfo.DisplayName} could not be refreshed successfully", ex);
            }
        }

        /// <summary>
        ///     Gets the update client.
        /// </summary>
        public IUpdateClient UpdateClient { get; internal set; }

        /// <summary>
        ///     Gets or sets the <see cref="RefreshMode" /> of the target.
        /// </summary>
        public RefreshMode RefreshMode
        {
            get
            {
                if (UpdateClient != null)
                {
                    return UpdateClient.RefreshMode;
                }

                // Falls back to the locally stored mode when no client is attached.
                return refreshMode;
            }
            set
            {
                // The value is stored locally as well, so it is not lost while the client is
                // absent or replaced.
                refreshMode = value;
                if (UpdateClient != null)
                {
                    UpdateClient.RefreshMode = value;
                }
            }
        }

        /// <summary>
        ///     Gets the <see cref="UpdateJobState" /> of the <see cref="UpdateJob" />.
        /// </summary>
        /// <value>
        ///     State of the update job.
        /// </value>
        public UpdateJobState? LastJobState
        {
            get { return lastJobState; }
            internal set
            {
                // Nullable comparison. Null to null is treated as unchanged, so no event is
                // raised.
                if (lastJobState == value)
                {
                    return;
                }

                var oldState = lastJobState;
                lastJobState = value;
                LastJobStateChanged?.Invoke(this, new UpdateJobStateChangedEventArgs(oldState, lastJobState));
            }
        }

        /// <summary>
        ///     Gets a value representing possible <see cref="IRollout" /> error.
        /// </summary>
        public ErrorState ErrorState
        {
            get { return this.errorState; }
            internal set
            {
                if (this.errorState == value)
                {
                    return;
                }

                var oldState = this.errorState;
                this.errorState = value;
                ErrorStateChanged?.Invoke(this, new ErrorStateChangedEventArgs(oldState, this.errorState));
            }
        }

        /// <summary>
        ///     Gets a value representing the <see cref="IRollout" /> schedule.
        /// </summary>
        public ScheduleState ScheduleState
        {
            get { return this.scheduleState; }
            internal set
            {
                if (this.scheduleState == value)
                {
                    return;
                }

                var oldState = this.scheduleState;
                this.scheduleState = value;
                ScheduleStateChanged?.Invoke(this, new ScheduleStateChangedEventArgs(oldState, this.scheduleState));
            }
        }

        public TargetConnectionInfo ConnectionInfo { get; }

        private void ExchangeInstance(IUpdateJob value)
        {
            // Unsubscribing first prevents a replaced job from still pushing its state into this
            // target.
            if (this.updateJob != null)
            {
                this.updateJob.StateChanged -= OnJobStateChanged;
            }

            this.updateJob = value;
            if (this.updateJob != null)
            {
                this.updateJob.StateChanged += OnJobStateChanged;
            }
        }

        private void OnJobStateChanged(object sender, EventArgs e)
        {
            // A sender that is not an IUpdateJob sets the state to null rather than throwing.
            LastJobState = (sender as IUpdateJob)?.State;
        }

        private void UpdateJobIdFromJob()
        {
            var id = UpdateJob?.Id;
            // Adds only ids that are missing. An existing id that still maps to null stays null
            // here.
            if (id != null && !Jobs.ContainsKey(id))
            {
                Jobs.Add(id, UpdateJob);
            }
        }

        private void UpdateJobStateFromJob()
        {
            LastJobState = UpdateJob?.State;
        }
    }
}
