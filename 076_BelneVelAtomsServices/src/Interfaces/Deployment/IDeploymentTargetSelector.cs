/*
 * Decides whether one target counts as selected within a deployment context.
 */
namespace BelneVel.AtomsServices.Interfaces.Deployment
{
    public interface IDeploymentTargetSelector
    {
        #region Methods

        bool IsTargetSelected(ITargetInfo targetInfo, IDeploymentContext context);

        #endregion
    }
}
