using System.IO;

namespace BelneVel.DeploymentPackage.OptionPackage.Common
{
    /// <summary>
    /// Resolves the path of a target file.
    /// </summary>
    public class TargetExistsChecker : ITargetExistChecker
    {
        /// <summary>
        /// The controller target file resolver.
        /// </summary>
        private readonly BelneVel.AtomsServices.Interfaces.OptionHandling.ITargetFileResolver controllerTargetFileResolver;

        /// <summary>
        /// Initializes a new instance of the <see cref="TargetExistsChecker"/> class.
        /// </summary>
        /// <param name="krcDirectory">The KRC directory.</param>
        public TargetExistsChecker(string krcDirectory)
        {
            // Relative targets and variables in them are resolved against this controller
            // directory.
            this.controllerTargetFileResolver = new ControllerTargetFileResolver(krcDirectory);
        }

        /// <summary>
        /// Resolves the path of a target file, especially environment variables are considered.
        /// </summary>
        /// <param name="target">The original target path.</param>
        /// <returns>The whole path of the target file.</returns>
        public string ResolvePath(string target)
        {
            return this.controllerTargetFileResolver.ResolveAbsolutePath(target);
        }

        /// <summary>
        /// Determines whether the specified target exists.
        /// </summary>
        /// <param name="target">The original target path.</param>
        /// <returns>True if target exists, false otherwise.</returns>
        public bool TargetExist(string target)
        {
            // Only files count; a target that resolves to an existing directory is reported as
            // missing.
            return File.Exists(this.controllerTargetFileResolver.ResolveAbsolutePath(target));
        }
    }
}
