using System;

namespace BelneVel.KrlController.Core.Messaging
{
    /// <summary>
    /// One controller message with its id, severity, text and time stamp. Tag is a settable slot
    /// for caller data.
    /// </summary>
    public interface IMessage
    {
        int Id { get; }

        MessageSeverity Severity { get; }

        string Text { get; }

        DateTime TimeStamp { get; }

        object Tag { get; set; }
    }
}
