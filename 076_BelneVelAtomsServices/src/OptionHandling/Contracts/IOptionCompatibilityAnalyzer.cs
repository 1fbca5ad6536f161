/*
 * Declares the checks run before an option is added to or deleted from a controller. They cover
 * which dependent options come along, which identifiers are missing from the repository, which
 * versions clash, and whether the controller type and KRC firmware version fit. Most members take
 * a controller type and firmware version, so their answers depend on the target controller.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    public interface IOptionCompatibilityAnalyzer
    {
        /// <summary>
        /// Returns pairs that link an origin option to a dependent option, rather than the flat
        /// list that GetDependentOptionsToAdd returns. Its repository options are only enumerated,
        /// whereas GetDependentOptionsToAdd takes an IList.
        /// </summary>
        IEnumerable<PairOriginOptionDependentOption> GetAllDependentOptionsToAdd(IOptionDescription selectedOption, IList<IOptionDescription> existingOptions, IEnumerable<IOptionDescription> repositoryOptions, ControllerType controllerType, System.Version firmwareVersion);

        IEnumerable<PairOriginOptionDependentOption> GetAllDependentOptionsToDelete(IOptionDescription optionToDelete, IList<IOptionDescription> existingOptions, ControllerType controllerType, System.Version firmwareVersion);

        IEnumerable<IOptionDescription> GetDependentOptionsToAdd(
            IOptionDescription selectedOption,
            IList<IOptionDescription> existingOptions,
            IList<IOptionDescription> repositoryOptions,
            ControllerType controllerType,
            System.Version firmwareVersion);

        /// <summary>
        /// The verifyExplicitIncompatibleDependencies flag is passed through here just as in
        /// GetOptionIncompatibleVersions. That method additionally receives the dependent options
        /// that are about to be added.
        /// </summary>
        IEnumerable<OptionIncompatibleVersion> GetIncompatibleDependentOptions(
            IOptionDescription selectedOption,
            IEnumerable<IOptionDescription> existingOptions,
            bool verifyExplicitIncompatibleDependencies,
            ControllerType controllerType,
            System.Version firmwareVersion);

        /// <summary>
        /// Combines the selected option, the dependent options, the existing options and the
        /// repository options. The checkAffectedDependencies flag widens or narrows which
        /// identifiers are considered.
        /// </summary>
        IEnumerable<string> GetNotAvailableOptionIdentifiers(
            IOptionDescription selectedOption,
            IEnumerable<IOptionDescription> dependentOptions,
            IList<IOptionDescription> existingOptions,
            IList<IOptionDescription> repositoryOptions,
            bool checkAffectedDependencies,
            ControllerType controllerType,
            System.Version firmwareVersion);

        IEnumerable<OptionIncompatibleVersion> GetOptionIncompatibleVersions(
            IOptionDescription selectedOption,
            ICollection<IOptionDescription> dependentOptionsToAdd,
            ICollection<IOptionDescription> existingOptions,
            bool verifyExplicitIncompatibleDependencies,
            ControllerType controllerType,
            System.Version firmwareVersion);

        bool IsControllerTypeValid(IOptionDescription selectedOption, ControllerType controllerType, System.Version firmwareVersion);

        /// <summary>
        /// Tests a single version against one Dependency, independently of any option or
        /// controller.
        /// </summary>
        bool IsDependencyVersionValid(System.Version version, Dependency dependency);

        /// <summary>
        /// Looks an option up by its identifier string in the given repository list.
        /// </summary>
        bool IsOptionAvailableInRepository(string optionIdentifier, IList<IOptionDescription> repositoryOptions);

        bool KrcDependencyVersionIsValid(IOptionDescription selectedOption, ControllerType controllerType, System.Version firmwareVersion);

        bool AreIdentifierEqual(string firstIdentifier, string secondIdentifier);
    }
}
