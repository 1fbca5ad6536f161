/*
 * Decides, each time ShowProfileSwitcherDialog runs, whether and how to put an option profile in
 * place for the options the current project uses. It may activate the matching profile with the
 * fewest options, offer automatic creation of the dynamic profile, or show a switcher view and
 * activate the profile chosen there. The public entry point reads the persisted profile switch
 * configuration, clears the one-shot dialog flag and hands over to the private decision chain. Its
 * finally block disconnects the on-demand repositories, purges them unless profile creation is to
 * finish after a restart, and clears the automatic-creation flag. Every reset helper re-reads the
 * stored configuration, changes only its own flags and writes it back.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.OptionHandling.DataContracts;
using BelneVel.CoreUtil.Windows;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement;
using BelneVel.BrisaLio.OptionPackages.Views.BestMatchingProfileInspection;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
    public class BestMatchingProfileInspectionManager : IBestMatchingProfileInspectionManager
    {
        private readonly IBestMatchingProfileInspectionViewManager bestMatchingProfileInspectionViewManager;
        private readonly IMatchingProfileChecker matchingProfileChecker;
        private readonly IOnDemandOptionPackageRepositoryManager onDemandOptionPackageRepositoryManager;
        private readonly IProfileActivator profileActivator;
        private readonly IProfileSwitchConfigurationAccessor profileSwitchConfigurationAccessor;
        private readonly IProfileSwitcherViewAnalyzer profileSwitcherViewAnalyzer;
        private readonly ISolutionPackageProvider solutionPackageProvider;

        public BestMatchingProfileInspectionManager([NotNull] IProfileSwitchConfigurationAccessor profileSwitchConfigurationAccessor, [NotNull] ISolutionPackageProvider solutionPackageProvider, [NotNull] IMatchingProfileChecker matchingProfileChecker, [NotNull] IProfileActivator profileActivator, [NotNull] IBestMatchingProfileInspectionViewManager bestMatchingProfileInspectionViewManager, [NotNull] IOnDemandOptionPackageRepositoryManager onDemandOptionPackageRepositoryManager,
                                                    [NotNull] IProfileSwitcherViewAnalyzer profileSwitcherViewAnalyzer)
        {
            this.profileSwitchConfigurationAccessor = profileSwitchConfigurationAccessor ?? throw new ArgumentNullException(nameof(profileSwitchConfigurationAccessor));
            this.solutionPackageProvider = solutionPackageProvider ?? throw new ArgumentNullException(nameof(solutionPackageProvider));
            this.matchingProfileChecker = matchingProfileChecker ?? throw new ArgumentNullException(nameof(matchingProfileChecker));
            this.profileActivator = profileActivator ?? throw new ArgumentNullException(nameof(profileActivator));
            this.bestMatchingProfileInspectionViewManager = bestMatchingProfileInspectionViewManager ?? throw new ArgumentNullException(nameof(bestMatchingProfileInspectionViewManager));
            this.onDemandOptionPackageRepositoryManager = onDemandOptionPackageRepositoryManager ?? throw new ArgumentNullException(nameof(onDemandOptionPackageRepositoryManager));
            this.profileSwitcherViewAnalyzer = profileSwitcherViewAnalyzer ?? throw new ArgumentNullException(nameof(profileSwitcherViewAnalyzer));
        }

        public void ShowProfileSwitcherDialog([NotNull] IUiDispatcher uiDispatcher)
        {
            if (uiDispatcher == null) { throw new ArgumentNullException(nameof(uiDispatcher)); }

            // Declared outside the try so the finally block can see it; if GetConfiguration
            // throws, it stays null and the purge is skipped, while the disconnect and the flag
            // reset still run.
            ProfileSwitchConfiguration profileSwitchConfiguration = null;
            try
            {
                profileSwitchConfiguration = profileSwitchConfigurationAccessor.GetConfiguration();

                // Under the SelectedGreater strategy, NotShowDialogOnce suppresses the flow
                // exactly once: the flag is cleared and nothing is shown, so the next call goes
                // through normally.
                if (profileSwitchConfiguration.UpdateStrategy == OnDemandOptionPackageUpdateStrategy.SelectedGreater && profileSwitchConfiguration.NotShowDialogOnce)
                {
                    ResetNotShowDialogSetting();
                    return;
                }

                // Cleared before the flow starts, so a one-shot suppression set under another
                // strategy has no effect and does not carry over to a later call.
                ResetNotShowDialogSetting();
                ShowProfileSwitcherDialogPrivate(uiDispatcher);
            }
            finally
            {
                onDemandOptionPackageRepositoryManager.DisconnectRepositories();
                // This tests the snapshot read at the start of the call, so a
                // FinishProfileCreationAfterRestart that was true then still skips the purge even
                // though ResetConfiguration has since cleared it in storage.
                if (profileSwitchConfiguration != null && !profileSwitchConfiguration.FinishProfileCreationAfterRestart)
                {
                    onDemandOptionPackageRepositoryManager.Purge();
                }

                // Runs on every exit, including the early return and exceptions from the dialog
                // flow, so IsDynamicProfileCreationAutomatic is cleared after each call.
                ResetAutomaticProfileCreationConfiguration();
            }
        }

        public bool IsDialogShouldBeDisplayed => profileSwitcherViewAnalyzer.ViewShouldBeDisplayed();

        private IOnDemandProfileCreationViewManager OnDemandProfileCreationViewManager => bestMatchingProfileInspectionViewManager.OnDemandProfileCreationViewManager;

        private IProfileSwitcherViewManager ProfileSwitcherViewManager => bestMatchingProfileInspectionViewManager.ProfileSwitcherViewManager;

        /// <summary>
        /// With SelectedGreater, matching is skipped and only on-demand creation is considered;
        /// otherwise the matching profile with the fewest options wins.
        /// </summary>
        private void AutomaticProfileActivation(IUiDispatcher uiDispatcher, ProfileSwitchConfiguration profileSwitchConfiguration)
        {
            if (profileSwitchConfiguration.UpdateStrategy == OnDemandOptionPackageUpdateStrategy.SelectedGreater)
            {
                AutoOnDemandProfileCreation(profileSwitchConfiguration);
                return;
            }

            var optionsInProject = solutionPackageProvider.GetOptionsInCurrentProject();
            // Example: the project uses A and B, and the profiles are P1{A,B,C} and P2{A,B,C,D,E}.
            // Both contain A and B, so P1 with 3 options is activated. OrderBy is stable, so on a
            // tie the profile listed first by the checker wins.
            var matchingProfileWithLeastPackages = matchingProfileChecker.GetMatchingProfiles(optionsInProject).OrderBy(x => x.Options.Count).FirstOrDefault();
            if (matchingProfileWithLeastPackages != null)
            {
                uiDispatcher.Invoke(new Action(() => { profileActivator.ActivateProfile(matchingProfileWithLeastPackages); }));
            }
            else
            {
                // No profile holds all of the project's options, so the code falls back to
                // automatic creation, which may still do nothing.
                AutoOnDemandProfileCreation(profileSwitchConfiguration);
            }
        }

        private void AutoOnDemandProfileCreation(ProfileSwitchConfiguration profileSwitchConfiguration)
        {
            // This flag is the only gate here; the project-option check follows in
            // ShowAutomaticDynamicProfileCreationView.
            if (!profileSwitchConfiguration.IsAutomaticOnDemandProfileCreationEnabled)
            {
                return;
            }

            ShowAutomaticDynamicProfileCreationView();
        }

        /// <summary>
        /// Re-reads the stored configuration instead of using a caller's snapshot, so flags written
        /// by the other reset helpers earlier in the same call are not overwritten.
        /// </summary>
        private void ResetAutomaticProfileCreationConfiguration()
        {
            var profileSwitchConfiguration = profileSwitchConfigurationAccessor.GetConfiguration();
            profileSwitchConfiguration.IsDynamicProfileCreationAutomatic = false;
            profileSwitchConfigurationAccessor.WriteConfiguration(profileSwitchConfiguration);
        }

        /// <summary>
        /// Clears both triggers of the automatic-creation path before that path runs, so it runs
        /// once per setting.
        /// </summary>
        private void ResetConfiguration()
        {
            var profileSwitchConfiguration = profileSwitchConfigurationAccessor.GetConfiguration();
            profileSwitchConfiguration.FinishProfileCreationAfterRestart = false;
            profileSwitchConfiguration.CreateDynamicProfileAutomatically = false;
            profileSwitchConfigurationAccessor.WriteConfiguration(profileSwitchConfiguration);
        }

        private void ResetNotShowDialogSetting()
        {
            var profileSwitchConfiguration = profileSwitchConfigurationAccessor.GetConfiguration();
            profileSwitchConfiguration.NotShowDialogOnce = false;
            profileSwitchConfigurationAccessor.WriteConfiguration(profileSwitchConfiguration);
        }

        private void ShowAutomaticDynamicProfileCreationView()
        {
            var options = solutionPackageProvider.GetOptionsInCurrentProject();
            // A project that references no options shows nothing. The dialog call is not routed
            // through the UI dispatcher.
            if (options.Any())
            {
                OnDemandProfileCreationViewManager.ShowAutomaticProfileCreationDialog();
            }
        }

        private void ShowAutomaticProfileCreationView(IUiDispatcher uiDispatcher)
        {
            var options = solutionPackageProvider.GetOptionsInCurrentProject();
            // The options are materialized once, so the emptiness test and the matching work on
            // the same snapshot.
            var optionPackagesInSolution = options.ToArray();
            if (!optionPackagesInSolution.Any())
            {
                return;
            }

            // An exact match is a profile that holds all of the project's options and has exactly
            // as many options, for example {A,B} for a project using A and B. Only the first exact
            // match is examined.
            var exactMatchingProfile = matchingProfileChecker.GetExactMatchingProfiles(optionPackagesInSolution).FirstOrDefault();
            // Only the dynamic profile is activated directly; another exact match, or none, leads
            // to the creation view.
            if (exactMatchingProfile != null && exactMatchingProfile.Name.Equals(FeatureConstants.DynamicProfileName, StringComparison.InvariantCultureIgnoreCase))
            {
                uiDispatcher.Invoke(new Action(() => { profileActivator.ActivateProfile(exactMatchingProfile); }));
            }
            else
            {
                ShowAutomaticDynamicProfileCreationView();
            }
        }

        private void ShowProfileSwitcherDialogPrivate(IUiDispatcher uiDispatcher)
        {
            var profileSwitchConfiguration = profileSwitchConfigurationAccessor.GetConfiguration();
            // The restart and automatic-creation flags take priority and bypass the analyzer's
            // display check below.
            if (profileSwitchConfiguration.FinishProfileCreationAfterRestart || profileSwitchConfiguration.CreateDynamicProfileAutomatically)
            {
                ResetConfiguration();
                ShowAutomaticProfileCreationView(uiDispatcher);
                return;
            }

            if (!IsDialogShouldBeDisplayed)
            {
                return;
            }

            if (profileSwitchConfiguration.IsAutomaticActivationEnabled)
            {
                AutomaticProfileActivation(uiDispatcher, profileSwitchConfiguration);
                return;
            }

            // Activation happens only when ShowProfileSwitcherView returns true; the profile is
            // then read from the view model's current selection.
            if (ProfileSwitcherViewManager.ShowProfileSwitcherView())
            {
                // Off the UI thread, the activation is marshalled through Invoke; on it, the call
                // is made directly. Unlike the automatic paths, this one uses
                // ActivateProfileWithoutCheck.
                if (uiDispatcher.CheckAccess())
                {
                    profileActivator.ActivateProfileWithoutCheck(ProfileSwitcherViewManager.ViewModel.SelectedProfile.Profile);
                }
                else
                {
                    uiDispatcher.Invoke(new Action<ExtendedOptionProfile>(profileActivator.ActivateProfileWithoutCheck), ProfileSwitcherViewManager.ViewModel.SelectedProfile.Profile);
                }
            }
        }
    }
}
