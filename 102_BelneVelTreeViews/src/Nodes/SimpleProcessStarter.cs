/*
 * Starts external programs through System.Diagnostics.Process, either without waiting or blocking
 * until exit to return the exit code. It also expands environment variable references in a string.
 */
namespace BelneVel.TreeViews.Nodes
{
    using System.Diagnostics;

    using BelneVel.DeploymentPackage.Logging;
    using BelneVel.DeploymentPackage.OptionPackage;

    /// <summary>
    /// Defines the <see cref="SimpleProcessStarter" />
    /// </summary>
    internal class SimpleProcessStarter : IProcessStarter
    {
        /// <summary>
        /// Starts the given filename and the arguments
        /// </summary>
        /// <param name="fileName">The filename<see cref="string"/></param>
        /// <param name="arguments">The arguments<see cref="string"/></param>
        public void Start(string fileName, string arguments)
        {
            // Returns as soon as the process is launched; its outcome is not observed.
            Process.Start(fileName, arguments);
        }

        public int StartProcessAndWaitForExit(string fileName, string arguments, IOptionInstallationLogger logger)
        {
            // Blocks the calling thread until the process ends; the Process object is disposed
            // when the using block exits.
            using (var process = Process.Start(fileName, arguments))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>
        /// Tokens such as %TEMP% are replaced by their values; names that are not defined are left
        /// unchanged.
        /// </summary>
        public string ResolveEnvironmentVariables(string input) => System.Environment.ExpandEnvironmentVariables(input);
    }
}
