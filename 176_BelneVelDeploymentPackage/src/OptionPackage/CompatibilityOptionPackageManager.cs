/*
 * Checks whether a package list already holds a compatible option package and picks the best
 * compatible one from a candidate list. Two versions are compatible when their first three fields
 * match, as rendered by ToString(MajorMinorBuild); the fourth field then acts as a patch level.
 * The class is static and holds no state. The only thing its two methods share is that three-field
 * constant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.OptionPackage;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    public static class CompatibilityOptionPackageManager
    {
        /// <summary>
        /// Number of version fields compared for compatibility; changing it changes what counts as
        /// the same release in both methods.
        /// </summary>
        private const int MajorMinorBuild = 3;

        public static bool NotContainsCompatibleOptionPackage(
            IEnumerable<FullOptionData> listOptionPackages,
            string uniqueIdentifier,
            BelneVel.Contracts.Version version)
        {
            if (listOptionPackages == null)
            {
                throw new ArgumentNullException("listOptionPackages");
            }

            if (string.IsNullOrEmpty(uniqueIdentifier))
            {
                throw new ArgumentNullException("uniqueIdentifier");
            }
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            return listOptionPackages.All(
                kop => kop.Name != uniqueIdentifier || kop.Name == uniqueIdentifier && kop.Version.ToString(MajorMinorBuild) != version.ToString(MajorMinorBuild) ||
                       (kop.Name == uniqueIdentifier && kop.Version.ToString(MajorMinorBuild) == version.ToString(MajorMinorBuild) && kop.Version.ToSystemVersion() < version.ToSystemVersion()));
        }

        public static LandaliaOptionPackage TakeCompatibleOptionPackage(
            IEnumerable<LandaliaOptionPackage> listOptionPackages,
            OptionData checkedOptionPackage)
        {
            if (listOptionPackages == null)
            {
                throw new ArgumentNullException("listOptionPackages");
            }
            if (checkedOptionPackage == null)
            {
                throw new ArgumentNullException("checkedOptionPackage");
            }
            // Reuses an existing array so the list is enumerated only once across the two lookups
            // below.
            LandaliaOptionPackage[] listOptionPackagesAsArray = listOptionPackages as LandaliaOptionPackage[] ?? listOptionPackages.ToArray();
            // An exact name and full-version match wins over any other patch level.
            LandaliaOptionPackage sameNameAndVersionOptionPackage = listOptionPackagesAsArray.FirstOrDefault(
                bo => bo.Name == checkedOptionPackage.Name && 
                      bo.Version.Equals(checkedOptionPackage.Version.ToSystemVersion()));

            if (sameNameAndVersionOptionPackage != null)
            {
                return sameNameAndVersionOptionPackage;
            }

            IEnumerable<LandaliaOptionPackage> highestPatchLevelOptionPackages = listOptionPackagesAsArray.Where(
                    bo => bo.Name == checkedOptionPackage.Name &&
                          bo.Version.ToString(MajorMinorBuild) == checkedOptionPackage.Version.ToString(MajorMinorBuild))
                .OrderByDescending(bo => bo.Version);

            return highestPatchLevelOptionPackages.FirstOrDefault();
        }
    }
}
