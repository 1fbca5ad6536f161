namespace BelneVel.DeploymentPackage.OptionPackage
{
    using System;
    using System.Diagnostics;

    using JetBrains.Annotations;

    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.DeploymentPackage.Installer.Implementation;
    using BelneVel.DeploymentPackage.Logging;

    /// <summary>
    ///     Handles the process start
    /// </summary>
    public class ProcessStarter : IProcessStarter
    {
        [CanBeNull]
        private readonly IConsoleTool consoleTool;

        /// <summary>
        ///     Creates a new instance of <see cref="ProcessStarter" />
        /// </summary>
        /// <param name="consoleTool">The console tool for logging</param>
        public ProcessStarter([CanBeNull] IConsoleTool consoleTool)
        {
            this.consoleTool = consoleTool;
        }

        /// <summary>
        ///     Starts the specified process.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="arguments">The arguments.</param>
        public void Start(string fileName, string arguments)
        {
            Process.Start(fileName, arguments);
        }

        /// <summary>
        ///     Starts the process and waits for exit.
        /// </summary>
        /// <param name="fileName">Filename of the process.</param>
        /// <param name="arguments">Arguments of the process.</param>
        /// <param name="logger">The logger.</param>
        /// <returns>Exit code of the process.</returns>
        public int StartProcessAndWaitForExit(string fileName, string arguments, IOptionInstallationLogger logger)
        {
            PackageInstallationLogger.Log(logger, LoggingCategory.Info, "Starting process '{0} {1}'", 0, fileName, arguments);
            // No window or output redirection is set, so the process runs with default shell start
            // settings.
            var process = new Process {StartInfo = {FileName = fileName, Arguments = arguments}};
            var time = new Stopwatch();
            time.Start();
            process.Start();
            // Blocks with no timeout until the process ends.
            process.WaitForExit();
            time.Stop();
            if (logger != null)
            {
                PackageInstallationLogger.Log(logger, LoggingCategory.Info, "Process '{0} {1}' took {2:N1} s and exited with exitcode {3}", 0, fileName, arguments, time.Elapsed.TotalSeconds, process.ExitCode);
            }

            // Reports to the console only when a console tool was given; the constructor accepts
            // null.
            if (this.consoleTool != null)
            {
                var installationTookExitcode = @"Installation took {0:N1} s and exited with exitcode {1}".FormatInvariant(time.Elapsed.TotalSeconds, process.ExitCode);
                this.consoleTool.WriteLine(installationTookExitcode);
            }

            return process.ExitCode;
        }

        /// <summary>
        ///     Resolves the environment variables.
        /// </summary>
        /// <param name="input">The input to resolve.</param>
        /// <returns>Resolved input value</returns>
        public string ResolveEnvironmentVariables(string input)
        {
            return Environment.ExpandEnvironmentVariables(input);
        }
    }
}
