/*
 * Checks an option package's platform dependencies and collects warnings, never errors. Four
 * independent checks each build their own result, and Validate merges them in a fixed order. Those
 * checks cover platforms that appear more than once, non-option dependencies, identifiers repeated
 * within one platform and versions rejected by the dependency version validator. Every warning
 * names its platform through one shared formatter, so a platform's text in the messages is the
 * same string that the duplicate check compares. An empty list of platform dependencies gives an
 * empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.Interfaces.PlatformDependency;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.Common.OptionPackage.Validation.Validators
{
    public class PlatformDependencyValidator : IOptionPackageValidator
    {
        /// <summary>
        /// Validates the specified option package.
        /// Issues warnings for the following possible problems and/or technical issues:
        /// <list type="bullet">
        ///   <item>Two platform dependencies have the same target (for example there are two PD on KROSPACE V5.3.X)</item>
        ///   <item>A platform dependency contains dependencies that are not options</item>
        ///   <item>Two dependencies for the same option/variant are set on a platform dependency</item>
        ///   <item>A possible version specified does not use the 'proper' version format</item>
        /// </list>
        /// </summary>
        /// <param name="optionPackage"></param>
        /// <returns></returns>
        public OptionPackageValidationResult Validate(IOptionPackage optionPackage)
        {
            var platformDependencies = optionPackage.PlatformDependencies;

            var result = new OptionPackageValidationResult();

            // Each check is passed as a lambda, so the order of these lines is the order of the
            // merged messages.
            result.AddValidationMessages(() => ValidatePlatformDependenciesAreUnique(platformDependencies));
            result.AddValidationMessages(() => ValidatePlatformDependencyOnlyOption(platformDependencies));
            result.AddValidationMessages(() => ValidatePlatformDependencyHaveUniqueDependency(platformDependencies));
            result.AddValidationMessages(() => ValidatePlatformDependencyVersionIsValid(platformDependencies));

            return result;
        }

        /// <summary>
        /// Builds the platform label used in messages and as the duplicate key, for example
        /// platform P with version 1.2 gives "P V1.2", and P with a null or empty version gives
        /// just "P".
        /// </summary>
        private static string FormatPlatformName(PlatformDependency platformDependency)
        {
            return (string.IsNullOrEmpty(platformDependency.TargetVersion)
                ? "{0}"
                : "{0} V{1}").FormatInvariant(platformDependency.TargetPlatform, platformDependency.TargetVersion);
        }

        private static OptionPackageValidationResult ValidatePlatformDependenciesAreUnique(
            IEnumerable<PlatformDependency> platformDependencies)
        {
            var result = new OptionPackageValidationResult();

            // The grouping uses the formatted label, which is compared with case-sensitive string
            // equality, so "P V1.2" and "p V1.2" count as different. Each repeated label gives one
            // warning, even if it occurs three or more times.
            var duplicatePlatformDependencies = platformDependencies.GroupBy(FormatPlatformName)
                .Where(y => y.Count() > 1)
                .Select(g => g.First());
            foreach (var expression in duplicatePlatformDependencies)
            {
                result.AddWarningMessage(
                    Properties.Resources.ErrorDuplicatePlatformDependency.FormatInvariant(
                        FormatPlatformName(expression)));
            }

            return result;
        }

        private static OptionPackageValidationResult ValidatePlatformDependencyHaveUniqueDependency(
            IEnumerable<PlatformDependency> platformDependencies)
        {
            var result = new OptionPackageValidationResult();

            foreach (var platformDependency in platformDependencies)
            {
                // Within a single platform dependency, identifiers that occur more than once give
                // one warning per identifier. The same identifier under different platforms is not
                // reported.
                var dependencyIdentifiers = platformDependency.Dependencies.GroupBy(x => x.Identifier)
                    .Where(y => y.Count() > 1)
                    .Select(g => g.First());
                foreach (var dependencyIdentifier in dependencyIdentifiers)
                {
                    result.AddWarningMessage(Properties.Resources.ErrorDuplicateDependencyIdentifierOnPlatformDependency
                        .FormatInvariant(dependencyIdentifier.Identifier, FormatPlatformName(platformDependency)));
                }
            }

            return result;
        }

        private static OptionPackageValidationResult ValidatePlatformDependencyOnlyOption(
            IEnumerable<PlatformDependency> platformDependencies)
        {
            var result = new OptionPackageValidationResult();

            // A platform dependency gets one warning however many of its dependencies are not of
            // type Option.
            var incorrectPlatformDependencies = platformDependencies.Where(x =>
                x.Dependencies.Any(d => d.DependencyType != DependencyType.Option));
            foreach (var platformDependency in incorrectPlatformDependencies)
            {
                result.AddWarningMessage(Properties.Resources.ErrorPlatformDependencyOnlyOption
                    .FormatInvariant(FormatPlatformName(platformDependency)));
            }

            return result;
        }

        private static OptionPackageValidationResult ValidatePlatformDependencyVersionIsValid(
            IEnumerable<PlatformDependency> platformDependencies)
        {
            var result = new OptionPackageValidationResult();

            foreach (var platformDependency in platformDependencies)
            {
                // A dependency gets one warning if any of its versions fails validation, not one
                // warning per bad version.
                var invalidDependencies =
                    platformDependency.Dependencies.Where(d => d.Versions.Any(v => !DependencyVersionValidator.Validate(v.Version, false).IsValid));

                foreach (var invalidDependency in invalidDependencies)
                {
                    result.AddWarningMessage(Properties.Resources.ErrorInvalidVersionOnPlatformDependency
                        .FormatInvariant(invalidDependency.Identifier, FormatPlatformName(platformDependency)));
                }
            }

            return result;
        }
    }
}
