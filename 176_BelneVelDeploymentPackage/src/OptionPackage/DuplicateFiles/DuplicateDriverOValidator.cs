/*
 * Supplies the duplicate check for OFiles: only names matching "*.o" are considered, and these
 * files may not be overridden. The ROBOTER\Drivers folder under the controller directory is
 * searched, followed by the tech package directory.
 */
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace BelneVel.DeploymentPackage.OptionPackage.DuplicateFiles
{
    /// <summary>
    /// Checks driver object (.o) files against the controller's driver folder and the whole tech package tree.
    /// </summary>
    internal class DuplicateDriverOValidator : DuplicateValidator
    {
        public DuplicateDriverOValidator(IEnumerable<IKopFileTargetProvider> kopFileTargetProviders) : base(kopFileTargetProviders)
        {
        }

        public override KopFileType KopFileTypeToCheck
        {
            get { return KopFileType.OFiles; }
        }

        public override Regex FilterRegex
        {
            // A new pattern instance is built on each access.
            get { return new Wildcard("*.o"); }
        }

        protected override bool AllowOverride
        {
            // The only one of these three validators that returns false.
            get { return false; }
        }

        protected override IEnumerable<DuplicateSearchFolder> GetDirectories(string krcDirectory, string techPackageDirectory)
        {
            // The relative path is joined onto the controller directory; both folders are passed
            // true as the second argument.
            yield return new DuplicateSearchFolder(Path.Combine(krcDirectory, "ROBOTER\\Drivers"), true);
            yield return new DuplicateSearchFolder(techPackageDirectory, true);
        }
    }
}
