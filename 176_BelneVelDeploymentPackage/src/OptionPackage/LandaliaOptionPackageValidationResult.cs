/*
 * Holds the outcome of validating one option package: missing dependencies, missing either-option
 * groups, unsupported dependencies and a circular-dependency flag. The constructor filters the
 * missing dependencies before storing them and computes HasErrors once, so every property is fixed
 * after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.Contracts.DeviceInfo;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    public class LandaliaOptionPackageValidationResult
    {
        public LandaliaOptionPackageValidationResult(LandaliaOptionPackage optionPackage, [NotNull] IEnumerable<Dependency> missingDependencies, [NotNull] IEnumerable<EitherOptionDependency> missingEitherDependencies , [NotNull] IEnumerable<Dependency> notSupportedDependencies, bool hasCircularDependency)
        {
            OptionPackage = optionPackage;
            // The null check runs before the lazy Select below. ToArray then materializes the
            // copies, so the ForEach edits persist; without it, each enumeration would rebuild
            // fresh, unedited copies. Example: versions {1.0 supported, 2.0 unsupported} keeps the
            // dependency with only 1.0; {2.0 unsupported} alone drops it; an empty version list
            // keeps it.
            MissingDependencies = missingDependencies ?? throw new ArgumentNullException(nameof(missingDependencies));

            //make a mutable copy of the enumeration
            MissingDependencies = MissingDependencies.Select(x => new Dependency(x));
            //handle cases in which client requests a not yet supported version (IsSupported == false)
            MissingDependencies = MissingDependencies.Where(IsVersionListEmptyOrContainsAtLeastOneSupportedVersion).ToArray();
            //clean IsSupported=false entries
            MissingDependencies.ForEach(x => x.Versions.RemoveAll(dv => dv.IsSupported == false));

            // Unlike the missing dependencies, these two sequences are stored as given, without
            // copying or filtering.
            MissingEitherDependencies = missingEitherDependencies ?? throw new ArgumentNullException(nameof(missingEitherDependencies));
            NotSupportedDependencies = notSupportedDependencies ?? throw new ArgumentNullException(nameof(notSupportedDependencies));

            HasCircularDependency = hasCircularDependency;

            // Uses the filtered MissingDependencies, so a dependency whose only versions are
            // unsupported does not by itself make HasErrors true.
            HasErrors = HasCircularDependency || MissingDependencies.Any() || missingEitherDependencies.Any() || notSupportedDependencies.Any();
        }

        /// <summary>
        /// An empty list counts as acceptable, meaning any version; a non-empty list must contain
        /// at least one supported version.
        /// </summary>
        static bool IsVersionListEmptyOrContainsAtLeastOneSupportedVersion(Dependency dependency)
        {
            return dependency.Versions.Any() == false || dependency.Versions.Any(dv => dv.IsSupported);
        }

        public bool HasCircularDependency { get; }
        public bool HasErrors { get; }
        public IEnumerable<Dependency> MissingDependencies { get; }
        public IEnumerable<EitherOptionDependency> MissingEitherDependencies { get; }
        public IEnumerable<Dependency> NotSupportedDependencies { get; }
        public LandaliaOptionPackage OptionPackage { get; }
    }
}
