/*
 * The console application that the toolkit runs with ScriptRunnerArguments, turning exceptions
 * into log output. HandleException gives security and invalid-argument errors their own guidance
 * and lets the base class try every other exception. Whatever the base leaves unhandled is logged,
 * as a framed block when debug logging is on. Arguments the toolkit cannot map are collected in
 * UnhandledArguments.Instance.
 */
using System;
using System.Security;
using ConsoLovers.ConsoleToolkit.Core;
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
using JetBrains.Annotations;
using Landalia.Logging;

namespace WorkVisual.ScriptRunner
{
	[ConsoleWindowTitle("WorkWisual script runner")]
	internal class ScriptExecutorApplication : ConsoleApplication<ScriptRunnerArguments>
	{
		private readonly ILogger logger = LoggerFactory.GetLogger<ScriptExecutorApplication>();

		public ScriptExecutorApplication([NotNull] ICommandLineEngine commandLineEngine) : base(commandLineEngine)
		{
		}

		public static void PrintLogo()
		{
			var c = new ConsoleProxy();
			c.WriteLine(@" _       __      _    __   _____              _         __   ____    ", ConsoleColor.Blue);
			c.WriteLine(@"| |     / /____ | |  / /  / ___/ _____ _____ (_)____   / /_ / __ \ __  __ ____   ____   ___   _____", ConsoleColor.Blue);
			c.WriteLine(@"| | /| / // __ \| | / /   \__ \ / ___// ___// // __ \ / __// /_/ // / / // __ \ / __ \ / _ \ / ___/", ConsoleColor.Blue);
			c.WriteLine(@"| |/ |/ // /_/ /| |/ /   ___/ // /__ / /   / // /_/ // /_ / _, _// /_/ // / / // / / //  __// /    ", ConsoleColor.Blue);
			c.WriteLine(@"|__/|__/ \____/ |___/   /____/ \___//_/   /_// .___/ \__//_/ |_| \__,_//_/ /_//_/ /_/ \___//_/     ", ConsoleColor.Blue);
			c.WriteLine(@"                                            /_/                                                    ", ConsoleColor.Blue);
			c.WriteLine($"Copyright (c) Example Robotics Inc., {DateTime.Now.Year}");
			c.WriteLine();
		}

		public override bool HandleException(Exception exception)
		{
			if (exception is SecurityException)
			{
				logger.Error("Command execution not possible because a SecurityException occured. Try restarting the script runner with administrator privileges.", exception);
				return true;
			}

			// Lists the raw arguments from Program.Args, numbered from 1, below the full command
			// line, so the user sees how the shell split them.
			if (exception is CommandLineArgumentException)
			{
				logger.Error("Invalid command line arguments", exception);
				logger.Info("");
				logger.Info("Environment.CommandLine=" + Environment.CommandLine);
				logger.Info("");
				logger.Info("Passed arguments array");
				int i = 1;
				foreach (string arg in Program.Args)
				{
					logger.Info($"   {i}: {arg}");
					i++;
				}
				logger.Info("");
				logger.Info("Use the -? parameter to display the command line argument help.");
				return true;
			}

			// Every path returns true, so the toolkit treats each exception as handled.
			var handled = base.HandleException(exception);
			if (!handled)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Error("UNHANDLED EXCEPTION");
					logger.Error($"- Type:    {exception.GetType()}");
					logger.Error("- Message: " + exception.Message);
					logger.Error("");
					// Pads the header with dashes to the console width; for example, an 80-column
					// window gives an 80-character line.
					logger.Error("----- Details ----".PadRight(GetWindowWidth(), '-'), exception);
					logger.Error("-".PadRight(GetWindowWidth(), '-'));
				}
				else
				{
					logger.Error(exception.Message, exception);
				}
			}

			return true;
		}

		private int GetWindowWidth()
		{
			// Redirected output has no window to measure, so a fixed width of 50 is used.
			return System.Console.IsOutputRedirected ? 50 : base.Console.WindowWidth;
		}

		public override void RunWith(ScriptRunnerArguments arguments)
		{
		}

		protected override void OnUnhandledCommandLineArgument(object sender, CommandLineArgumentEventArgs e)
		{
			// Dictionary.Add throws if the same argument name arrives twice.
			UnhandledArguments.Instance.Add(e.Argument.Name, e.Argument.Value);
		}
	}
}
