/*
 * Declares two presentation events for inline forms, one carrying a message with its severity and
 * one carrying a bool. Also defines the message payload type, whose constructor rejects a null
 * message.
 */
using System;

using BelneVel.Common.ApplicationServices.Messaging;
using BelneVel.Editors.Events;
using JetBrains.Annotations;

namespace BelneVel.Technology.InlineFormHandling
{
    public class InlineFormMessageEvent: CompositePresentationEvent<MessageEventArgs>
    {}

    public class InlineFormOpened: CompositePresentationEvent<bool>
    { }

    public class MessageEventArgs
    {
        public MessageEventArgs([NotNull]string message, LogSeverity severity)
        {
            Message = message ?? throw new ArgumentNullException(nameof(message));
            Severity = severity;
        }

        [NotNull]
        public string Message { get; }

        public LogSeverity Severity { get; }

    }
}
