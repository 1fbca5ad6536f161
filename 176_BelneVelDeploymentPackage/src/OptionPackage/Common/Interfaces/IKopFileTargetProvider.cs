using BelneVel.DeploymentPackage.Installer;
using System.Collections.Generic;

namespace BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces
{
    /// <summary>
    /// Defines an interface for a class which provides a common way for kop files.
    /// </summary>
    public interface IKopFileTargetProvider
    {
        /// <summary>
        /// Gets the absolute com paths of the given list of <see cref="FileElementInfo"/>. 
        /// </summary>
        /// <param name="krcDirectory">The target landalia directory.</param>
        /// <returns>Returns the absolute paths of the com file installation. </returns>
        IEnumerable<string> GetAbsoluteComInstallFilePaths(string krcDirectory);

        /// <summary>
        /// Gets the target directory for the given <see cref="KopFileType"/> and <see cref="FileElementInfo"/>.
        /// </summary>
        /// <param name="kopFileType">The kop file type.</param>
        /// <param name="file">The kop file.</param>
        /// <param name="krcDirectory">The target landalia directory.</param>
        /// <returns>Returns the target directory.</returns>
        string GetTargetDirectory(KopFileType kopFileType, FileElementInfo file, string krcDirectory);

        /// <summary>
        /// Gets the target directory for the given <see cref="KopFileType"/> and <see cref="FileElementInfo"/>.
        /// </summary>
        /// <param name="kopFileType">The kop file type.</param>
        /// <param name="krcDirectory">The target landalia directory.</param>
        /// <returns>Returns the target directory.</returns>
        string GetTargetDirectory(KopFileType kopFileType, string krcDirectory);

        string GetTargetDirectory(KopFileType kopFileType);

        /// <summary>
        /// Gets <see cref="TemplateActionDefinition"/> from the given list of <see cref="FileElementInfo"/>. 
        /// </summary>
        /// <param name="krcDirectory">The target landalia directory.</param>
        /// <returns>Returns the found template action definitions. </returns>
        IEnumerable<TemplateActionDefinition> GetTemplateActionDefinitions(string krcDirectory);
    }
}
