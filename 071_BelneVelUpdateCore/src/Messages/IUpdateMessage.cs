/*
 * Job log entry: time, severity, related ActionId, the text, and a MessageKey with its string
 * arguments.
 */
using System;

namespace BelneVel.Update.Core.Messages
{
    public interface IUpdateMessage
    {
        DateTime MessageTime { get; }

        string Message { get; }

        UpdateMessageSeverity MessageSeverity { get; }

        string ActionId { get; }

        string MessageKey { get; }

        string[] MessageArguments { get; }
    }
}
