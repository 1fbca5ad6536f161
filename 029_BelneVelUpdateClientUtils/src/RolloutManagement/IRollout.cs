/*
 * Public handle on one rollout: its identity, name, settings, instruction file and state, plus
 * target management and the commands that drive it. Most commands come paired with a Can… query to
 * check first. Many commands also take an optional set of targets that narrows the action to them.
 * Events report how initialization ended and changes to settings, state and targets.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    public interface IRollout : IDisposable
    {
        event EventHandler<InitializationCompletedEventArgs> InizializationCompleted;

        event EventHandler<InitializationFailedEventArgs> InizializationFailed;

        event EventHandler<SettingsChangedEventArgs> SettingsChanged;

        event EventHandler<StateChangedEventArgs> StateChanged;

        event EventHandler<RolloutTargetsChangedEventArgs> TargetsChanged;

        string Id { get; }

        bool IsRunning { get; }

        string InstructionFile { get; set; }

        string Name { get; }

        RolloutSettings Settings { get; set; }

        RolloutState State { get; }

        /// <summary>
        /// Takes existing target objects rather than connection infos, and is paired with
        /// CanAddTargetsToRunningRollout.
        /// </summary>
        void AddTargetsToRunningRollout(IEnumerable<IRolloutTarget> targets);

        /// <summary>
        /// Builds a target from connection info and returns it; AddTargets does the same for many
        /// and returns the created collection.
        /// </summary>
        IRolloutTarget AddTarget(TargetConnectionInfo connectionInfo);

        ICollection<IRolloutTarget> AddTargets(IEnumerable<TargetConnectionInfo> connectionInfos);

        bool CanAddTargetsToRunningRollout(IEnumerable<IRolloutTarget> targets);

        bool CanAddTargets();

        bool CanCancel();

        bool CanCancel(IEnumerable<IRolloutTarget> targets);

        void Cancel();

        void Cancel(IEnumerable<IRolloutTarget> targets);

        bool CanDistribute();

        bool CanDistribute(IEnumerable<IRolloutTarget> targets);

        bool CanDistribute(IRolloutTarget target);

        bool CanRemoveTargets();

        bool CanStart();

        bool CanStart(IEnumerable<IRolloutTarget> targets);

        bool CanStart(IRolloutTarget target);

        void Distribute();

        void Distribute(IEnumerable<IRolloutTarget> targets);

        IReadOnlyCollection<IRolloutTarget> GetTargets();

        /// <summary>
        /// Targets can be removed by object or by connection info, singly or in bulk, each form
        /// with its own Can… check.
        /// </summary>
        bool CanRemoveTarget(IRolloutTarget rolloutTarget);

        void RemoveTarget(IRolloutTarget rolloutTarget);

        bool CanRemoveTarget(TargetConnectionInfo connectionInfo);

        void RemoveTarget(TargetConnectionInfo connectionInfo);

        bool CanRemoveTargets(IEnumerable<IRolloutTarget> rolloutTargets);

        void RemoveTargets(IEnumerable<IRolloutTarget> rolloutTargets);

        bool CanRemoveTargets(IEnumerable<TargetConnectionInfo> connectionInfos);

        void RemoveTargets(IEnumerable<TargetConnectionInfo> connectionInfos);

        void Start();

        void Start(IEnumerable<IRolloutTarget> targets);
    }
}
