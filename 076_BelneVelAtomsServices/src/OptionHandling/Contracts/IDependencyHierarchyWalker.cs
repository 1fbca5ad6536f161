/*
 * Declares queries over an option's dependencies. All of them except GetEitherOptionDependencies
 * take a controller type and firmware version, so their results can differ per controller.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    public interface IDependencyHierarchyWalker
    {
        /// <summary>
        /// This is the only member here that also receives the options already present, which it
        /// takes alongside the option whose dependents are walked.
        /// </summary>
        IEnumerable<IOptionDescription> GetAllLevelsDependentOptions(IOptionDescription optionDescription, IList<IOptionDescription> existingOptions, ControllerType controllerType, System.Version firmwareVersion);

        IEnumerable<Dependency> GetDependencies(IOptionDescription option, ControllerType controllerType, System.Version firmwareVersion);

        IEnumerable<EitherOptionDependency> GetEitherOptionDependencies(IOptionDescription option);

        IEnumerable<Dependency> GetSupportedOptionDependencies(IOptionDescription option, ControllerType controllerType, System.Version firmwareVersion);

        bool IsDependentTo(IOptionDescription optionDescription, string optionIdentifier, ControllerType controllerType, System.Version firmwareVersion);
    }
}
