/*
 * Defines the composite presentation event raised when a base is renamed.
 */
using BelneVel.Editors.Events;

namespace BelneVel.Editors.Krl.Events
{
    public class BaseRenamedEvent : CompositePresentationEvent<BaseRenamedEventArgs>
    {
    }
}
