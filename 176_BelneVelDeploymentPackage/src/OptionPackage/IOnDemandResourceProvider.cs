/*
 * Maps an OnDemandPackageInstallationState value to its state message string.
 */
namespace BelneVel.DeploymentPackage.OptionPackage
{
    public interface IOnDemandResourceProvider
    {
        string GetStateMessageFromInstallationState(OnDemandPackageInstallationState installationState);
    }
}
