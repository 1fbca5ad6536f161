using BelneVel.DeploymentPackage.OptionPackage.Dependencies;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Calls of <see cref="IDependencyChecker"/> that name the indentation depth.
    /// </summary>
    public static class DependencyCheckerExtensions
    {
        /// <summary>
        /// Lists the options that would become invalid, indented from <paramref name="depth"/> on.
        /// </summary>
        public static string GetInvalidOptionsText(this IDependencyChecker dependencyChecker, OptionPackageDependency dependencyHierarchy, int depth)
        {
            return dependencyChecker.GetInvalidOptionsText(dependencyHierarchy, level: depth);
        }
    }
}
