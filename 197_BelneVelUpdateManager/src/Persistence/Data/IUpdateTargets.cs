/*
 * A named set of TargetConnectionInfo; the collection property has no setter, so callers work with
 * the given instance.
 */
using System.Collections.Generic;
using BelneVel.Update.ClientUtils.RolloutManagement;

namespace BelneVel.UpdateManager.Persistence.Data
{
    public interface IUpdateTargets
    {
        string Name { get; set; }

        ICollection<TargetConnectionInfo> TargetInfos { get; }
    }
}
