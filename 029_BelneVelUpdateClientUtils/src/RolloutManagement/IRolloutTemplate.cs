/*
 * Editable instruction file, name, settings and target connections from which Create builds a
 * rollout; IRolloutManager.CloneRollout returns one.
 */
using System;
using System.Collections.Generic;
using BelneVel.Update.ClientUtils.RolloutManagement;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    public interface IRolloutTemplate : IDisposable
    {
        string InstructionFile { get; set; }

        string Name { get; set; }

        RolloutSettings Settings { get; set; }

        IList<TargetConnectionInfo> TargetConnectionInfos { get; set; }

        IRollout Create();
    }
}
