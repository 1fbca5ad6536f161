/*
 * Supplies the duplicate check for UserTechFiles: only names matching "*.kfd" are considered,
 * matches may be overridden, and the TP folder under the controller directory is searched,
 * followed by the tech package directory.
 */
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace BelneVel.DeploymentPackage.OptionPackage.DuplicateFiles
{
    /// <summary>
    /// Checks inline form (.kfd) files against the controller's TP folder and the whole tech package tree.
    /// </summary>
    internal class DuplicateInlineFormValidator : DuplicateValidator
    {
        public DuplicateInlineFormValidator(IEnumerable<IKopFileTargetProvider> kopFileTargetProviders) : base(kopFileTargetProviders)
        {
        }

        public override KopFileType KopFileTypeToCheck
        {
            get { return KopFileType.UserTechFiles; }
        }

        public override Regex FilterRegex
        {
            // A new pattern instance is built on each access.
            get { return new Wildcard("*.kfd"); }
        }

        protected override bool AllowOverride
        {
            // True here, as for SmartHMI plugins.
            get { return true; }
        }

        protected override IEnumerable<DuplicateSearchFolder> GetDirectories(string krcDirectory, string techPackageDirectory)
        {
            // Both folders are passed true as the second argument, the same as for driver object
            // files.
            yield return new DuplicateSearchFolder(Path.Combine(krcDirectory, "TP"), true);
            yield return new DuplicateSearchFolder(techPackageDirectory, true);
        }
    }
}
