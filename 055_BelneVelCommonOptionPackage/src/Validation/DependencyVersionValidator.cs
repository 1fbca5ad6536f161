/*
 * Checks a dependency version range, given either as a NuGet-style range string or as explicit
 * bounds, and stops at the first broken rule. The result therefore holds at most one warning. The
 * rules run in this order: both bounds present, each bound with two or three numeric parts, equal
 * bounds only when both ends are inclusive, the same major version when required, and minimum not
 * above maximum.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using BelneVel.Common.OptionPackage.Properties;
using BelneVel.Contracts.OptionPackage;
using BelneVel.CoreUtil.ExtensionMethods;
using Version = System.Version;

namespace BelneVel.Common.OptionPackage.Validation
{
    public class DependencyVersionValidator
    {
        /// <summary>
        /// Validates the specified nuget version using NugetVersionParser class.
        /// </summary>
        /// <param name="nugetVersion">The nuget version.</param>
        /// <param name="majorVersionsMustBeTheSame">if set to <c>true</c> [major versions must be the same].</param>
        /// <returns></returns>
        public static OptionPackageValidationResult Validate(string nugetVersion, bool majorVersionsMustBeTheSame)
        {
            // An empty string gets the general invalid-version warning without being parsed.
            if (string.IsNullOrEmpty(nugetVersion))
            {
                var validationResult = new OptionPackageValidationResult();
                validationResult.AddWarningMessage(Resources.InValidOptionPackageVersion, nugetVersion);
                return validationResult;
            }
            ParsedDependencyVersion parsedVersion = NuGetVersionParser.Parse(nugetVersion);

            return Validate(parsedVersion.MinimumVersion, parsedVersion.MaximumVersion, parsedVersion.MinimumIncluded, parsedVersion.MaximumIncluded, majorVersionsMustBeTheSame);
        }

        /// <summary>
        /// Validates the specified minimum and maximum versions.
        /// </summary>
        /// <param name="minimumVersion">The minimum version.</param>
        /// <param name="maximumVersion">The maximum version.</param>
        /// <param name="isMinimumVersionIncluded">Is the minimum version included in the range of versions to match against?</param>
        /// <param name="isMaximumVersionIncluded">Is the maximum version included in the range of versions to match against?</param>
        /// <param name="majorVersionsMustBeTheSame">if set to<c>true</c> [major versions must be the same].</param>
        /// <returns></returns>
        public static OptionPackageValidationResult Validate(string minimumVersion, string maximumVersion, bool isMinimumVersionIncluded, bool isMaximumVersionIncluded, bool majorVersionsMustBeTheSame)
        {
            var validationResult = new OptionPackageValidationResult();

            // The minimum is checked first, so when both bounds are missing only the minimum is
            // reported.
            if (string.IsNullOrEmpty(minimumVersion))
            {
                validationResult.AddWarningMessage(Resources.ErrorMinimumVersionIsMissing);
                return validationResult;
            }

            if (string.IsNullOrEmpty(maximumVersion))
            {
                validationResult.AddWarningMessage(Resources.ErrorMaximumVersionIsMissing);
                return validationResult;
            }


            Version minVersion;
            // On failure the helper's own result, holding its specific warning, is returned
            // unchanged.
            OptionPackageValidationResult minimumVersionValidationResult = ValidateVersionString(minimumVersion, out minVersion);
            if (!minimumVersionValidationResult.IsValid)
            {
                return minimumVersionValidationResult;
            }

            Version maxVersion;
            OptionPackageValidationResult maximumVersionValidationResult = ValidateVersionString(maximumVersion, out maxVersion);
            if (!maximumVersionValidationResult.IsValid)
            {
                return maximumVersionValidationResult;
            }

            Debug.Assert(minVersion != null, "minimumVersion != null");
            Debug.Assert(maxVersion != null, "maximumVersion != null");
            // Equal bounds form a single-version range, which is allowed only when both ends are
            // inclusive. For example, min "1.2" and max "1.2" pass when both are included and fail
            // when either is excluded.
            if (minVersion.NormalizeVersion() == maxVersion.NormalizeVersion())
            {
                if (!isMinimumVersionIncluded || !isMaximumVersionIncluded)
                {
                    validationResult.AddWarningMessage(Resources.ErrorMinimumVersionEqualsMaximumVersion.FormatInvariant(minimumVersion, maximumVersion));
                    return validationResult;
                }
            }
            // Runs before the ordering check, so min "2.0" and max "1.0" with the flag set report
            // the major mismatch, not the reversed order. Min "1.5" and max "2.0" fail only when
            // the flag is set.
            if (majorVersionsMustBeTheSame && minVersion.Major != maxVersion.Major)
            {
                validationResult.AddWarningMessage(Resources.ErrorVersionMajorVersionsBeTheSame.FormatInvariant(minimumVersion, maximumVersion));
                return validationResult;
            }

            if (minVersion.NormalizeVersion() > maxVersion.NormalizeVersion())
            {
                validationResult.AddWarningMessage(Resources.ErrorMinimumVersionIsGreaterThanMaximumVersion.FormatInvariant(minimumVersion, maximumVersion));
                return validationResult;
            }


            return validationResult;
        }

        /// <summary>
        /// Accepts two or three numeric components. The out version is null when parsing fails.
        /// </summary>
        private static OptionPackageValidationResult ValidateVersionString(string versionString, out Version version)
        {
            var validationResult = new OptionPackageValidationResult();

            uint digitCounter;
            // A bare integer such as "3" parses as uint and gets the too-few-parts warning. This
            // turns the exception System.Version would throw for a single component into a
            // specific message.
            if (uint.TryParse(versionString, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out digitCounter))
            {
                version = null;
                validationResult.AddWarningMessage(Resources.ErrorVersionHasLessThanTwoDigits.FormatInvariant(versionString));
                return validationResult;
            }

            try
            {
                version = new Version(versionString);
                if (version.Revision != -1)
                {
                    validationResult.AddWarningMessage(Resources.ErrorVersionHasMoreThanThreeDigits.FormatInvariant(versionString));
                    return validationResult;
                }
            }
            catch (Exception)
            {
                // Any parse failure, e.g. "1.x", gives the general invalid-version warning.
                version = null;
                validationResult.AddWarningMessage(Resources.ErrorInvalidVersion.FormatInvariant(versionString));
                return validationResult;
            }

            return validationResult;
        }
    }
}
