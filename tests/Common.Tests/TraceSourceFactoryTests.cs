/*
 * Checks that TraceSourceFactory hands out one PrettyTraceSource per name and that messages pass
 * or fail the switch level. A listener records only TraceEvent calls, as "type: message". At the
 * source's starting level, Verbose output is dropped and warnings pass. After the level is raised
 * to All, a performance bracket writes a Begin line when opened and an End line when disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BelneVel.Common.Tracing;
using Xunit;

namespace Common.Tests
{
    public class TraceSourceFactoryTests
    {
        /// <summary>
        /// Write and WriteLine are left empty, so only events routed through TraceEvent are
        /// counted. Those events arrive already formatted.
        /// </summary>
        private class CollectingListener : TraceListener
        {
            public readonly List<string> Lines = new List<string>();

            public override void Write(string message) { }

            public override void WriteLine(string message) { }

            public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
            {
                Lines.Add(eventType + ": " + message);
            }
        }

        [Fact]
        public void SourcesAreSharedByNameAndFilterByLevel()
        {
            PrettyTraceSource trace = TraceSourceFactory.GetSource("Common.Tests");
            Assert.Same(trace, TraceSourceFactory.GetSource("Common.Tests"));
            Assert.NotSame(trace, TraceSourceFactory.GetSource(PredefinedTraceSource.Menu));

            var listener = new CollectingListener();
            trace.Listeners.Add(listener);
            // Not expected in Lines at the starting level; the expected count of 4 depends on this
            // line being dropped.
            trace.WriteLine(TraceEventType.Verbose, "hidden {0}", 1);
            trace.WriteLine(TraceEventType.Warning, "layout of {0} failed", "panel");
            // Expected at Warning level: the formatted text, then a newline, then the exception's
            // string form.
            trace.WriteException(new InvalidOperationException("boom"), false, "menu {0}", "main");
            trace.Switch.Level = SourceLevels.All;
            using (trace.OpenPerformanceLogBracket("Init"))
            {
            }

            Assert.Equal(4, listener.Lines.Count);
            Assert.Equal("Warning: layout of panel failed", listener.Lines[0]);
            Assert.StartsWith("Warning: menu main" + Environment.NewLine + "System.InvalidOperationException: boom", listener.Lines[1]);
            Assert.Equal("Verbose: Begin Init", listener.Lines[2]);
            // Only the start is compared, because the End line carries a duration in parentheses
            // that differs from run to run.
            Assert.StartsWith("Verbose: End Init (", listener.Lines[3]);
        }
    }
}
