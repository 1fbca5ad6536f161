/*
 * Keeps one output window per name in a concurrent cache and writes its lines to the trace
 * category of that name through DebugLogger, with no title and event id 0. A null name maps to
 * "General", which the static shortcuts use. Each window carries its own indent level, so all
 * callers sharing a name also share its indentation.
 */
namespace BelneVel.CoreUtil.Logging
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics;

    /// <summary>
    /// Gives the output window of a name (one per name); the static members write to the default one.
    /// </summary>
    public static class OutputWindow
    {
        public const string DefaultName = "General";

        private static readonly ConcurrentDictionary<string, IOutputWindow> Instances = new ConcurrentDictionary<string, IOutputWindow>();

        public static IOutputWindow GetInstance()
        {
            return GetInstance(DefaultName);
        }

        public static IOutputWindow GetInstance(string name)
        {
            // GetOrAdd may run the factory more than once under contention, but every caller gets
            // the one instance that was stored.
            return Instances.GetOrAdd(name ?? DefaultName, n => new CategoryOutputWindow(n));
        }

        public static void Error(Exception exception) => GetInstance().Error(exception);

        public static void Error(string format, params object[] args) => GetInstance().Error(format, args);

        public static void Info(string format, params object[] args) => GetInstance().Info(format, args);

        public static void Warning(string format, params object[] args) => GetInstance().Warning(format, args);

        public static void Indent() => GetInstance().Indent();

        public static void Unindent() => GetInstance().Unindent();

        private sealed class CategoryOutputWindow : IOutputWindow
        {
            private readonly string category;

            private int indentLevel;

            public CategoryOutputWindow(string category)
            {
                this.category = category;
            }

            public ILogBracket CreateBracket(string text)
            {
                // Bracket lines go through WriteLine at Verbose level, so they are indented like
                // every other line; the window is handed to the bracket as its Logger.
                return new LogBracket(t => this.WriteLine(t, TraceEventType.Verbose), text) { Logger = this };
            }

            public void Debug(string format, params object[] args) => this.WriteLine(MessageText.Format(format, args), TraceEventType.Verbose);

            public void Info(string format, params object[] args) => this.WriteLine(MessageText.Format(format, args), TraceEventType.Information);

            public void Warning(string format, params object[] args) => this.WriteLine(MessageText.Format(format, args), TraceEventType.Warning);

            public void Error(string format, params object[] args) => this.WriteLine(MessageText.Format(format, args), TraceEventType.Error);

            public void Error(Exception exception) => this.WriteLine(exception?.ToString(), TraceEventType.Error);

            public void WriteLine(string message, TraceEventType eventType)
            {
                // Two spaces per level: at level 2 a message gets four leading spaces.
                DebugLogger.Write(this.category, new string(' ', 2 * Math.Max(0, this.indentLevel)) + message, 0, eventType, null);
            }

            public void Indent() => this.indentLevel++;

            /// <summary>
            /// Unindent stops at zero, so an extra call cannot make the indent negative.
            /// </summary>
            public void Unindent() => this.indentLevel = Math.Max(0, this.indentLevel - 1);
        }
    }
}
