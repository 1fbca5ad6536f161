/*
 * Declares a command that returns a PlatformDependency for a store, a controller type and a target
 * version. The three settable properties have the same types as the three Execute arguments.
 */
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.AtomsServices.Interfaces.PlatformDependency;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IAddPlatformDependencyCommand
    {
        IOptionPackageStore OptionPackageStore { get; set; }

        ControllerType ControllerType { get; set; }

        string TargetVersion { get; set; }

        PlatformDependency Execute(IOptionPackageStore optionPackageStore, ControllerType targetPlatform, string targetVersion);
    }
}
