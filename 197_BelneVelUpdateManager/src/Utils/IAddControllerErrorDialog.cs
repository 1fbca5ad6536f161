/*
 * Reports targets that were not added, either a single TargetConnectionInfo or a collection of
 * them.
 */
using System.Collections.Generic;
using BelneVel.Update.ClientUtils.RolloutManagement;

namespace BelneVel.UpdateManager.Utils
{
    public interface IAddControllerErrorDialog
    {
        void ShowError(TargetConnectionInfo notAdded);

        void ShowError(ICollection<TargetConnectionInfo> notAdded);
    }
}
