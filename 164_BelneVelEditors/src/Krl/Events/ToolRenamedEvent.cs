/*
 * Defines the composite presentation event raised when a tool is renamed.
 */
using BelneVel.Editors.Events;

namespace BelneVel.Editors.Krl.Events
{
    public class ToolRenamedEvent : CompositePresentationEvent<ToolRenamedEventArgs>
    {
    }
}
