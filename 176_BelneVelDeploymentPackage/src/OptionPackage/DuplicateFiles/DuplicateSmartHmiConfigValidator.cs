/*
 * Supplies the duplicate-file rules for SmartHmiPlugin files whose names match the SmartHMI config
 * pattern, plugging into the base validator's search loop. The base class asks GetDirectories for
 * folders and compares file names case-insensitively inside each one, without subfolders here.
 * Because AllowOverride is true, a match that sits exactly at the file's own resolved target path
 * is not reported, so reinstalling a config over itself passes.
 */
using BelneVel.Common.Configuration;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.Installer.Helper;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace BelneVel.DeploymentPackage.OptionPackage.DuplicateFiles
{
    internal class DuplicateSmartHmiConfigValidator : DuplicateValidator
    {
        #region Ctor

        public DuplicateSmartHmiConfigValidator(IEnumerable<IKopFileTargetProvider> kopFileTargetProviders)
            : base(kopFileTargetProviders)
        {
        }

        #endregion

        #region Properties

        #region Overrides of DuplicateValidator

        public override KopFileType KopFileTypeToCheck
        {
            // Selects which container files the checker hands to this validator.
            get { return KopFileType.SmartHmiPlugin; }
        }

        public override Regex FilterRegex
        {
            get { return FileElementInfoFiltering.IsMatchSmartHmiConfigRegex; }
        }

        #endregion

        protected override bool AllowOverride
        {
            get { return true; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the directory to search for smart hmi config
        /// </summary>
        /// <returns>Path to the smart hmi config directory</returns>
        protected override IEnumerable<DuplicateSearchFolder> GetDirectories(string krcDirectory, string techPackageDirectory)
        {
            yield return new DuplicateSearchFolder(Path.Combine(krcDirectory, "SmartHMI"), false);

            // When the tech package folder is missing, only the SmartHMI folder under the KRC
            // directory is searched and the provider target folders are skipped.
            if (!Directory.Exists(techPackageDirectory))
                yield break;

            foreach (var months in KopFileTargetProviders)
            {
                // Each provider resolves the SmartHmiPlugin target folder from the current
                // application environment's KRC directory; folders that do not exist are not
                // yielded.
                var directory = months.GetTargetDirectory(KopFileTypeToCheck, ApplicationEnvironment.Current.KRCDirectory);

                if (Directory.Exists(directory))
                {
                    yield return new DuplicateSearchFolder(directory, false);
                }
            }
        }

        #endregion
    }
}
