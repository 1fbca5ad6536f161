using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Update.Client;
using BelneVel.Update.ClientUtils;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.Update.Core;
using BelneVel.Update.UiBase;
using BelneVel.UpdateManager.MainWindow.Model;
using BelneVel.UpdateManager.MainWindow.ViewModel;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    /// <summary>
    /// One controller of a rollout: its schedule, error and job state as the rollout reports them, and the
    /// update job the rollout started on it.
    /// </summary>
    public sealed class RolloutTargetViewModel : TargetViewModel
    {
        private readonly IDispatcher dispatcher;
        private RolloutJobViewModel updateJob;

        public RolloutTargetViewModel([NotNull] IRolloutTarget target, [NotNull] IViewModelFactory viewModelFactory, IDispatcher dispatcher)
            : base(target.ConnectionInfo, ClientOf(target, viewModelFactory), viewModelFactory)
        {
            Target = target;
            this.dispatcher = dispatcher;
            target.ErrorStateChanged += (s, e) => Notify(nameof(ErrorState));
            target.ScheduleStateChanged += (s, e) => Notify(nameof(ScheduleState));
            target.LastJobStateChanged += (s, e) => Notify(nameof(JobState));
            target.UpdateJobChanged += (s, e) => SetUpdateJob(e.NewUpdateJob);
            SetUpdateJob(target.UpdateJob);
        }

        /// <summary>
        /// The rollout's target.
        /// </summary>
        public IRolloutTarget Target { get; }

        public ErrorState ErrorState => Target.ErrorState;

        public ScheduleState ScheduleState => Target.ScheduleState;

        /// <summary>
        /// State of the target's last job; the rollout's view of it, not settable from the view.
        /// </summary>
        public override UpdateJobState? JobState
        {
            get => Target.LastJobState;
            set { }
        }

        /// <summary>
        /// The job the rollout started on this controller, or null before it has one.
        /// </summary>
        public RolloutJobViewModel UpdateJob => updateJob;

        /// <summary>
        /// A target opens to show its job's details, so it can expand once it has a job.
        /// </summary>
        public bool CanExpand => updateJob != null;

        public override IEnumerable<string> GetFilterableProperties()
        {
            yield return "ServerName";
            yield return "Address";
            yield return "JobState";
        }

        public override IEnumerable<string> GetPropertyValue(string propertyName)
        {
            switch (propertyName)
            {
                case "ServerName":
                    return new[] { TargetInfo.ServerName };
                case "Address":
                    return new[] { TargetInfo.Address };
                case "JobState":
                    return new[] { JobState.HasValue ? JobState.ToString() : string.Empty };
                default:
                    return new string[0];
            }
        }

        /// <summary>
        /// Only a running job of the rollout can be cancelled, and only with credentials.
        /// </summary>
        public override bool CanCancelActiveJob() => HasCredentials && Target.UpdateJob != null && Target.UpdateJob.IsActive;

        public override void CancelActiveJob() => Target.UpdateJob?.RequestCancel();

        /// <summary>
        /// The rollout target's own client once it has one; before, one made for its address.
        /// </summary>
        private static IUpdateClient ClientOf(IRolloutTarget target, IViewModelFactory viewModelFactory)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            return target.UpdateClient
                   ?? (viewModelFactory as ViewModelFactory)?.CreateUpdateClient(target.ConnectionInfo)
                   ?? throw new InvalidOperationException("The rollout target has no update client.");
        }

        private void SetUpdateJob(IUpdateJob job)
        {
            var client = Target.UpdateClient ?? UpdateClient;
            updateJob = job == null ? null : ViewModelFactory.CreateJobViewModel(job, client, DisplayName);
            Notify(nameof(UpdateJob));
            Notify(nameof(JobState));
        }

        private void Notify(string propertyName)
        {
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                FirePropertyChanged(propertyName);
            }
            else
            {
                dispatcher.BeginInvoke(new System.Action(() => FirePropertyChanged(propertyName)));
            }
        }
    }
}
