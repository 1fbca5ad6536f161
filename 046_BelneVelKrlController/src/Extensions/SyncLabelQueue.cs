/*
 * Keeps the ordered list of SyncLabel instances that controllers pass through for one sync id.
 * InitializeReference gives a controller the oldest label it has not yet initialised and appends a
 * new label when none is left, so as long as no label is reset, a controller's n-th call lands on
 * the n-th label. The queue itself takes no lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.KrlController.Extensions
{
    internal class SyncLabelQueue
    {
        private readonly IList<SyncLabel> labels = new List<SyncLabel>();

        public string SyncId { get; }

        public HashSet<string> KnownNames { get; }

        public SyncLabelQueue(string syncId, HashSet<string> knownNames)
        {
            this.SyncId = syncId;
            this.KnownNames = knownNames;
        }

        public ISyncLabel InitializeReference(string controllerName)
        {
            if (this.labels.Count > 0)
            {
                foreach (SyncLabel syncLabel in this.labels)
                {
                    if (!syncLabel.IsInitialized(controllerName))
                    {
                        syncLabel.Initialize(controllerName);
                        return syncLabel;
                    }
                }
            }

            return this.EnqueueNewSyncLabel(controllerName);
        }

        private SyncLabel EnqueueNewSyncLabel(string controllerName)
        {
            // Each new label copies the current contents of KnownNames in its constructor, so
            // names added to the set later reach only labels created after that.
            var syncLabel = new SyncLabel(this.SyncId, this.KnownNames);
            syncLabel.Initialize(controllerName);
            this.labels.Add(syncLabel);
            return syncLabel;
        }

        public SyncLabel GetActiveSyncLabel(string controllerName)
        {
            // labels is typed as IList, so Reverse is the LINQ extension, which yields the newest
            // label first without changing the list.
            foreach (SyncLabel syncLabel in this.labels.Reverse())
            {
                if (syncLabel.IsInitialized(controllerName))
                {
                    return syncLabel;
                }
            }

            return null;
        }

        public SyncLabel GetIncompleteLabels(string controllerName)
        {
            // Returns only the newest label that IsResetable accepts, or null when there is none.
            foreach (SyncLabel syncLabel in this.labels.Reverse())
            {
                if (syncLabel.IsResetable(controllerName))
                {
                    return syncLabel;
                }
            }

            return null;
        }
    }
}
