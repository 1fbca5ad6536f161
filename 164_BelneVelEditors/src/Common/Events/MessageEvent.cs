/*
 * A composite presentation event whose payload is a MessageWindowEventArgs.
 */
using BelneVel.Editors.Events;

namespace BelneVel.Editors.Common.Events
{
    public class MessageEvent : CompositePresentationEvent<MessageWindowEventArgs>
    {
    }
}
