/*
 * Checks a set of on-demand option packages asynchronously and returns an
 * OnDemandPackageCheckResult wrapped in an OperationExecutionResult.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using BelneVel.CoreUtil.Misc;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand
{
    public interface IOnDemandPackageChecker
    {
        /// <summary>
        /// This overload also takes an IProgress&lt;int&gt; for check progress, alongside the
        /// cancellation token and the returnOnFirstFail flag.
        /// </summary>
        Task<OperationExecutionResult<OnDemandPackageCheckResult>> CheckPackages(IEnumerable<OnDemandOptionPackage> onDemandOptionPackages, IProgress<int> checkProgress, CancellationToken cancellationToken, bool returnOnFirstFail);
        /// <summary>
        /// Same check without a progress reporter; the other arguments match the overload above.
        /// </summary>
        Task<OperationExecutionResult<OnDemandPackageCheckResult>> CheckPackages(IEnumerable<OnDemandOptionPackage> onDemandOptionPackages, CancellationToken cancellationToken, bool returnOnFirstFail);

    }
}
