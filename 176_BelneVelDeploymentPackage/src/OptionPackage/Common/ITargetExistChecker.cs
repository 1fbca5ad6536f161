namespace BelneVel.DeploymentPackage.OptionPackage.Common
{
    /// <summary>
    /// Provides functionality to check if an option package file target exist.
    /// </summary>
    public interface ITargetExistChecker
    {
        /// <summary>
        /// Indicates if the target exist in the file system.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>True if target exist.</returns>
        bool TargetExist(string target);

        /// <summary>
        /// Resolves the path to file including environment variables.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>Returns the resolved path.</returns>
        string ResolvePath(string target);
    }
}
