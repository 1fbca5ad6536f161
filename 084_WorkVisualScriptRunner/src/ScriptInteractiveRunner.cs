/*
 * Runs a read-evaluate-print loop on top of an IScriptEngine. GetNextCode gathers lines until the
 * engine reports a complete submission. StartInteractiveLoop skips empty input and stops on exit.
 * BuildAndRun executes each submission and prints its diagnostics, then the exception or the
 * return value.
 */
using System;
using System.Linq;
using System.Text;
using ConsoLovers.ConsoleToolkit.Core;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting;
using Microsoft.CodeAnalysis;

namespace WorkVisual.ScriptRunner
{
	public class ScriptInteractiveRunner
	{
		private readonly IConsole console;
		private readonly IScriptEngine engine;

		public ScriptInteractiveRunner([NotNull] IScriptEngine engine, [NotNull] IConsole console)
		{
			if (engine == null)
			{
				throw new ArgumentNullException(nameof(engine));
			}

			if (console == null)
			{
				throw new ArgumentNullException(nameof(console));
			}

			this.engine = engine;
			this.console = console;
		}

		public void StartInteractiveLoop()
		{
			console.WriteLine("Start interactive scripting. Type exit (or Ctrl+C) to leave the interactive mode.");

			// Ends only when GetNextCode yields exit, which it also does when input runs out.
			while (true)
			{
				string code = GetNextCode();

				if (string.IsNullOrWhiteSpace(code))
				{
					continue;
				}

				if (code.Equals("exit", StringComparison.InvariantCultureIgnoreCase))
				{
					return;
				}

				BuildAndRun(code);
			}
		}

		private void BuildAndRun(string code)
		{
			var executionResult = engine.ExecuteSubmission(code);

			// Diagnostics are printed before the execution check, so warnings also show for
			// submissions that ran.
			DisplayDiagnostics(executionResult.Errors);

			if (!executionResult.Executed)
			{
				return;
			}

			if (executionResult.Exception != null)
			{
				console.WriteLine(executionResult.FormattedException, ConsoleColor.Red);
				return;
			}

			if (executionResult.HasReturnValue)
			{
				console.WriteLine(executionResult.FormattedReturnValue);
			}
		}

		private void DisplayDiagnostics(System.Collections.Generic.ICollection<Diagnostic> diagnostics)
		{
			// Shows at most five diagnostics. With 8 it prints five, then "+ additional 3 errors",
			// counting warnings as errors.
			foreach (var diagnostic in diagnostics.Take(5))
			{
				var color = diagnostic.Severity == DiagnosticSeverity.Error
					? ConsoleColor.Red
					: ConsoleColor.Yellow;

				console.WriteLine(diagnostic.ToString(), color);
			}

			if (diagnostics.Count > 5)
			{
				int delta = diagnostics.Count - 5;
				console.WriteLine($"+ additional {delta} errors", ConsoleColor.DarkRed);
			}
		}

		private string GetNextCode()
		{
			console.Write("> ", ConsoleColor.DarkGray);

			var builder = new StringBuilder();

			while (true)
			{
				string line = console.ReadLine();

				if (line == null)
				{
					// A null line means the input stream has ended, and is treated like exit.
					return "exit";
				}

				// A blank first line returns an empty string, which the loop skips. Blank lines
				// after code stay part of the submission.
				if (string.IsNullOrWhiteSpace(line) && builder.Length == 0)
				{
					return builder.ToString();
				}

				// Typing exit ends the session even mid-submission, dropping the lines collected
				// so far.
				if (string.Equals(line, "exit", StringComparison.InvariantCultureIgnoreCase))
				{
					return line;
				}

				builder.AppendLine(line);

				// The whole buffer is rechecked after each line, and the ". " continuation prompt
				// repeats until the engine calls it complete.
				if (engine.IsCompleteSubmission(builder.ToString()))
				{
					return builder.ToString();
				}

				console.Write(". ", ConsoleColor.DarkGray);
			}
		}
	}
}
