using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AFApplicationCore.OptionHandling.DataContracts;
using BelneVel.Controls.MessageBox;
using BelneVel.Controls.MessageBoxWithCounter;
using BelneVel.CoreUtil.Windows;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.BrisaLio.Properties;
using Syritia.UIFramework;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
    using Resources = BelneVel.BrisaLio.Properties.Resources;
    /// <summary>
    /// Implementation of <see cref="IProfileActivator"/>. Provides methods to save profile infos and enforce their usage.
    /// </summary>
    public class ProfileActivator : IProfileActivator
    {
        /// <summary>
        /// Stores the SYRITIA command manager.
        /// </summary>
        [NotNull] private readonly ISyritiaCommandManager syritiaCommandManager;

        /// <summary>
        /// Stores the active profile configuration accessor.
        /// </summary>
        [NotNull] private readonly IActiveProfileConfigurationAccessor activeProfileConfigurationAccessor;

        /// <summary>
        /// Stores the extension manager.
        /// </summary>
        [NotNull] private readonly IExtensionManager extensionManager;

        /// <summary>
        /// Stores the LANDALIA message box launcher.
        /// </summary>
        [NotNull] private readonly ILandaliaMessageBoxWithCounterLauncher landaliaMessageBoxLauncher;

        /// <summary>
        /// Stores the option profile manager.
        /// </summary>
        [NotNull] private readonly IOptionProfileManager optionProfileManager;

        /// <summary>
        /// Stores the UI dispatcher.
        /// </summary>
        [NotNull] private readonly IUiDispatcher uiDispatcher;

        /// <summary>
        /// Stores the profile switch configuration accessor.
        /// </summary>
        [NotNull] private readonly IProfileSwitchConfigurationAccessor profileSwitchConfigurationAccessor;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileActivator"/> class.
        /// </summary>
        /// <param name="optionProfileManager">The option profile manager.</param>
        /// <param name="landaliaMessageBoxLauncher">The LANDALIA message box launcher .</param>
        /// <param name="syritiaCommandManager">The SYRITIA command manager.</param>
        /// <param name="uiDispatcher">The UI dispatcher.</param>
        /// <param name="activeProfileConfigurationAccessor">The active profile configuration accessor.</param>
        /// <param name="extensionManager">The extension manager.</param>
        /// <param name="profileSwitchConfigurationAccessor">The profile switch configuration accessor.</param>
        /// <exception cref="System.ArgumentNullException">
        /// The optionProfileManager of the project is null.
        /// or
        /// The landaliaMessageBoxLauncher of the project is null.
        /// or
        /// The syritiaCommandManager of the project is null.
        /// or
        /// The activeProfileConfigurationAccessor of the project is null.
        /// or
        /// The extensionManager of the project is null.
        /// or
        /// The uiDispatcher of the project is null.
        /// or
        /// The profileSwitchConfigurationAccessor of the project is null.
        /// </exception>
        public ProfileActivator(
            [NotNull] IOptionProfileManager optionProfileManager,
            [NotNull] ILandaliaMessageBoxWithCounterLauncher landaliaMessageBoxLauncher,
            [NotNull] ISyritiaCommandManager syritiaCommandManager,
            [NotNull] IUiDispatcher uiDispatcher,
            [NotNull] IActiveProfileConfigurationAccessor activeProfileConfigurationAccessor,
            [NotNull] IExtensionManager extensionManager,
            [NotNull] IProfileSwitchConfigurationAccessor profileSwitchConfigurationAccessor)
        {
            // Every dependency is checked here, so the methods below use the fields without null
            // checks.
            this.optionProfileManager = optionProfileManager ?? throw new ArgumentNullException(nameof(optionProfileManager));
            this.landaliaMessageBoxLauncher = landaliaMessageBoxLauncher ?? throw new ArgumentNullException(nameof(landaliaMessageBoxLauncher));
            this.syritiaCommandManager = syritiaCommandManager ?? throw new ArgumentNullException(nameof(syritiaCommandManager));
            this.activeProfileConfigurationAccessor = activeProfileConfigurationAccessor ?? throw new ArgumentNullException(nameof(activeProfileConfigurationAccessor));
            this.extensionManager = extensionManager ?? throw new ArgumentNullException(nameof(extensionManager));
            this.uiDispatcher = uiDispatcher ?? throw new ArgumentNullException(nameof(uiDispatcher));
            this.profileSwitchConfigurationAccessor = profileSwitchConfigurationAccessor ?? throw new ArgumentNullException(nameof(profileSwitchConfigurationAccessor));
        }

        /// <summary>
        /// Activates the specified profile.
        /// </summary>
        /// <param name="optionProfile">The option profile that should be activated.</param>
        /// <exception cref="System.ArgumentNullException">optionProfile</exception>
        public void ActivateProfile(ExtendedOptionProfile optionProfile)
        {
            // Checked before the dispatcher hop so the exception is thrown on the caller's thread
            // rather than inside the dispatched delegate.
            if (optionProfile == null)
            {
                throw new ArgumentNullException(nameof(optionProfile));
            }

            // SwitchToProfile may show a modal message box, so it has to run on the UI thread;
            // from a worker thread it is marshalled with a blocking Invoke.
            if (!this.uiDispatcher.CheckAccess())
            {
                this.uiDispatcher.Invoke(new Action(() => this.SwitchToProfile(optionProfile)));
                return;
            }

            this.SwitchToProfile(optionProfile);
        }

        /// <summary>
        /// Activates the profile without checking anything.
        /// </summary>
        /// <param name="optionProfile">The option profile.</param>
        public void ActivateProfileWithoutCheck(ExtendedOptionProfile optionProfile)
        {
            if (optionProfile == null)
            {
                throw new ArgumentNullException(nameof(optionProfile));
            }

            // Bypasses the restart question and runs the activation command directly with only the
            // profile name.
            this.ActivateProfile(optionProfile.Name);
        }

        /// <summary>
        /// Sets the profile name as active or activates the dynamic profile.
        /// </summary>
        /// <param name="profileName">Name of the profile.</param>
        /// <exception cref="System.ArgumentException">Value cannot be null or whitespace. - profileName</exception>
        public void SetOrActivateProfile(string profileName)
        {
            if (string.IsNullOrWhiteSpace(profileName))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(profileName));
            }

            // Materialized once so the active profile and the dynamic profile both come from the
            // same snapshot.
            ExtendedOptionProfile[] profiles = this.optionProfileManager.GetProfiles().ToArray();
            // Single throws if no profile, or more than one, is marked active, so exactly one
            // active profile is a precondition.
            ExtendedOptionProfile activeProfile = profiles.Single(x => x.IsActive);
            // The dynamic profile may not exist, in which case null is passed to
            // CanActivateProfileWithoutRestart.
            ExtendedOptionProfile dynamicProfile = profiles.FirstOrDefault(x => x.Name == FeatureConstants.DynamicProfileName);
            // The packages are taken from the active profile, not from the dynamic one, despite
            // the variable name.
            IList<LandaliaOptionPackage> packagesInDynamicProfile = activeProfile.Options;

            // If any package of the active profile is planned for uninstall after restart (matched
            // by name and version string), or the switch needs a restart, only the name is stored
            // so the profile takes effect later instead of switching now.
            if (this.extensionManager.PlannedExtensionsToUninstallAfterRestart.Any(
                    x => packagesInDynamicProfile.Any(y => y.Name == x.ExtensionName && y.Version.ToString() == x.Version))
                    || !this.optionProfileManager.CanActivateProfileWithoutRestart(activeProfile, dynamicProfile))
            {
                this.activeProfileConfigurationAccessor.SetActiveOptionProfileName(profileName);
                return;
            }

            // The activation command runs on the UI thread, directly when already there and via a
            // blocking Invoke otherwise.
            if (this.uiDispatcher.CheckAccess())
            {
                this.ActivateProfile(FeatureConstants.DynamicProfileName);
                return;
            }

            this.uiDispatcher.Invoke(new Action(() => this.ActivateProfile(FeatureConstants.DynamicProfileName)));
        }

        /// <summary>
        /// Activates the profile.
        /// </summary>
        /// <param name="optionProfileName">Name of the option profile.</param>
        private void ActivateProfile(string optionProfileName)
        {
            // Activation goes through the registered SYRITIA command, so any handling attached to that
            // command also runs; the command info is looked up on every call.
            this.syritiaCommandManager.GetCommandInfo(FeatureConstants.ActivateProfileSyritiaCommandName)
                .Command.Execute(null, optionProfileName);
        }

        /// <summary>
        /// Switches to the profile.
        /// </summary>
        /// <param name="optionProfile">The profile.</param>
        private void SwitchToProfile(ExtendedOptionProfile optionProfile)
        {
            // Profiles are re-read here because the dispatched call may run after the state has
            // changed.
            ExtendedOptionProfile[] profiles = this.optionProfileManager.GetProfiles().ToArray();
            ExtendedOptionProfile currentProfile = profiles
                .Single(x => x.IsActive);
            // The name match ignores case; Single throws if the requested profile is missing or
            // the name matches more than one profile.
            ExtendedOptionProfile newProfile = profiles.Single(x => x.Name.Equals(optionProfile.Name, StringComparison.InvariantCultureIgnoreCase));

            // No question is asked when the switch works without a restart.
            if (!this.optionProfileManager.CanActivateProfileWithoutRestart(currentProfile, newProfile))
            {
                LandaliaMessageBoxResult messageBoxResult;
                // In automatic mode the dialog counts down for 5 seconds and defaults to Yes, so
                // an unattended tool switches and restarts on its own.
                if (this.profileSwitchConfigurationAccessor.GetConfiguration().IsAutomaticActivationEnabled)
                {
                    messageBoxResult = this.landaliaMessageBoxLauncher.Show(
                        Resources.ProfileSwitcherViewModel_RestartNeeded,
                        Resources.ProfileSwitcherViewModel_SwitchProfiles_Title,
                        LandaliaMessageBoxMessageType.Question,
                        LandaliaMessageBoxButton.YesNo,
                        TimeSpan.FromSeconds(5),
                        LandaliaMessageBoxButtons.Yes);
                }
                else
                {
                    messageBoxResult = this.landaliaMessageBoxLauncher.Show(
                        Resources.ProfileSwitcherViewModel_RestartNeeded,
                        Resources.ProfileSwitcherViewModel_SwitchProfiles_Title,
                        LandaliaMessageBoxMessageType.Question,
                        LandaliaMessageBoxButton.YesNo);
                }

                // Any answer other than Yes, including closing the dialog, keeps the current
                // profile.
                if (messageBoxResult != LandaliaMessageBoxResult.Yes)
                {
                    return;
                }
            }

            // Calls the public method, which checks for null again, rather than running the
            // command directly.
            this.ActivateProfileWithoutCheck(optionProfile);
        }
    }
}
