/*
 * A composite presentation event whose payload is an EditorOptions instance.
 */
using BelneVel.Editors.Events;

namespace BelneVel.Editors.Common.Events
{
    public class EditorOptionsChanged : CompositePresentationEvent<EditorOptions>
    {
    }
}
