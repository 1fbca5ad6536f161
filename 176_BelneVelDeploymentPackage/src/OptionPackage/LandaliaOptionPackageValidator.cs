/*
 * Validates option packages at two levels. A single package file is checked with the consistency
 * checker and compared with the expected name and version. A set of packages forming a profile is
 * checked with the dependency validator, which yields one LandaliaOptionPackageValidationResult
 * per package. IsValid turns any exception from that work into false, while argument errors are
 * still thrown. IsValidProfile checks its argument at once but computes results lazily.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    public class LandaliaOptionPackageValidator : ILandaliaOptionPackageValidator
    {
        private readonly IConsistencyChecker consistencyChecker;
        private readonly IDependencyValidator dependencyValidator;

        public LandaliaOptionPackageValidator([NotNull] IConsistencyChecker consistencyChecker, [NotNull] IDependencyValidator dependencyValidator)
        {
            this.consistencyChecker = consistencyChecker ?? throw new ArgumentNullException(nameof(consistencyChecker));
            this.dependencyValidator = dependencyValidator ?? throw new ArgumentNullException(nameof(dependencyValidator));
        }

        /// <summary>
        /// Determines whether the specified package is valid.
        /// </summary>
        /// <param name="packagePath">The file path to the package to check.</param>
        /// <param name="expectedName">The expected package name.</param>
        /// <param name="expectedVersion">The expected package version.</param>
        /// <param name="optionPackage">The package object.</param>
        /// <returns>
        ///   <c>true</c> if the specified package is valid; otherwise, <c>false</c>.
        /// </returns>
        public bool IsValid(string packagePath, LandaliaOptionPackageName expectedName, Version expectedVersion, out LandaliaOptionPackage optionPackage)
        {
            // These argument checks run outside the try block, so they reach the caller as
            // exceptions instead of becoming false.
            if (string.IsNullOrWhiteSpace(packagePath))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(packagePath));

            if (expectedName == null)
                throw new ArgumentNullException(nameof(expectedName));

            if (expectedVersion == null)
                throw new ArgumentNullException(nameof(expectedVersion));

            try
            {
                // The checker assigns the out package; on any result other than Valid, false is
                // returned with whatever package the checker set.
                var result = consistencyChecker.GetPackageConsistency(packagePath, out optionPackage);
                if (result != ConsistencyResult.Valid)
                    return false;

                var nameWrong = optionPackage.Name != expectedName;
                // System.Version compares every component, so an expected 1.2 does not match a
                // package version of 1.2.0.
                var versionWrong = optionPackage.Version != expectedVersion;

                if (nameWrong || versionWrong)
                    return false;
            }
            catch (Exception)
            {
                // Any exception from the checker or the comparisons gives false with a null
                // package; the out parameter must be assigned on this path too.
                optionPackage = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether a profile is valid.
        /// </summary>
        /// <param name="optionPackages">All kuko package options including all Include options and dependency options.</param>
        public IEnumerable<LandaliaOptionPackageValidationResult> IsValidProfile(IEnumerable<LandaliaOptionPackage> optionPackages)
        {
            if (optionPackages == null)
                throw new ArgumentNullException(nameof(optionPackages));

            // Kept apart from the iterator so the null check runs at call time; an iterator's body
            // only starts on the first MoveNext.
            return IsValidProfileIterator(optionPackages);
        }

        private IEnumerable<LandaliaOptionPackageValidationResult> IsValidProfileIterator(IEnumerable<LandaliaOptionPackage> optionPackages)
        {
            // Materialized once so every collector below sees the same array and a one-shot
            // sequence is not enumerated more than once.
            var landaliaOptionPackages = optionPackages as LandaliaOptionPackage[] ?? optionPackages.ToArray();

            foreach (var optionPackage in landaliaOptionPackages)
            {
                // Each package is checked against the whole set, which includes the package
                // itself.
                var missingDependencies = dependencyValidator.CollectMissingDependencies(optionPackage, landaliaOptionPackages);
                var missingEitherDependencies = dependencyValidator.CollectMissingEitherOptionDependencies(optionPackage, landaliaOptionPackages);
                var notSupportedDependencies = dependencyValidator.CollectNotSupportedDependencies(optionPackage, landaliaOptionPackages);
                // The circular check takes the whole set rather than this package, and it runs
                // again for every package in the loop.
                var hasCircularDependency = dependencyValidator.CollectCircularDependencies(landaliaOptionPackages).Any();

                // Results are produced lazily, so each enumeration of the returned sequence calls
                // the dependency validator again.
                yield return new LandaliaOptionPackageValidationResult(optionPackage, missingDependencies, missingEitherDependencies, notSupportedDependencies, hasCircularDependency);
            }
        }

        /// <summary>
        /// Does the same checks as one iteration of the profile loop, but for a single package and
        /// eagerly. packagesInProfile is used as given, whether or not it contains optionPackage.
        /// </summary>
        public LandaliaOptionPackageValidationResult IsValidPackageForProfile(LandaliaOptionPackage optionPackage, IEnumerable<LandaliaOptionPackage> packagesInProfile)
        {
            if(optionPackage == null)    
                throw new ArgumentNullException(nameof(optionPackage));

            if(packagesInProfile == null)
                throw new ArgumentNullException(nameof(packagesInProfile));

            // Copies to an array only when the input is not already one, so all four collectors
            // read the same elements.
            var optionPackages = packagesInProfile as LandaliaOptionPackage[] ?? packagesInProfile.ToArray();
            var missingDependencies = dependencyValidator.CollectMissingDependencies(optionPackage, optionPackages);
            var missingEitherDependencies =  dependencyValidator.CollectMissingEitherOptionDependencies(optionPackage, optionPackages);
            var notSupportedDependencies =  dependencyValidator.CollectNotSupportedDependencies(optionPackage, optionPackages);
            var hasCircularDependency = dependencyValidator.CollectCircularDependencies(optionPackages).Any();

            return new LandaliaOptionPackageValidationResult(optionPackage, missingDependencies, missingEitherDependencies, notSupportedDependencies, hasCircularDependency);
        }
    }
}
