/*
 * Builds LogEntry objects and hands them to LogWriter. Static overloads take the category, event
 * id and severity on each call, while an instance has its category, event id, severity, title and
 * priority fixed by the constructor. Static writes use priority -1. The instance's WriteError,
 * WriteWarning and WriteInfo keep its fields but replace the severity.
 */
namespace BelneVel.CoreUtil.Logging
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// Writes untranslated (developer) messages to the trace listeners of a category.
    /// </summary>
    public class DebugLogger
    {
        /// <summary>
        /// Category of the static overloads that take none.
        /// </summary>
        public const string DefaultCategory = "General";

        private readonly string category;

        private readonly int eventId;

        private readonly TraceEventType severity;

        private readonly string title;

        /// <summary>
        /// Passed to every entry from this instance; the static overloads use -1 instead.
        /// </summary>
        private readonly int priority;

        /// <summary>
        /// The defaults give event id 0, Information severity, no title and priority -1.
        /// </summary>
        public DebugLogger(string category, int eventId = 0, TraceEventType severity = TraceEventType.Information, string title = null, int priority = -1)
        {
            this.category = category;
            this.eventId = eventId;
            this.severity = severity;
            this.title = title;
            this.priority = priority;
        }

        public static void RegisterCategory(TraceSource traceSource)
        {
            // Null is rejected here rather than passed on to LogWriter.
            LogWriter.Register(traceSource ?? throw new ArgumentNullException(nameof(traceSource)));
        }

        public static void Write(LogEntry logEntry)
        {
            LogWriter.Write(logEntry ?? throw new ArgumentNullException(nameof(logEntry)));
        }

        public static void Write(string category, string message, int eventId, TraceEventType severity, string title)
        {
            Write(category, message, eventId, severity, title, null);
        }

        /// <summary>
        /// Properties may be null; LogEntry then uses an empty dictionary.
        /// </summary>
        public static void Write(string category, string message, int eventId, TraceEventType severity, string title, Dictionary<string, object> properties)
        {
            LogWriter.Write(new LogEntry(message, category, -1, eventId, severity, title, properties));
        }

        public static void WriteError(Exception exception)
        {
            WriteError(DefaultCategory, exception);
        }

        public static void WriteError(Exception exception, string context)
        {
            // The context is both the title and the first line: context "Save" gives "Save", a
            // newline, then the exception text.
            Write(DefaultCategory, context + Environment.NewLine + exception, 0, TraceEventType.Error, context);
        }

        public static void WriteError(string category, Exception exception)
        {
            // The title is the exception type name, such as "IOException"; a null exception gives
            // a null message and an empty title.
            Write(category, exception?.ToString(), 0, TraceEventType.Error, exception?.GetType().Name);
        }

        public static void WriteError(string category, Exception exception, string title)
        {
            Write(category, exception?.ToString(), 0, TraceEventType.Error, title);
        }

        public static void WriteError(string message, int eventId)
        {
            Write(DefaultCategory, message, eventId, TraceEventType.Error, null);
        }

        public static void WriteError(string c, string message, int eventId = 0)
        {
            Write(c, message, eventId, TraceEventType.Error, null);
        }

        public static void WriteWarning(string category, string message, int eventId = 0)
        {
            Write(category, message, eventId, TraceEventType.Warning, null);
        }

        public static void WriteInfo(string c, string message, int eventId = 0)
        {
            Write(c, message, eventId, TraceEventType.Information, null);
        }

        /// <summary>
        /// Uses the severity given to the constructor.
        /// </summary>
        public void Write(string message)
        {
            LogWriter.Write(new LogEntry(message, this.category, this.priority, this.eventId, this.severity, this.title, null));
        }

        public void WriteError(string message)
        {
            this.Write(message, TraceEventType.Error);
        }

        public void WriteException(Exception exception)
        {
            // A null exception writes a null message.
            this.Write(exception?.ToString(), TraceEventType.Error);
        }

        public void WriteWarning(string message)
        {
            this.Write(message, TraceEventType.Warning);
        }

        public void WriteInfo(string message)
        {
            this.Write(message, TraceEventType.Information);
        }

        /// <summary>
        /// Same as Write(string) but with the given event type in place of the stored severity.
        /// </summary>
        private void Write(string message, TraceEventType eventType)
        {
            LogWriter.Write(new LogEntry(message, this.category, this.priority, this.eventId, eventType, this.title, null));
        }
    }
}
