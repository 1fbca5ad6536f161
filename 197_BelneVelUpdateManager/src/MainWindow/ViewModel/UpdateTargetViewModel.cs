/*
 * View model for one update target. Once the target is connected, it loads the target's update
 * jobs from its update client into a collection that is changed through the dispatcher. Loading
 * runs from the constructor and from connection changes on a background task, and from the
 * refresher. The Initialized and Initializing flags, guarded by one lock, let only one load run
 * and stop a completed load from being repeated. The job picked as last or active is monitored,
 * and its property changes are forwarded as JobState, message and severity notifications. A newly
 * started job becomes both the monitored job and the selected job.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Landalia.Logging;
using BelneVel.Update.Client;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.Update.Core;
using BelneVel.Update.Core.Messages;
using BelneVel.Update.UiBase;
using BelneVel.Update.UiBase.ViewModels;
using BelneVel.UpdateManager.MainWindow.Model;
using BelneVel.UpdateManager.Properties;
using BelneVel.UpdateManager.Utils;
using ConnectionState = BelneVel.Update.Client.ConnectionState;

namespace BelneVel.UpdateManager.MainWindow.ViewModel
{
    public sealed class UpdateTargetViewModel : TargetViewModel
    {
        private readonly object initializationLock = new object();
        /// <summary>
        /// The key under which rollout names are offered as a filterable property.
        /// </summary>
        private const string RolloutName = "RolloutName";
        private readonly IDispatcher dispatcher;
        private readonly IViewModelFactory viewModelFactory;
        private UpdateManagerJobViewModel lastOrActiveUpdateJob;
        private UpdateManagerJobViewModel selectedUpdateJob;

        [NotNull]
        [ExcludeFromCodeCoverage]
        public ObservableCollection<UpdateManagerJobViewModel> UpdateJobViewModels { get; } = new ObservableCollection<UpdateManagerJobViewModel>();

        public UpdateTargetViewModel(
            [NotNull] TargetConnectionInfo targetInfo,
            [NotNull] IUpdateClient updateClient,
            [NotNull] IViewModelFactory viewModelFactory,
            IDispatcher dispatcher)
                : base(targetInfo, updateClient, viewModelFactory)
        {
            this.viewModelFactory = viewModelFactory ?? throw new ArgumentNullException(nameof(viewModelFactory));
            this.dispatcher = dispatcher;
            // Loading starts in the background at once. While the target is not connected, the
            // load returns immediately and is retried on connection changes.
            TryInitialize();
        }

        public bool AnyDataAvailable
        {
            get { return UpdateJobViewModels.Any(); }
        }

        public bool Initialized { get; set; }

        public bool Initializing { get; set; }

        public override UpdateJobState? JobState
        {
            [ExcludeFromCodeCoverage]
            get { return LastOrActiveUpdateJob?.State; }
        }

        public UpdateManagerJobViewModel LastOrActiveUpdateJob
        {
            get { return lastOrActiveUpdateJob; }
            set
            {
                if (Equals(value, lastOrActiveUpdateJob))
                {
                    return;
                }

                var oldValue = lastOrActiveUpdateJob;
                lastOrActiveUpdateJob = value;

                // Moves the PropertyChanged subscription from the old job to the new one, so only
                // the current job's changes are forwarded.
                ChangeMonitoredJobs(oldValue, lastOrActiveUpdateJob);

                FirePropertyChanged();
                NotifyOfJobPropertyChanges();
            }
        }

        public string LastUpdateJobMessage
        {
            [ExcludeFromCodeCoverage]
            get
            {
                if (LastOrActiveUpdateJob?.LastMessage == null)
                {
                    return null;
                }

                // The message is prefixed with the localized job type. Job types other than Update
                // and PackageProvisioning show no message.
                switch (LastOrActiveUpdateJob.UpdateType)
                {
                    case UpdateJobType.Update:
                        return $"{Resources.UpdateJobTypeUpdate}: {LastOrActiveUpdateJob.LastMessage.Message}";

                    case UpdateJobType.PackageProvisioning:
                        return $"{Resources.UpdateJobTypePackageDistribution}: {LastOrActiveUpdateJob.LastMessage.Message}";

                    default:
                        return null;
                }
            }
        }

        public UpdateMessageSeverity? LastUpdateMessageSeverity
        {
            [ExcludeFromCodeCoverage]
            get { return LastOrActiveUpdateJob?.LastMessage?.MessageSeverity; }
        }

        public UpdateManagerJobViewModel SelectedUpdateJob
        {
            get { return selectedUpdateJob; }
            set
            {
                // This compares by reference, whereas LastOrActiveUpdateJob uses Equals.
                if (selectedUpdateJob == value)
                {
                    return;
                }

                selectedUpdateJob = value;
                FirePropertyChanged();
            }
        }

        public override bool CanCancelActiveJob()
        {
            if (!HasCredentials)
            {
                return false;
            }

            var activeJob = LastOrActiveUpdateJob;
            // Relies on the declaration order of UpdateJobState: only states up to and including
            // WaitForInstallationPermission count as cancellable.
            return activeJob != null && activeJob.IsActive
                                    && activeJob.State <= UpdateJobState.WaitForInstallationPermission;
        }

        public override void CancelActiveJob()
        {
            // Expects a current job. CanCancelActiveJob reports whether there is one that can be
            // cancelled.
            LastOrActiveUpdateJob.Cancel();
        }

        public override IEnumerable<string> GetFilterableProperties()
        {
            yield return "ServerName";
            yield return "Address";
            yield return RolloutName;
            yield return "JobState";
        }

        public override IEnumerable<string> GetPropertyValue(string propertyName)
        {
            // An unknown property name yields an empty list. RolloutName yields one value per job,
            // so a target can match several rollouts. A missing job state yields an empty string.
            var values = new List<string>();

            if (propertyName == "ServerName")
            {
                values.Add(TargetInfo.ServerName);
            }

            if (propertyName == "Address")
            {
                values.Add(TargetInfo.Address);
            }

            if (propertyName == "JobState")
            {
                var state = JobState.HasValue ? JobState.ToString() : string.Empty;
                values.Add(state);
            }

            if (propertyName == RolloutName && AnyDataAvailable)
            {
                values.AddRange(UpdateJobViewModels.Select(x => x.RolloutName));
            }

            return values;
        }

        public void Initialize()
        {
            var loadStarted = false;
            try
            {
                // Returning here leaves both flags unset, so a later connection change starts
                // loading again.
                if (ConnectionState != ConnectionState.Connected)
                {
                    return;
                }

                // The check and the set happen under one lock, so among concurrent callers only
                // one loads and the others return at once.
                lock (initializationLock)
                {
                    if (Initialized || Initializing)
                    {
                        return;
                    }

                    Initializing = true;
                    loadStarted = true;
                }

                // Jobs are added oldest first, and each Add runs through the dispatcher. If
                // several jobs are active, the newest active one ends up as LastOrActiveUpdateJob.
                foreach (var job in UpdateClient.GetAllUpdateJobs().OrderBy(x => x.CreationDate))
                {
                    var viewModel = CreateJobViewModel(job);
                    dispatcher.Invoke(new Action(() => UpdateJobViewModels.Add(viewModel)));

                    if (job.IsActive)
                    {
                        LastOrActiveUpdateJob = viewModel;
                    }
                }

                // Without an active job, the most recently created job is picked, or null when the
                // target has no jobs.
                if (LastOrActiveUpdateJob == null)
                {
                    LastOrActiveUpdateJob = UpdateJobViewModels.OrderBy(x => x.CreationDate).LastOrDefault();
                }

                SelectedUpdateJob = LastOrActiveUpdateJob;
                FirePropertyChanged(nameof(AnyDataAvailable));
                lock (initializationLock)
                {
                    Initialized = true;
                    Initializing = false;
                }
            }
            catch (Exception exception)
            {
                logger.Error(exception);
                // Cleanup runs only when this call set Initializing, so a call that returned early
                // cannot reset another caller's load.
                if (loadStarted)
                {
                    // Partially loaded jobs, and the job picked from them, are dropped so that a
                    // later connection change can load the full list again.
                    dispatcher.Invoke(new Action(() => { UpdateJobViewModels.Clear(); LastOrActiveUpdateJob = null; }));
                    lock (initializationLock)
                    {
                        Initializing = false;
                    }
                }

                // The exception is rethrown. When Initialize was started by TryInitialize, it
                // faults the background task; when the refresher called it, it reaches
                // RefreshItem's caller.
                throw;
            }
        }

        protected override void OnConnectionStateChanged()
        {
            // The flags are only read here. Initialize repeats the check under the lock, so a
            // start between this read and the call does not cause a second load.
            var TryInit = false;
            lock (initializationLock)
            {
                TryInit = !Initialized && !Initializing;
            }

            if (TryInit)
            {
                TryInitialize();
            }
        }

        protected override void OnExpanded()
        {
            // ToList takes a copy, and the background refresh iterates that copy rather than the
            // live collection.
            Task.Run(() => UpdateJobViewModels.ToList().ForEach(x => { x.Refresh(); }));
        }

        protected override void OnUpdateJobFinished(IUpdateJob job)
        {
            // This only raises a notification: the finished job stays in the collection and
            // remains the monitored job.
            FirePropertyChanged(nameof(AnyDataAvailable));
        }

        protected override void OnUpdateJobStarted(IUpdateJob job)
        {
            var viewModel = CreateJobViewModel(job);

            // The new job is added, then made the monitored job, then made the selected job, each
            // step through the dispatcher in this order.
            dispatcher.Invoke(new Action(() => UpdateJobViewModels.Add(viewModel)));
            dispatcher.Invoke(new Action(() => { LastOrActiveUpdateJob = viewModel; }));
            dispatcher.Invoke(new Action(() => { SelectedUpdateJob = viewModel; }));
            FirePropertyChanged(nameof(AnyDataAvailable));
        }

        private void ChangeMonitoredJobs(UpdateManagerJobViewModel jobToDetach, UpdateJobViewModel jobToAttach)
        {
            if (jobToDetach != null)
            {
                jobToDetach.PropertyChanged -= OnJobPropertyChanged;
            }

            if (jobToAttach != null)
            {
                jobToAttach.PropertyChanged += OnJobPropertyChanged;
            }
        }

        private UpdateManagerJobViewModel CreateJobViewModel(IUpdateJob updateJob)
        {
            return viewModelFactory.CreateUpdateManagerJobViewModel(updateJob, UpdateClient);
        }

        private void NotifyOfJobPropertyChanges()
        {
            FirePropertyChanged(nameof(JobState));
            FirePropertyChanged(nameof(LastUpdateJobMessage));
            FirePropertyChanged(nameof(LastUpdateMessageSeverity));
        }

        private void OnJobPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfJobPropertyChanges();
        }

        private void TryInitialize()
        {
            // The task is not awaited, so an exception from Initialize ends up only in that task.
            Task.Run(() => Initialize());
        }
    }
}
