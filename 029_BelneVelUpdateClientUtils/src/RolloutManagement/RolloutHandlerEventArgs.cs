/*
 * Event data for RolloutHandler's SaveRequired and UnloadRequest events, carrying the rollout to
 * save or unload; the constructor rejects a null rollout.
 */
using JetBrains.Annotations;
using System;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    [ExcludeFromCodeCoverage]
    internal class RolloutHandlerEventArgs : EventArgs
    {
        public RolloutHandlerEventArgs([NotNull] IRollout rollout)
        {
            Rollout = rollout ?? throw new ArgumentNullException("rollout");
        }


        public IRollout Rollout { get; }
    }
}
