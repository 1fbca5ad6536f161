/*
 * Runs external programs and expands environment variables in strings.
 */
using BelneVel.DeploymentPackage.Logging;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Interface for starting processes and commands
    /// </summary>
    public interface IProcessStarter
    {
        /// <summary>
        /// Blocks until the process exits and returns an int; arguments and logger may be null, the
        /// file name may not.
        /// </summary>
        int StartProcessAndWaitForExit([NotNull] string fileName, [CanBeNull] string arguments, [CanBeNull] IOptionInstallationLogger logger);

        /// <summary>
        /// Returns nothing and does not wait; arguments default to null.
        /// </summary>
        void Start([NotNull] string fileName, [CanBeNull] string arguments = null);

        string ResolveEnvironmentVariables([NotNull] string input);
    }
}
