/*
 * Holds the logging options that Program maps from the command line before the application runs.
 */
using ConsoLovers.ConsoleToolkit.Core;
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.Logging.NLog;
using Landalia.Logging.Trace;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;

namespace WorkVisual.ScriptRunner
{
	public class LoggingArguments
	{
		/// <summary>
		/// Nullable so that an absent argument stays null. LogfileManager then uses Info for the
		/// file and leaves existing rules alone.
		/// </summary>
		[Argument("LogLevel", "ll")]
		[HelpText("The log level that should be used.")]
		public Landalia.Logging.LogLevel? LogLevel { get; set; }

		[Argument("LogFile", "lf")]
		[HelpText("The full path to the logfile that will be used by the logger.")]
		public string LogFile { get; set; }

		[Option("NoLogo")]
		public bool NoLogo { get; set; }
	}
}
