/*
 * Declares the command-line verbs of the script runner. Each property binds one command class to a
 * long name and a short alias through the Command attribute, and ExecuteScript is marked as the
 * default command. The HelpText strings, together with the class-level help provider, describe the
 * commands to the user.
 */
namespace WorkVisual.ScriptRunner
{
	using global::WorkVisual.ScriptRunner.Commands.Add;
	using global::WorkVisual.ScriptRunner.Commands.Docu;
	using global::WorkVisual.ScriptRunner.Commands.ExecuteScript;
	using global::WorkVisual.ScriptRunner.Commands.Init;
	using global::WorkVisual.ScriptRunner.Commands.Interactive;
	using global::WorkVisual.ScriptRunner.Commands.Register;
	using global::WorkVisual.ScriptRunner.Commands.Update;
	using global::WorkVisual.ScriptRunner.Commands.KopManager;
    using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
	using BelneVel.AFApplicationCore.Contracts;

	/// <summary>
	/// Help output for this argument class comes from ScriptRunnerArgumentsHelp, and the
	/// LoggingArguments base class supplies the inherited logging arguments.
	/// </summary>
	[HelpTextProvider(typeof(ScriptRunnerArgumentsHelp))]
	public class ScriptRunnerArguments : LoggingArguments
	{
		// Script runner commands

		[Command("ExecuteScript", "es", IsDefaultCommand = true)]
		[HelpText("Executes the script at the given path.")]
		public ExecuteScriptCommand ExecuteScript { get; set; }

		/// <summary>
		/// This is the only command here without a HelpText attribute.
		/// </summary>
		[Command("Help", "?")]
		public HelpCommand HelpCommand { get; set; }

		[Command("Init", "i")]
		[HelpText("Initialized the current directory for visual studio code.")]
		public InitCommand Init { get; set; }

		[Command("Add", "a")]
		[HelpText("Adds an existing scripting extension to the specified scripting directory.")]
		public AddCommand Add { get; set; }

		/// <summary>
		/// The command name is lower case, unlike the other command names.
		/// </summary>
		[Command("kops", "k")]
		[HelpText("Installs, uninstalls or show LANDALIA option packages (in Default profile).")]
		public InstallKopCommand KopManagementCommand { get; set; }

		[Command("Update", "u")]
		[HelpText("Update all referenced extension assemblies in the script files of the specified scripting directory.")]
		public UpdateCommand Update { get; set; }

		[Command("Docu", "doc")]
		[HelpText("Generates the documentation for the scripting components.")]
		public DocuCommand Docu { get; set; }

		/// <summary>
		/// Its help text says it changes the system PATH variable, outside the current directory.
		/// </summary>
		[Command("Register", "reg")]
		[HelpText("Registers the directory of the current running wvsr.exe in the systems PATH variable.")]
		public RegisterCommand Register { get; set; }

		[Command("Interactive", "repl")]
		[HelpText("Start script execution in interactive mode.")]
		public InteractiveCommand Interactive { get; set; }

		/// <summary>
		/// Info can also be called by the alias "version". The type is namespace-qualified because
		/// no using directive brings Commands.Info into scope.
		/// </summary>
		[Command("Info", "version")]
		[HelpText("Prints information about the installed versions of the scripting functionality.")]
		public Commands.Info.InfoCommand Info { get; set; }
	}
}
