/*
 * Declares a command that adds a Dependency to a PlatformDependency within an option package
 * store, with or without an explicit dependency name.
 */
using BelneVel.AtomsServices.Interfaces.PlatformDependency;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IAddDependencyToPlatformDependencyCommand
    {
        PlatformDependency PlatformDependency { get; set; }

        string DependencyName { get; set; }

        IOptionPackageStore OptionPackageStore { get; set; }

        Dependency Execute(IOptionPackageStore optionPackageStore, PlatformDependency platformDependency);

        /// <summary>
        /// Overload that also receives the dependency name, matching the DependencyName property.
        /// </summary>
        Dependency Execute(IOptionPackageStore optionPackageStore, PlatformDependency platformDependency, string dependencyName);
    }
}
