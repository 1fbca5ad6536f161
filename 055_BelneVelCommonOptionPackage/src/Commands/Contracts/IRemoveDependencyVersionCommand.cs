/*
 * Declares a command taking a store, a dependency description and one of its versions to remove.
 * Each argument also has a settable property of the same type.
 */
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Atoms.Device;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IRemoveDependencyVersionCommand
    {
        IDependencyVersion DependencyVersionToRemove { get; set; }

        IDependencyDescription Dependency { get; set; }

        IOptionPackageStore OptionPackageStore { get; set; }

        void Execute(IOptionPackageStore optionPackageStore, IDependencyDescription dependency, IDependencyVersion dependencyVersionToRemove);
    }
}
