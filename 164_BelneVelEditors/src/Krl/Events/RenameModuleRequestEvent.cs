/*
 * Defines the composite presentation event that carries a module rename request.
 */
using BelneVel.Editors.Events;

namespace BelneVel.Editors.Krl.Events
{
    public class RenameModuleRequestEvent : CompositePresentationEvent<RenameModuleEventArgs>
    {
    }
}
