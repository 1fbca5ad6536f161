/*
 * Removes the given packages for an option profile asynchronously, with progress and cancellation,
 * and reports the outcome as PackageRemoveResult flags.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using BelneVel.CoreUtil.Misc;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand
{
    public interface IUnnecessaryPackageRemover
    {
        /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">Unknown package removal result.</exception>
        Task<OperationExecutionResult<PackageRemoveResult>> RemoveUnnecessaryPackages(IEnumerable<LandaliaOptionPackage> packagesToRemove, ExtendedOptionProfile profile, IProgress<int> progress, CancellationToken cancellationToken);

    }

    /// <summary>
    /// Each value is a single bit starting at 2 (1 &lt;&lt; 1), so no member is zero. Values can be
    /// combined; for example Successful | RestartRequired is 2 | 16 = 18.
    /// </summary>
    [Flags]
    public enum PackageRemoveResult
    {
        Successful = 1 << 1,
        Failed = 1 << 2,
        Canceled = 1 << 3,

        /// <summary>
        /// These two bits can be OR-ed onto one of the three outcome bits above.
        /// </summary>
        RestartRequired = 1 << 4,
        FinishInstallationAfterRestart = 1 << 5

    }
}
