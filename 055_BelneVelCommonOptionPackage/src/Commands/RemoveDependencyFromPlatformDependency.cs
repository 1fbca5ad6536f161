/*
 * Removes one dependency from a platform dependency's list and then calls StoreChanged. The three
 * inputs remain readable through the public properties after the call.
 */
namespace BelneVel.Common.OptionPackage.Commands
{
    using BelneVel.AtomsServices.Interfaces.PlatformDependency;
    using BelneVel.Common.OptionPackage.Commands.Contracts;
    using BelneVel.Common.OptionPackage.Contracts;
    using BelneVel.Contracts.DeviceInfo;
    using System.Diagnostics.CodeAnalysis;

    public class RemoveDependencyFromPlatformDependency : IRemoveDependencyFromPlatformDependency
    {
        public Dependency DependencyToRemove { get; set; }

        public PlatformDependency PlatformDependency { get; set; }

        public IOptionPackageStore OptionPackageStore { get; set; }

        public void Execute(IOptionPackageStore optionPackageStore, PlatformDependency platformDependency, Dependency dependencyToRemove)
        {
            this.OptionPackageStore = optionPackageStore;
            this.PlatformDependency = platformDependency;
            this.DependencyToRemove = dependencyToRemove;
            // StoreChanged is called unconditionally once Remove returns, whether or not the list
            // held this dependency.
            this.PlatformDependency.Dependencies.Remove(this.DependencyToRemove);
            this.OptionPackageStore.StoreChanged();
        }
    }
}
