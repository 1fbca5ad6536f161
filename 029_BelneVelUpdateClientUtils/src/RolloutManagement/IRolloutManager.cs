/*
 * Creates, looks up, clones and deletes named rollouts, some lookups guarded by a password, and
 * reports which rollouts are active.
 */
using System;
using System.Collections.Generic;
using BelneVel.Update.ClientUtils.RolloutManagement;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    public interface IRolloutManager : IDisposable
    {
        /// <summary>
        /// Cloning yields an IRolloutTemplate, whose Create builds a new rollout.
        /// </summary>
        IRolloutTemplate CloneRollout(string name, string password);

        IRollout CreateRollout(string name, string instructionSet, ICollection<TargetConnectionInfo> targets);

        IRollout CreateRollout(string name, string instructionSet, ICollection<TargetConnectionInfo> targets, RolloutSettings settings);

        void DeleteRollout(IRollout rollout);

        void DeleteRollout(string rolloutName);

        IEnumerable<IRollout> GetActiveRollouts();

        IRollout GetRollout(string name);

        IRollout GetRollout(string name, string password);

        IEnumerable<string> GetRolloutNames();

        bool HasActiveRollouts();
    }
}
