/*
 * Drives periodic refreshing of update target view models. RefreshRequired passes each item whose
 * refresh mode is not RefreshNever to RefreshItem. RefreshItem refreshes the item's update client
 * when that client refreshes automatically, and starts loading the target's jobs if loading has
 * not begun. Each time a refresh completes, the interval is recomputed from the item count, so
 * longer lists are polled less often.
 */
using System;
using JetBrains.Annotations;
using Landalia.Logging;
using BelneVel.Update.Client;
using BelneVel.Update.ClientUtils;
using BelneVel.UpdateManager.MainWindow.ViewModel;

namespace BelneVel.UpdateManager.MainWindow.Model
{
    internal class UpdateTargetRefresher : RefresherBase<UpdateTargetViewModel>
    {
        ILogger log;

        internal ILogger Logger
        {
            // Created on first use. The setter replaces the logger.
            get { return log ?? (log = LoggerFactory.GetLogger<UpdateTargetRefresher>()); }
            set { log = value; }
        }

        protected override void OnRefreshCompleted()
        {
            // The interval is recalculated after every completed refresh, so adding or removing
            // targets changes the pace of the next pass.
            base.UpdateInterval = AdjustInterval();
        }

        protected override void OnRefreshStarted()
        {
            Logger.Info("Refresher for UpdateManager was started.");
        }

        protected override void OnRefreshStopped()
        {
            Logger.Info("Refresher for UpdateManager was stopped.");
        }

        protected override void RefreshItem(UpdateTargetViewModel item)
        {
            var updateClient = item.UpdateClient;
            if (updateClient.RefreshMode == RefreshMode.RefreshAutomatically)
            {
                updateClient.Refresh();
                // Initialize checks these flags again under its own lock, so this check only
                // avoids needless calls.
                if (!item.Initialized && !item.Initializing)
                {
                    item.Initialize();
                }
            }
        }

        protected override bool RefreshRequired(UpdateTargetViewModel item)
        {
            return item.RefreshMode != RefreshMode.RefreshNever;
        }

        private TimeSpan AdjustInterval()
        {
            // The bounds are inclusive: 5 items give 2 s, 7 give 4 s, 25 give 8 s, and 31 or more
            // give 10 s.
            var count = Items.Count;

            if (count <= 5)
            {
                return TimeSpan.FromSeconds(2);
            }

            if (count <= 10)
            {
                return TimeSpan.FromSeconds(4);
            }

            if (count <= 20)
            {
                return TimeSpan.FromSeconds(6);
            }

            if (count <= 30)
            {
                return TimeSpan.FromSeconds(8);
            }

            return TimeSpan.FromSeconds(10);
        }
    }
}
