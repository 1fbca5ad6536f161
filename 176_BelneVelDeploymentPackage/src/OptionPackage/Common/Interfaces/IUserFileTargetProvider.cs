/*
 * Declares how an option package's user files are mapped to a target path, a target directory and
 * relative directories under krcDirectory.
 */
using System.Collections.Generic;

namespace BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces
{
    public interface IUserFileTargetProvider
    {
        string GetKrcTargetPathForUserFile(string sourceFilePath, string krcDirectory);

        List<string> GetRelativeDirectories(string fullDirectoryPath, string folderName);

        string GetTargetDirectoryForUserFiles(string sourceFilePath, string krcDirectory);
    }
}
