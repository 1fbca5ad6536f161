using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using System.Collections.Generic;
using System.IO;

namespace BelneVel.DeploymentPackage.OptionPackage.DuplicateFiles
{
    /// <summary>
    /// Works out where a package file is installed to, so a validator can tell the file it will
    /// replace from a real duplicate.
    /// </summary>
    internal static class DuplicateValidatorHelper
    {
        /// <summary>
        /// The target of the first provider that names a target directory for the file; null when none does.
        /// </summary>
        internal static string GetTargetFilePath(IEnumerable<IKopFileTargetProvider> kopFileTargetProviders, KopFileType kopFileType, FileElementInfo file, string krcDirectory)
        {
            foreach (var provider in kopFileTargetProviders)
            {
                var targetDirectory = provider.GetTargetDirectory(kopFileType, file, krcDirectory);
                if (!string.IsNullOrEmpty(targetDirectory))
                {
                    return Path.Combine(targetDirectory, Path.GetFileName(file.SourceFilePath));
                }
            }

            return null;
        }
    }
}
