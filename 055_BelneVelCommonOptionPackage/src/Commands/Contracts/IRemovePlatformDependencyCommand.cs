/*
 * Declares a command taking a store and a PlatformDependency to remove, with a matching settable
 * property for each.
 */
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.AtomsServices.Interfaces.PlatformDependency;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IRemovePlatformDependencyCommand
    {
        IOptionPackageStore OptionPackageStore { get; set; }

        PlatformDependency PlatformDependencyToRemove { get; set; }

        void Execute(IOptionPackageStore optionPackageStore, PlatformDependency platformDependencyToRemove);
    }
}
