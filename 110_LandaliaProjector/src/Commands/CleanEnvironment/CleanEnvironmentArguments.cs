/*
 * Command-line switches for the clean-environment command: wait for a key before exit, only log
 * what would be deleted, or write the cleaning rules out to a file instead of cleaning.
 */
namespace Landalia.Projector.Commands.CleanEnvironment
{
    using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

    public class CleanEnvironmentArguments
    {
        [Option("WaitForKey", "wfk", Required = false)]
        [HelpText("Waits before exiting the application for a key press.")]
        public bool WaitForKey { get; set; }

        [Option("Simulate", "s", Required = false)]
        [HelpText("Just simulates the cleaning and logs the performed actions.")]
        public bool Simulate { get; set; }

        [Option("Export", "e", Required = false)]
        [HelpText("Exports the cleaning rules to make them customizable")]
        public bool Export { get; set; }
    }
}
