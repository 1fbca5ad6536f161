/*
 * One target in a rollout: its connection info, error and schedule states, jobs keyed by string,
 * and the last job state. Changes to these are raised as events. The update client and the current
 * job may be null.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Update.Client;
using BelneVel.Update.Core;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    public interface IRolloutTarget
    {
        event EventHandler<ErrorStateChangedEventArgs> ErrorStateChanged;

        event EventHandler<ScheduleStateChangedEventArgs> ScheduleStateChanged;

        event EventHandler<UpdateJobStateChangedEventArgs> LastJobStateChanged;

        event EventHandler<UpdateJobChangedEventArgs> UpdateJobChanged;

        TargetConnectionInfo ConnectionInfo { get; }

        ErrorState ErrorState { get; }

        ScheduleState ScheduleState { get; }

        IDictionary<string, IUpdateJob> Jobs { get; }

        UpdateJobState? LastJobState { get; }

        [CanBeNull]
        IUpdateClient UpdateClient { get; }

        [CanBeNull]
        IUpdateJob UpdateJob { get; }

        bool IsRefreshRequired();

        void Refresh();
    }
}
