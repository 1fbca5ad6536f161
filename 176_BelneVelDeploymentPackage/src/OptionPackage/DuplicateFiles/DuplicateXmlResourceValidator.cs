/*
 * Configures the base duplicate search for KxrFiles named *.kxr: the DATA and USER\Data folders
 * under the KRC directory are searched flat, and the tech package directory is searched
 * recursively. With AllowOverride true, a match at the file's own target path is not reported.
 */
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
namespace BelneVel.DeploymentPackage.OptionPackage.DuplicateFiles
{
    internal class DuplicateXmlResourceValidator : DuplicateValidator
    {
        #region Ctor

        public DuplicateXmlResourceValidator(IEnumerable<IKopFileTargetProvider> kopFileTargetProviders) : base(kopFileTargetProviders)
        {
        }

        #endregion

        #region Properties

        #region Overrides of DuplicateValidator

        public override KopFileType KopFileTypeToCheck
        {
            get { return KopFileType.KxrFiles; }
        }

        public override Regex FilterRegex
        {
            // Creates a new Wildcard on every read.
            get { return new Wildcard("*.kxr"); }
        }

        #endregion

        protected override bool AllowOverride
        {
            get { return true; }
        }

        #endregion

        #region Methods

        protected override IEnumerable<DuplicateSearchFolder> GetDirectories(string krcDirectory, string techPackageDirectory)
        {
            yield return new DuplicateSearchFolder(Path.Combine(krcDirectory, "DATA"), false);
            yield return new DuplicateSearchFolder(Path.Combine(krcDirectory, "USER\\Data"), false);

            // Yielded even when the folder is missing; the base search then returns no matches for
            // it.
            yield return new DuplicateSearchFolder(techPackageDirectory, true);
        }

        #endregion
   }
}
