/*
 * Manages update targets: adding and removing them by connection info with success flags, removing
 * the selected ones, cancelling the update job and setting user credentials.
 */
using System.Collections.Generic;
using BelneVel.Update.ClientUtils.RolloutManagement;

namespace BelneVel.UpdateManager.Contracts
{
    public interface IUpdateManagerService
    {
        IEnumerable<ITarget> SelectedTargets { get; }
        bool AddTarget(TargetConnectionInfo connectionInfo);

        void CancelUpdateJob();

        void RemoveSelectedTargets();

        bool RemoveTarget(TargetConnectionInfo connectionInfo);

        bool SetUserCredentials();
    }
}
