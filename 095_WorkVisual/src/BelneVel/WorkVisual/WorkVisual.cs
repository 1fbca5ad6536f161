/*
 * Starts the WPF desktop application, or installs prerequisites and exits when asked to on the
 * command line. In normal mode Main optionally turns on trace logging, runs a prerequisite check,
 * and only on success builds an ApplicationCore from a fixed configuration. It creates the WPF
 * Application object, copies missing environment variables into the process, and then hands the
 * arguments to the core's Run.
 */
using System.Linq;
using System.Windows;
using BelneVel.AFApplicationCore;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Logging;
using System;
using System.Reflection;
using BelneVel.AFApplicationCore.Prerequisites;
using BelneVel.CoreUtil.Configuration;
using Landalia.Logging;
using Landalia.Logging.Trace;
using LoggerFactory = Landalia.Logging.LoggerFactory;
// ReSharper disable CheckNamespace

namespace BelneVel.WorkVisual
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Applies only to assemblies and returns the constructor's string unchanged through
    /// PlatformVersion.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class AssemblyPlatformVersionAttribute : Attribute
    {
        public AssemblyPlatformVersionAttribute(string platformVersion)
        {
            PlatformVersion = platformVersion;
        }

        public string PlatformVersion { get; }
    }

    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            // The flag matches case-insensitively at any position, and null args skip it. This
            // mode never starts the user interface.
            if ((args != null) && args.Any(a => "installPrerequisites".Equals(a, StringComparison.InvariantCultureIgnoreCase)))
            {
                InstallPrerequisites();
                return;
            }

            if (AppSettings.Flag("AddTraceSourceLogging")) { LoggerFactory.Default.AddTraceLogger(); }

            // When the check returns false, Main returns without starting the application.
            if (PrerequisitesCheck.EnsureFulfilledPrerequisites())
            {
                RunWorkVisual(args);
            }
        }

        private static void InstallPrerequisites()
        {
            try
            {
                // Exit code 0 means the install succeeded and 1 means any exception was thrown.
                PrerequisitesCheck.InstallPrerequisites();
                Environment.Exit(0);
            }
            catch (Exception)
            {
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// The handler chooses which user and machine variables count as missing. Only this
        /// process's environment is changed, and errors are logged and ignored so startup
        /// continues.
        /// </summary>
        private static void RefreshEnvironmentVariablesForProcessEnvironment()
        {
            IEnvironmentHandler environmentHandler = new EnvironmentHandler();

            try
            {
                var processVariables = Environment.GetEnvironmentVariables(EnvironmentVariableTarget.Process);
                var userVariables = Environment.GetEnvironmentVariables(EnvironmentVariableTarget.User);
                var machineVariables = Environment.GetEnvironmentVariables(EnvironmentVariableTarget.Machine);

                var missingVariables = environmentHandler.GetMissingProcessEnvironmentVariables(processVariables, userVariables, machineVariables);

                foreach (var variable in missingVariables)
                {
                    Environment.SetEnvironmentVariable(variable.Key, variable.Value, EnvironmentVariableTarget.Process);
                }
            }
            catch (Exception e)
            {
                DebugLogger.WriteError("General", e);
            }
        }

        private static void RunWorkVisual(string[] args)
        {
            ApplicationConfiguration appConfig = new ApplicationConfiguration
            {
                IsMultiInstanceAllowed = false,
                OpenCommandName = "BrisaLio.File.OpenSolution",
                WpfResourcesUri = new Uri("/Resources/ApplicationResources.xaml", UriKind.Relative),
                UseOptionProfiles = true
            };
            ApplicationCore core = new ApplicationCore(appConfig);
            // Creating the Application instance makes it Application.Current for the AppDomain
            // before Run is called.
            new WorkVisual();

            // Runs before core.Run so the started application sees the added variables.
            RefreshEnvironmentVariablesForProcessEnvironment();
            core.Run(args);

            // On process exit, the core's ExitCode becomes the process exit code.
            AppDomain.CurrentDomain.ProcessExit += (o, e) =>
            {
                Environment.Exit((int)core.ExitCode);
            };
        }
    }

    public class WorkVisual : Application
    {
        public WorkVisual()
        {
	            Northwoods.GoXam.Diagram.LicenseKey = "YOUR_GOXAM_LICENSE_KEY";
        }
    }
}
