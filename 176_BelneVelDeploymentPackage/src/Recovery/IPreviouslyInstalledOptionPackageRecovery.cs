/*
 * Contract for detecting and recovering option packages that were installed previously, returning
 * what was recovered.
 */
using System.Collections.Generic;

namespace BelneVel.DeploymentPackage.Recovery
{
    public interface IPreviouslyInstalledOptionPackageRecovery
    {
        bool HasPreviouslyInstalledOptionPackageToRecover();

        ICollection<RecoveredOptionPackage> RecoverPreviouslyInstalledOptionPackages();
    }
}
