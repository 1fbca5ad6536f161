/*
 * Selects, from the packages found in other profiles, the newest package that has the requested
 * name and is at least the requested version. It does this by overriding two hooks of
 * OtherProfileOptionPackageFinder, and the result reports the found package's own version.
 */
using JetBrains.Annotations;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement.OptionPackageFinder;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.PackageFinders
{
    public sealed class OtherProfileOptionPackageFinderWithLatestVersionUpdateStrategy : OtherProfileOptionPackageFinder
    {
        public OtherProfileOptionPackageFinderWithLatestVersionUpdateStrategy(
            [NotNull] IOptionProfileManager optionProfileManager) : base(optionProfileManager)
        {
        }

        /// <inheritdoc />
        protected override PackageFindResult CreatePackageFindResult(OptionPackageInfo optionPackageInfo,
            LandaliaOptionPackage foundPackage)
        {
            // The version reported is the found package's version, not the requested one. It can
            // be newer than optionPackageInfo.Version.
            return new PackageFindResult(foundPackage, Source, foundPackage.Version);
        }

        /// <inheritdoc />
        protected override LandaliaOptionPackage FindLandaliaOptionPackageWithName(OptionPackageInfo optionPackageInfo,
            IEnumerable<LandaliaOptionPackage> allOptionsFromOtherProfiles)
        {
            // Example: a request for 1.2, with same-name candidates 1.1, 1.3 and 2.0, drops 1.1
            // and picks 2.0. If no candidate matches, the result is null.
            return allOptionsFromOtherProfiles.Where(x => x.Name == optionPackageInfo.Name && x.Version >= optionPackageInfo.Version)
                .OrderByDescending(x => x.Version)
                .FirstOrDefault();
        }
    }
}
