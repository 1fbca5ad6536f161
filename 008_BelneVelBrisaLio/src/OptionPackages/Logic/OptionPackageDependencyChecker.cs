using System;
using System.Collections.Generic;
using System.Diagnostics;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    /// Represents an option package dependency which checks whether the option package versions are supported or not.
    /// </summary>
    [DebuggerDisplay("{Name}")]
    public struct OptionPackageDependencyChecker
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OptionPackageDependencyChecker"/> class.
        /// </summary>
        /// <param name="dependency">The dependency.</param>
        public OptionPackageDependencyChecker([NotNull] Dependency dependency)
        {
            this.SupportedVersions = new List<Tuple<Version, bool, Version, bool>>();
            this.UnsupportedVersions = new List<Tuple<Version, bool, Version, bool>>();

            // A null identifier becomes an empty name, keeping the NotNull contract of Name.
            this.Name = dependency.Identifier ?? string.Empty;

            foreach (DependencyVersion version in dependency.Versions)
            {
                if (version.IsSupported)
                {
                    this.SupportedVersions.Add(CreateTuple(version.Version));
                }
                else
                {
                    this.UnsupportedVersions.Add(CreateTuple(version.Version));
                }
            }
        }

        /// <summary>
        /// Gets the name of the option package.
        /// </summary>
        [NotNull]
        public string Name { get; }

        /// <summary>
        /// Gets the list of supported versions. Tuple contains Item1: version, Item2: inclusive, Item3: version, Item4: inclusive
        /// </summary>
        [NotNull]
        public List<Tuple<Version, bool, Version, bool>> SupportedVersions { get; }

        /// <summary>
        /// Gets the list of unsupported versions. Tuple contains Item1: version, Item2: inclusive, Item3: version, Item4: inclusive.
        /// </summary>
        [NotNull]
        public List<Tuple<Version, bool, Version, bool>> UnsupportedVersions { get; }

        [NotNull]
        private static Tuple<Version, bool, Version, bool> CreateTuple([NotNull] string version)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            // Expects the form "[start;end]", with "[" or "(" before start and "]" or ")" after
            // end. Example: "[1.0;2.0)" gives 1.0 included and 2.0 excluded.
            string[] versions = version.Split(';');

            // Input that does not split into exactly two parts gives an empty range with both ends
            // exclusive, and no version falls inside it.
            if (versions.Length != 2)
            {
                return new Tuple<Version, bool, Version, bool>(new Version(), false, new Version(), false);
            }

            bool startInclusive = versions[0].StartsWith("[");
            bool endInclusive = versions[1].EndsWith("]");

            // The first and last characters are dropped without being checked, so a bound written
            // without a bracket loses one digit.
            string startWithoutSquareBracket = versions[0].Remove(0, 1);
            string endWithoutBracket = versions[1].Remove(versions[1].Length - 1, 1);

            return new Tuple<Version, bool, Version, bool>(
                CreateVersion(startWithoutSquareBracket),
                startInclusive,
                CreateVersion(endWithoutBracket),
                endInclusive);
        }

        [NotNull]
        private static Version CreateVersion([NotNull] string versionNumber)
        {
            if (versionNumber == null)
            {
                throw new ArgumentNullException("versionNumber");
            }

            // The Version constructor throws on text it cannot parse, so a malformed bound fails
            // the whole dependency construction.
            return new Version(versionNumber).NormalizeVersion();
        }
    }
}
