/*
 * Validates each either-option dependency group of a package. For every group it checks that
 * identifiers are unique within that group and that every version is well formed. The warnings
 * from every group are merged into one result, so a package with no groups yields an empty result.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.Common.OptionPackage.Validation.Validators
{
    public class EitherOptionDependencyValidator : IOptionPackageValidator
    {
        public OptionPackageValidationResult Validate(IOptionPackage optionPackage)
        {
            var eitherOptionDependencies = optionPackage.EitherOptionDependencies;
            var validationResult = new OptionPackageValidationResult();
            foreach (var eitherOptionDependency in eitherOptionDependencies)
            {
                // Each group is checked on its own, so the same identifier appearing in two
                // different groups is not reported.
                var deps = eitherOptionDependency.Dependencies;
                validationResult.AddValidationMessages(() => ValidateEitherOptionDependenciesAreUnique(deps));
                validationResult.AddValidationMessages(() => ValidateEitherOptionDependencyVersionIsValid(deps));
            }

            return validationResult;
        }

        /// <summary>
        /// Groups by Identifier alone, so the dependency type is ignored here. Identifiers A, A, A,
        /// B give one warning, for A.
        /// </summary>
        private static OptionPackageValidationResult ValidateEitherOptionDependenciesAreUnique(IList<Dependency> dependencies)
        {
            var messages = new OptionPackageValidationResult();

            var dependenciesWithDuplicateIdentifiers = dependencies.GroupBy(dep => dep.Identifier)
                .Where(y => y.Count() > 1).Select(g => g.First());

            foreach (var dependency in dependenciesWithDuplicateIdentifiers)
            {
                messages.AddWarningMessage(Resources.ErrorDuplicateEitherDependencyIdentifier.FormatInvariant(dependency.Identifier));
            }

            return messages;
        }

        /// <summary>
        /// Passes false for the major-version rule, so every version is checked only for its
        /// format. A dependency with several bad versions still gives just one warning.
        /// </summary>
        private static OptionPackageValidationResult ValidateEitherOptionDependencyVersionIsValid(IList<Dependency> dependencies)
        {
            var messages = new OptionPackageValidationResult();
            var dependenciesWithInvalidVersions = dependencies
                .Where(d => d.Versions.Any(v => !DependencyVersionValidator.Validate(v.Version, false).IsValid));

            foreach (var dependency in dependenciesWithInvalidVersions)
            {
                messages.AddWarningMessage(Resources.ErrorInvalidVersionOnEitherDependency.FormatInvariant(dependency.Identifier));
            }

            return messages;
        }
    }
}
