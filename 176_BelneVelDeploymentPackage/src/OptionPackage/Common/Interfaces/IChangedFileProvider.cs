using System.Collections.Generic;

namespace BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces
{
    /// <summary>
    /// Defines an interface for a class which provides the changed user files of an option package.
    /// </summary>
    public interface IChangedFileProvider
    {
        /// <summary>
        /// Compares the user files of the given kop file.
        /// </summary>
        /// <param name="kopFilePath">The kop file path.</param>
        /// <returns>Returns the changed user files.</returns>
        IEnumerable<string> CompareUserfiles(string kopFilePath);
    }
}
