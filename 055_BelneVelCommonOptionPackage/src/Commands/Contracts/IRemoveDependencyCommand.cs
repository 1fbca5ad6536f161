/*
 * Declares a command taking a store and a dependency description to remove. Both Execute arguments
 * also exist as settable properties.
 */
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Atoms.Device;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IRemoveDependencyCommand
    {
        IDependencyDescription DependencyToRemove { get; set; }

        IOptionPackageStore OptionPackageStore { get; set; }
         void Execute(IOptionPackageStore optionPackageStore, IDependencyDescription dependencyToRemove);
    }
}
