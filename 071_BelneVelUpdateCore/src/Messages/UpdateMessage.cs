/*
 * Immutable record of one update message: its time, severity and text, the action it belongs to,
 * and a key with arguments kept beside the plain text.
 */
using System;

namespace BelneVel.Update.Core.Messages
{
    public class UpdateMessage : IUpdateMessage
    {
        public UpdateMessage(DateTime messageTime, string message, UpdateMessageSeverity messageSeverity, string actionId,
            string messageKey, string[] messageArguments)
        {
            MessageTime = messageTime;
            Message = message;
            MessageSeverity = messageSeverity;
            ActionId = actionId;
            MessageKey = messageKey;
            MessageArguments = messageArguments;
        }

        public DateTime MessageTime { get; }

        public string Message { get; }

        public UpdateMessageSeverity MessageSeverity { get; }

        public string ActionId { get; }

        public string MessageKey { get; }

        public string[] MessageArguments { get; }

        public override string ToString()
        {
            // The "o" format writes the time in round-trip style; the key and arguments are left
            // out of this text.
            return $"{MessageTime:o} [{MessageSeverity}] {Message}";
        }
    }
}
