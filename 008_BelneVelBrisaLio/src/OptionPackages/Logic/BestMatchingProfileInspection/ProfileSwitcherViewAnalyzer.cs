using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
    /// <summary>
    /// Implementation of <see cref="IProfileSwitcherViewAnalyzer"/>. Provides methods used to detect if view should be displayed.
    /// </summary>
    /// <seealso cref="IProfileSwitcherViewAnalyzer"/>
    public class ProfileSwitcherViewAnalyzer : IProfileSwitcherViewAnalyzer
    {
        /// <summary>
        /// Stores the matching profile checker.
        /// </summary>
        [NotNull] private readonly IMatchingProfileChecker matchingProfileChecker;

        /// <summary>
        /// Stores the on demand option package repository manager.
        /// </summary>
        [NotNull] private readonly IOnDemandOptionPackageRepositoryManager onDemandOptionPackageRepositoryManager;

        /// <summary>
        /// Stores the option profile manager.
        /// </summary>
        [NotNull] private readonly IOptionProfileManager optionProfileManager;

        /// <summary>
        /// Stores the profile switch configuration accessor.
        /// </summary>
        private readonly IProfileSwitchConfigurationAccessor profileSwitchConfigurationAccessor;

        /// <summary>
        /// Stores the solution package provider.
        /// </summary>
        [NotNull] private readonly ISolutionPackageProvider solutionPackageProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileSwitcherViewAnalyzer" /> class.
        /// </summary>
        /// <param name="profileSwitchConfigurationAccessor">The profile switch configuration accessor.</param>
        /// <param name="solutionPackageProvider">The solution package provider.</param>
        /// <param name="matchingProfileChecker">The matching profile checker.</param>
        /// <param name="onDemandOptionPackageRepositoryManager">The on demand option package repository manager.</param>
        /// <param name="optionProfileManager">The option profile manager.</param>
        /// <exception cref="System.ArgumentNullException">
        /// The profileSwitchConfigurationAccessor of the project is null.
        /// or
        /// The solutionPackageProvider of the project is null.
        /// or
        /// The matchingProfileChecker of the project is null.
        /// or
        /// The onDemandOptionPackageRepositoryManager of the project is null.
        /// or
        /// The optionProfileManager of the project is null.
        /// </exception>
        public ProfileSwitcherViewAnalyzer(
            [NotNull] IProfileSwitchConfigurationAccessor profileSwitchConfigurationAccessor,
            [NotNull] ISolutionPackageProvider solutionPackageProvider,
            [NotNull] IMatchingProfileChecker matchingProfileChecker,
            [NotNull] IOnDemandOptionPackageRepositoryManager onDemandOptionPackageRepositoryManager,
            [NotNull] IOptionProfileManager optionProfileManager)
        {
            this.profileSwitchConfigurationAccessor = profileSwitchConfigurationAccessor ?? throw new ArgumentNullException(nameof(profileSwitchConfigurationAccessor));
            this.solutionPackageProvider = solutionPackageProvider ?? throw new ArgumentNullException(nameof(solutionPackageProvider));
            this.matchingProfileChecker = matchingProfileChecker ?? throw new ArgumentNullException(nameof(matchingProfileChecker));
            this.onDemandOptionPackageRepositoryManager = onDemandOptionPackageRepositoryManager ?? throw new ArgumentNullException(nameof(onDemandOptionPackageRepositoryManager));
            this.optionProfileManager = optionProfileManager ?? throw new ArgumentNullException(nameof(optionProfileManager));
        }

        /// <summary>
        /// Determines whether [is view should be displayed].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if view should be displayed; otherwise, <c>false</c>.
        /// </returns>
        public bool ViewShouldBeDisplayed()
        {
            // This copy of the configuration is only used for the inspection flag; the update
            // strategy is read again further down.
            var configuration = this.profileSwitchConfigurationAccessor.GetConfiguration();
            var requiredOptions = this.solutionPackageProvider.GetOptionsInCurrentProject().ToArray();
            var matchingProfiles = this.matchingProfileChecker.GetMatchingProfiles(requiredOptions);

            // The variable holds the negated flag, so it is true when the inspection is enabled.
            // The default configuration sets the flag to true, which hides the view.
            bool isBestProfileInspectionDisabled = !configuration.IsBestProfileInspectionDisabled;
            bool hasActiveProjectRequiredOptions = requiredOptions.Any();
            bool isActiveProfileNotMatching = !matchingProfiles.Any(profile => profile.IsActive);

            // Both operands are already computed, so the non-short-circuit & only combines them.
            var isOnlineViewVisible = isBestProfileInspectionDisabled & hasActiveProjectRequiredOptions;

            // Null filters are passed to ask for all installed options.
            var installedOptionPackages = this.optionProfileManager.GetOptions(null, null);
            var existInstalledOptionPackages = installedOptionPackages.Any();

            var existOnDemandRepository = this.onDemandOptionPackageRepositoryManager.OptionPackageRepositories.Any();

            // The view needs something to offer: either installed packages or at least one
            // on-demand repository.
            var result = isOnlineViewVisible && (existInstalledOptionPackages | existOnDemandRepository);

            // Under OnlyInform the view is offered even when the active profile already matches.
            if (this.profileSwitchConfigurationAccessor.GetConfiguration().UpdateStrategy ==
                OnDemandOptionPackageUpdateStrategy.OnlyInform)
            {
                return result;
            }

            // For the other strategy the view is only useful when the active profile is not among
            // the matching profiles.
            result &= isActiveProfileNotMatching;

            // All returns true on an empty list, so with no repositories the view also requires
            // the options to be installed already.
            var allRepositoriesLocalAndNotExist =
                    this.onDemandOptionPackageRepositoryManager.OptionPackageRepositories.All(
                        x => x.IsLocalRepository && !x.IsRepositoryExist);

            // When no repository can supply packages, the view is shown only if all required
            // options are installed locally.
            return allRepositoriesLocalAndNotExist ? result && this.matchingProfileChecker.AreOptionsInstalled(requiredOptions) : result;
        }
    }
}
