/*
 * Plain data record for one debugger message, keyed by Id and carrying severity, text and
 * timestamp.
 */
using System;

namespace BelneVel.Debugging
{
    public class DebuggerMessage
    {
        public string Id { get; set; }

        public DebuggerMessageSeverity Severity { get; set; }

        public string Text { get; set; }

        public DateTime TimeStamp { get; set; }
    }
}
