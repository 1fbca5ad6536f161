/*
 * Wraps a non-null RolloutInfo for display and copies its Name once at construction, so later
 * changes to that name are not reflected here and no change notice is raised.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using BelneVel.UpdateManager.Persistence.Data;
using System;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    public class RolloutInfoViewModel : NotifyPropertyChanged
    {
        public RolloutInfoViewModel([NotNull] RolloutInfo rolloutInfo)
        {
            if (rolloutInfo == null)
            {
                throw new ArgumentNullException(nameof(rolloutInfo));
            }
            this.RolloutInfo = rolloutInfo;
            this.Name = rolloutInfo.Name;
        }

        public string Name { get; }

        public RolloutInfo RolloutInfo { get; }
    }
}
