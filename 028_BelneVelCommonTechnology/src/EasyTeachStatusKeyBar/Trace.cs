/*
 * Sends messages from the EasyTeach key bars to one trace source, which is fetched from the
 * factory once, when the class is first used.
 */
using System.Diagnostics;
using BelneVel.Common.Tracing;

namespace BelneVel.Common.Technology.EasyTeachStatusKeyBar
{
    /// <summary>
    /// Trace output of the EasyTeach key bars.
    /// </summary>
    internal static class Trace
    {
        private static readonly PrettyTraceSource Source = TraceSourceFactory.GetSource("EasyTeachStatusKeys");

        public static void WriteLine(TraceEventType eventType, string message)
        {
            Source.WriteLine(eventType, message);
        }
    }
}
