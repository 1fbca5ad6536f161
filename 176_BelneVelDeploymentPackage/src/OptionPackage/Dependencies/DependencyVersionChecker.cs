/*
 * Decides whether a given application version satisfies a list of dependency declarations. The
 * matching dependency is found by type and case-insensitive identifier. A version is rejected if
 * it matches any entry flagged not supported; otherwise it is accepted if it matches a supported
 * entry, or if the dependency has no supported entries at all. Entries are parsed as NuGet version
 * strings and compared by ConsistencyChecker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.OptionPackage;

namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies
{
    public static class DependencyVersionChecker
    {
        /// <summary>
        /// Only the Application dependency type is checked, and the enum value's name serves as the
        /// identifier.
        /// </summary>
        public static bool IsVersionValid(DependencyApplication application, Version expectedVersion,
            IEnumerable<Dependency> dependencies)
        {
            return CheckVersionCore(DependencyType.Application, application.ToString(), expectedVersion, dependencies);
        }

        private static bool CheckVersionCore(DependencyType dependencyType, string dependencyName,
            Version expectedVersion, IEnumerable<Dependency> dependencies)
        {
            if (expectedVersion == null)
            {
                throw new ArgumentNullException("expectedVersion", "expected Version should not be null");
            }

            if (dependencies == null)
            {
                throw new ArgumentNullException("dependencies", "dependencies should not be null");
            }

            // Materialised once so both lookups enumerate the same list and a lazy source is not
            // run twice.
            var dependencyList = dependencies.ToList();

            // Not-supported entries are checked first, so a version that matches both a
            // not-supported and a supported entry is rejected.
            if (IsVersionNotSupported(dependencyName, expectedVersion, dependencyType, dependencyList))
            {
                return false;
            }

            return IsVersionSupported(dependencyName, expectedVersion, dependencyType, dependencyList);
        }

        private static bool IsVersionSupported(string name, Version version, DependencyType dependencyType,
            IEnumerable<Dependency> dependencies)
        {
            // SingleOrDefault throws InvalidOperationException if two dependencies share the same
            // identifier and type.
            var dependency =
                dependencies.SingleOrDefault(
                    d =>
                        !string.IsNullOrEmpty(d.Identifier) && d.Identifier.Equals(name, StringComparison.OrdinalIgnoreCase) &&
                        d.DependencyType == dependencyType);
            // For example, a dependency whose entries are all not supported only reaches this
            // point when the version matched none of them, so it is accepted.
            if (dependency == null || dependency.Versions.All(v => !v.IsSupported))
            {
                // If no dependency exists, there are no dependencies on it - so all should match.
                // If all versions are set to not supported, there can never be a supported version and we need to check not supported only.
                return true;
            }

            foreach (var versionEntry in dependency.Versions.Where(v => v.IsSupported))
            {
                var expectedPackageVersion = NuGetVersionParser.Parse(versionEntry.Version);
                if (ConsistencyChecker.IsVersionValid(version, expectedPackageVersion))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsVersionNotSupported(string name, Version version, DependencyType dependencyType,
            IEnumerable<Dependency> dependencies)
        {
            var dependency =
                dependencies.SingleOrDefault(
                    d =>
                        !string.IsNullOrEmpty(d.Identifier) && d.Identifier.Equals(name, StringComparison.OrdinalIgnoreCase) &&
                        d.DependencyType == dependencyType);
            // A dependency with no version entries passes both All checks, so it is never rejected
            // and never restricted.
            if (dependency == null || dependency.Versions.All(v => v.IsSupported))
            {
                // If no dependency exists, there are no dependencies on it.
                // If all versions are supported, we don't have to bother checking not supported, because there are no such versions.
                return false;
            }

            foreach (var versionEntry in dependency.Versions.Where(v => !v.IsSupported))
            {
                var expectedPackageVersion = NuGetVersionParser.Parse(versionEntry.Version);
                if (ConsistencyChecker.IsVersionValid(version, expectedPackageVersion))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
