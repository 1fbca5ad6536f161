/*
 * Declares a command taking a store, a PlatformDependency and a Dependency to remove from it. It
 * also has settable properties of the same three types.
 */
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.AtomsServices.Interfaces.PlatformDependency;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IRemoveDependencyFromPlatformDependency
    {
        Dependency DependencyToRemove { get; set; }

        PlatformDependency PlatformDependency { get; set; }

        IOptionPackageStore OptionPackageStore { get; set; }

        void Execute(IOptionPackageStore optionPackageStore, PlatformDependency platformDependency, Dependency dependencyToRemove);
    }
}
