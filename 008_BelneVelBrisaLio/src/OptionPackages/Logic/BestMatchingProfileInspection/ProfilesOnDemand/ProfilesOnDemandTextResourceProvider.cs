/*
 * Supplies the localized texts for the on-demand profile creation and package installation UI,
 * drawing most of them from this package's resource class and a few from the extension manager
 * resources. Almost every member is a read-only property that returns a resource string on each
 * access. GetStateMessageFromEnum turns an installation state into text by using its numeric value
 * as an index into a fixed array. GetMessageFromException checks its argument and passes it to
 * GetMessage, which picks a reason by exception type, logs it as an error and inserts it into a
 * common base message.
 */
using System;
using System.IO;
using System.Security;

using JetBrains.Annotations;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand
{
    /// <summary>
    /// Helper class to manage the resource messages.
    /// </summary>
    internal static class ProfilesOnDemandTextResourceProvider
    {
        // These messages are related to the steps of installation which are represented by the 'OnDemandPackageInstallationState' enum.
        private static readonly string[] StateMessages =
        {
            Properties.Resources.Pending,
            Properties.Resources.FindingPackage,
            Properties.Resources.PackageNotFound,
            Properties.Resources.AlreadyInstalledInAnotherProfile,
            Properties.Resources.AlreadyInstalledInDynamicProfile,
            Properties.Resources.PackageFoundInExternalRepository,
            Properties.Resources.CopyingPackage,
            Properties.Resources.PackageCopied,
            Properties.Resources.TxtGetDependencies,
            Properties.Resources.TxtCheckCompatibility,
            Properties.Resources.InstallingPackage,
            Properties.Resources.PackageInstalled,
            Properties.Resources.PackageInstallationFailed,
            Properties.Resources.InvalidPackage,
            Properties.Resources.PackageInstallationCanceled,
            Properties.Resources.PackageInstallationSkipped
        };

        /// <summary>
        /// Getters read the resource property on every access instead of caching a copy, so callers
        /// get whatever the resource class returns at that moment.
        /// </summary>
        public static string AutomaticOnDemandProfileCreationCheckBoxText
        {
            get
            {
                return Properties.Resources.AutomaticOnDemandProfileCreationCheckBoxText;
            }
        }

        public static string NotAllPackagesAvailableMessage => Properties.Resources.NotAllPackagesAvailableMessage;

        public static string OnDemandPackageInstallationWindowHeader => Properties.Resources.OnDemandPackageInstallationWindowHeader;

        public static string OnDemandPackageInstallationWindowTitle => Properties.Resources.OnDemandPackageInstallationWindowTitle;

        public static string OperationInProgress
        {
            // Comes from the extension manager resources, not this package's Properties.Resources,
            // as do RestartNeeded, CloseDialogButtonText and RestartButtonText.
            get { return OptionPackages.Resources.ExtensionManagerResources.ExecutingOperation; }
        }

        public static string OptionsInProjectListTitle => Properties.Resources.OptionsInProjectListTitle;

        public static string ProfileNameReservedTooltip => Properties.Resources.ProfileNameReservedTooltip;

        public static string RestartNeeded => OptionPackages.Resources.ExtensionManagerResources.restartNeededText;

        /// <summary>
        /// This and the next three private texts are used only inside GetMessage, as the reason or
        /// the format for exception messages.
        /// </summary>
        private static string AccessDenied => Properties.Resources.AccessDenied;

        private static string AnIoError => Properties.Resources.AnIoError;

        /// <summary>
        /// Used as a composite format string; GetMessage supplies the chosen reason as argument
        /// {0}.
        /// </summary>
        private static string BaseMessage => Properties.Resources.OnDemandProfileCreationErrorBaseMessage;

        private static string PackageIsNotFound => Properties.Resources.PackageIsNotFound;

        /// <summary>
        /// Public entry point for turning an exception into user-facing text; GetMessage repeats
        /// the null check, so it is also guarded if called directly.
        /// </summary>
        public static string GetMessageFromException([NotNull] Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            return GetMessage(exception);
        }

        /// <summary>
        /// Gets the package installation state message through the specified enum value.
        /// </summary>
        /// <param name="installationState">The installation state.</param>
        /// <returns>The installation state message.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if state enum value is wrong.</exception>
        public static string GetStateMessageFromEnum(DeploymentPackage.OptionPackage.OnDemandPackageInstallationState installationState)
        {
            // The numeric value does two jobs: it is the value checked against the enum and the
            // position in StateMessages, so array order must match the enum's numeric values.
            int stateMessageIndex = (int)installationState;
            // Rejects values that were cast into the enum without being declared; for example
            // (OnDemandPackageInstallationState)99 is not defined and throws here before any array
            // access.
            if (!Enum.IsDefined(typeof(DeploymentPackage.OptionPackage.OnDemandPackageInstallationState), stateMessageIndex))
            {
                throw new ArgumentOutOfRangeException("installationState", installationState, "The specified value is invalid for 'OnDemandPackageInstallationState' enum.");
            }

            // A value of 2, for instance, selects the third entry, the package-not-found text.
            return StateMessages[stateMessageIndex];
        }

        /// <summary>
        /// Gets the corresponding IO exception message.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>
        /// A localized string.
        /// </returns>
        private static string GetMessage([NotNull] Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            // Order matters: DirectoryNotFoundException and FileNotFoundException derive from
            // IOException, so they must be tested before the IOException branch or they would get
            // the generic I/O text.
            if (exception is DirectoryNotFoundException)
            {
                // Each branch logs the chosen reason under the same category and resource key
                // before returning, so every failure mapped here leaves one error entry.
                CoreUtil.Logging.MessageLogger.WriteError("General", "OnDemandProfileCreationErrorBaseMessage", "BelneVel.BrisaLio.Properties.Resources", PackageIsNotFound);
                return string.Format(BaseMessage, PackageIsNotFound);
            }

            // A missing file is reported with the same not-found text as a missing directory.
            if (exception is FileNotFoundException)
            {
                CoreUtil.Logging.MessageLogger.WriteError("General", "OnDemandProfileCreationErrorBaseMessage", "BelneVel.BrisaLio.Properties.Resources", PackageIsNotFound);
                return string.Format(BaseMessage, PackageIsNotFound);
            }

            // Catches every other IOException, such as a locked or unreadable file, that was not
            // matched as a not-found case above.
            if (exception is IOException)
            {
                CoreUtil.Logging.MessageLogger.WriteError("General", "OnDemandProfileCreationErrorBaseMessage", "BelneVel.BrisaLio.Properties.Resources", AnIoError);
                return string.Format(BaseMessage, AnIoError);
            }

            // Neither of these types derives from IOException, so they reach this check and are
            // reported as access denied.
            if (exception is SecurityException
                || exception is UnauthorizedAccessException)
            {
                CoreUtil.Logging.MessageLogger.WriteError("General", "OnDemandProfileCreationErrorBaseMessage", "BelneVel.BrisaLio.Properties.Resources", AccessDenied);
                return string.Format(BaseMessage, AccessDenied);
            }

            // Fallback for any other exception type: the exception's own Message is logged and
            // inserted unchanged, so it may not be localized.
            CoreUtil.Logging.MessageLogger.WriteError("General", "OnDemandProfileCreationErrorBaseMessage", "BelneVel.BrisaLio.Properties.Resources", exception.Message);
            return string.Format(BaseMessage, exception.Message);
        }

        public static string CloseDialogButtonText
        {
            get { return OptionPackages.Resources.ExtensionManagerResources.closeManager; }
        }

        public static string CloseDialogButtonTooltip => Properties.Resources.CloseDialogButtonTooltip;

        /// <summary>
        /// Separate tooltip for the close button when it is disabled while a restart is pending;
        /// the enabled tooltip is CloseDialogButtonTooltip.
        /// </summary>
        public static string CloseDialogDisabledRestartNeededButtonTooltip => Properties.Resources.OnDemandCloseDialogDisabledRestartNeededButtonTooltip;

        public static string CancelButtonText => Properties.Resources.Cancel;

        public static string CancelButtonTooltip => Properties.Resources.OnDemandCancelButtonTooltip;

        public static string RemovingUnnecessaryPackages => Properties.Resources.RemovingUnnecessaryPackages;

        public static string RemovingUnnecessaryPackagesFailed => Properties.Resources.RemovingUnnecessaryPackagesFailed;

        public static string PackageRemovalCanceled => Properties.Resources.PackageRemovalCanceled;

        public static string ProfileCreatedSuccessfully => Properties.Resources.ProfileCreatedSuccessfully;

        public static string ProfileCreationCanceled => Properties.Resources.ProfileCreationCanceled;

        public static string ProfileCreationFinishAfterRestart => Properties.Resources.ProfileCreationFinishAfterRestart;

        public static string RetryButtonText => Properties.Resources.RetryButtonText;

        public static string RetryButtonTooltip => Properties.Resources.OnDemandRetryButtonTooltip;

        public static string RestartButtonText
        {
            get { return OptionPackages.Resources.ExtensionManagerResources.restartButtonText; }
        }

        public static string RestartButtonTooltip => Properties.Resources.RestartButtonTooltip;

        public static string RestartDisabledButtonTooltip => Properties.Resources.RestartDisabledButtonTooltip;

        /// <summary>
        /// Gets the create dynamic profile button 'exact matching profile already exist' tooltip.
        /// </summary>
        public static string CreateDynamicProfileButtonOneExactMatchingProfileAlreadyExistTooltip => Properties.Resources.OneExactMatchingProfileExist;

        /// <summary>
        /// Gets the create dynamic profile button 'two exact matching profiles already exist' tooltip.
        /// </summary>
        public static string CreateDynamicProfileButtonTwoExactMatchingProfilesAlreadyExistTooltip => Properties.Resources.TwoExactMatchingProfileExist;

        /// <summary>
        /// Gets the create dynamic profile button 'many exact matching profiles already exist' tooltip.
        /// </summary>
        public static string CreateDynamicProfileButtonManyExactMatchingProfilesAlreadyExistTooltip => Properties.Resources.ManyExactMatchingProfileExist;

        /// <summary>
        /// Gets the create dynamic profile button 'not all required packages are available' tooltip.
        /// </summary>
        public static string CreateDynamicProfileButtonNotAllPackagesAvailableTooltip => NotAllPackagesAvailableMessage;

        /// <summary>
        /// Gets the create dynamic profile button tooltip.
        /// </summary>
        public static string CreateDynamicProfileButtonTooltip => Properties.Resources.CreateDynamicProfileButtonTooltip;

        /// <summary>
        /// Tooltip for a failed package availability check; the access-denied case has its own text
        /// in CreateDynamicProfileButtonPackageCheckFailedAccessDeniedTooltip.
        /// </summary>
        public static string CreateDynamicProfileButtonPackageCheckFailedTooltip => Properties.Resources.CreateDynamicProfileButtonPackageCheckFailedTooltip;

        /// <summary>
        /// Gets the tooltip for the button of create dynamic or update matching profile when package availability checking is in progress.
        /// </summary>
        public static string CreateMatchingProfileButtonPackageCheckingIsInProgressTooltip
        {
            // Shared by the create and update buttons while the availability check is still
            // running.
            get { return Properties.Resources.CreateMatchingProfileButtonPackageCheckingIsInProgressTooltip; }
        }

        /// <summary>
        /// Gets the update dynamic profile button tooltip.
        /// </summary>
        public static string UpdateDynamicProfileButtonTooltip => Properties.Resources.UpdateDynamicProfileButtonTooltip;

        /// <summary>
        /// Button text for the update case; the create case uses CreateDynamicProfileButtonText,
        /// which reads the CreateDynamicProfile resource.
        /// </summary>
        public static string UpdateDynamicProfileButtonText => Properties.Resources.UpdateDynamicProfileButtonText;

        public static string CreateDynamicProfileButtonText => Properties.Resources.CreateDynamicProfile;

        /// <summary>
        /// Access-denied variant of the package-check-failed tooltip, kept separate from the
        /// general failure text.
        /// </summary>
        public static string CreateDynamicProfileButtonPackageCheckFailedAccessDeniedTooltip => Properties.Resources.CreateDynamicProfileButtonPackageCheckFailedAccessDeniedTooltip;

        /// <summary>
        /// Property and resource names differ in word order; the getter reads
        /// ExactMatchingDynamicProfileAlreadyExist.
        /// </summary>
        public static string DynamicExactMatchingProfileAlreadyExist => Properties.Resources.ExactMatchingDynamicProfileAlreadyExist;

        /// <summary>
        /// Reads the LatestDynamicProfileAlreadyExists resource, whose name differs from the
        /// property name.
        /// </summary>
        public static string LatestExactMatchingProfileAlreadyExist => Properties.Resources.LatestDynamicProfileAlreadyExists;
    }
}
