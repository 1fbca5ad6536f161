/*
 * Declares three checks for option packages. One checks a package file against an expected name
 * and version. One checks a single package against the packages already in a profile. One checks a
 * whole set of packages and returns one result per finding.
 */
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    public interface ILandaliaOptionPackageValidator
    {
        /// <summary>
        /// The out package is annotated as possibly null, so check it before use.
        /// </summary>
        bool IsValid([NotNull] string packagePath, [NotNull] LandaliaOptionPackageName expectedName,
                     [NotNull] System.Version expectedVersion, [CanBeNull] out LandaliaOptionPackage optionPackage);

        LandaliaOptionPackageValidationResult IsValidPackageForProfile(
            [NotNull] LandaliaOptionPackage optionPackage, [NotNull] System.Collections.Generic.IEnumerable<LandaliaOptionPackage> packagesInProfile);
        System.Collections.Generic.IEnumerable<LandaliaOptionPackageValidationResult> IsValidProfile(
            [NotNull] System.Collections.Generic.IEnumerable<LandaliaOptionPackage> optionPackages);

    }
}
