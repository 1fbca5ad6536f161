/*
 * Internal engine behind a rollout: it executes, distributes, resumes and cancels work on internal
 * targets. It is limited by a cap on parallel tasks, a cap on parallel uploads and a target
 * timeout. Events report deactivation and failed preparation.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    internal interface IRolloutEngine : IDisposable
    {
        event EventHandler Deactivated;

        event EventHandler<InitializationFailedEventArgs> PreparationFailed;

        bool IsActive { get; }

        bool IsCancelable { get; }

        int MaximumParallelTasks { get; set; }

        int MaximumParallelUploads { get; set; }

        int TargetTimeout { get; set; }

        void AddTargets(IEnumerable<IInternalRolloutTarget> targets);

        void Cancel();

        bool CanAddTargets(IEnumerable<IInternalRolloutTarget> targets);

        void Cancel(IEnumerable<IInternalRolloutTarget> targetsToCancel);

        /// <summary>
        /// Distribute and Execute take the concrete Rollout rather than IRollout.
        /// </summary>
        void Distribute(Rollout rollout);

        void Distribute(Rollout rollout, IEnumerable<IInternalRolloutTarget> targets);

        void Execute(Rollout rollout);

        void Execute(Rollout rollout, IEnumerable<IInternalRolloutTarget> targetsToRollout);

        void Resume(Rollout rollout);
    }
}
