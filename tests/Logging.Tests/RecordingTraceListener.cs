/*
 * Test trace listener that stores each trace event, as its event type and message, in a static
 * queue per listener name, so tests can read what a configured trace source wrote.
 */
using System.Collections.Concurrent;
using System.Diagnostics;

namespace Logging.Tests
{
    /// <summary>Trace sink named in App.config; keeps each event as "EventType: message" per listener name.</summary>
    public class RecordingTraceListener : TraceListener
    {
        public static readonly ConcurrentDictionary<string, ConcurrentQueue<string>> Events = new ConcurrentDictionary<string, ConcurrentQueue<string>>();

        /// <summary>
        /// Creates the queue on first use, so reading before any event gives an empty queue.
        /// </summary>
        public static ConcurrentQueue<string> Of(string name) => Events.GetOrAdd(name, _ => new ConcurrentQueue<string>());

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
            => Of(Name).Enqueue($"{eventType}: {message}");

        /// <summary>
        /// Plain writes are discarded; only events arriving through the message overload of
        /// TraceEvent are kept.
        /// </summary>
        public override void Write(string message) { }

        public override void WriteLine(string message) { }
    }
}
