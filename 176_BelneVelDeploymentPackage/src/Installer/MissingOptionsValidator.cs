/*
 * Checks that every option a project requires is present among the deployed or installed options
 * before activation, and throws an InstallerException describing what is missing. Validate sorts
 * the required options into satisfied and missing, then hands the missing ones to a single
 * throwing helper. That helper picks one of three error codes, depending on how many options are
 * missing and whether a deployed option with the same name exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.DeploymentPackage.Installer.Implementation;

namespace BelneVel.DeploymentPackage.Installer
{
    using BelneVel.Atoms.Device;

    internal static class MissingOptionsValidator
    {
        internal static void Validate(
            IEnumerable<IOptionDescription> requiredOptions,
            ICollection<OptionData> installedOptions,
            ICollection<OptionData> deployedOptions)
        {
            List<IOptionDescription> missingOptions = new List<IOptionDescription>();
            // The required options are copied into a list first, so the sequence is enumerated
            // only once.
            foreach (var requiredOption in requiredOptions.ToList())
            {
                // Options flagged to be ignored on project activation never count as missing.
                if (requiredOption.CheckIfOptionShouldBeIgnoredOnProjectActivation())
                {
                    continue;
                }
                // Deployed options are checked before installed ones, and a match in either
                // collection satisfies the requirement.
                if (deployedOptions.Any(option => AreEquivalent(option, requiredOption)))
                {
                    continue;
                }
                if (installedOptions.Any(option => AreEquivalent(option, requiredOption)))
                {
                    continue;
                }

                missingOptions.Add(requiredOption);
            }

            if (missingOptions.Any())
            {
                ThrowExceptionIfOptionsAreMissing(deployedOptions, missingOptions);
            }
        }

        /// <summary>
        /// A match needs an ordinal, case-sensitive name equality and a version exactly equal to
        /// MinVersion. For example, an option at version 2.1 does not satisfy a requirement whose
        /// MinVersion is 2.0.
        /// </summary>
        internal static bool AreEquivalent(OptionData optionData, IOptionDescription optionDescription)
        {
            var equalName = string.Equals(optionData.Name, optionDescription.Identifier);
            var equalMinVersion = optionData.Version.ToSystemVersion().Equals(optionDescription.MinVersion);
            return equalName && equalMinVersion;
        }

        internal static string FormatOptionWithVersion(IOptionDescription optionDescription)
        {
            return optionDescription.Identifier + " V" + optionDescription.MinVersion;
        }

        private static void ThrowExceptionIfOptionsAreMissing(IEnumerable<OptionData> availableOptions, List<IOptionDescription> missingOptions)
        {
            // With one missing option the message can be more specific: if a deployed option has
            // the same name (compared case-insensitively), the version is reported as wrong
            // instead of the option being absent. Only the deployed collection is searched here,
            // not the installed one.
            if (missingOptions.Count == 1)
            {
                var missingOption = missingOptions.ElementAt(0);
                var availableOptionWithSameName =
                    availableOptions.FirstOrDefault(option => option.Name.Equals(missingOption.Identifier, StringComparison.CurrentCultureIgnoreCase));

                if (availableOptionWithSameName == null)
                {
                    var message = ErrorHelper.CreateErrorInfo(ExceptionSource.Installer, ErrorCode.UnableToInstallRequiredOptionIsNotAvailable, FormatOptionWithVersion(missingOption));
                    PackageInstallationLogger.WriteError(message.Message, 416);
                    throw new InstallerException(message, null);
                }

                var wrongVersionMessage = ErrorHelper.CreateErrorInfo(ExceptionSource.Installer, ErrorCode.UnableToInstallRequiredOptionPackageHasIncorrectVersion, FormatOptionWithVersion(missingOption), FormatOptionWithVersion(availableOptionWithSameName));
                PackageInstallationLogger.WriteError(wrongVersionMessage.Message, 417);
                throw new InstallerException(wrongVersionMessage, null);
            }
            else
            {
                // Several missing options are joined into one text, so A V1.0, B V2.1 and C V3
                // become "A V1.0, B V2.1, C V3". The method group resolves to the
                // IOptionDescription overload, which prints MinVersion.
                var missingOptionsMessage = missingOptions.Select(FormatOptionWithVersion).Aggregate((a, b) => string.Format(CultureInfo.InvariantCulture, "{0}, {1}", a, b));
                var message = ErrorHelper.CreateErrorInfo(ExceptionSource.Installer, ErrorCode.UnableToInstallRequiredOptions, missingOptionsMessage);
                PackageInstallationLogger.WriteError(message.Message, 418);
                throw new InstallerException(message, null);
            }
        }

        /// <summary>
        /// This overload prints the actual version of an available option, which the wrong-version
        /// message shows next to the required one.
        /// </summary>
        private static string FormatOptionWithVersion(OptionData optionData)
        {
            return optionData.Name + " V" + optionData.Version;
        }
    }
}
