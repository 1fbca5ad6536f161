/*
 * Contract for a check that returns the duplicate files among a package's file entries; each
 * implementation exposes the KopFileType it handles and a filter regex.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage.DuplicateFiles
{
    internal interface IDuplicateFileValidator
    {
        KopFileType KopFileTypeToCheck { get; }

        Regex FilterRegex { get; }

        IEnumerable<string> GetDuplicateFiles(IEnumerable<FileElementInfo> files, string krcDirectory, string techPackageDirectory);
    }
}
