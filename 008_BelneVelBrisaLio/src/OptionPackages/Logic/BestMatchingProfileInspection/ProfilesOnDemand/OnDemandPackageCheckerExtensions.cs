namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using BelneVel.CoreUtil.Misc;
    using BelneVel.DeploymentPackage.OptionPackage;

    /// <summary>
    /// Shorter calls of <see cref="IOnDemandPackageChecker"/>.
    /// </summary>
    public static class OnDemandPackageCheckerExtensions
    {
        /// <summary>
        /// Checks every package (not stopping at the first missing one) without cancellation,
        /// reporting the progress.
        /// </summary>
        public static Task<OperationExecutionResult<OnDemandPackageCheckResult>> CheckPackages(this IOnDemandPackageChecker checker, IEnumerable<OnDemandOptionPackage> onDemandOptionPackages, IProgress<int> checkProgress)
        {
            return checker.CheckPackages(onDemandOptionPackages, checkProgress, CancellationToken.None, false);
        }
    }
}
