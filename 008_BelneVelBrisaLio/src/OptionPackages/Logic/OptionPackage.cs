using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    /// Represents an option package with its dependencies and its current version.
    /// </summary>
    [DebuggerDisplay("{Identifier}, {Version}")]
    public class OptionPackage
    {
        /// <summary>
        /// Gets the list of option package dependencies.
        /// </summary>
        public List<OptionPackageDependencyChecker> OptionDependencies { get; } = new List<OptionPackageDependencyChecker>();

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionPackage"/> class.
        /// </summary>
        /// <param name="optionPackage">The option package.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="optionPackage"/> is null.</exception>
        public OptionPackage([NotNull] LandaliaOptionPackage optionPackage)
        {
            if (optionPackage == null)
            {
                throw new ArgumentNullException("optionPackage");
            }

            this.OptionDependencies.AddRange(
                optionPackage.OptionData.Dependencies.Select(x => new OptionPackageDependencyChecker(x)));
            this.Identifier = optionPackage.DisplayName;
            // The version is normalized so that comparisons with the normalized range bounds are
            // consistent.
            this.Version = optionPackage.Version.NormalizeVersion();
        }

        /// <summary>
        /// Gets the identifier of the option package.
        /// </summary>
        public string Identifier { get; }

        /// <summary>
        /// Gets the version of the option package.
        /// </summary>
        public Version Version { get; }

        /// <summary>
        /// Checks whether this option package can be used with the other option package.
        /// </summary>
        /// <param name="optionPackageDependency">The option package dependency.</param>
        /// <returns><c>true</c>, if a dependency exists and is supported, otherwise <c>false</c>.</returns>
        public bool IsSupportedDependency(OptionPackage optionPackageDependency)
        {
            // A package that this one does not list as a dependency never restricts it, so the
            // pair counts as supported.
            if (OptionDependencies.All(myDependency => myDependency.Name != optionPackageDependency.Identifier))
            {
                return true;
            }

            OptionPackageDependencyChecker result = OptionDependencies.FirstOrDefault(
                myDependency => myDependency.Name == optionPackageDependency.Identifier);

            // A dependency entry with no version ranges at all accepts any version.
            if ((result.SupportedVersions.Count == 0) && (result.UnsupportedVersions.Count == 0))
            {
                return true;
            }

            // A version inside an unsupported range is rejected. Without supported ranges any other
            // version is accepted; otherwise it must lie inside a supported range.
            if (result.UnsupportedVersions.Any(unsupported => CheckIfDependencyIsInRange(optionPackageDependency.Version, unsupported)))
            {
                return false;
            }

            if ((result.SupportedVersions.Count == 0) ||
                result.SupportedVersions.Any(supported => CheckIfDependencyIsInRange(optionPackageDependency.Version, supported)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Item2 and Item4 are the start and end inclusive flags; this helper means a range like
        /// [1.0;2.0).
        /// </summary>
        private static bool IfBeginningInclusive(Tuple<Version, bool, Version, bool> range)
        {
            return range.Item2 && !range.Item4;
        }

        private static bool IfBothEndsInclusive(Tuple<Version, bool, Version, bool> range)
        {
            return range.Item2 && range.Item4;
        }

        private static bool IfEndInclusive(Tuple<Version, bool, Version, bool> range)
        {
            return !range.Item2 && range.Item4;
        }

        /// <summary>
        /// Returns false for a missing range or version. Example: (1.0;2.0] accepts 2.0 but rejects
        /// 1.0.
        /// </summary>
        private bool CheckIfDependencyIsInRange(Version version, Tuple<Version, bool, Version, bool> range)
        {
            if ((range == null) || (version == null))
            {
                return false;
            }

            if (IfBothEndsInclusive(range))
            {
                return version >= range.Item1 && version <= range.Item3;
            }

            if (IfBeginningInclusive(range))
            {
                return version >= range.Item1 && version < range.Item3;
            }

            if (IfEndInclusive(range))
            {
                return version > range.Item1 && version <= range.Item3;
            }

            return version > range.Item1 && version < range.Item3;
        }
    }
}
