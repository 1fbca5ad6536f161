using System.Collections.Generic;

namespace BelneVel.Update.PackageUtils
{
    /// <summary>
    /// Each output kind has two overloads: one builds from a single project path, the other embeds
    /// a collection of package paths. Every method returns the path of the file it built.
    /// </summary>
    public interface IPackageBuildingLogic
    {
        /// <summary>
        /// Builds a package.
        /// </summary>
        /// <param name="source">The path of the project.</param>
        /// <param name="packageBuildingData">The <see cref="PackageBuildingData"/> object.</param>
        /// <returns>The path of the built package.</returns>
        string BuildPackage(string source, PackageBuildingData packageBuildingData);

        /// <summary>
        /// Builds a package.
        /// </summary>
        /// <param name="sources">The paths of the packages that are embedded to the package.</param>
        /// <param name="packageBuildingData">The <see cref="PackageBuildingData"/> object.</param>
        /// <returns>The path of the built package.</returns>
        string BuildPackage(ICollection<string> sources, PackageBuildingData packageBuildingData);

        /// <summary>
        /// Builds a job file.
        /// </summary>
        /// <param name="source">The path of the project.</param>
        /// <param name="jobBuildingData">The <see cref="JobBuildingData"/> object.</param>
        /// <returns>The path of the built job file.</returns>
        string BuildJobFile(string source, JobBuildingData jobBuildingData);

        /// <summary>
        /// Builds a job file.
        /// </summary>
        /// <param name="sources">the paths of the packages that are embedded to the job file.</param>
        /// <param name="jobBuildingData">The <see cref="JobBuildingData"/> object.</param>
        /// <returns>The path of the built job file.</returns>
        string BuildJobFile(ICollection<string> sources, JobBuildingData jobBuildingData);
    }
}
