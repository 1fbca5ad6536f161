/*
 * Declares a logger with one method per level taking a format message and parameters, and a
 * WriteLine taking the TraceEventType explicitly. Indent, Unindent and ResetIndent control
 * nesting, and CreateBracket returns a LoggerBracket for a named section.
 */
using System.Diagnostics;

namespace BelneVel.MadaConfiguration.Tracing
{
	public interface IMadaLogger
	{
		LoggerBracket CreateBracket(string name);

		void Debug(string message, params object[] parameters);

		void Error(string message, params object[] parameters);

		void Indent();

		void Info(string message, params object[] parameters);

		void ResetIndent();

		void Unindent();

		void Warning(string message, params object[] parameters);

		void WriteLine(string message, TraceEventType type, params object[] parameters);
	}
}
