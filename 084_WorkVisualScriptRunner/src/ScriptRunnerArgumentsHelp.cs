/*
 * Extends the toolkit's type help with a footer. The footer explains, with blue examples, how to
 * ask for detailed help on one command or on one parameter of the executescript command.
 */
using System;
using ConsoLovers.ConsoleToolkit.Core;
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

namespace WorkVisual.ScriptRunner
{
	internal class ScriptRunnerArgumentsHelp : TypeHelpProvider
	{
		private readonly IConsole console = new ConsoleProxy();

		public override void WriteTypeFooter(TypeHelpRequest helpRequest)
		{
			// The base class draws the dashed separators that frame the footer, and blank lines
			// set off each example.
			console.WriteLine();
			WriteSeparator('-');
			console.WriteLine(" To get a more detailed help for one of the commands and its parameters,");
			console.WriteLine(" you can add the command name or alias after the help command.");
			console.WriteLine();
			console.WriteLine(" e.g. wvsr.exe -? -executescript", ConsoleColor.Blue);
			console.WriteLine(" or   wvsr.exe /? /es", ConsoleColor.Blue);
			console.WriteLine();
			console.WriteLine(" If a detailed help for a paremeter  of the executescript command is needed, add the parameter name after the command name.");
			console.WriteLine(" Lets assume you need help for the scriptmode parameter of the executescript command, you can call the following.");
			console.WriteLine();
			console.WriteLine(" e.g. wvsr.exe ? executescript scriptmode", ConsoleColor.Blue);
			console.WriteLine();
			WriteSeparator('-');
		}
	}
}
