/*
 * Produces the deployment targets for a given deployment context.
 */
namespace BelneVel.AtomsServices.Interfaces.Deployment
{
    using System.Collections.Generic;

    public interface IDeploymentTargetProvider
    {
        IEnumerable<ITargetInfo> GetTargets(IDeploymentContext context);
    }
}
