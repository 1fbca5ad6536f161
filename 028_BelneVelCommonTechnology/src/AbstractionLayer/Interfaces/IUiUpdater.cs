/*
 * Publishes UiUpdated events carrying VisibilityChangedEventArgs to its subscribers.
 */
using System;
using BelneVel.Common.Technology.AbstractionLayer.UiManagement;

namespace BelneVel.Common.Technology.AbstractionLayer.Interfaces
{
    public interface IUiUpdater
    {
        event EventHandler<VisibilityChangedEventArgs> UiUpdated;
    }
}
