/*
 * Sends log calls to a listener that collects lines for one category and checks the formatted
 * output. Listen builds a TraceSource holding only that listener, with a formatter that joins
 * severity, title and message with bars. It registers the source with DebugLogger, and both
 * DebugLogger and MessageLogger then write through it.
 */
namespace CoreUtil.Tests
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.CoreUtil.Logging.Formatter;
    using BelneVel.CoreUtil.Logging.TraceListeners;
    using Xunit;

    public class LoggingTests
    {
        private sealed class CollectingListener : CustomTraceListener
        {
            public List<string> Lines { get; } = new List<string>();

            public override void Write(string message) => this.Lines.Add(message);

            public override void WriteLine(string message) => this.Lines.Add(message);
        }

        private static CollectingListener Listen(string category)
        {
            var listener = new CollectingListener { Formatter = new TextFormatter("{severity}|{title}|{message}") };
            var source = new TraceSource(category, SourceLevels.All);
            // Clearing removes the default listener, so Lines holds only what this test writes.
            source.Listeners.Clear();
            source.Listeners.Add(listener);
            DebugLogger.RegisterCategory(source);
            return listener;
        }

        [Fact]
        public void DebugLoggerReachesTheListenersOfItsCategory()
        {
            var listener = Listen("Tests.Debug");
            DebugLogger.WriteInfo("Tests.Debug", "started", 5);
            new DebugLogger("Tests.Debug", 0, TraceEventType.Information, "Title").WriteWarning("careful");
            // Nothing is registered for this category, so the call adds no line.
            DebugLogger.WriteInfo("Tests.Other", "elsewhere");

            // The static WriteInfo leaves the title empty, and its extra 5 does not appear in the
            // line.
            Assert.Equal(new[] { "Information||started", "Warning|Title|careful" }, listener.Lines);
        }

        [Fact]
        public void MessageLoggerWritesFormattedMessages()
        {
            var listener = Listen("Tests.Messages");
            MessageLogger.WriteError("Tests.Messages", "File {0} missing", null, "a.txt");
            new MessageLogger("Tests.Messages", null).AddInfo("Loaded {0} of {1}", 1, 2);
            MessageLogger.WriteWarning("Tests.Messages", "Key", () => "Text {0}", 7);
            MessageLogger.Write("Tests.Messages", new LocalizableException(new MessageInfo { MessageKey = "Failed {0}", MessageArguments = { "x" } }));

            // For MessageLogger, the title is the unformatted key and the message has the
            // arguments filled in. With the text delegate, "Key" is the title and the delegate's
            // text is the format. For the exception, MessageKey and MessageArguments give an Error
            // line.
            Assert.Equal(
                new[] { "Error|File {0} missing|File a.txt missing", "Information|Loaded {0} of {1}|Loaded 1 of 2", "Warning|Key|Text 7", "Error|Failed {0}|Failed x" },
                listener.Lines);
        }
    }
}
