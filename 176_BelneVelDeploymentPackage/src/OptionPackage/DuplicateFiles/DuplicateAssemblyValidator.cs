/*
 * Supplies the duplicate check for SmartHmiPlugin files: only names matching "*.dll" are
 * considered, matches may be overridden, and the SmartHMI folder under the controller directory is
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
    /// Checks SmartHMI plugin assemblies against the SmartHMI folder and the whole tech package tree.
    /// </summary>
    internal class DuplicateAssemblyValidator : DuplicateValidator
    {
        public DuplicateAssemblyValidator(IEnumerable<IKopFileTargetProvider> kopFileTargetProviders) : base(kopFileTargetProviders)
        {
        }

        public override KopFileType KopFileTypeToCheck
        {
            get { return KopFileType.SmartHmiPlugin; }
        }

        public override Regex FilterRegex
        {
            // A new pattern instance is built on each access.
            get { return new Wildcard("*.dll"); }
        }

        protected override bool AllowOverride
        {
            // True here, as for inline forms but unlike driver object files.
            get { return true; }
        }

        protected override IEnumerable<DuplicateSearchFolder> GetDirectories(string krcDirectory, string techPackageDirectory)
        {
            // Only this folder is passed false as the second argument; the tech package folder
            // below is passed true.
            yield return new DuplicateSearchFolder(Path.Combine(krcDirectory, "SmartHMI"), false);
            yield return new DuplicateSearchFolder(techPackageDirectory, true);
        }
    }
}
