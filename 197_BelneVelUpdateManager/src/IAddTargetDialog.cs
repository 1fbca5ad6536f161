/*
 * Returns whether a target connection was obtained; the out value may be null.
 */
using BelneVel.Update.ClientUtils.RolloutManagement;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager
{
    public interface IAddTargetDialog
    {
        bool TryGetConnectionInfo([CanBeNull] out TargetConnectionInfo connectionInfo);
    }
}
