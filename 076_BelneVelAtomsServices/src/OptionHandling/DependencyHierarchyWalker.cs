using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.AtomsServices.Interfaces.PlatformDependency;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.Contracts.DeviceInfo;
using Dependency = BelneVel.Contracts.DeviceInfo.Dependency;
using DependencyVersion = BelneVel.Contracts.DeviceInfo.DependencyVersion;

namespace BelneVel.AtomsServices.OptionHandling
{
    /// <summary>
    /// This class encapsulates the hierarchy walking of option description dependency arrangements.
    /// </summary>
    public class DependencyHierarchyWalker : IDependencyHierarchyWalker
    {
        private readonly IKopFileDependencyReader kopFileDependencyReader;

        /// <summary>
        /// Equality compares Identifier case-insensitively with the current culture. A null
        /// Identifier on x throws in Equals but hashes to 0.
        /// </summary>
        private class DependencyComparer : IEqualityComparer<Dependency>
        {
            bool IEqualityComparer<Dependency>.Equals(Dependency x, Dependency y)
            {
                return x.Identifier.Equals(y.Identifier, StringComparison.CurrentCultureIgnoreCase);
            }

            int IEqualityComparer<Dependency>.GetHashCode(Dependency obj)
            {
                return obj.Identifier == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.Identifier);
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DependencyHierarchyWalker"/>.
        /// </summary>
        /// <param name="kopFileDependencyReader">This instance provides the software designer definitions from the option package file. For more details see CheckIfOptionShouldBeIgnoredOnProjectActivation.</param>
        public DependencyHierarchyWalker([CanBeNull] IKopFileDependencyReader kopFileDependencyReader)
        {
            this.kopFileDependencyReader = kopFileDependencyReader;
        }
        /// <summary>
        /// Gets the EitherOptionDependent for a given option.
        /// </summary>
        /// <param name="option">The option.</param>
        /// <returns>The list of EitherOptionDependent elements for this option.</returns>
        public IEnumerable<EitherOptionDependency> GetEitherOptionDependencies(IOptionDescription option)
        {
            return option.GetEitherOptionDependencies();
        }

        /// <summary>
        /// Gets a list of all dependencies for one option.
        /// </summary>
        /// <param name="option">The option.</param>
        /// <param name="controllerType">Type of the planned controller.</param>
        /// <param name="firmwareVersion">The firmware version of the target controller.</param>
        /// <returns>List of dependencies for this option.</returns>
        public IEnumerable<Dependency> GetDependencies(
            [NotNull] IOptionDescription option,
            ControllerType controllerType,
            [NotNull] Version firmwareVersion)
        {
            // This is lazy; nothing is read from the option until it is enumerated below.
            var commonDependencies = GetCommonDependencies(option);

            // The result is materialized because it is enumerated twice: once to yield and once as
            // the Except set.
            var versionedDependencies = GetVersionedDependencies(option, controllerType, firmwareVersion).ToList();

            foreach (var versionedDependency in versionedDependencies)
            {
                yield return versionedDependency;
            }

            var krcDependencyFound = false;
            // Versioned dependencies take precedence. A common dependency with the same identifier
            // (case-insensitive) is dropped. Except also removes duplicates among the common
            // dependencies themselves.
            foreach (var commonDependency in commonDependencies.Except(versionedDependencies, new DependencyComparer()))
            {
                // A KRC dependency whose identifier names a ControllerType member suppresses the
                // package-file KRC dependency below. Enum.IsDefined is case-sensitive, so the
                // identifier must match the member name exactly.
                if (commonDependency.DependencyType == DependencyType.Krc
                    &&
                    Enum.IsDefined(typeof(ControllerType), commonDependency.Identifier))
                {
                    krcDependencyFound = true;
                }

                yield return commonDependency;
            }

            // The package-file dependency is added only when neither suppression applies and a
            // reader was supplied. It is always yielded last.
            if (option.CheckIfOptionShouldBeIgnoredOnProjectActivation() || krcDependencyFound)
            {
                // Ignore KOP dependency hack.
            }
            else if (kopFileDependencyReader != null)
            {
                // We have no control about the installed package version.
                // We do not know whether the option depends upon the KRC (RoboSim for instance), so we need
                // an asymmetric workaround.
                var kopDependency = kopFileDependencyReader.GetKrcDependencyFromOptionPackageFile(option.Identifier);
                if (kopDependency != null)
                {
                    yield return kopDependency;
                }
            }
        }

        /// <summary>
        /// Gets the all supported dependent options of the option. Supported means that the option package (corresponding
        /// to the option description) has a supporting version range for the selected controller and firmware version.
        /// </summary>
        /// <param name="optionDescription">The option description.</param>
        /// <param name="existingOptions">The list of all selected options to be installed (by default there must be no dependencies to any options left that are not part of this list).</param>
        /// <param name="controllerType">Type of the planned controller.</param>
        /// <param name="firmwareVersion">The firmware version of the target controller.</param>
        /// <returns>List of all supported dependent options.</returns>
        public IEnumerable<IOptionDescription> GetAllLevelsDependentOptions(
            [NotNull] IOptionDescription optionDescription,
            [NotNull] IList<IOptionDescription> existingOptions,
            ControllerType controllerType,
            [NotNull] Version firmwareVersion
            )
        {
            // The existing options are the keys here, so a duplicate entry in existingOptions
            // makes Add throw ArgumentException.
            var supportedExistingOptionsDependencies = new Dictionary<IOptionDescription, List<Dependency>>();

            // Prepare dependencies for all existing options at once. Note that we cannot use existingOptions.Select in
            // GetAllLevelsDependentOptions here because it would be executed for every option package
            // again and again.
            foreach (var existingOption in existingOptions)
            {
                var dependencies = GetSupportedOptionDependencies(existingOption, controllerType, firmwareVersion);
                supportedExistingOptionsDependencies.Add(existingOption, dependencies.ToList());
            }

            // Distinct removes options reached through more than one dependency path. Those
            // options still appear in order of first discovery.
            return GetAllLevelsDependentOptions(
                                                optionDescription,
                                                existingOptions,
                                                new List<string>(),
                                                supportedExistingOptionsDependencies).Distinct();
        }

        /// <summary>
        /// Gets the supported dependencies for one option. Supported means that the option package (corresponding
        /// to the option description) has a supporting version range for the selected controller and firmware version.
        /// </summary>
        /// <param name="option">The option.</param>
        /// <param name="controllerType">Type of the planned controller.</param>
        /// <param name="firmwareVersion">The firmware version of the target controller.</param>
        /// <returns>List of supported dependencies for this option package.</returns>
        public IEnumerable<Dependency> GetSupportedOptionDependencies(
            IOptionDescription option,
            ControllerType controllerType,
            Version firmwareVersion)
        {
            // Only option-type dependencies are kept. Such a dependency counts as supported when
            // it lists no versions, or when at least one version is marked supported.
            return GetDependencies(option, controllerType, firmwareVersion).Where(
                                                                                  dp =>
                                                                                  dp.DependencyType == DependencyType.Option && (!dp.Versions.Any()
                                                                                                                                 ||
                                                                                                                                 dp.
                                                                                                                                     Versions.
                                                                                                                                     Any
                                                                                                                                     (
                                                                                                                                      v =>
                                                                                                                                      v.IsSupported)));
        }
        /// <summary>
        /// Evaluates whether an optionDescription depends on an option
        /// </summary>
        /// <param name="optionDescription">The option description.</param>
        /// <param name="optionIdentifier">The option Identifier.</param>
        /// <param name="controllerType">Type of the planned controller.</param>
        /// <param name="firmwareVersion">The firmware version of the target controller.</param>
        /// <returns><c>true</c> if it depends; otherwise <c>false</c></returns>
        public bool IsDependentTo(IOptionDescription optionDescription, string optionIdentifier, ControllerType controllerType,
            Version firmwareVersion)
        {
            // The identifier comparison is ordinal and case-sensitive, unlike DependencyComparer.
            return GetSupportedOptionDependencies(optionDescription, controllerType, firmwareVersion).Any(
                op => op.Identifier == optionIdentifier);
        }

        /// <summary>
        /// This returns every option in existingOptions that depends directly or transitively on
        /// optionDescription. An option reached via several paths is repeated, which is why the
        /// caller applies Distinct. The indexer throws KeyNotFoundException if an existing option
        /// was not prepared by the public overload.
        /// </summary>
        private static IEnumerable<IOptionDescription> GetAllLevelsDependentOptions(
            [NotNull] IOptionDescription optionDescription,
            [NotNull] IList<IOptionDescription> existingOptions,
            ICollection<string> cyclicReferenceCheckList,
            IDictionary<IOptionDescription, List<Dependency>> supportedDependencies
            )
        {
            var result = new List<IOptionDescription>(existingOptions.Count);
            foreach (var existingOption in existingOptions)
            {
                // Example: if B depends on A and C depends on B, asking for A yields B, then C
                // through the recursion on B.
                if (supportedDependencies[existingOption].Any(x => x.Identifier == optionDescription.Identifier))
                {
                    // Prevent infinite loops because of KOP cyclic references.
                    if (cyclicReferenceCheckList.Contains(existingOption.Identifier))
                    {
                        throw new CyclicReferenceException(optionDescription, existingOption);
                    }

                    result.Add(existingOption);
                    // A fresh copy is made for each branch, so sibling branches do not see each
                    // other's visited identifiers. Only a real cycle on the same path throws.
                    var tempCheckList = new List<string>(cyclicReferenceCheckList) { optionDescription.Identifier };
                    result.AddRange(GetAllLevelsDependentOptions(
                                                                 existingOption,
                                                                 existingOptions,
                                                                 tempCheckList,
                                                                 supportedDependencies));
                }
            }

            return result;
        }

        private static IEnumerable<Dependency> GetCommonDependencies(IOptionDescription option)
        {
            // An option with null AllDependencies yields an empty sequence.
            if (option.AllDependencies == null)
            {
                yield break;
            }

            foreach (var dependency in option.AllDependencies)
            {
                // Each dependency and its versions are copied into contract objects, so the result
                // does not share Version lists with the option.
                var optionDependency = new Dependency
                {
                    Identifier = dependency.Identifier,
                    DependencyType = dependency.GetDependencyType()
                };

                foreach (var dependencyVersion in dependency.Versions)
                {
                    var optionDependencyVersion = new DependencyVersion
                    {
                        IsSupported = dependencyVersion.IsSupported,
                        Version = dependencyVersion.Version
                    };
                    optionDependency.Versions.Add(optionDependencyVersion);
                }

                yield return optionDependency;
            }
        }

        private IEnumerable<Dependency> GetVersionedDependencies(
            IOptionDescription option,
            ControllerType controllerType,
            [NotNull] Version firmwareVersion)
        {
            var platformDependencies = option.GetPlatformDependencies();

            // With no platform-specific dependencies, or no node matching the controller and
            // firmware, only common dependencies apply.
            if (platformDependencies == null || !platformDependencies.Any())
            {
                return Enumerable.Empty<Dependency>();
            }

            var nodeNames = platformDependencies.Select(
                                                        platformDependency =>
                                                        PlatformDependencyFilter.
                                                            ConvertToCorrespondingNameNotation(
                                                                                               platformDependency.TargetPlatform,
                                                                                               platformDependency.
                                                                                                   TargetVersion)).ToList();
            var bestMatchPlatformNode = PlatformDependencyFilter.BestMatchPlatformNodeName(nodeNames, controllerType, firmwareVersion);

            if (bestMatchPlatformNode == null)
            {
                return Enumerable.Empty<Dependency>();
            }

            // Single throws if two platform dependencies map to the same name notation as the best
            // match.
            return
                platformDependencies.Single(
                                            platformDependency =>
                                            PlatformDependencyFilter.ConvertToCorrespondingNameNotation(
                                                                                                        platformDependency.TargetPlatform,
                                                                                                        platformDependency.TargetVersion).Equals(bestMatchPlatformNode)).Dependencies;
        }
    }
}
