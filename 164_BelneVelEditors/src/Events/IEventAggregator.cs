/*
 * Returns the event instance of a given type; event types must have a parameterless constructor.
 */
namespace BelneVel.Editors.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}
