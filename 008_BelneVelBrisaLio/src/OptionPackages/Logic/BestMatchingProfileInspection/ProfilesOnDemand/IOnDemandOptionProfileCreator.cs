/*
 * Builds an option profile from a sequence of on-demand option packages asynchronously, under a
 * cancellation token, and returns an OnDemandOptionProfileCreationResult.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand
{
    public interface IOnDemandOptionProfileCreator
    {
        Task<OnDemandOptionProfileCreationResult> CreateProfile(IEnumerable<OnDemandOptionPackage> packages, CancellationToken cancellationToken);

    }
}
