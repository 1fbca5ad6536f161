/*
 * Defines the composite presentation event that publishes find-usage results.
 */
using BelneVel.Editors.Events;

namespace BelneVel.Editors.Krl.Events
{
    public class FindUsageEvent : CompositePresentationEvent<FindUsageEventArgs>
    {
    }
}
