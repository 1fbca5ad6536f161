/*
 * Decides whether option packages can be installed on or removed from a controller, using
 * dependency data that comes only from the injected dependency hierarchy walker. Controller checks
 * keep KRC-typed dependencies whose identifier names a controller type, then test the controller
 * type and firmware version against them. Version rules are NuGet-style range strings, each marked
 * supported or not supported, and they are compared against an option's MinVersion. Install
 * planning pulls missing dependencies from the repository list depth-first, while removal planning
 * walks installed dependents breadth-first. Most public queries are lazy iterators, so their
 * argument checks and walker calls run only when the result is enumerated.
 */
namespace BelneVel.AtomsServices.OptionHandling
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Atoms.Device;
    using CoreUtil.ExtensionMethods;
    using BelneVel.Contracts.DeviceInfo;
    using BelneVel.Contracts.OptionPackage;
    using ExtensionMethods;
    using Interfaces.EitherOptionDependency;
    using Contracts;

    /// <summary>
    /// Specifies the functions as advanced dependency handling for an option.
    /// </summary>
    public class OptionCompatibilityAnalyzer : Contracts.IOptionCompatibilityAnalyzer
    {
        /// <summary>
        /// Only shared state: every dependency, either-dependency and dependent-of query goes
        /// through this walker, and nothing here caches its results.
        /// </summary>
        private readonly Contracts.IDependencyHierarchyWalker dependencyHierarchyWalker;

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionCompatibilityAnalyzer"/> class.
        /// </summary>
        /// <param name="dependencyHierarchyWalker">The object executing dependency hierarchy for an option.</param>
        public OptionCompatibilityAnalyzer(Contracts.IDependencyHierarchyWalker dependencyHierarchyWalker)
        {
            this.dependencyHierarchyWalker = dependencyHierarchyWalker;
        }

        /// <summary>
        /// Checks if the selected option is valid concerning the controller's firmware version and controller type.
        /// </summary>
        /// <param name="selectedOption"> option to be checked. </param>
        /// <param name="controllerType"> selected controller's controller type. </param>
        /// <param name="firmwareVersion"> selected controller's firmware version. </param>
        /// <returns>
        /// <c>true</c> if the selected option is valid; otherwise <c>false</c>.
        /// </returns>
        public bool KrcDependencyVersionIsValid(IOptionDescription selectedOption, ControllerType controllerType, Version firmwareVersion)
        {
            // A null firmware version means there is nothing to compare, so the option is accepted
            // before the walker is asked.
            if (firmwareVersion == null)
            {
                return true;
            }

            // Only KRC-typed dependencies whose identifier names a controller type count here;
            // OPTION and other dependency kinds play no part in this check.
            var dependencyForController = this.dependencyHierarchyWalker
                .GetDependencies(selectedOption, controllerType, firmwareVersion)
                .ToList()
                .Where(dep => dep.DependencyType == DependencyType.KRC
                              && dep.Identifier.IsControllerType())
                .ToList();

            // An option with no controller dependency places no constraint on the controller, so
            // it is valid.
            if (!dependencyForController.Any())
            {
                return true;
            }

            // One dependency is enough, but it must pass both tests at once. A dependency that
            // accepts the firmware but names another controller type does not count, and neither
            // does one that names this type with a rejecting range.
            foreach (var dependency in dependencyForController)
            {
                if (this.IsDependencyVersionValid(firmwareVersion, dependency)
                    && this.IsControllerTypeCompatible(controllerType, dependency))
                {
                    return true;
                }
            }

            // Reached only when the list was non-empty and no single dependency passed both tests.
            return false;
        }

        private bool IsControllerTypeCompatible(ControllerType controllerType, Dependency dependency)
        {
            // The identifier is compared with the enum name using ordinal, case-sensitive string
            // equality, unlike the trimmed, case-insensitive AreIdentifierEqual. A dependency
            // naming NVC accepts every controller type.
            return dependency.Identifier == controllerType.ToString() || dependency.Identifier == ControllerType.NVC.ToString();
        }

        /// <summary>
        /// Checks if the ControllerType of the selectedOption is valid.
        /// </summary>
        /// <param name="selectedOption"> option to be checked. </param>
        /// <param name="controllerType"> selected controller's controller type. </param>
        /// <param name="firmwareVersion"> selected controller's firmware version. </param>
        /// <returns>
        /// <c>true</c> if the ControllerType of the selected option is valid; otherwise <c>false</c>.
        /// </returns>
        public bool IsControllerTypeValid(IOptionDescription selectedOption, ControllerType controllerType, Version firmwareVersion)
        {
            // An NVC controller is accepted without consulting dependencies at all, which mirrors
            // the rule that an NVC dependency accepts any controller.
            if (controllerType == ControllerType.NVC)
            {
                return true;
            }

            // Uses the same filter as KrcDependencyVersionIsValid, but versions are not checked
            // here. The firmware version, which may be null, is passed to the walker unchanged.
            var dependencyForController = this.dependencyHierarchyWalker
                .GetDependencies(selectedOption, controllerType, firmwareVersion)
                .ToList()
                .Where(dep => dep.DependencyType == DependencyType.KRC
                              && dep.Identifier.IsControllerType())
                .ToList();

            if (!dependencyForController.Any())
            {
                return true;
            }

            foreach (var dependency in dependencyForController)
            {
                // The case-sensitive Enum.Parse overload throws ArgumentException if the
                // identifier is not exactly the name of a ControllerType member.
                var resultEnum =
                    (ControllerType)Enum.Parse(typeof(ControllerType), dependency.Identifier);
                // A dependency on NVC accepts any controller, so the loop can stop at the first
                // such entry.
                if (resultEnum == ControllerType.NVC)
                {
                    return true;
                }

                if (controllerType == resultEnum)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether version is valid within the dependency version range.
        /// </summary>
        /// <param name="version"> The version to be checked. </param>
        /// <param name="dependency"> The dependency to be used to valid the given version. </param>
        /// <returns>
        /// <c>true</c> if the given version is valid within the dependency version range; otherwise<c>false</c>.
        /// </returns>
        public bool IsDependencyVersionValid(Version version, Dependency dependency)
        {
            // A null dependency, or one without any version ranges, places no limit on the
            // version.
            if (dependency == null)
            {
                return true;
            }

            if (!dependency.Versions.Any())
            {
                return true;
            }

            // The version must lie in at least one supported range, as judged by
            // OptionCommandHelper.IsVersionValid, and in no not-supported range. Example:
            // supported "[1.0,2.0)" with not-supported "[1.5,1.6]" accepts 1.2 but rejects 1.5 and
            // 2.1.
            var isCompatibleWithSupported = dependency.Versions.Any(
                dep => dep.IsSupported
                       && OptionCommandHelper.IsVersionValid(
                           version,
                           NuGetVersionParser.Parse(dep.Version)));

            var isCompatibleWithNotSupported = dependency.Versions.Any(
                dep => !dep.IsSupported
                       && OptionCommandHelper.IsVersionValid(
                           version,
                           NuGetVersionParser.Parse(dep.Version)));

            // A dependency that lists only not-supported ranges therefore rejects every version,
            // because no supported range can match.
            return isCompatibleWithSupported && !isCompatibleWithNotSupported;
        }

        /// <summary>
        /// Determines whether the option with the given identifier is available in the repository.
        /// </summary>
        /// <param name="optionIdentifier"> The identifier. </param>
        /// <param name="repositoryOptions"> List of the available options in the repository. </param>
        /// <returns><c>true</c> if the option is available; otherwise <c>false</c>.</returns>
        public bool IsOptionAvailableInRepository(string optionIdentifier, IList<IOptionDescription> repositoryOptions)
        {
            // Matching uses AreIdentifierEqual, so " OptA" and "opta" count as the same option.
            // Repository entries are matched by identifier only, whatever their version.
            if (optionIdentifier == null)
            {
                throw new ArgumentNullException(nameof(optionIdentifier));
            }

            return repositoryOptions.Any(
                repositoryOption => this.AreIdentifierEqual(repositoryOption.Identifier, optionIdentifier));
        }

        /// <summary>
        /// Analyzes all option dependencies for to be deleted option and returns a list containing dependent options.
        /// The resulting list is in a particular order. An Item preceding another has to be uninstalled first.
        /// </summary>
        /// <param name="optionToDelete">Option to be uninstalled.</param>
        /// <param name="existingOptions">All existing options on the controller.</param>
        /// <param name="controllerType"> selected controller's controller type. </param>
        /// <param name="firmwareVersion"> firmware version of the KRC-Controller. </param>
        /// <returns>The ordered list of dependent options to be deleted.</returns>
        public IEnumerable<PairOriginOptionDependentOption> GetAllDependentOptionsToDelete(
            IOptionDescription optionToDelete,
            IList<IOptionDescription> existingOptions,
            ControllerType controllerType,
            Version firmwareVersion)
        {
            // This list is both the work queue and the result. It is seeded with the deleted
            // option paired with itself, so the loop expands it first and callers receive it as
            // the first element.
            var indirectDependentOptionsToDelete = new List<PairOriginOptionDependentOption>
            {
                new PairOriginOptionDependentOption(optionToDelete, optionToDelete)
            };

            // Count is read again on every pass, so entries appended during the loop are expanded
            // as well, giving a breadth-first walk. Example: deleting A, where B depends on A and
            // C depends on B, gives (A,A), (A,B), (B,C).
            for (var i = 0; i < indirectDependentOptionsToDelete.Count; i++)
            {
                var previousDependentOption = indirectDependentOptionsToDelete[i].DependentOptionDescription;
                // Each queued option triggers a scan of every existing option through the walker,
                // so the work grows with queue length times the number of installed options.
                foreach (var childDependentOption in this.GetDirectDependentOnOptions(
                    previousDependentOption,
                    existingOptions,
                    controllerType,
                    firmwareVersion))
                {
                    // This skips an option that is already queued as a dependent, so each option is
                    // expanded at most once and circular dependencies do not loop forever. The
                    // check compares references.
                    if (indirectDependentOptionsToDelete.All(
                        ur => ur.DependentOptionDescription != childDependentOption))
                    {
                        // The pair keeps the option whose removal forced this one, so callers can
                        // tell which entry pulled each dependent in.
                        indirectDependentOptionsToDelete.Add(
                            new PairOriginOptionDependentOption(
                                previousDependentOption,
                                childDependentOption));
                    }
                }
            }

            // This second pass handles either-dependencies. An installed option that needs any one
            // of several alternatives loses its last alternative when that alternative is the
            // option being deleted.
            foreach (var existingOption in existingOptions)
            {
                foreach (var eitherDependency in this.dependencyHierarchyWalker.GetEitherOptionDependencies(existingOption))
                {
                    var dependencies = eitherDependency.Dependencies;
                    // First and last are the first and last existing options that satisfy any
                    // alternative of the group, matched by identifier and version validity. They
                    // are the same object only when exactly one installed option satisfies the
                    // group.
                    var firstInstalledOption =
                        existingOptions.FirstOrDefault(
                            x =>
                                dependencies.FirstOrDefault(
                                    y => this.IsSupported(y, x)) != null);
                    var lastInstalledOption =
                        existingOptions.LastOrDefault(
                            x =>
                                dependencies.LastOrDefault(
                                    y => this.IsSupported(y, x)) != null);

                    // The group is skipped when nothing installed satisfies it, when more than one
                    // installed option does, or when the only one is not the option being deleted.
                    // All three comparisons use references.
                    if (firstInstalledOption == null
                        || firstInstalledOption != lastInstalledOption
                        || firstInstalledOption != optionToDelete)
                    {
                        continue;
                    }

                    // Entries added here come after the breadth-first pass, so their own
                    // dependents are not expanded. They are also not compared against entries
                    // already in the list.
                    indirectDependentOptionsToDelete.Add(
                        new PairOriginOptionDependentOption(optionToDelete, existingOption));
                }
            }

            return indirectDependentOptionsToDelete;
        }

        /// <summary>
        /// Gets incompatibilities for a selected option.
        /// </summary>
        /// <param name="selectedOption">The selected option.</param>
        /// <param name="dependentOptionsToAdd">The existing options which would dependent on the selected option.</param>
        /// <param name="existingOptions">All existing options on the controller.</param>
        /// <param name="verifyExplicitIncompatibleDependencies">
        /// if set to <c>true</c> [verify explicit incompatible dependencies].
        /// </param>
        /// <param name="controllerType"> selected controller's controller type. </param>
        /// <param name="firmwareVersion"> firmware version of the KRC-Controller. </param>
        /// <returns>The List of explicit incompatible options.</returns>
        /// <exception cref="System.ArgumentNullException">selectedOption  - null.</exception>
        public IEnumerable<OptionIncompatibleVersion> GetOptionIncompatibleVersions(
            IOptionDescription selectedOption,
            ICollection<IOptionDescription> dependentOptionsToAdd,
            ICollection<IOptionDescription> existingOptions,
            bool verifyExplicitIncompatibleDependencies,
            ControllerType controllerType,
            Version firmwareVersion)
        {
            // Because this method is an iterator, the exception is thrown on the first MoveNext,
            // not when the method is called.
            if (selectedOption == null)
            {
                throw new ArgumentNullException(nameof(selectedOption));
            }

            // First direction: the selected option's own dependencies, checked against the
            // installed or to-be-added options that would satisfy them. Results are yielded lazily
            // as they are found.
            var incompatibilitiesFromDependencies =
                this.GetIncompatiblitiesFromDependencies(
                    selectedOption,
                    dependentOptionsToAdd,
                    existingOptions,
                    verifyExplicitIncompatibleDependencies,
                    controllerType,
                    firmwareVersion);
            foreach (var incompatibilitiesFromDependency in incompatibilitiesFromDependencies)
            {
                yield return incompatibilitiesFromDependency;
            }

            // Second direction: options that depend on the selected option. ToList runs that whole
            // query before its first result is yielded.
            var incompatibilitiesToOptionToAdd =
                this.GetIncompatibilitiesToOptionToAdd(
                    selectedOption,
                    dependentOptionsToAdd,
                    existingOptions,
                    verifyExplicitIncompatibleDependencies,
                    controllerType,
                    firmwareVersion)
                    .ToList();
            foreach (var incompatibilityToOptionToAdd in incompatibilitiesToOptionToAdd)
            {
                yield return incompatibilityToOptionToAdd;
            }
        }

        /// <summary>
        /// Returns a collection of all incompatible dependent options for the specified selected option.
        /// </summary>
        /// <param name="selectedOption">The selected option.</param>
        /// <param name="existingOptions">All existing options on the controller.</param>
        /// <param name="verifyExplicitIncompatibleDependencies">
        /// if set to <c>true</c> Explicit Incompatible Version will be checked.
        /// </param>
        /// <param name="controllerType"> selected controller's controller type. </param>
        /// <param name="firmwareVersion"> firmware version of the KRC-Controller. </param>
        /// <returns> The list of incompatible options. </returns>
        /// <exception cref="System.ArgumentNullException">selectedOption  - null.</exception>
        public IEnumerable<OptionIncompatibleVersion> GetIncompatibleDependentOptions(
            IOptionDescription selectedOption,
            IEnumerable<IOptionDescription> existingOptions,
            bool verifyExplicitIncompatibleDependencies,
            ControllerType controllerType,
            Version firmwareVersion)
        {
            // Deferred like the other iterators here, so a null option is reported only when
            // enumeration starts.
            if (selectedOption == null)
            {
                throw new ArgumentNullException(nameof(selectedOption));
            }

            // Each existing option is checked for a plain OPTION dependency on the selected option
            // and for an either-dependency alternative that names it. Both checks may yield a
            // result for the same existing option.
            foreach (var option in existingOptions)
            {
                var eitherOptionDependencies =
                    this.dependencyHierarchyWalker.GetEitherOptionDependencies(option);

                var dependentOptionDependencies =
                    this.dependencyHierarchyWalker.GetDependencies(option, controllerType, firmwareVersion);

                // Options with no dependencies of either kind are skipped. The walker results are
                // enumerated again below, so they are read more than once.
                if (dependentOptionDependencies.Any()
                    || eitherOptionDependencies.Any())
                {
                    // Only the first OPTION dependency naming the selected option is checked.
                    // Identifiers are compared trimmed and case-insensitive.
                    var dependency =
                        dependentOptionDependencies.FirstOrDefault(
                            dp => dp.DependencyType == DependencyType.OPTION
                                  && this.AreIdentifierEqual(dp.Identifier, selectedOption.Identifier));

                    if (dependency != null)
                    {
                        // The selected option's MinVersion is tested against the ranges that the
                        // existing option requires, and the existing option is recorded as the
                        // target of the result.
                        var optionIncompatibleVersion = CheckOptionForIncompatibility(
                            selectedOption,
                            dependency,
                            option,
                            verifyExplicitIncompatibleDependencies);

                        if (optionIncompatibleVersion != null)
                        {
                            yield return optionIncompatibleVersion;
                        }
                    }

                    // Returns the first OPTION alternative, across all either groups, that names
                    // the selected option. Any later alternatives naming it are not checked.
                    var affectedEitherDependentOptionDescription = this.GetAffectedEitherDependentOptionDescription(
                        selectedOption,
                        eitherOptionDependencies);

                    if (affectedEitherDependentOptionDescription != null)
                    {
                        var optionIncompatibleVersion = CheckOptionForIncompatibility(
                            selectedOption,
                            affectedEitherDependentOptionDescription,
                            option,
                            verifyExplicitIncompatibleDependencies);

                        if (optionIncompatibleVersion != null)
                        {
                            yield return optionIncompatibleVersion;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the dependent options which will be directly dependent on the selected option.
        /// </summary>
        /// <param name="selectedOption">The selected option.</param>
        /// <param name="existingOptions">All existing options on the controller.</param>
        /// <param name="repositoryOptions">The Options which available in the repository.</param>
        /// <param name="controllerType"> selected controller's controller type. </param>
        /// <param name="firmwareVersion"> firmware version of the KRC-Controller. </param>
        /// <returns>The List of dependent options to be added.</returns>
        /// <exception cref="System.ArgumentNullException">selectedOption  - null.</exception>
        public IEnumerable<IOptionDescription> GetDependentOptionsToAdd(
            IOptionDescription selectedOption,
            IList<IOptionDescription> existingOptions,
            IList<IOptionDescription> repositoryOptions,
            ControllerType controllerType,
            Version firmwareVersion)
        {
            if (selectedOption == null)
            {
                throw new ArgumentNullException(nameof(selectedOption));
            }

            // An option with neither plain nor either dependencies needs nothing added, so
            // enumeration ends at once.
            var hasDependentOnOptions =
                this.dependencyHierarchyWalker.GetDependencies(selectedOption, controllerType, firmwareVersion).Any();
            var eitherOptionDependencies =
                this.dependencyHierarchyWalker.GetEitherOptionDependencies(selectedOption).ToList();

            if (!hasDependentOnOptions && eitherOptionDependencies.Count == 0)
            {
                yield break;
            }

            // An either group adds an option only when exactly one of its alternatives can be
            // found in the repository. With none or several available, nothing is chosen here.
            // Example: alternatives X and Y with only X in the repository yields X; with both
            // present it yields nothing.
            foreach (var eitherOptionDependency in eitherOptionDependencies)
            {
                var dependenciesAvailableInRepository = new List<IOptionDescription>();

                foreach (var eitherDependency in eitherOptionDependency.Dependencies)
                {
                    // SingleOrDefault throws InvalidOperationException if two repository options
                    // satisfy the same alternative, matching both identifier and version.
                    var repositoryAvailableEitherDependency = repositoryOptions.SingleOrDefault(
                        option => this.IsSupported(eitherDependency, option));

                    if (repositoryAvailableEitherDependency != null)
                    {
                        dependenciesAvailableInRepository.Add(repositoryAvailableEitherDependency);
                    }
                }

                if (dependenciesAvailableInRepository.Count != 1)
                {
                    continue;
                }

                var repositoryAvailableDependency = dependenciesAvailableInRepository[0];
                // The chosen alternative is skipped if any installed option has the same
                // identifier, whatever its version.
                if (
                    !existingOptions.Any(
                        x => this.AreIdentifierEqual(x.Identifier, repositoryAvailableDependency.Identifier)))
                {
                    yield return repositoryAvailableDependency;
                }
            }

            // Plain dependencies are resolved by identifier only. The repository entry's version
            // is not checked against the dependency's ranges here.
            var allDependentOptions = this.dependencyHierarchyWalker.GetSupportedOptionDependencies(selectedOption, controllerType, firmwareVersion);

            foreach (var dependentOption in allDependentOptions)
            {
                if (existingOptions.Any(o => this.AreIdentifierEqual(o.Identifier, dependentOption.Identifier)))
                {
                    continue;
                }

                // SingleOrDefault throws InvalidOperationException if the repository lists the
                // same identifier twice under trimmed, case-insensitive comparison.
                var repositoryOption = repositoryOptions.SingleOrDefault(
                    option => this.AreIdentifierEqual(option.Identifier, dependentOption.Identifier));
                if (repositoryOption == null)
                {
                    continue;
                }

                yield return repositoryOption;
            }
        }

        /// <summary>
        /// Gets all dependent options to be added.
        /// </summary>
        /// <param name="selectedOption">The selected option.</param>
        /// <param name="existingOptions">All existing options on the controller.</param>
        /// <param name="repositoryOptions">All options which available in the repository.</param>
        /// <param name="controllerType"> selected controller's controller type. </param>
        /// <param name="firmwareVersion"> firmware version of the KRC-Controller. </param>
        /// <returns>The list of all dependent options and theirs roots.</returns>
        /// <exception cref="System.ArgumentNullException">selectedOption  - null.</exception>
        public IEnumerable<PairOriginOptionDependentOption> GetAllDependentOptionsToAdd(
            IOptionDescription selectedOption,
            IList<IOptionDescription> existingOptions,
            IEnumerable<IOptionDescription> repositoryOptions,
            ControllerType controllerType,
            Version firmwareVersion)
        {
            // This is a private copy that shrinks as dependents are yielded, and it is passed down
            // to recursive calls. Later lookups, both deeper in the tree and later in this loop,
            // no longer find options already offered, and the caller's sequence is left untouched.
            var repositoryOptionsWithoutDependencies = repositoryOptions.ToList();
            // The lazy GetDependentOptionsToAdd reads the same list object, so removals made
            // between its yields affect its later repository lookups.
            var dependentOptionsToAdd = this.GetDependentOptionsToAdd(
                    selectedOption,
                    existingOptions,
                    repositoryOptionsWithoutDependencies,
                    controllerType,
                    firmwareVersion);

            foreach (var dependentOptionToAdd in dependentOptionsToAdd)
            {
                // At this level the origin is the selected option. In recursive calls it is the
                // intermediate dependent that needed the option.
                var dependentOptionsWithOrigin = new PairOriginOptionDependentOption(
                        selectedOption,
                        dependentOptionToAdd);

                repositoryOptionsWithoutDependencies.Remove(dependentOptionsWithOrigin.DependentOptionDescription);
                yield return dependentOptionsWithOrigin;

                // Depth-first: each dependent is followed right away by its own dependents.
                // Example: A needs B and B needs C gives (A,B) then (B,C). The unchanged
                // existingOptions list is passed down, so only the repository removals keep
                // entries from repeating.
                foreach (var dependendOptionsWithOrigin in this.GetAllDependentOptionsToAdd(
                        dependentOptionToAdd,
                        existingOptions,
                        repositoryOptionsWithoutDependencies,
                        controllerType,
                        firmwareVersion))
                {
                    repositoryOptionsWithoutDependencies.Remove(dependendOptionsWithOrigin.DependentOptionDescription);
                    yield return dependendOptionsWithOrigin;
                }
            }
        }

        /// <summary>
        /// Gets the not available options in the repository.
        /// </summary>
        /// <param name="selectedOption">The selected option.</param>
        /// <param name="dependentOptions">The dependent options.</param>
        /// <param name="existingOptions">All existing options on the controller.</param>
        /// <param name="repositoryOptions">The Options which available in the repository.</param>
        /// <param name="checkAffectedDependencies">if set to <c>true</c> [check affected dependencies].</param>
        /// <param name="controllerType"> selected controller's controller type. </param>
        /// <param name="firmwareVersion"> firmware version of the KRC-Controller. </param>
        /// <returns>The List of not available options.</returns>
        /// <exception cref="System.ArgumentNullException">selectedOption  - null.</exception>
        public IEnumerable<string> GetNotAvailableOptionIdentifiers(
            IOptionDescription selectedOption,
            IEnumerable<IOptionDescription> dependentOptions,
            IList<IOptionDescription> existingOptions,
            IList<IOptionDescription> repositoryOptions,
            bool checkAffectedDependencies,
            ControllerType controllerType,
            Version firmwareVersion)
        {
            if (selectedOption == null)
            {
                throw new ArgumentNullException(nameof(selectedOption));
            }

            // If the selected option has no dependencies, nothing is reported at all, not even the
            // selected option being missing from the repository.
            var hasSelectedOptionDependencies = this.dependencyHierarchyWalker.GetDependencies(selectedOption, controllerType, firmwareVersion).Any();

            if (!hasSelectedOptionDependencies)
            {
                yield break;
            }

            // A copy is taken so the caller's collection does not change. The selected option is
            // checked last, after its dependents.
            var withSelectedOption = dependentOptions.ToList();
            withSelectedOption.Add(selectedOption);
            foreach (var option in withSelectedOption)
            {
                // Identifiers are yielded as stored, untrimmed. The same identifier can be yielded
                // more than once if several options lead to it.
                if (!this.IsOptionAvailableInRepository(option.Identifier, repositoryOptions))
                {
                    yield return option.Identifier;
                }

                // When the flag is false, only the listed options themselves are checked, not
                // their dependencies.
                if (!checkAffectedDependencies)
                {
                    continue;
                }

                // Reports dependencies of this option that are neither installed nor in the
                // repository.
                foreach (var notAvailableOption in this.GetNotAvailableOptionIdentifierForDependencies(
                    option,
                    existingOptions,
                    repositoryOptions,
                    controllerType,
                    firmwareVersion))
                {
                    yield return notAvailableOption;
                }
            }
        }

        /// <summary>
        /// Returns true if all the characters of firstIdentifier and second Identifier are overlapping.
        /// </summary>
        /// <param name="firstIdentifier">The first name.</param>
        /// <param name="secondIdentifier">The second name.</param>
        /// <returns><c>true</c> if firstName and secondName are equals; otherwise, <c>false</c>.</returns>
        public bool AreIdentifierEqual(string firstIdentifier, string secondIdentifier)
        {
            // Both sides are trimmed and compared case-insensitively with the invariant culture,
            // so " OptA " equals "opta". A null argument throws NullReferenceException from Trim.
            return firstIdentifier.Trim().Equals(
                secondIdentifier.Trim(),
                StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Returns an explicit-incompatibility record as soon as minimumVersion falls inside any
        /// not-supported range, or null if it falls in none. The four tests below cover the four
        /// combinations of inclusive and exclusive bounds.
        /// </summary>
        private static OptionIncompatibleVersion GetNotSupportedVersionsIncompatibility(
            IEnumerable<DependencyVersion> notSupportedDependencyVersions,
            Dependency dependency,
            Version minimumVersion,
            IOptionDescription targetOption)
        {
            foreach (var notSupportedDependencyVersion in notSupportedDependencyVersions)
            {
                // new Version throws if a parsed bound is null or is not a valid version string.
                var parsedNotSupportedVersion = NuGetVersionParser.Parse(notSupportedDependencyVersion.Version);
                var notSupportedVersionRangeMinimumVersion =
                    new Version(parsedNotSupportedVersion.MinimumVersion).NormalizeVersion();
                var notSupportedVersionRangeMaximumVersion =
                    new Version(parsedNotSupportedVersion.MaximumVersion).NormalizeVersion();

                // Both bounds inclusive. Example: "[1.0,2.0]" matches 1.0, 1.5 and 2.0.
                if (parsedNotSupportedVersion.MinimumIncluded
                    && notSupportedVersionRangeMinimumVersion <= minimumVersion
                    && parsedNotSupportedVersion.MaximumIncluded
                    && minimumVersion <= notSupportedVersionRangeMaximumVersion)
                {
                    return new OptionIncompatibleVersion(
                         dependency.Identifier,
                         dependency,
                         IncompatibilityType.ToBeAddedOptionIsExplicitIncompatibleWithExistingOption,
                         targetOption);
                }

                // Both bounds exclusive. Example: "(1.0,2.0)" matches 1.5 but not 1.0 or 2.0.
                if (!parsedNotSupportedVersion.MinimumIncluded
                    && notSupportedVersionRangeMinimumVersion < minimumVersion
                    && !parsedNotSupportedVersion.MaximumIncluded
                    && minimumVersion < notSupportedVersionRangeMaximumVersion)
                {
                    return new OptionIncompatibleVersion(
                        dependency.Identifier,
                        dependency,
                        IncompatibilityType.ToBeAddedOptionIsExplicitIncompatibleWithExistingOption,
                        targetOption);
                }

                // Exclusive minimum with inclusive maximum. Example: "(1.0,2.0]" matches 2.0 but
                // not 1.0.
                if (!parsedNotSupportedVersion.MinimumIncluded
                    && notSupportedVersionRangeMinimumVersion < minimumVersion
                    && parsedNotSupportedVersion.MaximumIncluded
                    && minimumVersion <= notSupportedVersionRangeMaximumVersion)
                {
                    return new OptionIncompatibleVersion(
                            dependency.Identifier,
                            dependency,
                            IncompatibilityType.ToBeAddedOptionIsExplicitIncompatibleWithExistingOption,
                            targetOption);
                }

                // Inclusive minimum with exclusive maximum. Example: "[1.0,2.0)" matches 1.0 but
                // not 2.0.
                if (parsedNotSupportedVersion.MinimumIncluded
                    && notSupportedVersionRangeMinimumVersion <= minimumVersion
                    && !parsedNotSupportedVersion.MaximumIncluded
                    && minimumVersion < notSupportedVersionRangeMaximumVersion)
                {
                    return new OptionIncompatibleVersion(
                            dependency.Identifier,
                            dependency,
                            IncompatibilityType.ToBeAddedOptionIsExplicitIncompatibleWithExistingOption,
                            targetOption);
                }
            }

            // null means no not-supported range contains the version.
            return null;
        }

        private static OptionIncompatibleVersion GetSupportedVersionsIncompatibility(
            IEnumerable<DependencyVersion> supportedDependencyVersions,
            Dependency dependency,
            Version minimumVersion,
            IOptionDescription targetOption)
        {
            var optionToAddVersionThreePlaces = minimumVersion.NormalizeVersion();
            var version = new Version(
                optionToAddVersionThreePlaces.Major,
                optionToAddVersionThreePlaces.Minor,
                optionToAddVersionThreePlaces.Build,
                0);

            // The ranges are materialized once because both helpers below enumerate them.
            var dependencyVersions = supportedDependencyVersions.ToList();

            var compatibleVersionExists = CompatibleVersionExists(
                dependencyVersions,
                version);

            var incompatibleVersionExists = IncompatibleVersionExists(
                dependencyVersions,
                version);

            // The record is built every time but returned only in the failing case below.
            var incompatibleOption =
                new OptionIncompatibleVersion(
                    dependency.Identifier,
                    dependency,
                    IncompatibilityType.NotInSupportedVersionRange,
                    targetOption);

            // Fails only when some supported range excludes the version and none includes it.
            // Example: ranges [1.0,2.0) and [3.0,4.0] accept 3.5 but reject 2.5. With no supported
            // ranges, both flags are false and the result is null.
            if (incompatibleVersionExists && !compatibleVersionExists)
            {
                return incompatibleOption;
            }

            return null;
        }

        /// <summary>
        /// True as soon as any supported range contains the version.
        /// </summary>
        private static bool CompatibleVersionExists(
            IEnumerable<DependencyVersion> supportedDependencyVersions,
            Version optionToAddVersionThreePlaces)
        {
            foreach (var dependencyVersion in supportedDependencyVersions)
            {
                var paresedDependencyVersion = NuGetVersionParser.Parse(dependencyVersion.Version);
                var minimumDependencyVersion =
                    new Version(paresedDependencyVersion.MinimumVersion).NormalizeVersion();
                var maximumDependencyVersion =
                    new Version(paresedDependencyVersion.MaximumVersion).NormalizeVersion();

                var isNotCompatible = IsIncompatible(
                    optionToAddVersionThreePlaces,
                    paresedDependencyVersion,
                    minimumDependencyVersion,
                    maximumDependencyVersion);

                if (!isNotCompatible)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True as soon as any supported range excludes the version. Together with
        /// CompatibleVersionExists, this shows whether the ranges agree.
        /// </summary>
        private static bool IncompatibleVersionExists(
            IEnumerable<DependencyVersion> supportedDependencyVersions,
            Version optionToAddVersionThreePlaces)
        {
            foreach (var dependencyVersion in supportedDependencyVersions)
            {
                var paresedDependencyVersion = NuGetVersionParser.Parse(dependencyVersion.Version);
                var minimumDependencyVersion =
                    new Version(paresedDependencyVersion.MinimumVersion).NormalizeVersion();
                var maximumDependencyVersion =
                    new Version(paresedDependencyVersion.MaximumVersion).NormalizeVersion();

                var isIncompatible = IsIncompatible(
                    optionToAddVersionThreePlaces,
                    paresedDependencyVersion,
                    minimumDependencyVersion,
                    maximumDependencyVersion);
                if (isIncompatible)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when the version lies outside the range. An exclusive minimum rejects a version at
        /// or below it, and an inclusive minimum rejects one strictly below it; the maximum works
        /// the same way. Example: "(1.0,2.0]" rejects 1.0 and 2.0.1 but accepts 2.0. System.Version
        /// ranks an absent component below 0, so 1.0 &lt; 1.0.0.
        /// </summary>
        private static bool IsIncompatible(
            Version optionToAddVersionThreePlaces,
            ParsedDependencyVersion paresedDependencyVersion,
            Version minimumDependencyVersion,
            Version maximumDependencyVersion)
        {
            if ((!paresedDependencyVersion.MinimumIncluded)
                && optionToAddVersionThreePlaces <= minimumDependencyVersion)
            {
                return true;
            }

            if ((paresedDependencyVersion.MinimumIncluded)
                && optionToAddVersionThreePlaces < minimumDependencyVersion)
            {
                return true;
            }

            if ((!paresedDependencyVersion.MaximumIncluded)
                && optionToAddVersionThreePlaces >= maximumDependencyVersion)
            {
                return true;
            }

            return paresedDependencyVersion.MaximumIncluded
                   && optionToAddVersionThreePlaces > maximumDependencyVersion;
        }

        /// <summary>
        /// Tests the MinVersion of installedOption against the dependency and records targetOption
        /// as the option making the demand. The supported-range check runs first. Not-supported
        /// ranges are checked only if that passes and the flag is set.
        /// </summary>
        private static OptionIncompatibleVersion CheckOptionForIncompatibility(
            IOptionDescription installedOption,
            Dependency dependency,
            IOptionDescription targetOption,
            bool verifyExplicitIncompatibleDependencies)
        {
            var installedOptionVersion = installedOption.MinVersion.NormalizeVersion();

            var supportedDependencyVersions =
                dependency.Versions.Where(v => v.IsSupported).ToList();
            var notSupportedDependencyVersions = dependency.Versions
                .Where(v => !v.IsSupported).ToList();

            var supportedVersionsIncompatibility = GetSupportedVersionsIncompatibility(
                supportedDependencyVersions,
                dependency,
                installedOptionVersion,
                targetOption);
            if (supportedVersionsIncompatibility != null)
            {
                return supportedVersionsIncompatibility;
            }

            // With the flag false, explicit exclusions are ignored and only supported ranges can
            // produce a result.
            return verifyExplicitIncompatibleDependencies
                       ? GetNotSupportedVersionsIncompatibility(
                           notSupportedDependencyVersions,
                           dependency,
                           installedOptionVersion,
                           targetOption)
                       : null;
        }

        private IEnumerable<IOptionDescription> GetDirectDependentOnOptions(
            IOptionDescription baseOption,
            IEnumerable<IOptionDescription> existingOptions,
            ControllerType controllerType,
            Version firmwareVersion)
        {
            // Lazy query: the walker is asked once per installed option each time the result is
            // enumerated.
            return from installedOption in existingOptions
                   where this.dependencyHierarchyWalker.IsDependentTo(installedOption, baseOption.Identifier, controllerType, firmwareVersion)
                   select installedOption;
        }

        /// <summary>
        /// Returns the first OPTION alternative, across all groups, whose identifier matches the
        /// selected option, or null if none does.
        /// </summary>
        private Dependency GetAffectedEitherDependentOptionDescription(
            IOptionDescription selectedOption,
            IEnumerable<EitherOptionDependency> eitherOptionDependencies)
        {
            foreach (var eitherOptionDependency in eitherOptionDependencies)
            {
                Dependency selectedOptionDependency;
                foreach (var dependency in eitherOptionDependency.Dependencies)
                {
                    if (dependency.DependencyType == DependencyType.OPTION
                        && this.AreIdentifierEqual(dependency.Identifier, selectedOption.Identifier))
                    {
                        selectedOptionDependency = dependency;
                        return selectedOptionDependency;
                    }
                }
            }

            return null;
        }

        private IEnumerable<OptionIncompatibleVersion> GetIncompatiblitiesFromDependencies(
            IOptionDescription selectedOption,
            ICollection<IOptionDescription> dependentOptionsToAdd,
            ICollection<IOptionDescription> existingOptions,
            bool verifyExplicitIncompatibleDependencies,
            ControllerType controllerType,
            Version firmwareVersion)
        {
            // The selected option's plain dependencies keep only OPTION types. The either
            // alternatives below are taken without any type filter.
            var affectedDependencies = this.dependencyHierarchyWalker.GetDependencies(selectedOption, controllerType, firmwareVersion)
                .Where(d => d.DependencyType == DependencyType.OPTION);

            var eitherAffectedDependencies = this.dependencyHierarchyWalker
                .GetEitherOptionDependencies(selectedOption).SelectMany(x => x.Dependencies);

            // Union drops Dependency objects that are equal by default equality, so one shared
            // object is checked only once.
            foreach (var affectedDependency in affectedDependencies.Union(eitherAffectedDependencies))
            {
                // An installed match takes precedence. A to-be-added option is checked only when
                // nothing installed has that identifier.
                var affectedDependentOption = existingOptions.FirstOrDefault(
                    option => this.AreIdentifierEqual(
                        option.Identifier,
                        affectedDependency.Identifier));

                var toAddedDependentOption = dependentOptionsToAdd.FirstOrDefault(
                    option => this.AreIdentifierEqual(
                        option.Identifier,
                        affectedDependency.Identifier));

                // A dependency met by neither an installed nor a to-be-added option produces no
                // record here.
                OptionIncompatibleVersion optionIncompatibleVersion = null;
                if (affectedDependentOption != null)
                {
                    optionIncompatibleVersion = CheckOptionForIncompatibility(
                        affectedDependentOption,
                        affectedDependency,
                        selectedOption,
                        verifyExplicitIncompatibleDependencies);
                }
                else if (toAddedDependentOption != null)
                {
                    optionIncompatibleVersion = CheckOptionForIncompatibility(
                        toAddedDependentOption,
                        affectedDependency,
                        selectedOption,
                        verifyExplicitIncompatibleDependencies);
                }

                if (optionIncompatibleVersion != null)
                {
                    yield return optionIncompatibleVersion;
                }
            }
        }

        private IEnumerable<string> GetNotAvailableOptionIdentifierForDependencies(
            IOptionDescription selectedOption,
            IList<IOptionDescription> existingOptions,
            IList<IOptionDescription> repositoryOptions,
            ControllerType controllerType,
            Version firmwareVersion)
        {
            // The walker's supported option dependencies are taken unchanged, and the query reads
            // them lazily in the loop below.
            var allDependentOptions =
                from dependentOption in this.dependencyHierarchyWalker.GetSupportedOptionDependencies(selectedOption, controllerType, firmwareVersion) select dependentOption;

            foreach (var dependentOption in allDependentOptions)
            {
                // The trimmed identifier is used both for the lookups and as the reported value.
                var dependencyIdentifier = dependentOption.Identifier.Trim();

                var isInstalled =
                    existingOptions.Any(
                        controllerOption =>
                            this.AreIdentifierEqual(controllerOption.Identifier, dependencyIdentifier));
                // Installed dependencies are never reported, whatever their version.
                if (isInstalled)
                {
                    continue;
                }

                if (!this.IsOptionAvailableInRepository(dependencyIdentifier, repositoryOptions))
                {
                    yield return dependencyIdentifier;
                }
            }
        }

        private IEnumerable<OptionIncompatibleVersion> GetIncompatibilitiesToOptionToAdd(
            IOptionDescription selectedOption,
            IEnumerable<IOptionDescription> dependentOptionsToAdd,
            IEnumerable<IOptionDescription> existingOptions,
            bool verifyExplicitIncompatibleDependencies,
            ControllerType controllerType,
            Version firmwareVersion)
        {
            // Unlike the rest of the class, identifiers here are compared with ordinal,
            // case-sensitive ==, with no trimming.
            var incompatibleAffectedOptionDependencies = from option in existingOptions
                                                         where this.dependencyHierarchyWalker.GetDependencies(option, controllerType, firmwareVersion).Any(
                                                             dp =>
                                                                 dp.DependencyType == DependencyType.OPTION
                                                                 && dp.Identifier == selectedOption.Identifier)
                                                         select option;

            var incompatibleDependentOptionDependencies = from option in dependentOptionsToAdd
                                                          where this.dependencyHierarchyWalker.GetDependencies(option, controllerType, firmwareVersion).Any(
                                                              dp =>
                                                                  dp.DependencyType == DependencyType.OPTION
                                                                  && dp.Identifier == selectedOption.Identifier)
                                                          select option;

            // Union removes options that appear in both collections, using default equality.
            var incompatibilities = incompatibleAffectedOptionDependencies.Union(incompatibleDependentOptionDependencies);

            foreach (var incompatibility in incompatibilities)
            {
                // The where clauses guarantee at least one match. Single throws
                // InvalidOperationException if an option declares two OPTION dependencies with
                // exactly this identifier.
                var affectedDependency = this.dependencyHierarchyWalker.GetDependencies(incompatibility, controllerType, firmwareVersion).Single(
                    dp =>
                        dp.DependencyType == DependencyType.OPTION
                        && dp.Identifier == selectedOption.Identifier);

                var optionIncompatibleVersion =
                    CheckOptionForIncompatibility(
                        selectedOption,
                        affectedDependency,
                        incompatibility,
                        verifyExplicitIncompatibleDependencies);

                // Only explicit incompatibilities are kept; NotInSupportedVersionRange results are
                // dropped. Explicit results need verifyExplicitIncompatibleDependencies, so with
                // the flag false this method yields nothing.
                if (optionIncompatibleVersion != null
                    && optionIncompatibleVersion.IncompatibilityType
                    == IncompatibilityType.ToBeAddedOptionIsExplicitIncompatibleWithExistingOption)
                {
                    // The type of the returned record is changed in place to show that the
                    // existing or dependent option declares the exclusion.
                    optionIncompatibleVersion.IncompatibilityType =
                        IncompatibilityType.ExistingOptionIsExplicitIncompatibleWithToBeAddedOption;
                    yield return optionIncompatibleVersion;
                }
            }
        }

        /// <summary>
        /// An option satisfies a dependency when the identifiers match (trimmed, case-insensitive)
        /// and its MinVersion passes IsDependencyVersionValid. That means it lies in a supported
        /// range and in no not-supported range, or the dependency has no ranges at all.
        /// </summary>
        private bool IsSupported(Dependency otherDependency, IOptionDescription optionDescription)
        {
            return this.AreIdentifierEqual(otherDependency.Identifier, optionDescription.Identifier)
                   && this.IsDependencyVersionValid(optionDescription.MinVersion, otherDependency);
        }
    }
}
