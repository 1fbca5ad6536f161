/*
 * Logging contract for analyzers, with one format-string method per severity, a general WriteLine
 * that takes a TraceEventType, and indentation control.
 */
using System.Diagnostics;
using JetBrains.Annotations;

namespace BelneVel.ProjectAnalysis
{
    public interface IAnalyzerLogger
    {
        
        LoggerBracket CreateBracket(string name);

        /// <summary>
        /// StringFormatMethod marks message as a composite format string filled from parameters, so
        /// tooling can check that placeholders match arguments.
        /// </summary>
        [StringFormatMethod("message")]
        void Debug(string message, params object[] parameters);

        [StringFormatMethod("message")]
        void Error(string message, params object[] parameters);

        void Indent();

        [StringFormatMethod("message")]
        void Info(string message, params object[] parameters);

        void ResetIndent();

        void Unindent();

        [StringFormatMethod("message")]
        void Warning(string message, params object[] parameters);

        [StringFormatMethod("message")]
        void WriteLine(string message, TraceEventType type, params object[] parameters);

    }
}
