/*
 * Checks an option package's dependency list and returns warnings only, never errors. Validate
 * runs three checks in turn over the same dependencies: a required controller-type module
 * dependency, the version syntax of each dependency, and duplicates. Only the WarningMessages of
 * the two helper results are copied into the combined result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.Common.OptionPackage.Validation.Validators
{
    public class DependencyValidator : IOptionPackageValidator
    {
        public OptionPackageValidationResult Validate(IOptionPackage optionPackage)
        {
            var dependencies = optionPackage.OptionDescription.AllDependencies;
            var result = new OptionPackageValidationResult();

            var krcValidationResult = ValidateKrcDependency(dependencies);
            result.WarningMessages.AddRange(krcValidationResult.WarningMessages);

            var dependencyVersionValidationResult = ValidateDependencyVersions(dependencies);
            result.WarningMessages.AddRange(dependencyVersionValidationResult.WarningMessages);

            // A duplicate is two or more entries sharing both Identifier and DependencyType. For
            // example, two "X" entries of one type trigger it, but an "X" module dependency and an
            // "X" of another type do not. Any number of duplicate groups yields a single warning.
            var duplicateDependencies = dependencies.GroupBy(x => new { x.Identifier, x.DependencyType }).Any(y => y.Count() > 1);
            if (duplicateDependencies)
            {
                result.AddWarningMessage(Resources.InValidOptionPackageDuplicateDependencyName);
            }

            return result;
        }

        /// <summary>
        /// Adds one warning per dependency that has at least one invalid version, naming its
        /// identifier.
        /// </summary>
        private static OptionPackageValidationResult ValidateDependencyVersions([NotNull] IEnumerable<IDependencyDescription> dependencies)
        {
            if (dependencies == null)
                throw new ArgumentNullException(nameof(dependencies));

            var result = new OptionPackageValidationResult();

            foreach (var dependency in dependencies)
            {
                // Version checks are stricter, requiring the same major version, only for module
                // dependencies whose identifier is a controller type. The same test is used in
                // ValidateKrcDependency.
                var majorVersionMustBeTheSame = dependency.DependencyType == DependencyType.ModuleDependency.ToString() &&
                                                dependency.Identifier.IsControllerType();
                var invalidVersions = dependency.Versions
                    .Select(dependencyVersion => DependencyVersionValidator.Validate(dependencyVersion.Version, majorVersionMustBeTheSame)).Where(validationResult =>
                    !validationResult.IsValid);
                if (invalidVersions.Any())
                {
                    result.AddWarningMessage(Resources.DependencyHasInvalidVersions, dependency.Identifier);
                }
            }

            return result;
        }

        /// <summary>
        /// Only the first matching controller-type module dependency is inspected. Both failure
        /// cases give the same warning: no such dependency exists, or none of its versions is
        /// supported. An empty Versions list counts as unsupported.
        /// </summary>
        private static OptionPackageValidationResult ValidateKrcDependency(IEnumerable<IDependencyDescription> dependencies)
        {
            var result = new OptionPackageValidationResult();

            var krcDependency = dependencies.FirstOrDefault(dependency => dependency.DependencyType == DependencyType.ModuleDependency.ToString() && dependency.Identifier.IsControllerType());

            if (krcDependency == null)
            {
                result.AddWarningMessage(Resources.InValidOptionPackageKrcDependencyIsMissing);
            }

            if (krcDependency != null)
            {
                var anyKrcDependencySupported = krcDependency.Versions
                    .Any(dependencyVersion => dependencyVersion.IsSupported);

                if (!anyKrcDependencySupported)
                {
                    result.AddWarningMessage(Resources.InValidOptionPackageKrcDependencyIsMissing);
                }
            }

            return result;
        }
    }
}
