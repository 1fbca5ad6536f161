/*
 * Describes the command-line input for installing, uninstalling and listing option packages, and
 * runs that work by passing the whole argument object to the executor's InstallKops inside the
 * application core's Run call. Install paths and uninstall names each arrive as one
 * semicolon-separated string. The help texts say that /install and /uninstall cannot be combined,
 * but nothing in this file enforces that or splits the strings. The core is created lazily on the
 * first ApplicationCore read.
 */
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

namespace WorkVisual.ScriptRunner.Commands.KopManager
{
    public class InstallKopArguments
    {
        [Argument("install", "i")]
        [HelpText("Paths to LANDALIA OptionPackges (*.kop) that should be installed. " +
            "Separate more KOP file names with semicolon. " +
            "If 'KopPaths' is an existing directory \"all *.kop files inside that directory " +
            "are installed non-recursively. Packages with different versions will be up- or " +
            "downgraded automatically." +
            "This argument cannot be combined with the argument /uninstall.", Priority = 800)]
        public string KopInstallPaths { get; set; }

        [Argument("uninstall", "u")]
        [HelpText("Names of option packages (without version) that should be uninstalled. " +
            "Separate more KOP names with semicolon. " +
            "Dependent option packages will be also uninstalled. " +
            "This argument cannot be combined with the argument /install.", Priority = 800)]
        public string UninstallKops { get; set; }

        [Option("show", "s")]
        [HelpText("Shows all installed LANDALIA OptionPackages in the current profile. " +
            "Can be combined with /uninstall or /install.", Priority = 800)]
        public bool ShowKops { get; set; }

        [Option("WaitForKey", "wfk")]
        public bool WaitForKey { get; set; }

        [Option(nameof(SuppressAutoDtmScan))]
        [HelpText("Indicate whether the automatic scan of installed DTM should be suppressed or not.")]
        public bool SuppressAutoDtmScan { get; set; }
    }

    public class InstallKopCommand : ICommand<InstallKopArguments>
    {
        private ScriptRunnerApplicationCore applicationCore;
        public InstallKopArguments Arguments { get; set; }

        public ScriptRunnerApplicationCore ApplicationCore
        {
            // The null-coalescing assignment creates the core once; every later get returns the
            // cached instance.
            get { return applicationCore ?? (applicationCore = new ScriptRunnerApplicationCore()); }
        }

        public void Execute()
        {
            // Unhandled arguments are checked before the core is created or run.
            UnhandledArguments.EnsureEmpty();
            // ShowKops, WaitForKey and SuppressAutoDtmScan are not inspected here; they travel to
            // InstallKops inside the same arguments object.
            ApplicationCore.Run(executor => executor.InstallKops(Arguments));
        }
    }
}
