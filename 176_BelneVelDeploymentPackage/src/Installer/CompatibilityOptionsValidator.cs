/*
 * Checks that the options in a new solution container can replace the options already installed.
 * On the first option that fails, it logs the message and throws InstallerException. Both Validate
 * overloads skip all checks when the container's device controller reports a backup-manager
 * restore history. Otherwise they look at each non-ignored option that is installed under the same
 * identifier with a different version. A lower version is refused as a downgrade. A higher version
 * is then judged by installation type: through the AllowedUpdates table for IOptionDescription
 * input, and through the InstalledIntegrated flag for OptionData input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.DeploymentPackage.Installer.Implementation;

namespace BelneVel.DeploymentPackage.Installer
{
    public static class CompatibilityOptionsValidator
    {
        /// <summary>
        /// Whitelist of installation-type transitions; any pair not yielded here is refused.
        /// Developing may go to Developing or Delivery, Integrated to Integrated or Delivery, and
        /// Delivery to Delivery or Integrated. So, for example, Developing to Integrated and
        /// Delivery to Developing both fail. Because this is an iterator, the pairs are produced
        /// anew on each enumeration.
        /// </summary>
        private static IEnumerable<KeyValuePair<OptionInstallationType, OptionInstallationType>> AllowedUpdates
        {
            get
            {
                // key: installed, value: update
                yield return new KeyValuePair<OptionInstallationType, OptionInstallationType>(OptionInstallationType.Developing, OptionInstallationType.Developing);
                yield return new KeyValuePair<OptionInstallationType, OptionInstallationType>(OptionInstallationType.Developing, OptionInstallationType.Delivery);
                yield return new KeyValuePair<OptionInstallationType, OptionInstallationType>(OptionInstallationType.Integrated, OptionInstallationType.Integrated);
                yield return new KeyValuePair<OptionInstallationType, OptionInstallationType>(OptionInstallationType.Integrated, OptionInstallationType.Delivery);
                yield return new KeyValuePair<OptionInstallationType, OptionInstallationType>(OptionInstallationType.Delivery, OptionInstallationType.Delivery);
                yield return new KeyValuePair<OptionInstallationType, OptionInstallationType>(OptionInstallationType.Delivery, OptionInstallationType.Integrated);
            }
        }

        /// <summary>
        /// <para>Checks the options in the file tree against the installed options. If an installed option would be downgraded or updated with an incompatible installation type - throws InstallerException.</para>
        /// </summary>
        /// <param name="newFileContainer">The file tree to check</param>
        /// <param name="installedOptions">The options the file tree is compared with</param>
        /// <seealso cref="BelneVel.DeploymentPackage.Installer.InstallerException"/>
        public static void Validate(ISolutionContainer newFileContainer, ICollection<IOptionDescription> installedOptions)
        {
            IEnumerable<IOptionDescription> optionsInContainer = newFileContainer.GetOptions();

            // Only a true restore-history flag ends validation before any option is examined;
            // false or null falls through to the checks.
            if (IsBackupManagerRestoreHistorySet(newFileContainer))
            {
                return;
            }

            foreach (IOptionDescription optionDescription in optionsInContainer)
            {
                if (!optionDescription.CheckIfOptionShouldBeIgnoredOnProjectActivation())
                {
                    string requiredOptionIdentifier = optionDescription.Identifier;
                    // Installed options are matched by identifier, ignoring case. An option that
                    // is not installed at all passes without checks, and duplicate installed
                    // entries resolve to the first match.
                    IOptionDescription installedOption = installedOptions.FirstOrDefault(option => string.Equals(requiredOptionIdentifier, option.Identifier, StringComparison.InvariantCultureIgnoreCase));
                    // Equal versions also pass unchecked, so the installation type is compared
                    // only when the version actually changes.
                    if (installedOption != null && optionDescription.MinVersion != installedOption.MinVersion)
                    {
                        // Example: installed 2.1.0 with incoming 2.0.5 throws here. Since the
                        // throw leaves the method, the type check below runs only for upgrades.
                        if (optionDescription.MinVersion < installedOption.MinVersion)
                        {
                            ThrowDowngradeException(optionDescription, installedOption);
                        }

                        OptionInstallationType installedOptionInstallationType = installedOption.GetOptionInstallationType();
                        OptionInstallationType requiredOptionInstallationType = optionDescription.GetOptionInstallationType();
                        // Example: installed Integrated with incoming Delivery is in the table and
                        // passes; installed Integrated with incoming Developing is not, so it
                        // throws.
                        if (!AllowedUpdates.Any(pair => pair.Key == installedOptionInstallationType && pair.Value == requiredOptionInstallationType))
                        {
                            ThrowIncompatibleUpdateException(optionDescription, installedOption);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// <para>Checks the options in the file tree against the options installed on the system. If an installed option would be downgraded, or a different version is required for an option that is neither installed nor required as integrated - throws InstallerException.</para>
        /// </summary>
        /// <param name="newFileContainer">The file tree to check</param>
        /// <param name="installedOptions">The options the file tree is compared with</param>
        /// <seealso cref="BelneVel.DeploymentPackage.Installer.InstallerException"/>
        public static void Validate(ISolutionContainer newFileContainer, ICollection<OptionData> installedOptions)
        {
            IEnumerable<IOptionDescription> optionsInContainer = newFileContainer.GetOptions();

            if (IsBackupManagerRestoreHistorySet(newFileContainer))
            {
                return;
            }

            foreach (IOptionDescription optionDescription in optionsInContainer)
            {
                if (!optionDescription.CheckIfOptionShouldBeIgnoredOnProjectActivation())
                {
                    string requiredOptionIdentifier = optionDescription.Identifier;
                    // Same matching as the other overload, but against OptionData.Name, and the
                    // installed version is converted with ToSystemVersion before comparing.
                    OptionData installedOption = installedOptions.FirstOrDefault(option => string.Equals(requiredOptionIdentifier, option.Name, StringComparison.InvariantCultureIgnoreCase));
                    if (installedOption != null && optionDescription.MinVersion != installedOption.Version.ToSystemVersion())
                    {
                        if (optionDescription.MinVersion < installedOption.Version.ToSystemVersion())
                        {
                            ThrowDowngradeException(optionDescription, installedOption);
                        }

                        OptionInstallationType requiredOptionInstallationType = optionDescription.GetOptionInstallationType();
                        // An upgrade passes only if the installed option is flagged
                        // InstalledIntegrated or the incoming option is typed Integrated. For
                        // example, a non-integrated installed option upgraded by a Delivery option
                        // throws.
                        if (!installedOption.InstalledIntegrated && requiredOptionInstallationType != OptionInstallationType.Integrated)
                        {
                            ThrowUnableToInstallRequiredOptionIncorrectVersionException(optionDescription, installedOption);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These adapter overloads reduce either installed-option shape to a name and a three-part
        /// version string for the shared downgrade helper.
        /// </summary>
        private static void ThrowDowngradeException(IOptionDescription requiredOption, OptionData existingOption)
        {
            ThrowDowngradeException(requiredOption, existingOption.Name, existingOption.Version.ToString(3));
        }

        private static void ThrowDowngradeException(IOptionDescription requiredOption, IOptionDescription existingOption)
        {
            ThrowDowngradeException(requiredOption, existingOption.Identifier, existingOption.MinVersion.ToString(3));
        }

        /// <summary>
        /// Builds the downgrade message from the installed name, the installed version and the
        /// incoming MinVersion. It writes the message to the package installation log with id 445,
        /// then throws, so it never returns normally.
        /// </summary>
        private static void ThrowDowngradeException(IOptionDescription requiredOption, string existingOptionName, string existingOptionVersion)
        {
            MessageInfo errorInfo = ErrorHelper.CreateErrorInfo(ExceptionSource.CodeError, ErrorCode.OriginOptionDowngradeIsNotAllowed, existingOptionName, existingOptionVersion, requiredOption.MinVersion.ToString(3));
            PackageInstallationLogger.WriteError(errorInfo.Message, 445);
            throw new InstallerException(errorInfo);
        }

        private static void ThrowIncompatibleUpdateException(IOptionDescription requiredOption, IOptionDescription existingOption)
        {
            // The error code depends only on whether the incoming type is Developing, and its
            // numeric value is also used as the log id.
            ErrorCode errorCode = requiredOption.GetOptionInstallationType() == OptionInstallationType.Developing ? ErrorCode.OriginOptionDevelopingToIntegratedUpdateIsNotAllowed : ErrorCode.OriginOptionIntegratedToDevelopingUpdateIsNotAllowed;
            MessageInfo errorInfo = ErrorHelper.CreateErrorInfo(ExceptionSource.CodeError, errorCode, FormatOptionWithVersion(existingOption), FormatOptionWithVersion(requiredOption));
            PackageInstallationLogger.WriteError(errorInfo.Message, (int)errorCode);
            throw new InstallerException(errorInfo);
        }

        private static string FormatOptionWithVersion(IOptionDescription optionDescription)
        {
            // Example: identifier "Opt" with MinVersion 1.4.2 gives "Opt V1.4.2"; ToString(3)
            // keeps only major, minor and build.
            return $"{optionDescription.Identifier} V{optionDescription.MinVersion.ToString(3)}";
        }

        private static void ThrowUnableToInstallRequiredOptionIncorrectVersionException(IOptionDescription requiredOption, OptionData existingOption)
        {
            // Builds the same "Name Vx.y.z" shape as FormatOptionWithVersion, but by hand, because
            // the installed side is OptionData; the message is logged with id 417.
            string fullOptionName = requiredOption.Identifier + " V" + requiredOption.MinVersion.ToString(3);
            string fullInstalledOptionName = existingOption.Name + " V" + existingOption.Version.ToString(3);
            MessageInfo errorInfo = ErrorHelper.CreateErrorInfo(ExceptionSource.CodeError, ErrorCode.UnableToInstallRequiredOptionPackageHasIncorrectVersion, fullOptionName, fullInstalledOptionName);
            PackageInstallationLogger.WriteError(errorInfo.Message, 417);
            throw new InstallerException(errorInfo);
        }

        private static bool IsBackupManagerRestoreHistorySet(ISolutionContainer newFileContainer)
        {
            // The restore history comes back as a nullable flag. Only an explicit true counts, so
            // null and false both return false.
            bool? backupManagerGoldTagExists = DeviceControllerPropertiesRoot.GetBackupManagerRestoreHistory(newFileContainer.DeviceController);
            return backupManagerGoldTagExists == true;
        }
    }
}
