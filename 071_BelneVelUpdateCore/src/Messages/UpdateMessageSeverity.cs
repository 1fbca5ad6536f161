/*
 * Severity levels of an IUpdateMessage, from Info through Warn to Error.
 */
namespace BelneVel.Update.Core.Messages
{
    public enum UpdateMessageSeverity
    {
        Info,
        Warn,
        Error
    }
}
