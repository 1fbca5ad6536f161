/*
 * CanDeploy is a query. Deploy takes an ITargetProgress and a CancellationToken.
 */
namespace BelneVel.AtomsServices.Interfaces.Deployment
{
    using System.Threading;

    public interface ICanDeployConfiguration
    {
        bool CanDeploy();
        void Deploy(ITargetProgress progress, CancellationToken cancellationToken);
    }
}
