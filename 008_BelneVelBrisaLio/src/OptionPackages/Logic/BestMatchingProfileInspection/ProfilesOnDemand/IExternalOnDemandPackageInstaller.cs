/*
 * Installs one on-demand option package asynchronously, reporting integer progress and taking a
 * cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using BelneVel.CoreUtil.Misc;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand
{
    public interface IExternalOnDemandPackageInstaller
    {
        /// <summary>
        /// The outcome comes wrapped in an OperationExecutionResult of
        /// GeneralCancelableOperationResult rather than as a plain value.
        /// </summary>
        Task<OperationExecutionResult<GeneralCancelableOperationResult>> InstallOnDemandPackage(
            OnDemandOptionPackage onDemandOptionPackage,
            IProgress<int> progress,
            CancellationToken cancellationToken);

    }
}
