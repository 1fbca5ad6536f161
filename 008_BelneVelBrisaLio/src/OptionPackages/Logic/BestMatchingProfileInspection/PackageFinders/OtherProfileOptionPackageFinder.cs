/*
 * Looks up a requested option package in every profile except the dynamic one and accepts only an
 * exact name and version match. The lookup runs as a task started with Task.Factory.StartNew, with
 * cancellation checked before and after the search. A package that is not found yields null. The
 * finder reports Ordinal 1 and the OtherProfile source.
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
    /// This package finder tries to find a dependency in all profiles but the dynamic profile.
    /// </summary>
    public class OtherProfileOptionPackageFinder : IOptionPackageFinder
    {
        private readonly IOptionProfileManager optionProfileManager;

        public OtherProfileOptionPackageFinder([NotNull] IOptionProfileManager optionProfileManager)
        {
            this.optionProfileManager = optionProfileManager ?? throw new ArgumentNullException(nameof(optionProfileManager));
        }

        public int Ordinal => 1;

        public PackagePlace Source => PackagePlace.OtherProfile;

        public Task<PackageFindResult> FindPackage(OptionPackageInfo optionPackageInfo, CancellationToken cancellationToken)
        {
            if (optionPackageInfo == null) { throw new ArgumentNullException(nameof(optionPackageInfo)); }

            // The token is also given to StartNew, so if it is cancelled before the task starts,
            // the search never runs.
            return Task.Factory.StartNew(() => FindPackagePrivate(optionPackageInfo, cancellationToken), cancellationToken);
        }

        protected virtual LandaliaOptionPackage FindLandaliaOptionPackageWithName(OptionPackageInfo optionPackageInfo, System.Collections.Generic.IEnumerable<LandaliaOptionPackage> allOptionsFromOtherProfiles)
        {
            // Profiles are searched in the order GetProfiles returns them, so when several
            // profiles hold the same name and version, the package from the first one wins.
            return allOptionsFromOtherProfiles.FirstOrDefault(x => x.Name == optionPackageInfo.Name && x.Version == optionPackageInfo.Version);
        }

        protected virtual PackageFindResult CreatePackageFindResult(OptionPackageInfo optionPackageInfo, LandaliaOptionPackage foundPackage)
        {
            // Reports the requested version, which equals the found one because only an exact
            // version is accepted.
            return new PackageFindResult(foundPackage, Source, optionPackageInfo.Version);
        }

        private PackageFindResult FindPackagePrivate(OptionPackageInfo optionPackageInfo, CancellationToken cancellationToken)
        {
            // GetProfiles is called here, but the filtering and flattening are deferred until the
            // search below enumerates them.
            var allOptionsFromOtherProfiles = GetLandaliaOptionPackagesFromOtherProfilesThanDynamic();

            cancellationToken.ThrowIfCancellationRequested();

            var foundPackage = FindLandaliaOptionPackageWithName(optionPackageInfo, allOptionsFromOtherProfiles);

            cancellationToken.ThrowIfCancellationRequested();

            if (foundPackage == null)
            {
                return null;
            }

            return CreatePackageFindResult(optionPackageInfo, foundPackage);
        }

        private System.Collections.Generic.IEnumerable<LandaliaOptionPackage> GetLandaliaOptionPackagesFromOtherProfilesThanDynamic()
        {
            // Uses the same case-insensitive name test that the dynamic-profile finder uses to
            // pick its profile, so a profile is skipped here whenever its name matches there.
            return optionProfileManager.GetProfiles().Where(p => !p.Name.Equals(FeatureConstants.DynamicProfileName, StringComparison.InvariantCultureIgnoreCase)).SelectMany(x => x.Options);
        }
    }
}
