/*
 * Creates an OnDemandOptionPackage from an OptionPackageInfo description.
 */
namespace BelneVel.DeploymentPackage.OptionPackage
{
    public interface IOnDemandPackageFactory
    {
        OnDemandOptionPackage Create(OptionPackageInfo option);
    }
}
