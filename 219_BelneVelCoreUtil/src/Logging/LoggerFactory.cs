/*
 * Hands out trace loggers that send every message to the "Debug" category through DebugLogger,
 * with event id 0 and the logger's name as the title. The type overloads reduce a type to a name:
 * the short type name, unless the full name is asked for. They all end in GetLogger(string), which
 * builds a new logger on every call, since nothing is cached.
 */
namespace BelneVel.CoreUtil.Logging
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Creates the trace logger of a class; its messages go to the category "Debug" titled with the
    /// logger's name.
    /// </summary>
    public static class LoggerFactory
    {
        public const string TraceCategory = "Debug";

        /// <summary>
        /// Uses Type.Name, so two classes of the same name in different namespaces log under one
        /// title.
        /// </summary>
        public static ITraceLogger GetLogger(Type type)
        {
            return GetLogger(type, false);
        }

        public static ITraceLogger GetLogger(Type type, bool useFullName)
        {
            return GetLogger(useFullName ? type.FullName : type.Name);
        }

        public static ITraceLogger GetLogger(string name)
        {
            return new TraceLogger(name);
        }

        private sealed class TraceLogger : ITraceLogger
        {
            private readonly string name;

            public TraceLogger(string name)
            {
                this.name = name;
            }

            /// <summary>
            /// The bracket gets a callback that writes through this logger at the given event type.
            /// </summary>
            public IDisposable CreateBracket(TraceEventType eventType, string text, bool logTime = true)
            {
                return new LogBracket(t => this.Write(eventType, t), text, logTime);
            }

            public void Debug(string format, params object[] args) => this.Write(TraceEventType.Verbose, MessageText.Format(format, args));

            public void Info(string format, params object[] args) => this.Write(TraceEventType.Information, MessageText.Format(format, args));

            public void Warning(string format, params object[] args) => this.Write(TraceEventType.Warning, MessageText.Format(format, args));

            public void Error(string format, params object[] args) => this.Write(TraceEventType.Error, MessageText.Format(format, args));

            /// <summary>
            /// A null exception writes a null message.
            /// </summary>
            public void Error(Exception exception) => this.Write(TraceEventType.Error, exception?.ToString());

            private void Write(TraceEventType eventType, string message)
            {
                DebugLogger.Write(TraceCategory, message, 0, eventType, this.name);
            }
        }
    }
}
