/*
 * Option package finders that look up a requested package only inside the profile named
 * FeatureConstants.DynamicProfileName. The base finder needs an exact name and version match and
 * reports the requested version. The sealed subclass accepts the first package with the same name
 * and an equal or higher version, and reports the version it found. Each lookup runs as a task
 * started with Task.Factory.StartNew. Cancellation is checked after the profile lookup and after
 * the search, and a null result means nothing was found.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.OptionHandling.DataContracts;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement.OptionPackageFinder;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.PackageFinders
{
    /// <summary>
    /// This package finder tries to find a dependency in the dynamic profile.
    /// </summary>
    public class DynamicProfileOptionPackageFinder : IOptionPackageFinder
    {
        private readonly IOptionProfileManager optionProfileManager;

        public DynamicProfileOptionPackageFinder([NotNull] IOptionProfileManager optionProfileManager)
        {
            this.optionProfileManager = optionProfileManager ?? throw new ArgumentNullException(nameof(optionProfileManager));
        }

        /// <summary>
        /// This finder reports 0; the other-profile finder reports 1.
        /// </summary>
        public int Ordinal => 0;

        public PackagePlace Source => PackagePlace.DynamicProfile;

        public Task<PackageFindResult> FindPackage(OptionPackageInfo optionPackageInfo, CancellationToken cancellationToken)
        {
            if (optionPackageInfo == null) { throw new ArgumentNullException(nameof(optionPackageInfo)); }

            // The token is also given to StartNew, so if it is cancelled before the task starts,
            // the task never runs and ends cancelled.
            return Task.Factory.StartNew(() => FindPackagePrivate(optionPackageInfo, cancellationToken), cancellationToken);
        }

        protected virtual PackageFindResult CreatePackageFindResult(OptionPackageInfo optionPackageInfo, LandaliaOptionPackage foundPackage)
        {
            // Reports the requested version, which equals the found one here because only an exact
            // version is accepted.
            return new PackageFindResult(foundPackage, Source, optionPackageInfo.Version);
        }

        protected virtual LandaliaOptionPackage FindPackageProtected(OptionPackageInfo optionPackageInfo, System.Collections.Generic.IEnumerable<LandaliaOptionPackage> optionsInDynamicProfile)
        {
            return optionsInDynamicProfile.FirstOrDefault(x => x.Name == optionPackageInfo.Name && x.Version == optionPackageInfo.Version);
        }

        private PackageFindResult FindPackagePrivate(OptionPackageInfo optionPackageInfo, CancellationToken cancellationToken)
        {
            // Picks the first profile whose name equals the dynamic profile name, ignoring case.
            var dynamicProfile = optionProfileManager.GetProfiles().FirstOrDefault(p => p.Name.Equals(FeatureConstants.DynamicProfileName, StringComparison.InvariantCultureIgnoreCase));

            // Raises OperationCanceledException inside the task, so a cancelled lookup ends as a
            // cancelled task instead of returning a result.
            cancellationToken.ThrowIfCancellationRequested();

            if (dynamicProfile == null)
            {
                // A missing dynamic profile yields null, the same as a package that is not found.
                return null;
            }

            var optionsInDynamicProfile = dynamicProfile.Options;
            var foundPackage = FindPackageProtected(optionPackageInfo, optionsInDynamicProfile);

            cancellationToken.ThrowIfCancellationRequested();

            if (foundPackage == null)
            {
                return null;
            }

            return CreatePackageFindResult(optionPackageInfo, foundPackage);
        }
    }

    /// <summary>
    /// Finds a dependency in the dynamic profile with the same or a newer version and reports the version that was found.
    /// </summary>
    public sealed class DynamicProfileOptionPackageFinderWithLatestVersionUpdateStrategy : DynamicProfileOptionPackageFinder
    {
        public DynamicProfileOptionPackageFinderWithLatestVersionUpdateStrategy([NotNull] IOptionProfileManager optionProfileManager) : base(optionProfileManager)
        {
        }

        protected override PackageFindResult CreatePackageFindResult(OptionPackageInfo optionPackageInfo, LandaliaOptionPackage foundPackage)
        {
            // Reports the found version, which can be higher than the requested one.
            return new PackageFindResult(foundPackage, Source, foundPackage.Version);
        }

        protected override LandaliaOptionPackage FindPackageProtected(OptionPackageInfo optionPackageInfo, System.Collections.Generic.IEnumerable<LandaliaOptionPackage> optionsInDynamicProfile)
        {
            // Example: for X 1.2, a profile holding X 1.0, X 1.5 and X 2.0 in that order skips 1.0
            // and returns 1.5. The first qualifying package wins, not the highest.
            return optionsInDynamicProfile.FirstOrDefault(x => x.Name == optionPackageInfo.Name && x.Version >= optionPackageInfo.Version);
        }
    }
}
