/*
 * Bundles the four services that on-demand profile creation reads: a package checker, a package
 * collection factory, a profile switch configuration accessor and a solution package provider.
 */
namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand
{
    public interface IOnDemandProfileCreationArguments
    {
        IOnDemandPackageChecker OnDemandPackageChecker { get; }
        IOnDemandPackageCollectionFactory OnDemandPackageCollectionFactory { get; }
        IProfileSwitchConfigurationAccessor ProfileSwitchConfigurationAccessor { get; }
        ISolutionPackageProvider SolutionPackageProvider { get; }
    }
}
