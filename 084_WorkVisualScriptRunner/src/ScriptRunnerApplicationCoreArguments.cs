/*
 * The command-line argument set for the application core, implementing ICommandLineArguments. It
 * holds flags for splash screen, setup and reports, an environment setting, an option profile also
 * reachable as profile or op, and an optional process id.
 */
using BelneVel.AFApplicationCore.Contracts;
using ConsoLovers.ConsoleToolkit.Core;
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

namespace WorkVisual.ScriptRunner
{
	public class ScriptRunnerApplicationCoreArguments : ICommandLineArguments
	{	
		[Argument("NoSplashScreen", new string[] { })]
		public bool NoSplashScreen { get; set; }

		//-ENV:name=value
		[Argument("ENV", new string[] { })]
		public string Environment { get; set; }

		//-OptionProfile [<profile-name>]
		[Argument("OptionProfile", new string[] { "profile", "op" })]
		public string OptionProfile { get; set; }

		[Argument("Setup", new string[] { })]
		public bool Setup { get; set; }

		[Argument("ShowReports", new string[] { })]
		public bool ShowReports { get; set; }

		/// <summary>
		/// Null when WaitFor is not given.
		/// </summary>
		[Argument("WaitFor", new string[] { })]
		public int? WaitForProcessId { get; set; }
	}
}
