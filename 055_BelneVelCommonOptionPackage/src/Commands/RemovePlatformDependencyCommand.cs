/*
 * Removes a platform dependency from the PlatformDependencies list of the store's Current object,
 * then calls StoreChanged.
 */
namespace BelneVel.Common.OptionPackage.Commands
{
    using BelneVel.AtomsServices.Interfaces.PlatformDependency;
    using BelneVel.Common.OptionPackage.Commands.Contracts;
    using BelneVel.Common.OptionPackage.Contracts;
    using System.Diagnostics.CodeAnalysis;

    public class RemovePlatformDependencyCommand : IRemovePlatformDependencyCommand
    {
        public IOptionPackageStore OptionPackageStore { get; set; }

        public PlatformDependency PlatformDependencyToRemove { get; set; }

        public void Execute(IOptionPackageStore optionPackageStore, PlatformDependency platformDependencyToRemove)
        {
            this.OptionPackageStore = optionPackageStore;
            this.PlatformDependencyToRemove = platformDependencyToRemove;
            // The target list is reached through OptionPackageStore.Current, so a dependency is
            // found only in the store's current package.
            this.OptionPackageStore.Current.PlatformDependencies.Remove(this.PlatformDependencyToRemove);
            this.OptionPackageStore.StoreChanged();
        }
    }
}
