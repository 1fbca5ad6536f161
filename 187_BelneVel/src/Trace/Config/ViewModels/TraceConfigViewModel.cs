/*
 * Declares the configuration-update event signature and its immutable argument, which carries only
 * the EventType of the change.
 */
using System;

namespace BelneVel.Trace.Config.ViewModels
{
    public delegate void UpdateTraceConfigHandler(object sender, TraceConfigArgs args);

    public class TraceConfigArgs
    {
        private readonly EventType type;

        public EventType Type { get { return type; } }

        public TraceConfigArgs(EventType type)
        {
            this.type = type;
        }
    }
}
