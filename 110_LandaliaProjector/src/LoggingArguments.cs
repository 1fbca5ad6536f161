/*
 * Declares the two logging switches, LogLevel (ll) and LogFile (lf); both stay null when not
 * given, which leaves logging unchanged.
 */
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
using Landalia.Logging;

namespace Landalia.Projector
{
    public class LoggingArguments
    {
        [Argument("LogLevel", "ll")]
        [HelpText("The log level that should be used.")]
        public LogLevel? LogLevel { get; set; }

        [Argument("LogFile", "lf")]
        [HelpText("The full path to the logfile that will be used by the logger.")]
        public string LogFile { get; set; }
    }
}
