/*
 * Declares a command returning an IDependencyDescription for a store, a name, a DependencyType and
 * the IgnoreDependencyInWoVOptionManagement flag. Each Execute argument also has a settable
 * property of the same type.
 */
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Atoms.Device;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface ICreateDependencyCommand
    {
        string DependencyName { get; set; }

        DependencyType DependencyType { get; set; }

        bool IgnoreDependencyInWoVOptionManagement { get; set; }

        IOptionPackageStore OptionPackageStore { get; set; }

        IDependencyDescription Execute(IOptionPackageStore optionPackageStore, string dependencyName, DependencyType dependencyType, bool ignoreDependencyInWoVOptionManagement);
    }
}
