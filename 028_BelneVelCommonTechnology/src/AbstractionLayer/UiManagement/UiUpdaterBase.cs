/*
 * Base for UI updaters: subclasses call OnSyncUnsyncChange to raise UiUpdated with the given
 * visibility, and nothing is raised when no handler is attached.
 */
using BelneVel.Common.Technology.AbstractionLayer.Interfaces;
using System;

namespace BelneVel.Common.Technology.AbstractionLayer.UiManagement
{
    public abstract class UiUpdaterBase : IUiUpdater
    {
        public event EventHandler<VisibilityChangedEventArgs> UiUpdated;


        protected void OnSyncUnsyncChange(bool visible)
        {
            if (this.UiUpdated == null)
            {
                return;
            }

            this.UiUpdated(this, new VisibilityChangedEventArgs() { Visible = visible });
        }
    }
}
