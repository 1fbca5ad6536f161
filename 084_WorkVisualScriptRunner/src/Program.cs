/*
 * Starts the console tool. It echoes each raw argument, configures logging from those same
 * arguments, prints the logo unless NoLogo is set, then hands control to
 * ScriptExecutorApplication. Args keeps the raw array for error reporting later.
 */
using System;

using ConsoLovers.ConsoleToolkit.Core;
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

using Landalia.Logging;
using Landalia.Logging.NLog;
using Landalia.Logging.Trace;

namespace WorkVisual.ScriptRunner
{
    /// <summary>
    /// Provides the entry point for the script runner application.
    /// </summary>
    static class Program
    {
        internal static string[] Args { get; private set; }

        [STAThread]
        internal static void Main(string[] args)
        {
            Args = args;

            foreach (string arg in args)
            {
                System.Console.WriteLine(arg);
            }

            // Logging is set up before the logo and the application so the level and file target
            // apply to all later output.
            if (!ManageLoggerSetting(args).NoLogo)
            {
                ScriptExecutorApplication.PrintLogo();
            }

            ConsoleApplicationManager.For<ScriptExecutorApplication>().Run(GetArgsOrHelp(args));
        }

        private static string GetArgsOrHelp(string[] args)
        {
            // With arguments, the whole process command line, executable included, goes to the
            // toolkit as one string. With none, -? makes it show help.
            if (args.Length != 0)
            {
                return Environment.CommandLine;
            }

            return "-?";
        }

        private static LoggingArguments ManageLoggerSetting(string[] args)
        {
            var loggerFactory = LoggerFactory.Default.AddNLog();

            try
            {
                // Only the logging arguments are mapped here; the application parses the full
                // command line again itself.
                LoggingArguments loggingArguments = new CommandLineEngine().Map<LoggingArguments>(args);

                if (loggingArguments.LogLevel == Landalia.Logging.LogLevel.Trace || loggingArguments.LogLevel == Landalia.Logging.LogLevel.Debug)
                {
                    loggerFactory.AddTraceLogger();
                }

                LogfileManager.AddLogfileTarget(loggingArguments.LogFile, loggingArguments.LogLevel);
                return loggingArguments;
            }
            catch (Exception ex)
            {
                // Any parse or setup failure is logged and defaults are returned, so the logo
                // still prints and the application still runs.
                LoggerFactory.GetLogger<LoggingArguments>().Error("Error in logging command line arguments.", ex);
                return new LoggingArguments();
            }
        }
    }
}
