/*
 * Declares the arguments for running a script. The script path is required at index 0 and the
 * option profile is optional at index 1. The remaining arguments are a working directory, a script
 * mode and switches for waiting on a key, suppressing the automatic DTM scan and upgrading.
 * TrimQuotation on the two path arguments removes surrounding quotes, so quoted paths containing
 * spaces arrive without them.
 */
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
using Landalia.WorkVisual.Scripting;

namespace WorkVisual.ScriptRunner.Commands.ExecuteScript
{
    public class ExecuteScriptArguments
    {
        [Argument("ScriptPath", "p", Required = true, Index = 0, TrimQuotation = true)]
        [HelpText("The path to the script that should be executed.")]
        public string ScriptPath { get; set; }

        [Argument("ScriptWorkingDirectory", "swd", TrimQuotation = true)]
        [HelpText("The path to the working directory the script should get. By default the current working directory will be used.")]
        public string ScriptWorkingDirectory { get; set; }

        /// <summary>
        /// Keeps the ScriptMode default value when it is not given on the command line.
        /// </summary>
        [Argument("ScriptMode", "sm")]
        [HelpText("The script mode (Debug or Release). On \"Debug\" debugging symbols are available. The default value is Debug.")]
        public ScriptMode ScriptMode { get; set; }

        [HelpText("Specifies the option profile that should be loaded by the script runner. If not specified the default profile will be loaded.")]
        [Argument("OptionProfile", "profile", "op", Index = 1)]
        public string OptionProfile { get; set; }

        [Option("WaitForKey", "wfk")]
        public bool WaitForKey { get; set; }

        [Option("SuppressAutoDtmScan")]
        [HelpText("Indicate whether the automatic scan of installed DTM should be suppressed or not.")]
        public bool SuppressAutoDtmScan { get; set; }

        [Option("Upgrade")]
        public bool Upgrade { get; set; }
    }
}
