using System;
using System.Collections.Generic;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    ///   Class which can be used to refresh all <see cref="IRolloutTarget"/>s inside a <see cref="IRollout"/>.
    /// </summary>
    public class RolloutTargetRefresher : RefresherBase<IRolloutTarget>
    {
        /// <summary>
        /// Used only for log messages and may be null when the targets are passed in directly.
        /// </summary>
        private readonly IRollout rollout;

        /// <summary>
        ///   Initializes a new instance of the <see cref="RolloutTargetRefresher" /> class.
        /// </summary>
        /// <param name="rollout"> The rollout.</param>
        public RolloutTargetRefresher(IRollout rollout, TimeSpan updateInterval)
            : base(rollout.GetTargets(), updateInterval)
        {
            this.rollout = rollout;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="RolloutTargetRefresher" /> class.
        /// </summary>
        /// <param name="rollout"> The rollout.</param>
        public RolloutTargetRefresher(IRollout rollout) : this(rollout, TimeSpan.FromSeconds(2))
        {
        }

        /// <summary>
        /// Internal constructor only visible for test purposes.
        /// </summary>
        /// <param name="rolloutTargets">Since rollout class ignores rollout internal targets, you can just explicitly use the targets for this utility class. </param>
        internal RolloutTargetRefresher(IEnumerable<IRolloutTarget> rolloutTargets, TimeSpan updateInterval)
            : base(rolloutTargets, updateInterval)
        {
        }

        /// <summary>
        /// Work that needs to be done after one refresh process was completed.
        /// </summary>
        protected override void OnRefreshCompleted()  
        {
            // After each pass the interval is recomputed from the current item count.
            this.UpdateInterval = this.AdjustInterval();
        }

        protected override void OnRefreshStarted()  // NOSONAR
        {
            this.Logger.Info($"Refresher for rollout {this.rollout?.Name} was started.");
        }

        protected override void OnRefreshStopped()  // NOSONAR
        {
            this.Logger.Info($"Refresher for rollout {this.rollout?.Name} was stopped.");
        }

        protected override void RefreshItem(IRolloutTarget item)
        {
            item.Refresh();
        }

        protected override bool RefreshRequired(IRolloutTarget item)
        {
            return item.IsRefreshRequired();
        }

        /// <summary>
        /// The interval grows stepwise with fleet size. For example, 3 targets give 2 s, 8 give 4
        /// s, 15 give 6 s, 25 give 8 s, and 31 or more give 10 s.
        /// </summary>
        private TimeSpan AdjustInterval()
        {
            int deviceCount = this.Items.Count;
            if (deviceCount <= 5)
            {
                return TimeSpan.FromSeconds(2);
            }

            if (deviceCount <= 10)
            {

                return TimeSpan.FromSeconds(4);
            }

            if (deviceCount <= 20)
            {
                return TimeSpan.FromSeconds(6);
            }

            if (deviceCount <= 30)
            {
                return TimeSpan.FromSeconds(8);
            }

            return TimeSpan.FromSeconds(10);
        }
    }
}
